/*
 * Draws a sample plate's wells into a picture box, as a grid or as concentric rings of circles,
 * and turns mouse input on that box into selection, a right-click menu, double-click opening and
 * hover state. The constructor takes everything it needs from the sequence, and the first paint
 * subscribes the mouse handlers. Every paint rebuilds each well's path on its step. Mouse down
 * records a point and state, mouse move selects by rectangle, and mouse up finishes the selection
 * and calls CheckToSetHoverStep. That method, holding three mutexes, makes the single selected
 * step the hovered step. The two HoveredStep setters refresh the sequence controls and a dock
 * panel title.
 */
namespace ChromManager
{
    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Docking;
    using DevExpress.XtraVerticalGrid;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Timers;
    using System.Windows.Forms;

    /// <summary>
    /// Per-picture-box state for one sequence's sample plate: the objects reached from the
    /// sequence, the mouse-gesture state, the open popup menu and the hovered step.
    /// </summary>
    public class PictureBox_SamplePlate_Tag
    {
        public Sequence sequence = null;

        public StepList stepList = null;

        public SamplePlate samplePlate = null;

        public MainForm mainForm = null;

        public Sequence_Form sequence_Form = null;

        public PictureBox pictureBox_SamplePlate = null;

        public SamplePlate_UserControl samplePlate_UserControl = null;

        public Sequence_UserControl sequence_UserControl = null;

        public ToolTip_Form toolTip_Form = null;

        /// <summary>
        /// Moves Pointer to AfterLButtomDown on left mouse down, then to SelectRect once a drag
        /// passes the threshold in On_MouseMove; CheckToSetHoverStep sets it back to Pointer.
        /// </summary>
        public enum_MouseStatus mouseStatus = enum_MouseStatus.Pointer;

        /// <summary>
        /// Client-coordinate point of the last mouse down; On_MouseMove builds the selection
        /// rectangle from it and the current position.
        /// </summary>
        public Point mouseDownPoint = new Point();

        /// <summary>
        /// Working list for a rectangle selection, recreated on each left mouse down, passed by ref
        /// to CheckSelectedState during the drag and cleared on mouse up.
        /// </summary>
        public StepList stepsInSelectedRect = null;

        /// <summary>
        /// Guards On_Paint so the mouse handlers are subscribed once; subscribing again would run
        /// every handler once per subscription.
        /// </summary>
        public bool haveCreated_EventHandlers_pictureBox_SamplePlate = false;
        public PopupMenu popupMenu = null;
        public ObjectTimer popupMenuTimer = null;

        /// <summary>
        /// Step under the cursor at the last right-click; the menu's Open item acts on it, and it
        /// is cleared after use or when the menu times out.
        /// </summary>
        private Step selectedStep_PopupMenu = null;

        public Step beginHovered_Step = null;

        public System.Timers.ElapsedEventHandler elapsedEventHandler_HoverStepTimer = null;

        /// <summary>
        /// Third of the three mutexes CheckToSetHoverStep holds while it changes the hovered step.
        /// </summary>
        public Mutex toUse_CheckToSetHoverStep = new Mutex();

        /// <summary>
        /// Backing field shared by HoveredStep and HoveredStep_From_StepList_UserControl; the two
        /// differ only in which panel they refresh and retitle.
        /// </summary>
        public Step hoveredStep = null;

        /// <summary>
        /// Mouse gesture states: no gesture, left button pressed but not yet dragged, and dragging
        /// a selection rectangle.
        /// </summary>
        public enum enum_MouseStatus
        {
            Pointer,
            AfterLButtomDown,
            SelectRect
        }

        /// <summary>
        /// Hovered step as seen from the plate. Setting the same step does nothing. Setting a
        /// different step refreshes the sequence controls and titles the plate dock panel with the
        /// localized "Sample Plate", plus ": " and the step name when a step is set.
        /// </summary>
        public Step HoveredStep
        {
            get
            {
                return this.hoveredStep;
            }
            set
            {
                if (HoveredStep == value)
                    return;
                this.hoveredStep = value;
                sequence_UserControl.UpdateControls();
                DockPanel dockPanel = sequence_UserControl.samplePlate_StepList_UserControl.samplePlate_UserControl.dockPanel;
                dockPanel.Text = mainForm.phraseList["Sample Plate"];
                if (hoveredStep != null)
                {
                    dockPanel.Text += ": " + hoveredStep.Name;
                }
            }
        }

