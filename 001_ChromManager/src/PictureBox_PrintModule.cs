/*
 * Lays out the printed pages of a print module as a scrolled grid on a picture box, paints the
 * visible ones, and turns mouse, wheel, double-click and popup-menu input into edits of the pages
 * and of the displayed objects placed on them. On_Paint computes the on-screen rectangle of each
 * visible page and stores it in that page's graphicsPath; CheckForHoveredPrintedPage reads those
 * paths, and CheckToChangeHoveredDisplayedObject reads the objects' own handle paths. Painting and
 * mouse handling keep out of each other's way through two ManualResetEvent flags, using_On_Paint
 * and using_Mouse, which are polled with a zero timeout rather than waited on. A drag is tracked
 * in mouseStatus together with displayedObject_Moving and displayedObject_MoveSelectingRectangle;
 * On_MouseUp commits or cancels it and then resets the state to Pointer. Menu commands find their
 * target page through the Tag of barButtonItem_NewDisplayedObject, or ask the user for one, and
 * most of them clear that Tag when they finish.
 */
namespace ChromManager
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Timers;
    using System.Windows.Forms;

    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;

    public partial class PictureBox_PrintModule : PictureBox
    {
        #region Variables

        /// <summary>
        /// Set by the first On_Paint pass that ends without invalidatedFromPainting_Current being
        /// raised. Until then On_MouseMove ignores all movement, so hover tests never run against
        /// paths from before the first completed paint.
        /// </summary>
        public bool havePaintedAfterCreating = false;
        /// <summary>
        /// Copy of invalidatedFromPainting_Current taken at the end of each On_Paint. While it is
        /// true, the wheel, double-click, move and mouse-up handlers return at once, so input is
        /// dropped until a paint pass finishes without asking for another one.
        /// </summary>
        public bool invalidatedFromPainting_Previous = false;
        /// <summary>
        /// Cleared at the start of each On_Paint. If it is true again when the loop ends, something
        /// during the pass raised it, and the pass counts as unfinished: the busy cursor stays and
        /// havePaintedAfterCreating is not set.
        /// </summary>
        public bool invalidatedFromPainting_Current = false;

        public MainForm mainForm;
        public PrintModule_Form printModule_Form;
        /// <summary>
        /// All print modules whose pages barButtonItem_ApplyToAllPrintModules_ItemClick overwrites.
        /// Its usage also decides which program default
        /// barButtonItem_ApplyToSystemDefaultPage_ItemClick replaces, and whether the sample dialog
        /// offers a current-object entry.
        /// </summary>
        public PrintModuleList printModuleList;
        /// <summary>
        /// Module whose printedPageList the page commands add to, insert into and remove from, and
        /// whose parent Sequence supplies the samples, detectors and standards offered when a new
        /// displayed object is created.
        /// </summary>
        public PrintModule printModule;
        /// <summary>
        /// List that On_Paint lays out and that the hover searches walk; the page commands work on
        /// printModule.printedPageList instead.
        /// </summary>
        public PrintedPageList printedPageList;
        /// <summary>
        /// Size in pixels of one page cell on screen. Together with slit_PrintPage it sets the grid
        /// pitch: a 200 x 280 page with a slit of 10 puts page columns 210 apart and rows 290
        /// apart.
        /// </summary>
        public Size printedPageDispSize;
        /// <summary>
        /// Gap in pixels added after each page, both across and down the grid.
        /// </summary>
        public int slit_PrintPage;
        /// <summary>
        /// Number of page columns per grid row. On_Paint starts a new row after the page in column
        /// pagesPerLine - 1.
        /// </summary>
        public int pagesPerLine;
        public int beginLineIndex;

        /// <summary>
        /// Raised for the whole of On_Paint. Mouse handlers test it with WaitOne(0, true), which
        /// returns at once, and drop the event while a paint is running instead of blocking the UI
        /// thread.
        /// </summary>
        public System.Threading.ManualResetEvent using_On_Paint = new System.Threading.ManualResetEvent(false);
        /// <summary>
        /// Raised by On_MouseMove while it handles a move with no left button down, and reset by it
        /// and by On_MouseUp. On_Paint returns without drawing anything when it finds this set.
        /// </summary>
        public System.Threading.ManualResetEvent using_Mouse = new System.Threading.ManualResetEvent(false);

        /// <summary>
        /// Anchor of a range-selection drag; On_MouseMove spans the selection rectangle from here
        /// to the current pointer. (-1, -1) is its starting value.
        /// </summary>
        public Point point_MouseDown = new Point(-1, -1);
        /// <summary>
        /// Last position On_MouseMove handled. A move event reporting the same coordinates is
        /// dropped, so repeated events at one point do no hover work.
        /// </summary>
        public Point point_MouseMove_Pre = new Point(-1, -1);

        #region mouseStatus

        /// <summary>
        /// Drag state of the control. Pointer means no drag; the Move_..._Left through _RightBottom
        /// values name the edge or corner handle being dragged and drive both the cursor in
        /// On_MouseMove and the commit path in On_MouseUp;
        /// SelectingDisplayedRanges_DisplayedObject_graphicsPath means a rubber-band range
        /// selection inside a curve object, or a drag forwarded to a peak table.
        /// </summary>
        public enum enum_MouseStatus
        {
            Pointer = 0,

            AfterLButtomDown = 1,
            SelectRect = 2,
            
            SelectingDisplayedRanges_DisplayedObject_graphicsPath = 7,
            Move_DisplayedObject_graphicsPath = 8,

            Move_DisplayedObject_graphicsPath_Left = 9,
            Move_DisplayedObject_graphicsPath_Top = 10,
            Move_DisplayedObject_graphicsPath_Right = 11,
            Move_DisplayedObject_graphicsPath_Bottom = 12,
            Move_DisplayedObject_graphicsPath_LeftTop = 13,

            Move_DisplayedObject_graphicsPath_RightTop = 14,
            Move_DisplayedObject_graphicsPath_LeftBottom = 15,
            Move_DisplayedObject_graphicsPath_RightBottom = 16,          
        }
        /// <summary>
        /// Put back to Pointer at the end of every On_MouseUp that gets past its opening guard.
        /// </summary>
        public enum_MouseStatus mouseStatus = enum_MouseStatus.Pointer;

        /// <summary>
        /// Object under the pointer as found by CheckToChangeHoveredDisplayedObject, whose
        /// hoveredPortion tells which handle or the body was hit. Wheel, double-click, the popup
        /// menu and the range selection all act on it; On_MouseUp clears it.
        /// </summary>
        public DisplayedObject displayedObject_Hovered = null;
        /// <summary>
        /// Object whose edge or corner is being dragged. The two fields below hold the last preview
        /// rectangle and whether one was drawn; On_MouseUp commits that rectangle as the new
        /// location, or treats a corner press with no preview as a click that toggles Activated.
        /// </summary>
        public DisplayedObject displayedObject_Moving = null;
        public RectangleF locationRectangle_Prev_displayedObject_Moving;
        public Boolean drawed_locationRectangle_Prev_displayedObject_Moving = false;
        /// <summary>
        /// Curve or peak-table object in which a range selection is running; its locationRectangle
        /// bounds the selection in On_MouseMove. The two fields below hold the last drawn selection
        /// and whether any was drawn, which On_MouseUp uses to choose between applying a new range
        /// and resetting the view.
        /// </summary>
        public DisplayedObject displayedObject_MoveSelectingRectangle = null;
        public RectangleF selectingRectangle_Prev_displayedObject_MoveSelectingRectangle;
        public Boolean drawed_selectingRectangle_Prev_displayedObject_MoveSelectingRectangle = false;

        /// <summary>
        /// Setting this stores the cursor and also applies it through Cursor.Current at once, so
        /// the handlers switch cursors in one assignment.
        /// </summary>
        public Cursor Cursor_Current
        {
            get
            {
                return cursor_Current;
            }
            set
            {
                cursor_Current = value;
                Cursor.Current = cursor_Current;
            }
        }
        /// <summary>
        /// Cursor that was current when On_Paint first ran. It is restored after a completed paint
        /// and whenever the pointer is not over any handle.
        /// </summary>
        public Cursor cursor_Default;
        
        public Cursor cursor_Move;
        /// <summary>
        /// Loaded from the Icons folder under mainForm.systemDirectory on first read and cached in
        /// cursor_Move; shown over the four corner handles. The cursor properties below follow the
        /// same lazy pattern, so mainForm has to be assigned before any of them is read.
        /// </summary>
        public Cursor Cursor_Move
        {
            get
            {
                if (cursor_Move == null)
                {
                    cursor_Move = new Cursor(mainForm.systemDirectory + @"\Icons\lmove.cur");
                }
                return cursor_Move;
            }
        }

        public Point point_PreviousMoveCursor;

        public Cursor cursor_Current;

        public Cursor cursor_NewPeak;
        public Cursor Cursor_NewPeak
        {
            get
            {
                if (cursor_NewPeak == null)
                {
                    cursor_NewPeak = new Cursor(mainForm.systemDirectory + @"\Icons\NewPeak.cur");
                }
                return cursor_NewPeak;
            }
        }

        public Cursor cursor_TRCKWE;
        /// <summary>
        /// Shown while hovering over or dragging the left or right edge handle.
        /// </summary>
        public Cursor Cursor_TRCKWE
        {
            get
            {
                if (cursor_TRCKWE == null)
                {
                    cursor_TRCKWE = new Cursor(mainForm.systemDirectory + @"\Icons\TRCKWE.cur");
                }
                return cursor_TRCKWE;
            }
        }

        public Cursor cursor_TRCKNS;
        /// <summary>
        /// Shown while hovering over or dragging the top or bottom edge handle.
        /// </summary>
        public Cursor Cursor_TRCKNS
        {
            get
            {
                if (cursor_TRCKNS == null)
                {
                    cursor_TRCKNS = new Cursor(mainForm.systemDirectory + @"\Icons\TRCKNS.cur");
                }
                return cursor_TRCKNS;
            }
        }

        public Cursor cursor_TRCKNWSE;
        public Cursor Cursor_TRCKNWSE
        {
            get
            {
                if (cursor_TRCKNWSE == null)
                {
                    cursor_TRCKNWSE = new Cursor(mainForm.systemDirectory + @"\Icons\TRCKNWSE.cur");
                }
                return cursor_TRCKNWSE;
            }
        }

        public Cursor cursor_TRCKNESW;
        public Cursor Cursor_TRCKNESW
        {
            get
            {
                if (cursor_TRCKNESW == null)
                {
                    cursor_TRCKNESW = new Cursor(mainForm.systemDirectory + @"\Icons\TRCKNESW.cur");
                }
                return cursor_TRCKNESW;
            }
        }

        public Cursor cursor_BUSY;
        /// <summary>
        /// Set by On_Paint for the length of a pass and swapped back to cursor_Default only if it
        /// is still the current cursor when the pass completes, so a cursor chosen by other code
        /// during the paint is left alone.
        /// </summary>
        public Cursor Cursor_BUSY
        {
            get
            {
                if (cursor_BUSY == null)
                {
                    cursor_BUSY = new Cursor(mainForm.systemDirectory + @"\Icons\busy_m.cur");
                }
                return cursor_BUSY;
            }
        }
        
        public Point mouseDownPoint;
        public GraphicsPath selectRectGraphicsPath = new GraphicsPath();
        
        #endregion


        /// <summary>
        /// Context menu for a displayed object. It is rebuilt on every
        /// ShowPopupMenu_displayedObject call and disposed when replaced or when the form closes.
        /// </summary>
        public DevExpress.XtraBars.PopupMenu popupMenu = null;
        public DevExpress.XtraBars.BarManager barManager;
        /// <summary>
        /// One-shot timer started together with the popup menu; when it elapses while the menu is
        /// still open, the menu is hidden.
        /// </summary>
        public ObjectTimer popupMenuTimer = null;

        /// <summary>
        /// Called on the control's thread by OnTimedEvent_PopupMenu; HidePopup has the matching
        /// signature.
        /// </summary>
        public HidePopup_Delegate hidePopup_Delegate;
        public delegate void HidePopup_Delegate();

        #endregion

        #region On_Paint

        /// <summary>
        /// Paints the page grid. Pages are visited in list order while (xReal, yReal) tracks each
        /// page's top-left corner in the unscrolled grid and aa its column in the current row;
        /// subtracting the scroll bar values gives the page's rectangle in client coordinates.
        /// </summary>
        public void On_Paint(Object sender, PaintEventArgs e)
        {
            // Skip the whole pass while a hover move is being handled, so the hover search never
            // walks page paths that this loop is rebuilding.
            if (using_Mouse.WaitOne(0, true))
            {
                return;
            }
            // Captured once, on the first paint, and used afterwards as the cursor to return to.
            if (cursor_Default == null)
            {
                cursor_Default = Cursor.Current;
            }
            // The busy cursor marks a pass in progress; it is only taken down again if the pass
            // completes.
            Cursor.Current = Cursor_BUSY;
            invalidatedFromPainting_Current = false;
            // Raised only after the busy cursor and the flag are set, and reset as the very last
            // step, so every mouse handler bails out for the whole pass.
            using_On_Paint.Set();

            int xReal = 0, yReal = 0;

            // Column of the current page in its row. It starts at -1 because it is incremented
            // before use, so the first page is column 0.
            int aa = -1;
            for (int a = 0; a < printedPageList.Count; a++)
            {
                PrintedPage printedPage = (PrintedPage)printedPageList[a];
                aa++;

                // Whole row above the viewport: the row's bottom plus the slit is still above the
                // vertical scroll value. With rows 290 apart and vScroll 300, the first row has 0
                // + 290 < 300 and is skipped, while the second row (y 290) passes and is drawn at
                // y = -10, partly cut off.
                if (yReal + (printedPageDispSize.Height + slit_PrintPage) < printModule_Form.vScrollBar_PrintModule.Value)
                {
                    // Same column advance as at the end of the loop, so skipped pages still move
                    // the grid position forward for the pages after them.
                    if (aa == pagesPerLine - 1)
                    {
                        xReal = 0;
                        yReal = yReal + printedPageDispSize.Height + slit_PrintPage;
                        aa = -1;
                    }
                    else
                    {
                        xReal = xReal + printedPageDispSize.Width + slit_PrintPage;
                    }
                    // Empty the path so hit tests made before the next paint do not match a page
                    // that is now off screen.
                    if (printedPage.graphicsPath != null)
                    {
                        printedPage.graphicsPath.Reset();
                    }
                    continue;
                }
                // The page starts below the viewport. Later pages in the list sit on the same or a
                // lower row, so the loop stops here.
                if (yReal - printModule_Form.vScrollBar_PrintModule.Value > this.ClientRectangle.Height)
                {
                    break;
                }
                // The page lies entirely left or right of the visible horizontal range; only x is
                // advanced here and the page's path is emptied.
                if (xReal + (printedPageDispSize.Width + slit_PrintPage) < printModule_Form.hScrollBar_PrintModule.Value || xReal - printModule_Form.hScrollBar_PrintModule.Value > this.ClientRectangle.Width)
                {
                    xReal = xReal + printedPageDispSize.Width + slit_PrintPage;
                    if (printedPage.graphicsPath != null)
                    {
                        printedPage.graphicsPath.Reset();
                    }
                    continue;
                }

                // The path is created lazily and reused. It holds just the page's on-screen
                // rectangle, which CheckForHoveredPrintedPage tests against.
                if (printedPage.graphicsPath == null)
                {
                    printedPage.graphicsPath = new GraphicsPath();
                }
                else
                {
                    printedPage.graphicsPath.Reset();
                }
                // Grid position minus the scroll offsets gives client coordinates; for example,
                // grid (210, 290) with scroll (0, 300) lands at (210, -10).
                Rectangle locationRectangle = new Rectangle(xReal - printModule_Form.hScrollBar_PrintModule.Value, yReal - printModule_Form.vScrollBar_PrintModule.Value, printedPageDispSize.Width, printedPageDispSize.Height); ;
                printedPage.graphicsPath.AddRectangle(locationRectangle);

                // Only pages that touch the invalidated area are drawn, but the hit-test path
                // above is rebuilt for every visible page.
                if (e.ClipRectangle.IntersectsWith(locationRectangle))
                {
                    // Display is given the control, the paint Graphics, the page and clip
                    // rectangles, the primary screen bounds and the Screen surface value.
                    printedPage.Display(this, e.Graphics, locationRectangle, e.ClipRectangle, Screen.PrimaryScreen.Bounds, Printings.enum_DisplaySurface.Screen);
                }

                // After the last column, wrap to x 0 on the next row. With pagesPerLine 3, the
                // page in column 2 ends row 0 and the next page starts at y = height + slit.
                if (aa == pagesPerLine - 1)
                {
                    xReal = 0;
                    yReal = yReal + printedPageDispSize.Height + slit_PrintPage;
                    aa = -1;
                }
                else
                {
                    xReal = xReal + printedPageDispSize.Width + slit_PrintPage;
                }
            }
            // A pass during which invalidatedFromPainting_Current was raised again is treated as
            // incomplete, so input stays blocked until a later pass completes.
            if (invalidatedFromPainting_Current)
            {
                invalidatedFromPainting_Previous = true;
            }
            else
            {
                invalidatedFromPainting_Previous = false;
                havePaintedAfterCreating = true;
                if(Cursor.Current == Cursor_BUSY)
                {
                    Cursor_Current = cursor_Default;
                }
            }
            // Reset last, so the mouse handlers stay blocked through the flag updates and the
            // cursor restore as well.
            using_On_Paint.Reset();
        }

        #endregion

        #region CheckForHoveredPrintedPage
        /// <summary>
        /// Returns the first page in printedPageList whose last painted rectangle contains the
        /// point, or null. Paths of pages that On_Paint found off screen were emptied, so those
        /// pages cannot match; pages with no path yet are skipped.
        /// </summary>
        public PrintedPage CheckForHoveredPrintedPage(Point point)
        {
            for (int a = 0; a < printedPageList.Count; a++)
            {
                PrintedPage printedPage = (PrintedPage)printedPageList[a];
                if (printedPage.graphicsPath != null && printedPage.graphicsPath.IsVisible(point))
                {
                    return printedPage;
                }
            }
            return null;
        }
        #endregion

        #region HidePopup

        /// <summary>
        /// Hides the popup only when one exists and is open, so the timer callback may call it
        /// after the menu has been closed or replaced.
        /// </summary>
        public void HidePopup()
        {
            if (popupMenu != null)
            {
                if (popupMenu.Opened)
                {
                    popupMenu.HidePopup();
                }
            }
        }

        #endregion



        #region On_MouseEnter

        /// <summary>
        /// Gives the control focus as soon as the pointer enters; WinForms delivers MouseWheel to
        /// the focused control, so On_MouseWheel depends on this.
        /// </summary>
        public void On_MouseEnter(Object sender, EventArgs e)
        {
            this.Focus();
        }

        #endregion

        #region On_MouseWheel

        /// <summary>
        /// Zooms the hovered curve object around its current ranges: a positive Delta calls
        /// ExpandDisplayedDataRanges with 0.5, any other Delta, zero included, with 2. Hovered
        /// objects of any other usage are ignored.
        /// </summary>
        public void On_MouseWheel(Object sender, MouseEventArgs e)
        {
            if (using_On_Paint.WaitOne(0, true) || invalidatedFromPainting_Previous)
            {
                return;
            }
            if (displayedObject_Hovered != null)
            {
                // Kept so the field can be put back after UpdateDislay, whatever that redraw path
                // does to displayedObject_Hovered meanwhile.
                DisplayedObject displayedObject_Hovered_Local = displayedObject_Hovered;

                if (displayedObject_Hovered.usage == DisplayedObject.enum_Usage.DisplayedCurveList_PrintedPage || displayedObject_Hovered.usage == DisplayedObject.enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
                {
                    if (e.Delta > 0)
                    {
                        GraphicRelateds.ExpandDisplayedDataRanges(displayedObject_Hovered, 0.5f);  // zoom in
                    }
                    else
                    {
                        GraphicRelateds.ExpandDisplayedDataRanges(displayedObject_Hovered, 2);  // zoom out
                    }
                    displayedObject_Hovered.UpdateDislay();
                }

                displayedObject_Hovered = displayedObject_Hovered_Local;
            }
        }

        #endregion

        #region On_DoubleClick

        /// <summary>
        /// Resets the view of the hovered curve object. For a plain curve list it first steps back
        /// one entry of range history, and only when that reports false rebuilds the initial ranges
        /// from the detector data. A calibration curve object is reset to its initial ranges
        /// directly.
        /// </summary>
        public void On_DoubleClick(Object sender, EventArgs e)
        {
            if (using_On_Paint.WaitOne(0, true) || invalidatedFromPainting_Previous)
            {
                return;
            }
            if (displayedObject_Hovered != null)
            {
                DisplayedObject displayedObject_Hovered_Local = displayedObject_Hovered;

                if (displayedObject_Hovered.usage == DisplayedObject.enum_Usage.DisplayedCurveList_PrintedPage)
                {
                    // Only when stepping back reports false are the ranges rebuilt from the
                    // detector data; otherwise the earlier range just restored is what gets
                    // redrawn.
                    if (!GraphicRelateds.BackToPreviuosDisplayedDataRanges(displayedObject_Hovered.displayedCurveList))
                    {
                        DetectorData dD = null;
                        // A randomID_DisplayedObject of -1 marks an object that shows its own
                        // detector data, reached through the parent chain; any other value is
                        // looked up through the Sequence.
                        if (displayedObject_Hovered.randomID_DisplayedObject == -1)
                        {
                            dD = (DetectorData)displayedObject_Hovered.Get_ParentObject("DetectorData");
                        }
                        else
                        {
                            Sequence sequence = (Sequence)displayedObject_Hovered.Get_ParentObject("Sequence");
                            dD = sequence.Get_DetectorData(displayedObject_Hovered);
                        }

                        if (dD != null)
                        {
                            displayedObject_Hovered.CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(dD);
                        }
                    }
                    displayedObject_Hovered.UpdateDislay();
                }
                else if (displayedObject_Hovered.usage == DisplayedObject.enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
                {
                    CaliCurve.DetectorData detectorData_CaliCurve = null;
                    // With an id of -1 no calibration data is looked up, so the object is only
                    // redrawn.
                    if (displayedObject_Hovered.randomID_DisplayedObject != -1)
                    {
                        Sequence sequence = (Sequence)displayedObject_Hovered.Get_ParentObject("Sequence");
                        detectorData_CaliCurve = sequence.Get_DetectorData_CaliCurve(displayedObject_Hovered.randomID_DisplayedObject);
                    }

                    if (detectorData_CaliCurve != null)
                    {
                        displayedObject_Hovered.CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage_CaliCurve(detectorData_CaliCurve);
                    }
                    displayedObject_Hovered.UpdateDislay();
                }

                displayedObject_Hovered = displayedObject_Hovered_Local;
            }
        }

        #endregion













        
        #region ShowPopupMenu_displayedObject
        /// <summary>
        /// Builds and shows the context menu for displayedObject_Hovered at the mouse position. The
        /// three bar items belong to printModule_Form and are shared by every menu, so their Tag is
        /// set to the hovered object here and the item click handlers read their target back from
        /// that Tag.
        /// </summary>
        public void ShowPopupMenu_displayedObject(MouseEventArgs e)
        {
            // An earlier menu and its timer are disposed first, so at most one of each is alive
            // and an old timer cannot hide the new menu.
            if (popupMenu != null)
            {
                popupMenu.Dispose();
                popupMenu = null;
            }
            if (popupMenuTimer != null)
            {
                popupMenuTimer.Dispose();
                popupMenuTimer = null;
            }
            popupMenu = new PopupMenu(barManager);
            // CloseUp hides the three items again and stops the timer, so each showing starts from
            // hidden items.
            popupMenu.CloseUp += new EventHandler(popupMenu_CloseUp);
            try
            {
                // Each Tag is written before its item goes into the menu, so the click handler
                // sees the object this menu was opened for.
                printModule_Form.barButtonItem_PropertiesAndSettings.Tag = displayedObject_Hovered;

                popupMenu.AddItem(printModule_Form.barButtonItem_PropertiesAndSettings);

                printModule_Form.barButtonItem_Remove.Tag = displayedObject_Hovered;
                popupMenu.AddItem(printModule_Form.barButtonItem_Remove);

                printModule_Form.barButtonItem_Select.Tag = displayedObject_Hovered;
                popupMenu.AddItem(printModule_Form.barButtonItem_Select);

                // The caption follows the current state: Select for an inactive object, UnSelect
                // for an active one; barButtonItem_Select_ItemClick flips that state.
                if (!displayedObject_Hovered.Activated)
                {
                    printModule_Form.barButtonItem_Select.Caption = mainForm.phraseList["Select"];
                }
                else
                {
                    printModule_Form.barButtonItem_Select.Caption = mainForm.phraseList["UnSelect"];
                }

                // AutoReset is false, so Elapsed is raised at most once for this menu; if the user
                // closes the menu first, CloseUp disables the timer.
                popupMenuTimer = new ObjectTimer(10000, (object)printModule_Form.barButtonItem_NewDisplayedObject);
                popupMenuTimer.AutoReset = false;
                popupMenuTimer.Elapsed += new ElapsedEventHandler(this.OnTimedEvent_PopupMenu);
                popupMenuTimer.Enabled = true;
            }
            catch (Exception) { }

            // Errors in either block are caught and dropped, so the method does not throw back
            // into the mouse handling that called it.
            try
            {
                printModule_Form.barButtonItem_PropertiesAndSettings.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                // Page-index objects get only the properties entry; Remove and Select stay hidden
                // for them.
                if (displayedObject_Hovered.usage != DisplayedObject.enum_Usage.PageIndex)
                {
                    printModule_Form.barButtonItem_Remove.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                    printModule_Form.barButtonItem_Select.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                }

                // e carries client coordinates, which PointToScreen turns into the screen point
                // that ShowPopup expects.
                popupMenu.ShowPopup(PointToScreen(new Point(e.X, e.Y)));
            }
            catch (Exception ) { }
        }
        #endregion

        #region OnTimedEvent_PopupMenu
        /// <summary>
        /// Runs when the popup timer elapses. Elapsed handlers of System.Timers timers can run on a
        /// worker thread, so the hide is handed to the control's thread through
        /// Threadings.BeginInvoke with hidePopup_Delegate instead of touching the menu here.
        /// </summary>
        public void OnTimedEvent_PopupMenu(Object source, ElapsedEventArgs e)
        {
            if (popupMenu.Opened)
            {
                Threadings.BeginInvoke(this, hidePopup_Delegate, new object[0]);
            }
        }

        #endregion

        #region popupMenu_CloseUp
        /// <summary>
        /// Stops a pending timer and hides all three shared items, undoing what
        /// ShowPopupMenu_displayedObject made visible.
        /// </summary>
        private void popupMenu_CloseUp(object sender, EventArgs e)
        {
            popupMenuTimer.Enabled = false;
            printModule_Form.barButtonItem_PropertiesAndSettings.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            printModule_Form.barButtonItem_Remove.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            printModule_Form.barButtonItem_Select.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
        }

        #endregion

        #region GetSelectedFromUser_PrintedPage

        /// <summary>
        /// Asks the user for a page by its 1-based number. Items are added in list order, so the
        /// chosen list index is also the page's index in printedPageList; a cancel or no selection
        /// yields null.
        /// </summary>
        public PrintedPage GetSelectedFromUser_PrintedPage()
        {
            // Dialog for selecting Step item
            GenericListBoxForm genericListBoxForm = new GenericListBoxForm();
            genericListBoxForm.mainForm = mainForm;
            genericListBoxForm.Text = mainForm.phraseList["Please select a Page"];

            for (int a = 0; a < printedPageList.Count; a++)
            {
                PrintedPage printedPage = (PrintedPage)printedPageList[a];
                genericListBoxForm.listBox_Items.Items.Add(printedPage.IndexInList_1_Based);
            }
            // No preselection, so pressing OK without picking anything leaves SelectedIndex at -1
            // and returns null.
            genericListBoxForm.listBox_Items.SelectedIndex = -1;

            if (genericListBoxForm.ShowDialog(this) == DialogResult.OK && genericListBoxForm.listBox_Items.SelectedIndex != -1)
            {
                return (PrintedPage)printedPageList[genericListBoxForm.listBox_Items.SelectedIndex];
            }
            genericListBoxForm.Dispose();
            return null;
        }

        #endregion

        #region Printed page

        #region barButtonItem_NewPrintedPage_ItemClick
        /// <summary>
        /// Appends a page that takes its layout from the current last page and then copies the
        /// page-index items from the first page, so the new page matches the others.
        /// </summary>
        public void barButtonItem_NewPrintedPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            PrintedPage printedPage = new PrintedPage(printModule.printedPageList);
            if (printModule.printedPageList.Count > 0)
            {
                // With an empty list the new page keeps whatever state its constructor gave it.
                printedPage.CopyFrom(printModule.printedPageList[printModule.printedPageList.Count - 1]);
            }
            printedPage.CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject();

            if (printModule.printedPageList.Count > 0)
            {
                // The first two objects of the first page are passed to
                // CopyFrom_pageIndexItemList; On_MouseUp gives objects at positions 0 and 1 the
                // same module-wide treatment when they are moved.
                printedPage.displayedObjectList.CopyFrom_pageIndexItemList(printModule.printedPageList[0].displayedObjectList[0]);
                printedPage.displayedObjectList.CopyFrom_pageIndexItemList(printModule.printedPageList[0].displayedObjectList[1]);
            }

            printModule.printedPageList.Add(printedPage);

            // The form's size-changed routine runs with the new page once the list already
            // contains it.
            printModule_Form.Do_PrintModule_Form_SizeChanged(printedPage);

            // Clearing the Tag means the next page command that finds no context asks the user
            // which page to use.
            printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;
        }
        #endregion

        #region barButtonItem_InsertPrintedPage_ItemClick
        /// <summary>
        /// Inserts a copy of the current page in front of it. The current page comes from the Tag;
        /// without one the index is 0, so the first page is copied and the copy goes to the top.
        /// Example: pages A, B, C with B current (index 1) give A, copy of B, B, C.
        /// </summary>
        public void barButtonItem_InsertPrintedPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            PrintedPage currentPrintedPage = (PrintedPage)printModule_Form.barButtonItem_NewDisplayedObject.Tag;

            #region Get index
            int index = 0;
            if (currentPrintedPage != null)
            {
                index = currentPrintedPage.IndexInList;
            }
            #endregion

            // Create new Page
            PrintedPage printedPage = new PrintedPage(printModule.printedPageList);
            if (printModule.printedPageList.Count > 0)
            {
                // The index is read before the insert, so the copy source is the page that is then
                // pushed down one place.
                printedPage.CopyFrom(printModule.printedPageList[index]);
            }
            printedPage.CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject();

            if (printModule.printedPageList.Count > 0)
            {
                printedPage.displayedObjectList.CopyFrom_pageIndexItemList(printModule.printedPageList[0].displayedObjectList[0]);
                printedPage.displayedObjectList.CopyFrom_pageIndexItemList(printModule.printedPageList[0].displayedObjectList[1]);
            }

            printModule.printedPageList.Insert(index, printedPage);

            printModule_Form.Do_PrintModule_Form_SizeChanged(printedPage);

            printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;
        }
        #endregion

        #region barButtonItem_RemovePrintedPage_ItemClick
        /// <summary>
        /// Removes a page: the Tag page if set; otherwise the user picks one when there are
        /// several, the only page is taken when there is one, and nothing happens when the list is
        /// empty or the dialog is cancelled.
        /// </summary>
        public void barButtonItem_RemovePrintedPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            PrintedPage printedPage = (PrintedPage)printModule_Form.barButtonItem_NewDisplayedObject.Tag;
            if (printedPage == null)
            {
                if (printModule.printedPageList.Count > 1)
                {
                    printedPage = GetSelectedFromUser_PrintedPage();
                }
                else if (printModule.printedPageList.Count == 1)
                {
                    printedPage = (PrintedPage)printModule.printedPageList[0];
                }
            }

            if (printedPage != null)
            {
                // The page is flagged for layout rearrangement before it leaves the list.
                printedPage.Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage();

                // The removed page's index chooses what to show next: the page that moved into its
                // slot, or the new last page if the last one went. Removing C from A, B, C gives
                // index 2 = Count, so index 1 (B) is shown; removing the only page gives -1 and
                // null is passed on.
                int currentIndex = printedPage.IndexInList;
                printModule.printedPageList.Remove(printedPage);
                if (currentIndex == printModule.printedPageList.Count)
                {
                    currentIndex = printModule.printedPageList.Count - 1;
                }

                if (currentIndex > -1 && currentIndex < printModule.printedPageList.Count)
                {
                    printModule_Form.Do_PrintModule_Form_SizeChanged((PrintedPage)printModule.printedPageList[currentIndex]);
                }
                else
                {
                    printModule_Form.Do_PrintModule_Form_SizeChanged(null);
                }

                printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;
            }
        }
        #endregion

        #region barButtonItem_ToPrintPage_ItemClick
        /// <summary>
        /// Prints one page through the PrintModule found above it in the parent chain, which may
        /// differ from the printModule field; -1 is passed as ToPrint's first argument.
        /// </summary>
        public void barButtonItem_ToPrintPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            PrintedPage printedPage = (PrintedPage)printModule_Form.barButtonItem_NewDisplayedObject.Tag;
            if (printedPage == null)
            {
                printedPage = GetSelectedFromUser_PrintedPage();
            }
            if (printedPage == null)
            {
                return;
            }
            // This local printModule shadows the field of the same name for the rest of the
            // method.
            PrintModule printModule = (PrintModule)printedPage.Get_ParentObject("PrintModule");

            printModule.ToPrint(-1, printedPage);

            printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;
        }
        #endregion

        #region barButtonItem_ApplyToAllPages_ItemClick
        /// <summary>
        /// Copies the model page's layout onto every other page of the same module. All other pages
        /// are flagged for layout rearrangement in a first pass, before any copying, and the model
        /// is compared by reference (cast to object) so it is never copied onto itself.
        /// </summary>
        public void barButtonItem_ApplyToAllPages_ItemClick(object sender, ItemClickEventArgs e)
        {
            PrintedPage printedPage_model = (PrintedPage)printModule_Form.barButtonItem_NewDisplayedObject.Tag;
            if (printedPage_model == null)
            {
                printedPage_model = GetSelectedFromUser_PrintedPage();
            }
            if (printedPage_model == null)
            {
                return;
            }
            PrintModule printModule = (PrintModule)printedPage_model.Get_ParentObject("PrintModule");

            for (int a = 0; a < printModule.printedPageList.Count; a++)
            {
                if (printModule.printedPageList[a] != (object)printedPage_model)
                {
                    printModule.printedPageList[a].Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage();
                }
            }

            for (int a = 0; a < printModule.printedPageList.Count; a++)
            {
                if (printModule.printedPageList[a] != (object)printedPage_model)
                {
                    printModule.printedPageList[a].CopyFrom(printedPage_model);
                    printModule.printedPageList[a].CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject();
                }
            }

            // Refresh repaints synchronously, so the copied layouts are on screen before the
            // method returns.
            this.Refresh();

            printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;
        }
        #endregion

        #region barButtonItem_ApplyToAllPrintModules_ItemClick
        /// <summary>
        /// Same as the per-module version, but over every module in printModuleList; the model page
        /// is skipped by reference wherever it appears.
        /// </summary>
        public void barButtonItem_ApplyToAllPrintModules_ItemClick(object sender, ItemClickEventArgs e)
        {
            PrintedPage printedPage_model = (PrintedPage)printModule_Form.barButtonItem_NewDisplayedObject.Tag;
            if (printedPage_model == null)
            {
                printedPage_model = GetSelectedFromUser_PrintedPage();
            }
            if (printedPage_model == null)
            {
                return;
            }

            // Within each module the flagging pass covers all its pages before its copy pass
            // starts, as on a single module.
            for (int a = 0; a < printModuleList.Count; a++)
            {
                PrintModule printModule = (PrintModule)printModuleList[a];

                for (int b = 0; b < printModule.printedPageList.Count; b++)
                {
                    if (printModule.printedPageList[b] != (object)printedPage_model)
                    {
                        printModule.printedPageList[b].Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage();
                    }
                }

                for (int b = 0; b < printModule.printedPageList.Count; b++)
                {
                    if (printModule.printedPageList[b] != (object)printedPage_model)
                    {
                        printModule.printedPageList[b].CopyFrom(printedPage_model);
                        printModule.printedPageList[b].CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject();
                    }
                }
            }

            this.Refresh();

            printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;
        }
        #endregion

        #region barButtonItem_ApplyToAllSamples_ItemClick
        /// <summary>
        /// Including the DetectorData of current DetectorData
        /// </summary> 	
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void barButtonItem_ApplyToAllSamples_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Refuses to run while the sequence has a steps scheduler, since the walk below
            // rewrites pages of every sample in it.
            Sequence sequence = (Sequence)printModule.Get_ParentObject("Sequence");
            if (sequence.stepsScheduler != null)
            {
                MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
                return;
            }
            PrintedPage printedPage_model = (PrintedPage)printModule_Form.barButtonItem_NewDisplayedObject.Tag;
            if (printedPage_model == null)
            {
                printedPage_model = GetSelectedFromUser_PrintedPage();
            }
            if (printedPage_model == null)
            {
                return;
            }

            for (int a = 0; a < sequence.stepList.Count; a++)
            {
                // Only steps that exist and whose runtime type is named Sample are visited;
                // CheckToCreateDefaultMembers runs on each first, so its default members exist
                // before its runs are walked.
                if (sequence.stepList[a].Exist && sequence.stepList[a].GetType().Name == "Sample")
                {
                    Sample sample = (Sample)sequence.stepList[a];
                    sample.CheckToCreateDefaultMembers();

                    for (int b = 0; b < sample.sampleRunList.Count; b++)
                    {
                        SampleRun sampleRun = (SampleRun)sample.sampleRunList[b];
                        for (int c = 0; c < sampleRun.runnableSectionList.Count; c++)
                        {
                            // Of each GUI_TimeProgram section only the print modules of the first
                            // detector data entry are updated.
                            if (sampleRun.runnableSectionList[c].GetType().Name == "GUI_TimeProgram")
                            {
                                GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[c];
                                // Sections without any detector data are skipped.
                                if (gUI_TimeProgram.detectorDataList.Count > 0)
                                {
                                    for (int d = 0; d < gUI_TimeProgram.detectorDataList[0].printModuleList.Count; d++)
                                    {
                                        PrintModule printModule = (PrintModule)gUI_TimeProgram.detectorDataList[0].printModuleList[d];

                                        for (int f = 0; f < printModule.printedPageList.Count; f++)
                                        {
                                            if (printModule.printedPageList[f] != (object)printedPage_model)
                                            {
                                                printModule.printedPageList[f].Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage();
                                            }
                                        }

                                        for (int f = 0; f < printModule.printedPageList.Count; f++)
                                        {
                                            if (printModule.printedPageList[f] != (object)printedPage_model)
                                            {
                                                // CheckToDeSerializeFromIdle is called on each
                                                // target page before CopyFrom overwrites it,
                                                // followed by the same range check used by the other
                                                // apply commands.
                                                printModule.printedPageList[f].CheckToDeSerializeFromIdle();
                                                printModule.printedPageList[f].CopyFrom(printedPage_model);
                                                printModule.printedPageList[f].CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject();
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }

            this.Refresh();

            printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;
        }
        #endregion

        #region barButtonItem_ApplyToSystemDefaultPage_ItemClick
        /// <summary>
        /// Stores a detached copy of a page as a program default. Built with new
        /// PrintedPage(mainForm) rather than a list, it becomes the sample default in detector-data
        /// modules and the sequence default in sequence modules; the defaults are saved either way.
        /// </summary>
        public void barButtonItem_ApplyToSystemDefaultPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            PrintedPage printedPage = (PrintedPage)printModule_Form.barButtonItem_NewDisplayedObject.Tag;
            if (printedPage == null)
            {
                printedPage = GetSelectedFromUser_PrintedPage();
            }
            if (printedPage == null)
            {
                return;
            }

            PrintedPage printedPage_Copy = new PrintedPage(mainForm);
            printedPage_Copy.CopyFrom(printedPage);

            if (printModuleList.usage == PrintModuleList.enum_Usage.DetectorData)
            {
                mainForm.Default_PrintedPage_Sample = printedPage_Copy;
            }
            else
                if (printModuleList.usage == PrintModuleList.enum_Usage.Sequence)
                {
                    mainForm.Default_PrintedPage_Sequence = printedPage_Copy;
                }

            // Saved even when the list usage matched neither case and no default was replaced.
            mainForm.Save_Default_PrintedPage();
        }
        #endregion

        #endregion

        #region DisplayedObject

        #region barButtonItem_NewDisplayedObject_ItemClick
        /// <summary>
        /// The menu entry opens the short usage list, which carries a button for the full list.
        /// </summary>
        public void barButtonItem_NewDisplayedObject_ItemClick(object sender, ItemClickEventArgs e)
        {
            DO_barButtonItem_NewDisplayedObject_ItemClick(true);
        }
        #endregion

        #region simpleButton_MoreItems_Click
        /// <summary>
        /// The More-items button opens the full usage list; it is wired up on the short-list
        /// dialog, so this opens a second dialog over the first.
        /// </summary>
        public void simpleButton_MoreItems_Click(object sender, EventArgs e)
        {
            DO_barButtonItem_NewDisplayedObject_ItemClick(false);
        }

        #endregion

        #region DO_barButtonItem_NewDisplayedObject_ItemClick
        /// <summary>
        /// Creates a displayed object through a chain of dialogs: usage, target page, then
        /// depending on usage the samples, sample run, detector, standard component or calibration
        /// source, and finally places it as a 50 x 50 box at the page's margin corner. A cancelled
        /// dialog ends the method without adding anything, except that a cancelled sample choice
        /// still adds calibration objects with no sample.
        /// </summary>
        public void DO_barButtonItem_NewDisplayedObject_ItemClick(bool moreItems)
        {
            Sequence sequence = (Sequence)printModule.Get_ParentObject("Sequence");

            // Dialog for selecting Step function
            GenericListBoxForm genericListBoxForm = new GenericListBoxForm();
            // The More button is shown only on the short list, and only there is its click wired
            // to open the full list.
            genericListBoxForm.simpleButton_MoreItems.Visible = moreItems;
            if (moreItems)
            {
                genericListBoxForm.simpleButton_MoreItems.Click += new EventHandler(simpleButton_MoreItems_Click);
            }
            genericListBoxForm.mainForm = mainForm;
            genericListBoxForm.Text = mainForm.phraseList["Please select a Displayed Object Usage"];
            // Enum names serve as keys. displayedObjectUsages keeps them in the same order as the
            // phrases shown in the list box, so SelectedIndex maps straight back to a usage name.
            string[] displayedObjectUsagesStatic = Enum.GetNames(typeof(DisplayedObject.enum_Usage));

            ArrayList displayedObjectUsages = new ArrayList();
            if (moreItems)
            {
                // Short list: only the eleven usages named in the condition below.
                for (int a = 0; a < displayedObjectUsagesStatic.Length; a++)
                {
                    if (displayedObjectUsagesStatic[a] == DisplayedObject.enum_Usage.DisplayedCurveList_PrintedPage.ToString() ||
                        displayedObjectUsagesStatic[a] == DisplayedObject.enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage.ToString() ||
                        displayedObjectUsagesStatic[a] == DisplayedObject.enum_Usage.DisplayedCurveList_CaliData_PrintedPage.ToString() ||
                        displayedObjectUsagesStatic[a] == DisplayedObject.enum_Usage.DetectorPeak_PrintedPage.ToString() ||
                        displayedObjectUsagesStatic[a] == DisplayedObject.enum_Usage.DetectorPeak_SelectedSamples_PrintedPage.ToString() ||
                        displayedObjectUsagesStatic[a] == DisplayedObject.enum_Usage.SummaryReport_PrintedPage.ToString() ||
                        displayedObjectUsagesStatic[a] == DisplayedObject.enum_Usage.SampleRunInformations.ToString() ||
                        displayedObjectUsagesStatic[a] == DisplayedObject.enum_Usage.InstrumentDescriptions.ToString() ||
                        displayedObjectUsagesStatic[a] == DisplayedObject.enum_Usage.OperationDescriptions.ToString() ||
                        displayedObjectUsagesStatic[a] == DisplayedObject.enum_Usage.MultiLineRemark.ToString() ||
                        displayedObjectUsagesStatic[a] == DisplayedObject.enum_Usage.Image.ToString())
                    {
                        // SummaryReport is offered only when the sequence standards use GPC; every
                        // other listed usage passes this test.
                        if (!(sequence.standards.usage != Standards.enum_Usage.GPC && displayedObjectUsagesStatic[a] == DisplayedObject.enum_Usage.SummaryReport_PrintedPage.ToString()))
                        {
                            displayedObjectUsages.Add(displayedObjectUsagesStatic[a]);
                            genericListBoxForm.listBox_Items.Items.Add(mainForm.phraseList.GetDisplayedObjectUsagePhrase(displayedObjectUsagesStatic[a]));
                        }
                    }
                }
            }
            else
            {
                for (int a = 0; a < displayedObjectUsagesStatic.Length; a++)
                {
                    // Full list: every usage except PageIndex, with the same GPC rule for the
                    // summary report.
                    if (displayedObjectUsagesStatic[a] != DisplayedObject.enum_Usage.PageIndex.ToString())
                    {
                        if (!(sequence.standards.usage != Standards.enum_Usage.GPC && displayedObjectUsagesStatic[a] == DisplayedObject.enum_Usage.SummaryReport_PrintedPage.ToString()))
                        {
                            displayedObjectUsages.Add(displayedObjectUsagesStatic[a]);
                            genericListBoxForm.listBox_Items.Items.Add(mainForm.phraseList.GetDisplayedObjectUsagePhrase(displayedObjectUsagesStatic[a]));
                        }
                    }
                }
            }

            genericListBoxForm.listBox_Items.SelectedIndex = -1;

            // The target page is asked for only after a usage has been chosen.
            if (genericListBoxForm.ShowDialog(this) == DialogResult.OK && genericListBoxForm.listBox_Items.SelectedIndex != -1)
            {
                // Get PrintedPage item
                PrintedPage printedPage = (PrintedPage)printModule_Form.barButtonItem_NewDisplayedObject.Tag;
                if (printedPage == null)
                {
                    printedPage = GetSelectedFromUser_PrintedPage();
                }
                if (printedPage == null)
                {
                    return;
                }

                // Get location
                Rectangle rectangle = printedPage.marginsRectangle;

                // Create new DisplayedObject
                DisplayedObject displayedObject = new DisplayedObject(printedPage.displayedObjectList, DisplayedObject.Get_enum_Usage((String)displayedObjectUsages[genericListBoxForm.listBox_Items.SelectedIndex]));
                displayedObject.BackColor = Color.LightBlue;

                #region All pages together

                // Usages that summarise several samples: they store a set of selected sample ids
                // and a detector channel rather than a single source object.
                if (displayedObject.usage == DisplayedObject.enum_Usage.DetectorPeak_SelectedSamples_PrintedPage || displayedObject.usage == DisplayedObject.enum_Usage.SummaryReport_PrintedPage)
                {
                    GenericListBoxForm genericListBoxForm_StdComponent = null;
                    if(displayedObject.usage == DisplayedObject.enum_Usage.DetectorPeak_SelectedSamples_PrintedPage)
                    {
                        genericListBoxForm_StdComponent = new GenericListBoxForm();
                        genericListBoxForm_StdComponent.mainForm = mainForm;

                        // LCGC standards offer their non-internal components by name; GPC
                        // standards offer their unknown components, with a generic label plus the
                        // 1-based index for a component whose name is empty.
                        if (sequence.standards.usage == Standards.enum_Usage.LCGC)
                        {
                            genericListBoxForm_StdComponent.Text = mainForm.phraseList["Please select a Standard Component"];

                            for (int b = 0; b < sequence.standards.stdComponetList.Count; b++)
                            {
                                if (!sequence.standards.stdComponetList[b].IsInternal)
                                {
                                    genericListBoxForm_StdComponent.listBox_Items.Items.Add(sequence.standards.stdComponetList[b].Name);
                                }
                            }
                        }
                        else
                            if (sequence.standards.usage == Standards.enum_Usage.GPC)
                            {
                                genericListBoxForm_StdComponent.Text = mainForm.phraseList["Please select a Unknown Component"];

                                for (int b = 0; b < sequence.standards.stdComponetList_Unkown.Count; b++)
                                {
                                    if (sequence.standards.stdComponetList_Unkown[b].Name != "")
                                    {
                                        genericListBoxForm_StdComponent.listBox_Items.Items.Add(sequence.standards.stdComponetList_Unkown[b].Name);
                                    }
                                    else
                                    {
                                        genericListBoxForm_StdComponent.listBox_Items.Items.Add(mainForm.phraseList["Unknown Components"] + " : " + sequence.standards.stdComponetList_Unkown[b].IndexInList_1_Based);
                                    }
                                }
                            }

                        genericListBoxForm_StdComponent.listBox_Items.SelectedIndex = -1;
                        // An empty component list ends the method with the message about creating
                        // GPC unknown components, shown for either standards type.
                        if (genericListBoxForm_StdComponent.listBox_Items.Items.Count > 0)
                        {
                            if (genericListBoxForm_StdComponent.ShowDialog(this) != DialogResult.OK || genericListBoxForm_StdComponent.listBox_Items.SelectedIndex == -1)
                            {
                                genericListBoxForm_StdComponent.Dispose();
                                return;
                            }
                        }
                        else
                        {
                            genericListBoxForm_StdComponent.Dispose();

                            MessageBox.Show(mainForm.phraseList["GPC Unknown Component have to be created"]);
                            return;

                        }
                    }

                    GenericListForMultiSelectionForm genericListForMultiSelectionForm = new GenericListForMultiSelectionForm();
                    genericListForMultiSelectionForm.mainForm = mainForm;
                    genericListForMultiSelectionForm.usage = GenericListForMultiSelectionForm.enum_Usage.SelectedSamples;
                    Step_ProSimpList step_ProSimpList = null;
                    // The multi-selection form lists existing samples for LCGC and existing
                    // unknown samples for GPC; for any other standards usage dataSource stays null
                    // and the method returns.
                    if (sequence.standards.usage == Standards.enum_Usage.LCGC)
                    {
                        step_ProSimpList = sequence.stepList.GetExistingSamples_Step_ProSimp();
                        genericListForMultiSelectionForm.dataSource = step_ProSimpList;
                    }
                    else
                        if (sequence.standards.usage == Standards.enum_Usage.GPC)
                        {
                            step_ProSimpList = sequence.stepList.GetExistingSamples_Unkown_Step_ProSimp();
                            genericListForMultiSelectionForm.dataSource = step_ProSimpList;
                        }
                    // Cancelling the sample selection, or having no data source, ends the method
                    // and disposes the component dialog if one was created.
                    if (genericListForMultiSelectionForm.dataSource != null && genericListForMultiSelectionForm.ShowDialog() == DialogResult.OK)
                    {
                        GenericListBoxForm genericListBoxForm_detector = new GenericListBoxForm();
                        genericListBoxForm_detector.mainForm = mainForm;
                        genericListBoxForm_detector.Text = mainForm.phraseList["Please select a Detector"];
                        for (int l = 0; l < sequence.usedDetectorList.Count; l++)
                        {
                            // Detectors are listed as 1, 2, ... by position. OK without a choice
                            // falls back to the first one, and the stored channel is the 0-based
                            // index cast to byte.
                            genericListBoxForm_detector.listBox_Items.Items.Add((l + 1).ToString());
                        }
                        genericListBoxForm_detector.listBox_Items.SelectedIndex = -1;
                        if (genericListBoxForm_detector.ShowDialog() == DialogResult.OK)
                        {
                            if (genericListBoxForm_detector.listBox_Items.SelectedIndex == -1)
                            {
                                genericListBoxForm_detector.listBox_Items.SelectedIndex = 0;
                            }
                            displayedObject.DisplayedChannel_CaliCurve = (byte)genericListBoxForm_detector.listBox_Items.SelectedIndex;
                        }
                        else
                        {
                            genericListBoxForm_detector.Dispose();
                            genericListForMultiSelectionForm.Dispose();
                            return;
                        }
                        genericListBoxForm_detector.Dispose();

                        if (genericListBoxForm_StdComponent != null)
                        {
                            if (sequence.standards.usage == Standards.enum_Usage.LCGC)
                            {
                                // The component is found by indexing stdComponetList, or
                                // stdComponetList_Unkown for GPC, with the text of the chosen list
                                // item.
                                displayedObject.randomID_StdComponet_Sequence = sequence.standards.stdComponetList[genericListBoxForm_StdComponent.listBox_Items.Items[genericListBoxForm_StdComponent.listBox_Items.SelectedIndex].ToString()].randomID;
                            }
                            else
                            {

                                if (sequence.standards.usage == Standards.enum_Usage.GPC)
                                {
                                    displayedObject.randomID_StdComponet_Sequence = sequence.standards.stdComponetList_Unkown[genericListBoxForm_StdComponent.listBox_Items.Items[genericListBoxForm_StdComponent.listBox_Items.SelectedIndex].ToString()].randomID;
                                }
                            }
                        }
                        // Rebuilt from scratch: only rows that exist, are marked Selected and
                        // whose function is Sample contribute their randomID.
                        displayedObject.selectedSamples.Clear();
                        for (int a = 0; a < step_ProSimpList.Count; a++)
                        {
                            if (step_ProSimpList[a].Exist && step_ProSimpList[a].Selected && step_ProSimpList[a].Function == Step.enum_SupportedFunctions.Sample.ToString())
                            {
                                displayedObject.selectedSamples.Add(step_ProSimpList[a].randomID);
                            }
                        }
                        // Peak columns default to the averaged summary layout for these
                        // multi-sample objects.
                        displayedObject.displayedPeakPropertyList.UpdateDefaultList(PeakList.enum_Usage.Generic_Averaged_Summary);
                        genericListForMultiSelectionForm.Dispose();
                    }
                    else
                    {
                        if (genericListBoxForm_StdComponent != null)
                        {
                            genericListBoxForm_StdComponent.Dispose();
                        }
                        return;
                    }
                    if (genericListBoxForm_StdComponent != null)
                    {
                        genericListBoxForm_StdComponent.Dispose();
                    }
                }

                #endregion

                #region one page belongs to one sample run

                else
                    if (displayedObject.usage == DisplayedObject.enum_Usage.DetectorPeak_PrintedPage || displayedObject.usage == DisplayedObject.enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage || displayedObject.usage == DisplayedObject.enum_Usage.DisplayedCurveList_CaliData_PrintedPage ||
                        displayedObject.usage == DisplayedObject.enum_Usage.DisplayedCurveList_PrintedPage ||
                        displayedObject.usage == DisplayedObject.enum_Usage.SampleName ||
                        displayedObject.usage == DisplayedObject.enum_Usage.SampleDescriptions ||
                        displayedObject.usage == DisplayedObject.enum_Usage.SampleIndex ||
                        displayedObject.usage == DisplayedObject.enum_Usage.SampleRun_runDateTime ||
                        displayedObject.usage == DisplayedObject.enum_Usage.SampleRunIndex ||
                        displayedObject.usage == DisplayedObject.enum_Usage.SampleRunInformations)
                    {
                        // Dialog for selecting sample
                        GenericListBoxForm genericListBoxForm_sampleLocation = new GenericListBoxForm();
                        genericListBoxForm_sampleLocation.mainForm = mainForm;
                        genericListBoxForm_sampleLocation.Text = mainForm.phraseList["Please select a Sample"];
                        // In a detector-data module the list starts with a current-object entry,
                        // which binds the new object to the module's own detector data through an
                        // id of -1.
                        if (printModuleList.usage == PrintModuleList.enum_Usage.DetectorData)
                        {
                            genericListBoxForm_sampleLocation.listBox_Items.Items.Add(mainForm.phraseList["Current object"]);
                        }
                        for (int a = 0; a < sequence.stepList.Count; a++)
                        {
                            if (sequence.stepList[a].Exist && sequence.stepList[a].function == Step.enum_SupportedFunctions.Sample)
                            {
                                genericListBoxForm_sampleLocation.listBox_Items.Items.Add(sequence.stepList[a].Name);
                            }
                        }
                        genericListBoxForm_sampleLocation.listBox_Items.SelectedIndex = -1;

                        if (genericListBoxForm_sampleLocation.ShowDialog(this) == DialogResult.OK && genericListBoxForm_sampleLocation.listBox_Items.SelectedIndex != -1)
                        {
                            String text = (String)genericListBoxForm_sampleLocation.listBox_Items.Items[genericListBoxForm_sampleLocation.listBox_Items.SelectedIndex];
                            // In a sample's print module "Current object" heads the list, so the samples start at the second item.
                            int indexOfSample = genericListBoxForm_sampleLocation.listBox_Items.SelectedIndex - (printModuleList.usage == PrintModuleList.enum_Usage.DetectorData ? 1 : 0);

                            // Calibration objects store the chosen sample in
                            // randomID_DisplayedObject_Sample_CaliCurve, -1 for the current
                            // object; their curve data is resolved later in the standard-component
                            // step.
                            if (displayedObject.usage == DisplayedObject.enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage || displayedObject.usage == DisplayedObject.enum_Usage.DisplayedCurveList_CaliData_PrintedPage)
                            {
                                if (printModuleList.usage == PrintModuleList.enum_Usage.DetectorData && text == mainForm.phraseList["Current object"])
                                {
                                    displayedObject.randomID_DisplayedObject_Sample_CaliCurve = -1;
                                }
                                else
                                {
                                    // The list was built from every existing Sample step in step
                                    // order, and GetStep is asked with Both_Standard_Unknown and
                                    // indexOfSample. Example: current-object entry, S1, S2 with S2
                                    // chosen gives SelectedIndex 2 and indexOfSample 1.
                                    // CheckToCreateDefaultMembers runs on the sample before its id
                                    // is read.
                                    Sample sample = (Sample)sequence.stepList.GetStep(Step.enum_SupportedFunctions.Sample, Calculations.enum_Usage.Both_Standard_Unknown, indexOfSample);
                                    sample.CheckToCreateDefaultMembers();
                                    displayedObject.randomID_DisplayedObject_Sample_CaliCurve = sample.randomID;
                                }
                            }
                            else
                            {
                                if (printModuleList.usage == PrintModuleList.enum_Usage.DetectorData && text == mainForm.phraseList["Current object"])
                                {
                                    displayedObject.randomID_DisplayedObject = -1;
                                }
                                else
                                {
                                    Sample sample = (Sample)sequence.stepList.GetStep(Step.enum_SupportedFunctions.Sample, Calculations.enum_Usage.Both_Standard_Unknown, indexOfSample);
                                    sample.CheckToCreateDefaultMembers();

                                    // Run-level usages need a sample run: with exactly one run it
                                    // is taken directly, with any other count the user picks one.
                                    if (displayedObject.usage == DisplayedObject.enum_Usage.DetectorPeak_PrintedPage || displayedObject.usage == DisplayedObject.enum_Usage.DisplayedCurveList_PrintedPage || displayedObject.usage == DisplayedObject.enum_Usage.SampleRun_runDateTime || displayedObject.usage == DisplayedObject.enum_Usage.SampleRunIndex || displayedObject.usage == DisplayedObject.enum_Usage.SampleRunInformations)
                                    {
                                        DetectorData detectorData = null;
                                        if (sample.sampleRunList.Count == 1)
                                        {
                                            // Objects that show run details bind to the run's
                                            // randomID and are placed, added and displayed right
                                            // here, returning early and skipping the common
                                            // placement at the end of the method.
                                            if (displayedObject.usage == DisplayedObject.enum_Usage.SampleRun_runDateTime || displayedObject.usage == DisplayedObject.enum_Usage.SampleRunIndex || displayedObject.usage == DisplayedObject.enum_Usage.SampleRunInformations)
                                            {
                                                displayedObject.randomID_DisplayedObject = ((SampleRun)sample.sampleRunList[0]).randomID;

                                                // Placed as a 50 x 50 box at the top-left corner of
                                                // the page margins, like every new object.
                                                displayedObject.SetLocationRatio(new Rectangle(rectangle.Left, rectangle.Top, 50, 50));

                                                printedPage.displayedObjectList.Add(displayedObject);

                                                // If the scroll bar already sits at the value
                                                // computed for this page, only the page is redrawn;
                                                // otherwise the form's size-changed routine runs
                                                // with the page.
                                                if (printModule_Form.vScrollBar_PrintModule.Value == Calculate_vScrollBar_PrintModule_Value(printedPage))
                                                {
                                                    printedPage.UpdateDislay(this);
                                                }
                                                else
                                                {
                                                    printModule_Form.Do_PrintModule_Form_SizeChanged(printedPage);
                                                }

                                                printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;

                                                genericListBoxForm.Dispose();
                                                genericListBoxForm_sampleLocation.Dispose();
                                                return;
                                            }
                                            else
                                            {
                                                // Peak tables get their detector data through
                                                // GetFirst_DetectorData_SelectedIndexDlg, curve
                                                // lists through GetFirst_DetectorData; a null result
                                                // ends the method.
                                                if (displayedObject.usage == DisplayedObject.enum_Usage.DetectorPeak_PrintedPage)
                                                {
                                                    detectorData = ((SampleRun)sample.sampleRunList[0]).GetFirst_DetectorData_SelectedIndexDlg();
                                                }
                                                else
                                                {
                                                    detectorData = ((SampleRun)sample.sampleRunList[0]).GetFirst_DetectorData();
                                                }

                                                if (detectorData == null)
                                                {
                                                    printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;

                                                    genericListBoxForm.Dispose();
                                                    genericListBoxForm_sampleLocation.Dispose();
                                                    return;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // The user picks a run from a list of the sample's
                                            // runs.
                                            GenericListBoxForm genericListBoxForm_sampleRunnanLocation = new GenericListBoxForm();
                                            genericListBoxForm_sampleRunnanLocation.mainForm = mainForm;
                                            genericListBoxForm_sampleRunnanLocation.Text = mainForm.phraseList["Please select a SampleRun"];
                                            for (int a = 0; a < sample.sampleRunList.Count; a++)
                                            {
                                                // Runs are listed by 1-based number in list order,
                                                // so the chosen index is also the run's index in
                                                // sampleRunList; peak tables get an extra
                                                // averaged-data entry after the last run.
                                                genericListBoxForm_sampleRunnanLocation.listBox_Items.Items.Add(((SampleRun)sample.sampleRunList[a]).IndexInList_1_Based.ToString());
                                            }
                                            if (displayedObject.usage == DisplayedObject.enum_Usage.DetectorPeak_PrintedPage)
                                            {
                                                genericListBoxForm_sampleRunnanLocation.listBox_Items.Items.Add(mainForm.phraseList["Averaged data"]);
                                            }
                                            genericListBoxForm_sampleRunnanLocation.listBox_Items.SelectedIndex = -1;

                                            if (genericListBoxForm_sampleRunnanLocation.ShowDialog(this) == DialogResult.OK && genericListBoxForm_sampleRunnanLocation.listBox_Items.SelectedIndex != -1)
                                            {
                                                if (displayedObject.usage == DisplayedObject.enum_Usage.SampleRun_runDateTime || displayedObject.usage == DisplayedObject.enum_Usage.SampleRunIndex || displayedObject.usage == DisplayedObject.enum_Usage.SampleRunInformations)
                                                {
                                                    displayedObject.randomID_DisplayedObject = ((SampleRun)sample.sampleRunList[genericListBoxForm_sampleRunnanLocation.listBox_Items.SelectedIndex]).randomID;
                                                    displayedObject.SetLocationRatio(new Rectangle(rectangle.Left, rectangle.Top, 50, 50));

                                                    printedPage.displayedObjectList.Add(displayedObject);

                                                    if (printModule_Form.vScrollBar_PrintModule.Value == Calculate_vScrollBar_PrintModule_Value(printedPage))
                                                    {
                                                        printedPage.UpdateDislay(this);
                                                    }
                                                    else
                                                    {
                                                        printModule_Form.Do_PrintModule_Form_SizeChanged(printedPage);
                                                    }

                                                    printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;

                                                    genericListBoxForm.Dispose();
                                                    genericListBoxForm_sampleLocation.Dispose();
                                                    genericListBoxForm_sampleRunnanLocation.Dispose();
                                                    return;
                                                }
                                                else
                                                {
                                                    if (displayedObject.usage == DisplayedObject.enum_Usage.DetectorPeak_PrintedPage)
                                                    {
                                                        String text1 = (String)genericListBoxForm_sampleRunnanLocation.listBox_Items.Items[genericListBoxForm_sampleRunnanLocation.listBox_Items.SelectedIndex];
                                                        // A real run was chosen: the object binds to that
                                                        // run's detector data and to the sample, which is
                                                        // also stored as its calibration sample.
                                                        if (text1 != mainForm.phraseList["Averaged data"])
                                                        {
                                                            detectorData = ((SampleRun)sample.sampleRunList[genericListBoxForm_sampleRunnanLocation.listBox_Items.SelectedIndex]).GetFirst_DetectorData_SelectedIndexDlg();
                                                            if (detectorData == null)
                                                            {
                                                                printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;

                                                                genericListBoxForm.Dispose();
                                                                genericListBoxForm_sampleLocation.Dispose();
                                                                genericListBoxForm_sampleRunnanLocation.Dispose();
                                                                return;
                                                            }

                                                            displayedObject.randomID_DisplayedObject = detectorData.randomID;
                                                            displayedObject.randomID_Sample = sample.randomID;

                                                            displayedObject.randomID_DisplayedObject_Sample_CaliCurve = sample.randomID;
                                                        }
                                                        else
                                                        {
                                                            // Averaged over runs: the detector data of the first
                                                            // run only supplies the channel number (its
                                                            // IndexInList), and the peak columns switch to the
                                                            // averaged layout.
                                                            displayedObject.usage_DetectorPeak_PrintedPage = DisplayedObject.enum_Usage_DetectorPeak_PrintedPage.AveragedData;

                                                            displayedObject.randomID_DisplayedObject_Sample_CaliCurve = sample.randomID;

                                                            detectorData = ((SampleRun)sample.sampleRunList[0]).GetFirst_DetectorData_SelectedIndexDlg();
                                                            if (detectorData == null)
                                                            {
                                                                printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;

                                                                genericListBoxForm.Dispose();
                                                                genericListBoxForm_sampleLocation.Dispose();
                                                                genericListBoxForm_sampleRunnanLocation.Dispose();
                                                                return;
                                                            }

                                                            displayedObject.DisplayedChannel_CaliCurve = (byte)detectorData.IndexInList;
                                                            displayedObject.displayedPeakPropertyList.UpdateDefaultList(PeakList.enum_Usage.Generic_Averaged);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        detectorData = ((SampleRun)sample.sampleRunList[genericListBoxForm_sampleRunnanLocation.listBox_Items.SelectedIndex]).GetFirst_DetectorData();
                                                        if (detectorData == null)
                                                        {
                                                            printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;

                                                            genericListBoxForm.Dispose();
                                                            genericListBoxForm_sampleLocation.Dispose();
                                                            genericListBoxForm_sampleRunnanLocation.Dispose();
                                                            return;
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;

                                                genericListBoxForm.Dispose();
                                                genericListBoxForm_sampleLocation.Dispose();
                                                genericListBoxForm_sampleRunnanLocation.Dispose();
                                                return;
                                            }
                                        }

                                        // Curve objects take a Generic copy of the detector data's
                                        // curve list, then initial data and time-axis ranges
                                        // computed from that detector data.
                                        if (detectorData != null && displayedObject.usage == DisplayedObject.enum_Usage.DisplayedCurveList_PrintedPage)
                                        {
                                            displayedObject.displayedCurveList.CopyFrom(detectorData.displayedCurveList, DisplayedCurveList.enum_Purposes_CopyFrom.Generic);
                                            displayedObject.randomID_DisplayedObject = detectorData.randomID;
                                            displayedObject.randomID_Sample = sample.randomID;
                                            detectorData.InitialDisplayedRanges(displayedObject.displayedCurveList);
                                            detectorData.InitialDisplayedRanges_displayedTimeAxis(displayedObject.displayedCurveList);
                                        }
                                        if (detectorData != null && displayedObject.usage == DisplayedObject.enum_Usage.DetectorPeak_PrintedPage)
                                        {
                                            displayedObject.randomID_DisplayedObject = detectorData.randomID;
                                            displayedObject.randomID_Sample = sample.randomID;

                                            // For GPC the default peak columns follow whether the
                                            // detector data's sample is a standard or an unknown;
                                            // any other calculations usage leaves them as they
                                            // are.
                                            if (sequence.standards.usage == Standards.enum_Usage.GPC)
                                            {
                                                Sample sampleX = (Sample)detectorData.Get_ParentObject("Sample");
                                                if (sampleX.calculations_usage == Calculations.enum_Usage.Standard)
                                                {
                                                    displayedObject.displayedPeakPropertyList.UpdateDefaultList(PeakList.enum_Usage.Generic_GPC_Standard);
                                                }
                                                else
                                                    if (sampleX.calculations_usage == Calculations.enum_Usage.Unknown)
                                                    {
                                                        displayedObject.displayedPeakPropertyList.UpdateDefaultList(PeakList.enum_Usage.Generic_GPC_Unknown);
                                                    }
                                            }
                                        }
                                    }
                                    else
                                        if (displayedObject.usage == DisplayedObject.enum_Usage.SampleName || displayedObject.usage == DisplayedObject.enum_Usage.SampleDescriptions || displayedObject.usage == DisplayedObject.enum_Usage.SampleIndex)
                                        {
                                            // Sample-level text objects bind to the sample's
                                            // randomID.
                                            displayedObject.randomID_DisplayedObject = sample.randomID;
                                        }
                                }
                            }
                        }
                        else
                        {
                            // Sample dialog cancelled: calibration objects continue with -1 as
                            // their sample and are still created; every other usage ends here.
                            printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;

                            genericListBoxForm.Dispose();
                            genericListBoxForm_sampleLocation.Dispose();

                            if (displayedObject.usage == DisplayedObject.enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage || displayedObject.usage == DisplayedObject.enum_Usage.DisplayedCurveList_CaliData_PrintedPage)
                            {
                                displayedObject.randomID_DisplayedObject_Sample_CaliCurve = -1;
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                #endregion

                #region stdComponent

                // Calibration objects need their curve data: LCGC asks for a non-internal
                // component and keeps it only if Update_detectorData_CaliCurve succeeds, while GPC
                // updates without asking.
                if (displayedObject.usage == DisplayedObject.enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage || displayedObject.usage == DisplayedObject.enum_Usage.DisplayedCurveList_CaliData_PrintedPage)
                {
                    if (sequence.standards.usage == Standards.enum_Usage.LCGC)
                    {
                        // Dialog for selecting Step function
                        GenericListBoxForm genericListBoxForm_stdComponent = new GenericListBoxForm();
                        genericListBoxForm_stdComponent.mainForm = mainForm;
                        genericListBoxForm_stdComponent.Text = mainForm.phraseList["Please select a Standard Component"];
                        for (int a = 0; a < sequence.standards.stdComponetList.Count; a++)
                        {
                            if (!sequence.standards.stdComponetList[a].IsInternal)
                            {
                                genericListBoxForm_stdComponent.listBox_Items.Items.Add(sequence.standards.stdComponetList[a].Name);
                            }
                        }
                        genericListBoxForm_stdComponent.listBox_Items.SelectedIndex = -1;

                        if (genericListBoxForm_stdComponent.ShowDialog(this) == DialogResult.OK && genericListBoxForm_stdComponent.listBox_Items.SelectedIndex != -1)
                        {
                            if (displayedObject.Update_detectorData_CaliCurve(sequence.standards.stdComponetList[genericListBoxForm_stdComponent.listBox_Items.Items[genericListBoxForm_stdComponent.listBox_Items.SelectedIndex].ToString()]))
                            {
                                displayedObject.randomID_StdComponet_Sequence = sequence.standards.stdComponetList[genericListBoxForm_stdComponent.listBox_Items.Items[genericListBoxForm_stdComponent.listBox_Items.SelectedIndex].ToString()].randomID;
                                genericListBoxForm_stdComponent.Dispose();
                            }
                            else
                            {
                                genericListBoxForm_stdComponent.Dispose();
                                return;
                            }
                        }
                        else
                        {
                            genericListBoxForm_stdComponent.Dispose();
                            return;
                        }
                    }
                    else
                    {
                        if (sequence.standards.usage == Standards.enum_Usage.GPC)
                        {
                            displayedObject.Update_detectorData_CaliCurve_GPC();
                        }
                    }
                }
                #endregion

                // Create location and size
                displayedObject.SetLocationRatio(new Rectangle(rectangle.Left, rectangle.Top, 50, 50));

                // Add new DisplayedObject to the linked list
                printedPage.displayedObjectList.Add(displayedObject);

                // An object still holding -1 takes its curves from the DetectorData found above
                // it, when there is one, with ranges initialised the same way as for a chosen run.
                if(displayedObject.randomID_DisplayedObject == -1)
                {
                    DetectorData detectorData = (DetectorData)displayedObject.Get_ParentObject("DetectorData");
                    if (detectorData != null)
                    {
                        displayedObject.displayedCurveList.CopyFrom(detectorData.displayedCurveList, DisplayedCurveList.enum_Purposes_CopyFrom.Generic);
                        detectorData.InitialDisplayedRanges(displayedObject.displayedCurveList);
                        detectorData.InitialDisplayedRanges_displayedTimeAxis(displayedObject.displayedCurveList);
                    }
                }

                if (printModule_Form.vScrollBar_PrintModule.Value == Calculate_vScrollBar_PrintModule_Value(printedPage))
                {
                    printedPage.UpdateDislay(this);
                }
                else
                {
                    printModule_Form.Do_PrintModule_Form_SizeChanged(printedPage);
                }

                // Cleared only on this successful path and on some of the early returns above.
                printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;
            }
            else
            {
                // Usage dialog cancelled or nothing chosen: nothing is created.
                genericListBoxForm.Dispose();
            }
        }
        #endregion

        #region barButtonItem_RemoveSelectedDisplayedObject_ItemClick
        /// <summary>
        /// Removes every activated object from a page. After RemoveAt the index steps back so the
        /// object that slid into the slot is checked too: with X and Y activated and Z not, X goes
        /// at a = 0, a returns to 0, Y goes, and Z stays.
        /// </summary>
        public void barButtonItem_RemoveSelectedDisplayedObject_ItemClick(object sender, ItemClickEventArgs e)
        {
            PrintedPage printedPage = (PrintedPage)printModule_Form.barButtonItem_NewDisplayedObject.Tag;
            if (printedPage == null)
            {
                printedPage = GetSelectedFromUser_PrintedPage();
            }
            if (printedPage == null)
            {
                return;
            }

            for (int a = 0; a < printedPage.displayedObjectList.Count; a++)
            {
                if (printedPage.displayedObjectList[a].Activated)
                {
                    printedPage.displayedObjectList[a].Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage();

                    printedPage.displayedObjectList.RemoveAt(a);
                    a--;
                }
            }

            printedPage.UpdateDislay(this);

            printModule_Form.barButtonItem_NewDisplayedObject.Tag = null;
        }
        #endregion

        #region barButtonItem_PropertiesAndSettings_ItemClick
        /// <summary>
        /// The target object comes from the Tag set when the popup was built. Peak-table and
        /// summary usages edit their column list in DisplayedPeakPropertyListForm; every other
        /// usage opens the object's own properties dialog.
        /// </summary>
        public void barButtonItem_PropertiesAndSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            DisplayedObject displayedObject = (DisplayedObject)printModule_Form.barButtonItem_PropertiesAndSettings.Tag;
            if (displayedObject.usage == DisplayedObject.enum_Usage.DetectorPeak_PrintedPage || displayedObject.usage == DisplayedObject.enum_Usage.DetectorPeak_SelectedSamples_PrintedPage || displayedObject.usage == DisplayedObject.enum_Usage.SummaryReport_PrintedPage)
            {
                DisplayedPeakPropertyListForm displayedPeakPropertyListForm = new DisplayedPeakPropertyListForm(displayedObject.displayedPeakPropertyList);
                displayedPeakPropertyListForm.ShowDialog(this);
            }
            else
            {
                displayedObject.ShowPropertiesDialog();
            }
        }
        #endregion

        #region barButtonItem_Remove_ItemClick
        /// <summary>
        /// Removes the popup's object from its own page, found through the parent chain, after
        /// flagging it for layout rearrangement, then redraws that page.
        /// </summary>
        public void barButtonItem_Remove_ItemClick(object sender, ItemClickEventArgs e)
        {
            DisplayedObject displayedObject = (DisplayedObject)printModule_Form.barButtonItem_Remove.Tag;
            PrintedPage printedPage = (PrintedPage)displayedObject.Get_ParentObject("PrintedPage");

            displayedObject.Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage();
            printedPage.displayedObjectList.Remove(displayedObject);

            printedPage.UpdateDislay(this);
        }
        #endregion

        #region barButtonItem_Select_ItemClick
        /// <summary>
        /// Toggles Activated, the state barButtonItem_RemoveSelectedDisplayedObject_ItemClick uses
        /// to decide what to remove.
        /// </summary>
        public void barButtonItem_Select_ItemClick(object sender, ItemClickEventArgs e)
        {
            DisplayedObject displayedObject = (DisplayedObject)printModule_Form.barButtonItem_Select.Tag;
            displayedObject.Activated = !displayedObject.Activated;
            displayedObject.UpdateDislay();
        }
        #endregion

        #endregion

        #region PrintModule_Form_Closing
        /// <summary>
        /// Disposing the timer here keeps it from firing a hide after the form has closed; the menu
        /// is disposed along with it.
        /// </summary>
        public void PrintModule_Form_Closing(Object sender, CancelEventArgs e)
        {
            if (popupMenu != null)
            {
                popupMenu.Dispose();
                popupMenu = null;
            }
            if (popupMenuTimer != null)
            {
                popupMenuTimer.Dispose();
                popupMenuTimer = null;
            }
        }

        #endregion































        #region CheckToChangeHoveredDisplayedObject
        /// <summary>
        /// Finds the object under the point across all pages and records which part was hit.
        /// Handles are tested in a fixed priority, corners, then edges, then the body, and the
        /// first object matching any of them wins; later objects are still looped over but cannot
        /// replace it, because each test requires displayedObject_Hovered to be null.
        /// </summary>
        public void CheckToChangeHoveredDisplayedObject(Point point)
        {
            // recover the original Color
            DisplayedObject displayedObject_Hovered_Last = displayedObject_Hovered;


            // Cleared before the search, so it also serves as the found flag for the tests below.
            displayedObject_Hovered = null;

            // search the hovered displayed object on all pages
            for (int a = 0; a < printedPageList.Count; a++)
            {
                DisplayedObjectList displayedObjectList = ((PrintedPage)printedPageList[a]).displayedObjectList;
                for (int b = 0; b < displayedObjectList.Count; b++)
                {
                    DisplayedObject displayedObject = displayedObjectList[b];

                    if (displayedObject_Hovered == null && displayedObject.graphicsPath_LeftTop != null && displayedObject.graphicsPath_LeftTop.IsVisible(point))
                    {
                        displayedObject.hoveredPortion = DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_LeftTop;
                        displayedObject_Hovered = displayedObject;
                    }
                    if (displayedObject_Hovered == null && displayedObject.graphicsPath_RightTop != null && displayedObject.graphicsPath_RightTop.IsVisible(point))
                    {
                        displayedObject.hoveredPortion = DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_RightTop;
                        displayedObject_Hovered = displayedObject;
                    }
                    if (displayedObject_Hovered == null && displayedObject.graphicsPath_LeftBottom != null && displayedObject.graphicsPath_LeftBottom.IsVisible(point))
                    {
                        displayedObject.hoveredPortion = DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_LeftBottom;
                        displayedObject_Hovered = displayedObject;
                    }
                    if (displayedObject_Hovered == null && displayedObject.graphicsPath_RightBottom != null && displayedObject.graphicsPath_RightBottom.IsVisible(point))
                    {
                        displayedObject.hoveredPortion = DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_RightBottom;
                        displayedObject_Hovered = displayedObject;
                    }


                    // Edges are tested only after all four corners, so where a corner and an edge
                    // handle overlap, the corner wins.
                    if (displayedObject_Hovered == null && displayedObject.graphicsPath_Left != null && displayedObject.graphicsPath_Left.IsVisible(point))
                    {
                        displayedObject.hoveredPortion = DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_Left;
                        displayedObject_Hovered = displayedObject;
                    }
                    if (displayedObject_Hovered == null && displayedObject.graphicsPath_Top != null && displayedObject.graphicsPath_Top.IsVisible(point))
                    {
                        displayedObject.hoveredPortion = DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_Top;
                        displayedObject_Hovered = displayedObject;
                    }
                    if (displayedObject_Hovered == null && displayedObject.graphicsPath_Right != null && displayedObject.graphicsPath_Right.IsVisible(point))
                    {
                        displayedObject.hoveredPortion = DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_Right;
                        displayedObject_Hovered = displayedObject;
                    }
                    if (displayedObject_Hovered == null && displayedObject.graphicsPath_Bottom != null && displayedObject.graphicsPath_Bottom.IsVisible(point))
                    {
                        displayedObject.hoveredPortion = DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_Bottom;
                        displayedObject_Hovered = displayedObject;
                    }

                    // The body is tested last, so any handle that overlaps the body takes
                    // precedence over it.
                    if (displayedObject_Hovered == null && displayedObject.graphicsPath != null && displayedObject.graphicsPath.IsVisible(point))
                    {
                        displayedObject.hoveredPortion = DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath;
                        displayedObject_Hovered = displayedObject;
                    }
                }

            }
            // No change in the hovered object means no outline work, so moving within one object
            // draws nothing.
            if (displayedObject_Hovered == displayedObject_Hovered_Last)
            {
                return;
            }

            // The previous object's rectangle is drawn first, then the new one's, both with the
            // same arguments to Win32_DrawGraphicsPath on a Graphics from CreateGraphics, outside
            // of On_Paint.
            if (displayedObject_Hovered_Last != null)
            {
                Graphics graphics = this.CreateGraphics();
                GraphicsPath graphicsPath = new GraphicsPath();
                graphicsPath.AddRectangle(displayedObject_Hovered_Last.locationRectangle);
                MainForm.Win32_DrawGraphicsPath(graphics, graphicsPath, true, "Blue", "PS_SOLID", 1);
            }

            // mark the newly hovered displayed object
            if (displayedObject_Hovered != null)
            {
                Graphics graphics = this.CreateGraphics();
                GraphicsPath graphicsPath = new GraphicsPath();
                graphicsPath.AddRectangle(displayedObject_Hovered.locationRectangle);
                MainForm.Win32_DrawGraphicsPath(graphics, graphicsPath, true, "Blue", "PS_SOLID", 1);
            }
        }

        #endregion
        #region On_MouseMove
        /// <summary>
        /// Handles pointer movement: in Pointer mode it updates the hover and the cursor; in drag
        /// modes it draws the range selection or the moved object's preview. Input is ignored
        /// during a paint, after a paint that asked for another, and before the first completed
        /// paint.
        /// </summary>
        public void On_MouseMove(Object sender, MouseEventArgs e)
        {
            if (using_On_Paint.WaitOne(0, true) || invalidatedFromPainting_Previous || !havePaintedAfterCreating)
            {
                return;
            }
            // For hover work (no left button) using_Mouse is raised so On_Paint skips while the
            // hover search reads the page and object paths; it is reset on both exits below.
            if (e.Button != MouseButtons.Left)
            {
                using_Mouse.Set();
            }

            Point point_Current = new Point(e.X, e.Y);
            // Same coordinates as the last handled move: nothing changed, so return, resetting
            // using_Mouse first if it was raised.
            if (point_Current.X == point_MouseMove_Pre.X && point_Current.Y == point_MouseMove_Pre.Y)
            {
                if (e.Button != MouseButtons.Left)
                {
                    using_Mouse.Reset();
                }
                return;
            }
            point_MouseMove_Pre.X = point_Current.X;
            point_MouseMove_Pre.Y = point_Current.Y;

            // Pointer mode: no drag in progress, only hover tracking.
            if ((int)mouseStatus == (int)enum_MouseStatus.Pointer)
            {
                CheckToChangeHoveredDisplayedObject(new Point(e.X, e.Y));
                if (displayedObject_Hovered != null)
                {
                    // Body hover matters only to peak tables, which get the move forwarded; body
                    // hover on other usages leaves the cursor as it was.
                    if (displayedObject_Hovered.hoveredPortion == DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath)
                    {
                        if (displayedObject_Hovered.usage == DisplayedObject.enum_Usage.DetectorPeak_PrintedPage || displayedObject_Hovered.usage == DisplayedObject.enum_Usage.DetectorPeak_SelectedSamples_PrintedPage || displayedObject_Hovered.usage == DisplayedObject.enum_Usage.SummaryReport_PrintedPage)
                        {
                            displayedObject_Hovered.displayedPeakPropertyList.On_MouseMove(this, e);
                        }
                    }
                    else
                        if (displayedObject_Hovered.hoveredPortion == DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_Left)
                        {
                            // Left and right edges share Cursor_TRCKWE, top and bottom share
                            // Cursor_TRCKNS, and all four corners use Cursor_Move; any other
                            // portion falls back to cursor_Default.
                            Cursor_Current = Cursor_TRCKWE;
                        }
                        else
                            if (displayedObject_Hovered.hoveredPortion == DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_Top)
                            {
                                Cursor_Current = Cursor_TRCKNS;
                            }
                            else
                                if (displayedObject_Hovered.hoveredPortion == DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_Right)
                                {
                                    Cursor_Current = Cursor_TRCKWE;
                                }
                                else
                                    if (displayedObject_Hovered.hoveredPortion == DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_Bottom)
                                    {
                                        Cursor_Current = Cursor_TRCKNS;
                                    }
                                    else
                                        if (displayedObject_Hovered.hoveredPortion == DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_LeftTop || displayedObject_Hovered.hoveredPortion == DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_LeftBottom || displayedObject_Hovered.hoveredPortion == DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_RightTop || displayedObject_Hovered.hoveredPortion == DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_RightBottom)
                                        {
                                            Cursor_Current = Cursor_Move;
                                        }
                                        else
                                        {
                                            Cursor_Current = cursor_Default;
                                        }
                }
                else
                {
                    // Nothing hovered: back to the cursor captured at the first paint.
                    Cursor_Current = cursor_Default;
                }
            }
            else
                if (mouseStatus == enum_MouseStatus.SelectingDisplayedRanges_DisplayedObject_graphicsPath ||
                    mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Left ||
                    mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Top ||
                    mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Right ||
                    mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Bottom ||
                    mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_LeftTop ||
                    mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_LeftBottom ||
                    mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_RightTop ||
                    mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_RightBottom)
                {
                    // The range selection relies on both displayedObject_Hovered, for the usage,
                    // and displayedObject_MoveSelectingRectangle, for the bounds, being set when
                    // this mode is entered.
                    if (mouseStatus == enum_MouseStatus.SelectingDisplayedRanges_DisplayedObject_graphicsPath)
                    {
                        if (displayedObject_Hovered.usage == DisplayedObject.enum_Usage.DisplayedCurveList_PrintedPage || displayedObject_Hovered.usage == DisplayedObject.enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
                        {
                            // The rectangle from the press point to the pointer is normalised and
                            // then clamped into the object's locationRectangle. Example: bounds
                            // (100, 100, 200, 150), press at (150, 120), pointer at (350, 200):
                            // normalised (150, 120, 200, 80); the right edge 350 > 300, so the
                            // width becomes 150.
                            Rectangle rectangle = GraphicRelateds.GetNormalizedRectangle(point_MouseDown.X, point_MouseDown.Y, e.X, e.Y);
                            Rectangle locationRectangle = displayedObject_MoveSelectingRectangle.locationRectangle;
                            if (rectangle.X < locationRectangle.Left)
                            {
                                rectangle.X = locationRectangle.Left;
                            }
                            else
                                if (rectangle.X > locationRectangle.Right)
                                {
                                    rectangle.X = locationRectangle.Right;
                                }

                            if (rectangle.Y < locationRectangle.Top)
                            {
                                rectangle.Y = locationRectangle.Top;
                            }
                            else
                                if (rectangle.Y > locationRectangle.Bottom)
                                {
                                    rectangle.Y = locationRectangle.Bottom;
                                }

                            // With the origin inside the bounds, the far edges are cut back to the
                            // bounds' right and bottom.
                            if (rectangle.Right > locationRectangle.Right)
                            {
                                rectangle.Width = locationRectangle.Right - rectangle.Left;
                            }
                            if (rectangle.Bottom > locationRectangle.Bottom)
                            {
                                rectangle.Height = locationRectangle.Bottom - rectangle.Top;
                            }
                            // A selection no more than 2 pixels in both width and height is not
                            // drawn, so a click with slight jitter does not count as a drag.
                            if (rectangle.Width > 2 || rectangle.Height > 2)
                            {
                                MoveSelectingRectangle_DisplayedObject_graphicsPath(rectangle);
                            }
                        }
                        else
                            if (displayedObject_Hovered.usage == DisplayedObject.enum_Usage.DetectorPeak_PrintedPage || displayedObject_Hovered.usage == DisplayedObject.enum_Usage.DetectorPeak_SelectedSamples_PrintedPage || displayedObject_Hovered.usage == DisplayedObject.enum_Usage.SummaryReport_PrintedPage)
                            {
                                // Inside peak tables the drag is passed to the peak property list
                                // instead.
                                displayedObject_Hovered.displayedPeakPropertyList.On_MouseMove(this, e);
                            }
                    }
                    else
                        if (mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Left)
                        {
                            Cursor_Current = Cursor_TRCKWE;
                        }
                        else
                            if (mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Top)
                            {
                                Cursor_Current = Cursor_TRCKNS;
                            }
                            else
                                if (mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Right)
                                {
                                    Cursor_Current = Cursor_TRCKWE;
                                }
                                else
                                    if (mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Bottom)
                                    {
                                        Cursor_Current = Cursor_TRCKNS;
                                    }
                                    else
                                        if (mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_LeftTop || mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_LeftBottom || mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_RightTop || mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_RightBottom)
                                        {
                                            Cursor_Current = Cursor_Move;
                                        }
                    // For handle drags the cursor is kept in step with the handle and
                    // MoveDisplayedObject receives the pointer position.
                    if (mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Left ||
                       mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Top ||
                       mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Right ||
                       mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Bottom ||
                       mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_LeftTop ||
                       mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_LeftBottom ||
                       mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_RightTop ||
                       mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_RightBottom
                   )
                    {
                        MoveDisplayedObject(new Point(e.X, e.Y));
                    }
                }
            if (e.Button != MouseButtons.Left)
            {
                using_Mouse.Reset();
            }
        }
        #endregion

        #region On_MouseUp
        /// <summary>
        /// Ends a drag: commits or cancels the move or range selection in progress, lets the peak
        /// property list handle the release, redraws what changed, then clears all drag state back
        /// to Pointer.
        /// </summary>
        public void On_MouseUp(Object sender, MouseEventArgs e)
        {
            if (using_On_Paint.WaitOne(0, true) || invalidatedFromPainting_Previous)
            {
                return;
            }
            PrintedPage printedPage = null;

            #region DisplayedObject canceling to move

            // A move that drew a preview commits its last preview rectangle as the object's new
            // location.
            if (displayedObject_Moving != null)
            {
                // The page is taken from the moving object so the move branches below can redraw
                // it.
                printedPage = (PrintedPage)displayedObject_Moving.Get_ParentObject("PrintedPage");

                if (drawed_locationRectangle_Prev_displayedObject_Moving)
                {
                    displayedObject_Moving.SetLocationRatio(locationRectangle_Prev_displayedObject_Moving);

                    // Objects at positions 0 and 1 are copied across the module through
                    // CopyFrom_pageIndexItemList, and the whole control is invalidated because
                    // several pages change.
                    if (displayedObject_Moving.IndexInList == 0 || displayedObject_Moving.IndexInList == 1)
                    {
                        DisplayedObjectList displayedObjectList = (DisplayedObjectList)displayedObject_Moving.Get_ParentObject("DisplayedObjectList");
                        PrintModule printModule = (PrintModule)displayedObject_Moving.Get_ParentObject("PrintModule");
                        printModule.CopyFrom_pageIndexItemList(displayedObject_Moving);
                        this.Invalidate();
                    }

                    // The last preview outline is drawn once more with the same arguments that
                    // drew it.
                    RectangleF selectingRectangle = new RectangleF(locationRectangle_Prev_displayedObject_Moving.Left, locationRectangle_Prev_displayedObject_Moving.Top, locationRectangle_Prev_displayedObject_Moving.Width, locationRectangle_Prev_displayedObject_Moving.Height);
                    Graphics graphics = this.CreateGraphics();
                    GraphicsPath graphicsPath = new GraphicsPath();
                    graphicsPath.AddRectangle(selectingRectangle);
                    MainForm.Win32_DrawGraphicsPath(graphics, graphicsPath, true, "Blue", "PS_SOLID", 1);
                }
            }
            #endregion

            #region DisplayedObject canceling to select displayedRanges

            if (displayedObject_MoveSelectingRectangle != null)
            {
                printedPage = (PrintedPage)displayedObject_MoveSelectingRectangle.Get_ParentObject("PrintedPage");

                // The last selection outline is drawn once more, in black.
                if (drawed_selectingRectangle_Prev_displayedObject_MoveSelectingRectangle)
                {
                    RectangleF selectingRectangle = new RectangleF(selectingRectangle_Prev_displayedObject_MoveSelectingRectangle.Left, selectingRectangle_Prev_displayedObject_MoveSelectingRectangle.Top, selectingRectangle_Prev_displayedObject_MoveSelectingRectangle.Width, selectingRectangle_Prev_displayedObject_MoveSelectingRectangle.Height);
                    Graphics graphics = this.CreateGraphics();
                    GraphicsPath graphicsPath = new GraphicsPath();
                    graphicsPath.AddRectangle(selectingRectangle);
                    MainForm.Win32_DrawGraphicsPath(graphics, graphicsPath, true, "Black", "PS_SOLID", 1);
                }
            }
            #endregion


            bool displayedPeakProperty = false;
            DisplayedObject displayedObject_displayedPeakProperty = null;
            if (displayedObject_Hovered != null)
            {
                // The peak property list's On_MouseUp reports whether it used the release; the
                // object is remembered because displayedObject_Hovered is cleared just below.
                displayedPeakProperty = displayedObject_Hovered.displayedPeakPropertyList.On_MouseUp(this, e);
                if (displayedPeakProperty)
                {
                    displayedObject_displayedPeakProperty = displayedObject_Hovered;
                }
            }
            displayedObject_Hovered = null;


            // Released here as well, since On_MouseMove leaves using_Mouse alone while the left
            // button is down.
            using_Mouse.Reset();

            if (displayedObject_MoveSelectingRectangle != null)
            {
                // A drawn selection becomes the new data range, its float coordinates truncated to
                // int.
                if (drawed_selectingRectangle_Prev_displayedObject_MoveSelectingRectangle)
                {
                    System.Drawing.Rectangle selectingRectangle = new Rectangle((int)selectingRectangle_Prev_displayedObject_MoveSelectingRectangle.Left, (int)selectingRectangle_Prev_displayedObject_MoveSelectingRectangle.Top, (int)selectingRectangle_Prev_displayedObject_MoveSelectingRectangle.Width, (int)selectingRectangle_Prev_displayedObject_MoveSelectingRectangle.Height);
                    displayedObject_MoveSelectingRectangle.UpdateDisplayedDataRanges(selectingRectangle);
                }
                else
                {
                    // A press and release with no drawn selection acts like a double-click: step
                    // back in range history or reset to the initial ranges. The object is then
                    // made the hovered one again, so the wheel keeps acting on it.
                    if (displayedObject_MoveSelectingRectangle.usage == DisplayedObject.enum_Usage.DisplayedCurveList_PrintedPage || displayedObject_MoveSelectingRectangle.usage == DisplayedObject.enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
                    {
                        if (displayedObject_MoveSelectingRectangle.usage == DisplayedObject.enum_Usage.DisplayedCurveList_PrintedPage)
                        {
                            if (!GraphicRelateds.BackToPreviuosDisplayedDataRanges(displayedObject_MoveSelectingRectangle.displayedCurveList))
                            {
                                DetectorData dD = null;
                                if (displayedObject_MoveSelectingRectangle.randomID_DisplayedObject == -1)
                                {
                                    dD = (DetectorData)displayedObject_MoveSelectingRectangle.Get_ParentObject("DetectorData");
                                }
                                else
                                {
                                    Sequence sequence = (Sequence)displayedObject_MoveSelectingRectangle.Get_ParentObject("Sequence");
                                    dD = sequence.Get_DetectorData(displayedObject_MoveSelectingRectangle);
                                }
                                if (dD != null)
                                {
                                    displayedObject_MoveSelectingRectangle.CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(dD);
                                }
                            }
                            displayedObject_MoveSelectingRectangle.UpdateDislay();
                            displayedObject_Hovered = displayedObject_MoveSelectingRectangle;
                        }
                        else
                            if (displayedObject_MoveSelectingRectangle.usage == DisplayedObject.enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
                            {
                                CaliCurve.DetectorData detectorData_CaliCurve = null;
                                if (displayedObject_MoveSelectingRectangle.randomID_DisplayedObject != -1)
                                {
                                    Sequence sequence = (Sequence)displayedObject_MoveSelectingRectangle.Get_ParentObject("Sequence");
                                    detectorData_CaliCurve = sequence.Get_DetectorData_CaliCurve(displayedObject_MoveSelectingRectangle.randomID_DisplayedObject);
                                }

                                if (detectorData_CaliCurve != null)
                                {
                                    displayedObject_MoveSelectingRectangle.CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage_CaliCurve(detectorData_CaliCurve);
                                }
                                displayedObject_MoveSelectingRectangle.UpdateDislay();
                                displayedObject_Hovered = displayedObject_MoveSelectingRectangle;
                            }
                    }
                }
            }
            else
                if (mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Left)
                {
                    // Edge drags redraw the page only when a preview was drawn; a plain click on
                    // an edge does nothing.
                    if (drawed_locationRectangle_Prev_displayedObject_Moving)
                    {
                        printedPage.UpdateDislay(this);
                    }
                }
                else
                    if (mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Top)
                    {
                        if (drawed_locationRectangle_Prev_displayedObject_Moving)
                        {
                            printedPage.UpdateDislay(this);
                        }
                    }
                    else
                        if (mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Right)
                        {
                            if (drawed_locationRectangle_Prev_displayedObject_Moving)
                            {
                                printedPage.UpdateDislay(this);
                            }
                        }
                        else
                            if (mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_Bottom)
                            {
                                if (drawed_locationRectangle_Prev_displayedObject_Moving)
                                {
                                    printedPage.UpdateDislay(this);
                                }
                            }
                            else
                                if (mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_LeftTop)
                                {
                                    // Corner handles: a drag redraws the page, while a click with
                                    // no drag toggles Activated, the same switch the popup Select
                                    // item flips.
                                    if (drawed_locationRectangle_Prev_displayedObject_Moving)
                                    {
                                        printedPage.UpdateDislay(this);
                                    }
                                    else
                                    {
                                        displayedObject_Moving.Activated = !displayedObject_Moving.Activated;
                                        displayedObject_Moving.UpdateDislay();
                                    }
                                }
                                else
                                    if (mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_LeftBottom)
                                    {
                                        if (drawed_locationRectangle_Prev_displayedObject_Moving)
                                        {
                                            printedPage.UpdateDislay(this);
                                        }
                                        else
                                        {
                                            displayedObject_Moving.Activated = !displayedObject_Moving.Activated;
                                            displayedObject_Moving.UpdateDislay();
                                        }
                                    }
                                    else
                                        if (mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_RightTop)
                                        {
                                            if (drawed_locationRectangle_Prev_displayedObject_Moving)
                                            {
                                                printedPage.UpdateDislay(this);
                                            }
                                            else
                                            {
                                                displayedObject_Moving.Activated = !displayedObject_Moving.Activated;
                                                displayedObject_Moving.UpdateDislay();
                                            }
                                        }
                                        else
                                            if (mouseStatus == enum_MouseStatus.Move_DisplayedObject_graphicsPath_RightBottom)
                                            {
                                                if (drawed_locationRectangle_Prev_displayedObject_Moving)
                                                {
                                                    printedPage.UpdateDislay(this);
                                                }
                                                else
                                                {
                                                    displayedObject_Moving.Activated = !displayedObject_Moving.Activated;
                                                    displayedObject_Moving.UpdateDislay();
                                                }
                                            }
                                            else
                                                if (displayedPeakProperty)
                                                {
                                                    // No handle drag was in progress, but the peak
                                                    // property list took the release, so its page is
                                                    // redrawn.
                                                    printedPage = (PrintedPage)displayedObject_displayedPeakProperty.Get_ParentObject("PrintedPage");
                                                    printedPage.UpdateDislay(this);
                                                }

            // All drag state is cleared whatever branch ran, so the next press starts from Pointer
            // with no stale preview flags.
            drawed_locationRectangle_Prev_displayedObject_Moving = false;
            drawed_selectingRectangle_Prev_displayedObject_MoveSelectingRectangle = false;

            displayedObject_Moving = null;
            displayedObject_MoveSelectingRectangle = null;

            mouseStatus = enum_MouseStatus.Pointer;
        }
        #endregion

    }
}