        /// <summary>
        /// Same as HoveredStep, but used when the change comes from the step list. The list's
        /// process_UpdateControls flag is off during UpdateControls, and the title goes on the
        /// list's dock panel as "Sample List".
        /// </summary>
        public Step HoveredStep_From_StepList_UserControl
        {
            get
            {
                return this.hoveredStep;
            }
            set
            {
                // The comparison reads through HoveredStep, which returns the same shared field,
                // so repeating the current step is a no-op here too.
                if (HoveredStep == value)
                    return;

                this.hoveredStep = value;
                StepList_UserControl stepList_UserControl = sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl;
                // Switched off only around UpdateControls so the step list does not process this
                // refresh, then switched back on.
                stepList_UserControl.process_UpdateControls = false;
                sequence_UserControl.UpdateControls();
                stepList_UserControl.process_UpdateControls = true;
                DockPanel dockPanel = sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl.dockPanel;
                dockPanel.Text = mainForm.phraseList["Sample List"];
                if (hoveredStep != null)
                {
                    dockPanel.Text += ": " + hoveredStep.Name;
                }
            }
        }
        /// <summary>
        /// Derives the step list, plate and main form from the sequence, so the sequence must
        /// already hold a step list with a plate and have a "MainForm" parent. Plate brushes are
        /// created here, before any paint calls Fill_samplePlate.
        /// </summary>
        public PictureBox_SamplePlate_Tag(Sequence sequence, PictureBox pictureBox_SamplePlate, Sequence_UserControl sequence_UserControl)
        {
            this.sequence = sequence;
            this.stepList = sequence.stepList;
            this.samplePlate = stepList.samplePlate;
            this.mainForm = (MainForm)sequence.Get_ParentObject("MainForm");
            this.pictureBox_SamplePlate = pictureBox_SamplePlate;
            this.sequence_UserControl = sequence_UserControl;
            // The plate user control supplies the bar manager that owns the right-click popup
            // menu.
            this.samplePlate_UserControl = sequence_UserControl.samplePlate_StepList_UserControl.samplePlate_UserControl;

            samplePlate.CreateBrushes();
            this.toolTip_Form = new ToolTip_Form();
        }

        public void On_Paint(object sender, PaintEventArgs e)
        {
            // A minimized sequence form skips drawing, and also skips handler subscription until
            // the first paint while visible.
            if (sequence_UserControl.sequence_Form.WindowState == FormWindowState.Minimized)
                return;

            // Only the rectangular and circular shapes draw anything; any other shape leaves the
            // box blank.
            if (samplePlate.plateShape == SamplePlate.enum_PlateShape.Rectangular)
            {
                Do_On_Paint_PlateShape_Rectangular(sender, e);
            }
            else if (samplePlate.plateShape == SamplePlate.enum_PlateShape.Circular)
            {
                Do_On_Paint_PlateShape_Circular(sender, e);
            }

            //Must in here.
            if (this.haveCreated_EventHandlers_pictureBox_SamplePlate == false)
            {

                this.pictureBox_SamplePlate.MouseDown += On_MouseDown;
                this.pictureBox_SamplePlate.MouseMove += On_MouseMove;
                this.pictureBox_SamplePlate.MouseUp += On_MouseUp;
                this.pictureBox_SamplePlate.DoubleClick += new EventHandler(this.pictureBox_SamplePlate_DoubleClick);
                this.pictureBox_SamplePlate.MouseEnter += new EventHandler(this.pictureBox_SamplePlate_MouseEnter);
                this.pictureBox_SamplePlate.MouseLeave += new EventHandler(this.pictureBox_SamplePlate_MouseLeave);
                this.pictureBox_SamplePlate.LostFocus += new EventHandler(this.pictureBox_SamplePlate_LostFocus);

                this.haveCreated_EventHandlers_pictureBox_SamplePlate = true;
            }
        }

        /// <summary>
        /// Lays the plate out as a grid of VerticalWellCount rows by HorizontalWellCount columns,
        /// stepping through the step list from Index_currentBeginStep. Each cell is the client size
        /// divided by the count, truncated to whole pixels. Every well's rectangle is rebuilt into
        /// its step's path on each paint, and only wells touching the clip rectangle are drawn.
        /// </summary>
        public void Do_On_Paint_PlateShape_Rectangular(object sender, PaintEventArgs e)
        {
            float addX_dot = this.samplePlate.HorizontalWellCount;
            float addX_pixel1 = this.pictureBox_SamplePlate.ClientSize.Width;
            int addX_pixel = (int)(addX_pixel1 / addX_dot);


            // A tenth of a cell is used as the left margin. With a width of 600 and 12 columns, a
            // cell is 50 and the margin is 5.
            int diffX = addX_pixel / 10;

            float addY_dot = this.samplePlate.VerticalWellCount;
            float addY_pixel1 = this.pictureBox_SamplePlate.ClientSize.Height;
            int addY_pixel = (int)(addY_pixel1 / addY_dot);

            int diffY = addY_pixel / 10;

            int iBeginStep = this.samplePlate.Index_currentBeginStep;
            Pen penBlack = new Pen(new SolidBrush(Color.Black), 1.0f);

            Graphics graphics = e.Graphics;
            Step step = null;

            // The grid pass advances the index once per cell, and the loop repeats the pass until
            // the index reaches the first index plus WellCountPerPlate. When rows times columns
            // equals that count, one pass is made. Every index up to that bound must exist in
            // stepList.
            while (iBeginStep < (this.samplePlate.Index_currentBeginStep + this.samplePlate.WellCountPerPlate))
            {

                for (int y = 0; y < this.samplePlate.VerticalWellCount; y++)
                {
                    for (int x = 0; x < this.samplePlate.HorizontalWellCount; x++)
                    {
                        // Steps map to cells row by row: the first step fills row 0, column 0, the
                        // next fills column 1, and so on.
                        step = stepList[iBeginStep];

                        // The path object is created on the first paint and reset on later ones,
                        // so it always holds only this paint's geometry.
                        if (step.cEO_GraphicsPath == null)
                        {
                            step.cEO_GraphicsPath = new CEO_GraphicsPath(step, step, CEO_GraphicsPath.enum_Usage.Generic);
                        }
                        else
                        {
                            step.cEO_GraphicsPath.Reset();
                        }

                        step.cEO_GraphicsPath.boundRect.Left = diffX + x * addX_pixel;
                        // Each well spans four fifths of its cell, leaving a gap. For a cell of 50
                        // and a margin of 5, column 0 runs from 5 to 45 and column 1 from 55 to
                        // 95.
                        step.cEO_GraphicsPath.boundRect.Right = diffX + (x + 1) * addX_pixel - addX_pixel / 5;
                        step.cEO_GraphicsPath.boundRect.Top = diffY + y * addY_pixel;
                        step.cEO_GraphicsPath.boundRect.Bottom = diffY + (y + 1) * addY_pixel - addY_pixel / 5;
                        RectangleF boundRectangularF = new RectangleF(step.cEO_GraphicsPath.boundRect.Left, step.cEO_GraphicsPath.boundRect.Top,
                            step.cEO_GraphicsPath.boundRect.Width, step.cEO_GraphicsPath.boundRect.Height);
                        step.cEO_GraphicsPath.graphicsPath.AddRectangle(boundRectangularF);
                        // The path is built for every well, but drawing and filling happen only
                        // when the well meets the invalidated area.
                        if (boundRectangularF.IntersectsWith(e.ClipRectangle))
                        {
                            graphics.DrawPath(penBlack, step.cEO_GraphicsPath.graphicsPath);
                            step.Fill_samplePlate(graphics);

                        }

                        iBeginStep++;
                    }
                }

            }
        }

        /// <summary>
        /// Lays the wells out as rings inside a circle of radius 0.45 times the smaller client
        /// dimension, centred in the box. Layer 0 is the outermost ring. Each layer's well diameter
        /// is shrunk until two neighbouring wells no longer overlap, and it is never larger than
        /// the previous layer's. Blue circles are drawn between rings and inside the innermost
        /// ring.
        /// </summary>
        public void Do_On_Paint_PlateShape_Circular(object sender, PaintEventArgs e)
        {
            Pen penBlack = new Pen(new SolidBrush(Color.Black), 2.0f);
            Pen penBlue = new Pen(new SolidBrush(Color.Blue), 2.0f);
            //Calculating_Circle

            Graphics graphics = e.Graphics;
            CEO_BoundCircleF boundCircle = new CEO_BoundCircleF(null);
            float diameter_min = 0f;
            if (pictureBox_SamplePlate.ClientSize.Width < pictureBox_SamplePlate.ClientSize.Height)
            {
                diameter_min = pictureBox_SamplePlate.ClientSize.Width;
            }
            else
            {
                diameter_min = pictureBox_SamplePlate.ClientSize.Height;
            }
            // For a 400 by 300 client area, this gives 270, so the plate is centred at (200, 150)
            // with radius 135.
            diameter_min = diameter_min * 0.9f;
            boundCircle.Center_X = pictureBox_SamplePlate.ClientSize.Width / 2;
            boundCircle.Center_Y = pictureBox_SamplePlate.ClientSize.Height / 2;
            boundCircle.Radious = diameter_min / 2;

            //DrawingPlate
            int iBeginStep = samplePlate.Index_currentBeginStep;
            float[] diameterArray = new float[samplePlate.NumberOfCirculeLayer];
            float diameter_unit_max = 0;
            float diameter_plate = 0;
            float diameter_plate_gap = 0;

            // Radial gap, in pixels, between neighbouring rings.
            float diatanceBetWeenCircules = 5f;

            Step step = null;

            while (iBeginStep < (samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate))
            {
                for (int layer = 0; layer < samplePlate.NumberOfCirculeLayer; ++layer)
                {
                    //correct diameterArray
                    float rotateAngle = 360f / samplePlate.wellCountOfCirculeLayers[layer].IntValue;
                    // First guess at the well diameter: an equal share of the radius minus the
                    // gap. With radius 135 and 3 layers, the guess is 45 - 5 = 40.
                    diameterArray[layer] = boundCircle.Radious / samplePlate.NumberOfCirculeLayer;
                    diameterArray[layer] = diameterArray[layer] - diatanceBetWeenCircules;
                    // The distance from the plate centre to this ring's well centres is the radius
                    // minus every outer layer's diameter and gap, minus half of this layer's
                    // diameter. For layer 0 above, that is 135 - 20 = 115.
                    float radious_temp_CenterOfCirculeLayers = boundCircle.Radious;
                    for (int i = 0; i < layer; ++i)
                    {
                        radious_temp_CenterOfCirculeLayers = radious_temp_CenterOfCirculeLayers - diameterArray[i] - diatanceBetWeenCircules;
                    }
                    radious_temp_CenterOfCirculeLayers = radious_temp_CenterOfCirculeLayers - 0.5f * diameterArray[layer];


                    diameter_plate = 0;
                    // Only the first layer starts from its own guess. Later layers start from the
                    // last accepted diameter, so inner wells are never larger than outer ones.
                    if (diameter_unit_max == 0)
                    {
                        diameter_plate = diameterArray[layer];
                    }
                    else
                    {
                        diameter_plate = diameter_unit_max;
                    }
                    //correct diameter_plate
                    PointF[] point1 = new PointF[1];
                    Matrix matrix = new Matrix();
                    matrix.RotateAt(rotateAngle, new PointF(boundCircle.Center_X, boundCircle.Center_Y));
                    // Places one test well at the top of the ring and a second rotated by one step
                    // angle about the centre. If their regions do not intersect, the diameter is
                    // accepted; otherwise it shrinks by 10% and the test repeats. Both test
                    // ellipses use their point as the upper-left corner, while the drawn wells are
                    // centred on it.
                    while (true)
                    {
                        GraphicsPath graphicsPath = new GraphicsPath();

                        PointF point_Center1 = new PointF(boundCircle.Center_X, boundCircle.Center_Y - radious_temp_CenterOfCirculeLayers);

                        graphicsPath.AddEllipse(point_Center1.X, point_Center1.Y, diameter_plate, diameter_plate);
                        Region region1 = new Region(graphicsPath);


                        GraphicsPath graphicsPath2 = new GraphicsPath();

                        PointF point_Center2 = new PointF(boundCircle.Center_X, boundCircle.Center_Y - radious_temp_CenterOfCirculeLayers);
                        point1[0] = point_Center2;
                        matrix.TransformPoints(point1);
                        point_Center2 = point1[0];
                        graphicsPath2.AddEllipse(point_Center2.X, point_Center2.Y, diameter_plate, diameter_plate);
                        Region region2 = new Region(graphicsPath2);

                        region1.Intersect(region2);
                        if (region1.IsEmpty(graphics) == true)
                        {
                            diameter_unit_max = diameter_plate;
                            break;
                        }
                        else
                        {
                            diameter_plate = diameter_plate * 0.9f;
                        }
                    }

                    // The accepted diameter replaces the guess, and the ring radius is recomputed
                    // with it, so inner layers are placed against the real sizes of the outer
                    // ones.
                    diameterArray[layer] = diameter_plate;
                    //correct radious_temp_CenterOfCirculeLayers
                    radious_temp_CenterOfCirculeLayers = boundCircle.Radious;
                    for (int i = 0; i < layer; ++i)
                    {
                        radious_temp_CenterOfCirculeLayers = radious_temp_CenterOfCirculeLayers - diameterArray[i] - diatanceBetWeenCircules;
                    }
                    radious_temp_CenterOfCirculeLayers = radious_temp_CenterOfCirculeLayers - 0.5f * diameterArray[layer];
                    // Diameter of the blue separator: twice the ring's outer edge plus one gap,
                    // which puts the line halfway into the gap outside this ring.
                    diameter_plate_gap = (radious_temp_CenterOfCirculeLayers + diameterArray[layer] / 2) * 2f + diatanceBetWeenCircules;
                    graphics.DrawEllipse(penBlue, (boundCircle.Center_X - (diameter_plate_gap / 2f)),
                  (boundCircle.Center_Y - (diameter_plate_gap / 2f)), diameter_plate_gap, diameter_plate_gap);

                    // Wells go clockwise on screen from the top of the ring, each rotated by the
                    // step angle times its index about the plate centre. Steps are taken in list
                    // order.
                    for (int indexPlateOfCircule = 0;
                        indexPlateOfCircule < samplePlate.wellCountOfCirculeLayers[layer].IntValue; ++indexPlateOfCircule)
                    {
                        PointF point_Center = new PointF(boundCircle.Center_X, boundCircle.Center_Y - radious_temp_CenterOfCirculeLayers);

                        // The same matrix that was used for the size test is reset before each
                        // well, so rotations do not accumulate.
                        matrix.Reset();
                        matrix.RotateAt((float)(rotateAngle * indexPlateOfCircule), new PointF(boundCircle.Center_X, boundCircle.Center_Y));
                        point1[0] = point_Center;
                        matrix.TransformPoints(point1);
                        point_Center = point1[0];

                        step = stepList[iBeginStep];

                        if (step.cEO_GraphicsPath == null)
                        {
                            step.cEO_GraphicsPath = new CEO_GraphicsPath(step, step, CEO_GraphicsPath.enum_Usage.Generic);
                        }
                        else
                        {
                            step.cEO_GraphicsPath.Reset();
                        }


                        // The step keeps its circle's centre and radius along with the path,
                        // rebuilt on every paint like the rectangular case.
                        step.cEO_GraphicsPath.boundCircle.Center_X = point_Center.X;
                        step.cEO_GraphicsPath.boundCircle.Center_Y = point_Center.Y;
                        step.cEO_GraphicsPath.boundCircle.Radious = diameter_plate / 2;
                        step.cEO_GraphicsPath.graphicsPath.AddEllipse(
                            (float)(point_Center.X) - diameter_plate / 2,
                            (float)(point_Center.Y) - diameter_plate / 2,
                            diameter_plate, diameter_plate);

                        Region region = new Region(step.cEO_GraphicsPath.graphicsPath);
                        // Wells are drawn and filled only if some part of their region falls
                        // inside the invalidated area.
                        if (region.IsVisible(e.ClipRectangle) == true)
                        {
                            graphics.DrawPath(penBlack, step.cEO_GraphicsPath.graphicsPath);
                            step.Fill_samplePlate(graphics);

                        }
                        iBeginStep++;
                    }
                }
                // Whatever radius remains after all layers and gaps becomes the inner blue circle,
                // drawn with half a gap of padding.
                float radious_temp_InnerCircule = boundCircle.Radious;
                for (int i = 0; i < samplePlate.NumberOfCirculeLayer; ++i)
                {
                    radious_temp_InnerCircule = radious_temp_InnerCircule - diameterArray[i] - diatanceBetWeenCircules;
                }

                diameter_plate_gap = radious_temp_InnerCircule * 2f + diatanceBetWeenCircules;
                graphics.DrawEllipse(penBlue, (boundCircle.Center_X - (diameter_plate_gap / 2f)),
                    (boundCircle.Center_Y - (diameter_plate_gap / 2f)), diameter_plate_gap, diameter_plate_gap);

            }
        }

        /// <summary>
        /// Timer callback that closes the right-click menu: disposes the menu and the timer, and
        /// forgets the step the menu was opened for.
        /// </summary>
        public void OnTimedEvent_PopupMenu(object source, ElapsedEventArgs e)
        {
            if (this.popupMenu != null)
            {
                this.popupMenu.Dispose();
                this.popupMenu = null;
            }
            if (this.popupMenuTimer != null)
            {
                this.popupMenuTimer.Dispose();
                this.popupMenuTimer = null;
            }
            selectedStep_PopupMenu = null;
        }

        /// <summary>
        /// Handler for the popup's Open item: opens the forms of the right-clicked step, if there
        /// is one, then clears it so a later click does nothing.
        /// </summary>
        public void barButtonItem_Open_PopupMenu_ItemClick(Object sender, ItemClickEventArgs e)
        {
            if (selectedStep_PopupMenu != null)
            {
                selectedStep_PopupMenu.OpenSelected_SampleRun_Form_s();
            }
            selectedStep_PopupMenu = null;
        }

        /// <summary>
        /// Any open popup is disposed first, so at most one exists. A left button starts a possible
        /// click or rectangle selection. A right button opens an Open menu for the step under the
        /// cursor.
        /// </summary>
        public void On_MouseDown(System.Object sender, MouseEventArgs e)
        {
            if (this.popupMenu != null)
            {
                this.popupMenu.Dispose();
                this.popupMenu = null;
            }
            // Kept for both buttons; On_MouseMove only uses it while the left button is held.
            this.mouseDownPoint.X = e.X;
            this.mouseDownPoint.Y = e.Y;
            if (e.Button == MouseButtons.Left)
            {
                this.mouseStatus = enum_MouseStatus.AfterLButtomDown;
                this.stepsInSelectedRect = new StepList(null);
                this.stepsInSelectedRect.Clear();
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Hit-tests at the current cursor position converted to client coordinates, not at
                // the event's point. Clicking outside every well opens no menu.
                selectedStep_PopupMenu = this.stepList.GetPointedStep(pictureBox_SamplePlate.PointToClient(Cursor.Position), pictureBox_SamplePlate.CreateGraphics(), sequence_UserControl);

                if (selectedStep_PopupMenu == null)
                    return;
                this.popupMenu = new PopupMenu(this.samplePlate_UserControl.barManager1);

                // If adding the item or showing the menu fails, the exception is ignored and the
                // right-click has no further effect.
                try
                {
                    BarButtonItem barButtonItem_Open = new BarButtonItem(this.samplePlate_UserControl.barManager1, mainForm.phraseList["Open"]);
                    barButtonItem_Open.ItemClick += new ItemClickEventHandler(barButtonItem_Open_PopupMenu_ItemClick);
                    this.popupMenu.AddItem(barButtonItem_Open);
                }
                catch (Exception)
                {
                }
                try
                {
                    // The menu opens 10 pixels up and to the left of the click, in screen
                    // coordinates.
                    this.popupMenu.ShowPopup(this.pictureBox_SamplePlate.PointToScreen(new Point(e.X - 10, e.Y - 10)));
                }
                catch (Exception)
                { }
            }
        }
        /// <summary>
        /// While the left button is held, a drag of more than 2 pixels in either direction turns
        /// the gesture into a rectangle selection. Every later move reapplies the selection for the
        /// current rectangle. For example, pressing at (10,10) and moving to (12,11) makes a 2 by 1
        /// rectangle and changes nothing, while (13,10) is 3 wide and starts selecting.
        /// </summary>
        public void On_MouseMove(System.Object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Rectangle rect = GraphicRelateds.GetNormalizedRectangle(this.mouseDownPoint.X, this.mouseDownPoint.Y, e.X, e.Y);
                if (rect.Width > 2 || rect.Height > 2)
                {
                    // Reached only from AfterLButtomDown, so the switch happens once per press; a
                    // move after mouse up with the state still at Pointer selects nothing.
                    if (this.mouseStatus == enum_MouseStatus.AfterLButtomDown)//Only Once
                    {
                        this.mouseStatus = enum_MouseStatus.SelectRect;
                    }

                    if (this.mouseStatus == enum_MouseStatus.SelectRect)
                    {
                        this.stepList.CheckSelectedState(ref this.stepsInSelectedRect, rect, this.pictureBox_SamplePlate.CreateGraphics(), sequence_UserControl);

                    }
                }
            }
        }

        /// <summary>
        /// Makes the hovered step the single selected step on the current plate, or clears it when
        /// zero or several steps are selected. The sender's runtime type name picks which setter
        /// runs; other senders change nothing but still refresh the multi-selection. It returns
        /// early, without touching any mutex or mouseStatus, when the sequence form has no hovered
        /// sample control.
        /// </summary>
        public void CheckToSetHoverStep(object sender)
        {
            Sequence_Form sequence_Form = (Sequence_Form)sequence.LinkedForm;
            if (sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl == null)
                return;
            mouseStatus = PictureBox_SamplePlate_Tag.enum_MouseStatus.Pointer;

            // Three mutexes are taken in this order, and both exits release them in reverse order;
            // any new return path must release all three.
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            sequence.usingUserSerialization.WaitOne();
            this.toUse_CheckToSetHoverStep.WaitOne();
            ArrayList arrayList_Selected = stepList.GetSelectedSteps_Current_SamplePlate_For_AllType(false);
            if (arrayList_Selected.Count == 1)
            {
                // When the step is already hovered, nothing is updated, not even
                // UpdateMultiSelection.
                if (HoveredStep != null && HoveredStep == (Step)arrayList_Selected[0])
                {
                    this.toUse_CheckToSetHoverStep.ReleaseMutex();
                    sequence.usingUserSerialization.ReleaseMutex();
                    sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                    return;
                }
                else
                {
                    // The comparison uses the exact type name, so an instance of a derived class
                    // would take neither branch.
                    if (sender.GetType().Name == "PictureBox_SamplePlate_Tag")
                    {
                        HoveredStep = (Step)arrayList_Selected[0];
                    }
                    else if (sender.GetType().Name == "StepList_UserControl")
                    {
                        // The step list's processing is switched off around the setter, and the
                        // setter also toggles the flag itself.
                        this.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl.process_UpdateControls = false;

                        HoveredStep_From_StepList_UserControl = (Step)arrayList_Selected[0];
                        this.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl.process_UpdateControls = true;
                    }
                }

            }
            else
            {
                if (sender.GetType().Name == "PictureBox_SamplePlate_Tag")
                {
                    HoveredStep = null;
                }
                else if (sender.GetType().Name == "StepList_UserControl")
                {
                    this.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl.process_UpdateControls = false;

                    HoveredStep_From_StepList_UserControl = null;
                    this.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl.process_UpdateControls = true;
                }
            }

            this.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl.UpdateMultiSelection();
            this.toUse_CheckToSetHoverStep.ReleaseMutex();
            sequence.usingUserSerialization.ReleaseMutex();
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
        }

        /// <summary>
        /// Shows the tooltip form 10 pixels right and 5 below the cursor. The text is the step name
        /// followed by each nonzero part of its run time with a localized unit; for example, 1
        /// hour, 0 minutes and 30 seconds gives the name, the hours part and the seconds part.
        /// Sample steps add TimeRun on a second line. The form is sized to the measured text and
        /// the text is drawn straight onto it.
        /// </summary>
        public void Display_StepToolTip(Step step, MouseEventArgs e)
        {
            bool isToolTipChanged = false;
            this.toolTip_Form.Visible = true;
            if (this.toolTip_Form.Visible == false)
            {
                isToolTipChanged = true;
            }
            else
            {
                // Refreshes the form and compares the step it was showing with the new one, which
                // decides whether the hovered step changes below.
                this.toolTip_Form.Refresh();
                if (this.toolTip_Form.step != step)
                {
                    isToolTipChanged = true;
                }
            }
            this.toolTip_Form.step = step;
            Point point1 = pictureBox_SamplePlate.PointToScreen(new Point(e.X, e.Y));
            this.toolTip_Form.Location = new Point(point1.X + 10, point1.Y + 5);
            this.toolTip_Form.Show();
            //In ToolTip_Form
            SolidBrush solidBrush = new SolidBrush(Color.Blue);
            Font font1 = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            string displayString = step.Name;
            if (step.RunTime.Days > 0)
            {
                displayString = displayString + ", " + step.RunTime.Days + mainForm.phraseList["Day(s)"];
            }
            if (step.RunTime.Hours > 0)
            {
                displayString = displayString + ", " + step.RunTime.Hours + mainForm.phraseList["Hour(s)"];
            }
            if (step.RunTime.Minutes > 0)
            {
                displayString = displayString + ", " + step.RunTime.Minutes + mainForm.phraseList["Minute(s)"];
            }
            if (step.RunTime.Seconds > 0)
            {
                displayString = displayString + ", " + step.RunTime.Seconds + mainForm.phraseList["Second(s)"];
            }

            if (step.function == Step.enum_SupportedFunctions.Sample)
            {
                // The cast relies on every step whose function is Sample being a Sample object.
                Sample sample = (Sample)step;
                displayString = displayString + "\n" + sample.TimeRun.ToString();
            }
            font1 = new Font("Arial", 8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            //Compute the size of string.
            Graphics graphics = this.toolTip_Form.CreateGraphics();
            // The form is sized to the measured text at 8 point plus a small margin: 4 pixels
            // wider and 2 taller.
            SizeF sizeF1 = graphics.MeasureString(displayString, font1);
            toolTip_Form.Width = (int)sizeF1.Width + 4;
            toolTip_Form.Height = (int)sizeF1.Height + 2;
            RectangleF rectangularF = new RectangleF(0, 0, this.toolTip_Form.ClientSize.Width, this.toolTip_Form.ClientSize.Height);
            graphics.DrawString(displayString, font1, solidBrush, rectangularF);
            // HoveredStep, with its control refresh and retitling, is set only when the tooltip
            // moves to a different step.
            if (isToolTipChanged == true)
            {
                HoveredStep = step;
            }
        }
        #region description
        private void pictureBox_SamplePlate_MouseEnter(object sender, EventArgs e)
        {
        }

        private void pictureBox_SamplePlate_LostFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A press without a drag selects the step at the release point. A finished rectangle
        /// selection was already applied during the moves, so only its working list is cleared.
        /// Either way, the hovered step is then recomputed, with this object as sender so the
        /// plate's setter runs.
        /// </summary>
        public void On_MouseUp(object sender, MouseEventArgs e)
        {
            //Left button actions;
            if (this.mouseStatus == enum_MouseStatus.AfterLButtomDown)
            {
                this.stepList.CheckSelectedState(new Point(e.X, e.Y), this.pictureBox_SamplePlate.CreateGraphics(), sequence_UserControl);
            }
            else if (this.mouseStatus == enum_MouseStatus.SelectRect)
            {
                this.stepsInSelectedRect.Clear();


            }
            CheckToSetHoverStep(this);
        }

        public void pictureBox_SamplePlate_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the picture box hides the tooltip without changing the hovered step.
            this.toolTip_Form.Visible = false;
        }

        /// <summary>
        /// Opens the forms of the step under the cursor, hit-tested as on right-click. Nothing
        /// happens while the sequence form is being disposed or when the cursor is over no well.
        /// </summary>
        public void pictureBox_SamplePlate_DoubleClick(System.Object sender, System.EventArgs e)
        {
            if (sequence.sequence_Form != null && sequence.sequence_Form.Disposing == true)
                return;


            Step step = this.stepList.GetPointedStep(this.pictureBox_SamplePlate.PointToClient(Cursor.Position), pictureBox_SamplePlate.CreateGraphics(), sequence_UserControl);
            if (step != null)
            {
                step.OpenSelected_SampleRun_Form_s();
            }

        }
        #endregion description
    }

}
