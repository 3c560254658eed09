/*
 * Draws every entry of openedFormList as a tile in a two-column grid inside a picture box, and
 * lets the user select, open and close the sequences and sample runs behind those tiles. The Paint
 * handler computes the grid geometry and stores each tile's rectangle in its graphicsPath; the
 * mouse handlers hit-test against those stored paths, so a tile can only be clicked after it has
 * been painted. On_DaqUpdate and On_DaqUpdate_UpdateDisplayedDataRanges repeat the same geometry
 * to find one running sample run's curve area and repaint only that area. The curve drawing and
 * those updates share two mutexes and the per-tile haveToReArrangeLayOut event. mainForm and
 * openedFormList must be assigned before Load runs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using System.Drawing;
using System.Windows.Forms;

namespace ChromManager
{
	/// <summary>
	/// Summary description for OpenedFormList_Plate_UserControl.
	/// </summary>
	public class OpenedFormList_Plate_UserControl : System.Windows.Forms.UserControl
	{
        #region Fields - General
        /// <summary>
        /// Supplies phraseList, UsedFont, systemDirectory and the refresh delegate, and is read
        /// from Load onward, so it must be set before the control loads.
        /// </summary>
        public MainForm mainForm = null;

        /// <summary>
        /// Holds the tiles in paint order; index i sits in row i / 2. Load stores a back-reference
        /// to this control in it.
        /// </summary>
        public OpenedFormList openedFormList = null;
        /// <summary>
        /// Set to the current time at construction.
        /// </summary>
        public DateTime dateTime_prevMouseDown;
        #endregion

        #region Fields - PictureBox_OpenedFormList_Plate Related
        /// <summary>
        /// First grid row that is painted, set from the scroll bar. Rows above it are skipped, and
        /// their hit-test paths are cleared.
        /// </summary>
        private int beginLineIndex_openedFormList = 0;
        #endregion

        #region Fields - Delegates
        /// <summary>
        /// Created once in the constructor, so callers can invoke it to route acquisition updates
        /// to On_DaqUpdate.
        /// </summary>
        public On_DaqUpdate_Delegate on_DaqUpdate_Delegate = null;
        public On_DaqUpdate_UpdateDisplayedDataRanges_Delegate on_DaqUpdate_UpdateDisplayedDataRanges_Delegate = null;
        #endregion

        #region Fields - PopupMenu
        /// <summary>
        /// The tile that was under the cursor on the last right-click. The popup Open and Close
        /// items act on this tile, not on the selection.
        /// </summary>
        private OpenedForm openedForm_PopupMenu = null;

        /// <summary>
        /// Read only by On_SizeChanged_DockPanel, so it must be assigned before that handler is
        /// attached.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;

        /// <summary>
        /// Separate from the designer's barManager1; the lazily built right-click menu and its
        /// items belong to this manager.
        /// </summary>
        public DevExpress.XtraBars.BarManager barManager = new DevExpress.XtraBars.BarManager();
        /// <summary>
        /// Built on the first right-click over a tile and reused after that.
        /// </summary>
        public DevExpress.XtraBars.PopupMenu popupMenu = null;
        /// <summary>
        /// Hides the popup after a delay. It is created alongside the menu and is off again once
        /// the menu closes.
        /// </summary>
        public ObjectTimer popupMenuTimer = null;

        /// <summary>
        /// Has the same shape as HidePopup, so the hide can be marshalled as a parameterless call.
        /// </summary>
        public delegate void HidePopup_Delegate();
        
        /// <summary>
        /// Passed to Threadings.BeginInvoke by the timer callback instead of calling the menu
        /// directly.
        /// </summary>
        public HidePopup_Delegate hidePopup_Delegate = null;
        #endregion

        #region Fields - ETC
        private System.ComponentModel.Container components = null;
        public System.Windows.Forms.PictureBox pictureBox_OpenedFormList_Plate;
        /// <summary>
        /// Lets Load run its one-time setup only once, even if the Load event is raised again.
        /// </summary>
        public bool loaded = false;
        #endregion Fields
        private System.Windows.Forms.VScrollBar vScrollBar_OpenedFormList_Plate;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Close;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_CloseAll;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_CloseAllSampleRuns;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Open;
        #region Constructors
        /// <summary>
        /// Builds the designer controls first, then binds the three delegate fields to this
        /// instance's methods.
        /// </summary>
        public OpenedFormList_Plate_UserControl()
		{
			InitializeComponent();

            // These delegate objects are created once so that every caller invokes the same bound
            // handlers.
            this.on_DaqUpdate_Delegate = new On_DaqUpdate_Delegate(this.On_DaqUpdate);
            this.on_DaqUpdate_UpdateDisplayedDataRanges_Delegate = new On_DaqUpdate_UpdateDisplayedDataRanges_Delegate(this.On_DaqUpdate_UpdateDisplayedDataRanges);

            this.hidePopup_Delegate = new HidePopup_Delegate(this.HidePopup);

            // Starts the mouse-down timestamp at construction time instead of the default
            // DateTime.
            this.dateTime_prevMouseDown = DateTime.Now;
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Disposes only the designer components container; the menu, the timer and both bar
        /// managers are not disposed here.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
                components.Dispose();

			base.Dispose( disposing );
		}
        #endregion

        #region Progress Related
        /// <summary>
        /// Designer-generated layout. It creates the toolbar with Open, Close, Close All Samples
        /// and Close All, the picture box below it and a scroll bar, and wires every event handler
        /// used in this class.
        /// </summary>
        private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OpenedFormList_Plate_UserControl));
            this.pictureBox_OpenedFormList_Plate = new System.Windows.Forms.PictureBox();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonItem_Open = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Close = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_CloseAllSampleRuns = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_CloseAll = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.vScrollBar_OpenedFormList_Plate = new System.Windows.Forms.VScrollBar();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox_OpenedFormList_Plate
            // 
            this.pictureBox_OpenedFormList_Plate.BackColor = System.Drawing.SystemColors.Window;
            this.pictureBox_OpenedFormList_Plate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_OpenedFormList_Plate.BackgroundImage")));
            this.pictureBox_OpenedFormList_Plate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox_OpenedFormList_Plate.Location = new System.Drawing.Point(0, 24);
            this.pictureBox_OpenedFormList_Plate.Name = "pictureBox_OpenedFormList_Plate";
            this.pictureBox_OpenedFormList_Plate.Size = new System.Drawing.Size(608, 360);
            this.pictureBox_OpenedFormList_Plate.TabIndex = 0;
            this.pictureBox_OpenedFormList_Plate.TabStop = false;
            this.pictureBox_OpenedFormList_Plate.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_OpenedFormList_Plate_Paint);
            this.pictureBox_OpenedFormList_Plate.MouseEnter += new System.EventHandler(this.pictureBox_OpenedFormList_Plate_MouseEnter);
            this.pictureBox_OpenedFormList_Plate.DoubleClick += new System.EventHandler(this.pictureBox_OpenedFormList_Plate_DoubleClick);
            this.pictureBox_OpenedFormList_Plate.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox_OpenedFormList_Plate_MouseMove);
            this.pictureBox_OpenedFormList_Plate.MouseLeave += new System.EventHandler(this.pictureBox_OpenedFormList_Plate_MouseLeave);
            this.pictureBox_OpenedFormList_Plate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_OpenedFormList_Plate_MouseDown);
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem_Close,
            this.barButtonItem_CloseAll,
            this.barButtonItem_CloseAllSampleRuns,
            this.barButtonItem_Open});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 6;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Open),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Close),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_CloseAllSampleRuns),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_CloseAll)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // barButtonItem_Open
            // 
            this.barButtonItem_Open.Caption = "Open";
            this.barButtonItem_Open.Id = 4;
            this.barButtonItem_Open.Name = "barButtonItem_Open";
            this.barButtonItem_Open.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Open_ItemClick);
            // 
            // barButtonItem_Close
            // 
            this.barButtonItem_Close.Caption = "Close";
            this.barButtonItem_Close.Id = 1;
            this.barButtonItem_Close.Name = "barButtonItem_Close";
            this.barButtonItem_Close.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Close_ItemClick);
            // 
            // barButtonItem_CloseAllSampleRuns
            // 
            this.barButtonItem_CloseAllSampleRuns.Caption = "Close All Samples";
            this.barButtonItem_CloseAllSampleRuns.Id = 3;
            this.barButtonItem_CloseAllSampleRuns.Name = "barButtonItem_CloseAllSampleRuns";
            this.barButtonItem_CloseAllSampleRuns.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_CloseAllSampleRuns_ItemClick);
            // 
            // barButtonItem_CloseAll
            // 
            this.barButtonItem_CloseAll.Caption = "Close All";
            this.barButtonItem_CloseAll.Id = 2;
            this.barButtonItem_CloseAll.Name = "barButtonItem_CloseAll";
            this.barButtonItem_CloseAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_CloseAll_ItemClick);
            // 
            // vScrollBar_OpenedFormList_Plate
            // 
            this.vScrollBar_OpenedFormList_Plate.LargeChange = 5;
            this.vScrollBar_OpenedFormList_Plate.Location = new System.Drawing.Point(616, 24);
            this.vScrollBar_OpenedFormList_Plate.Name = "vScrollBar_OpenedFormList_Plate";
            this.vScrollBar_OpenedFormList_Plate.Size = new System.Drawing.Size(17, 360);
            this.vScrollBar_OpenedFormList_Plate.TabIndex = 4;
            this.vScrollBar_OpenedFormList_Plate.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar_OpenedFormList_Plate_Scroll);
            // 
            // OpenedFormList_Plate_UserControl
            // 
            this.Controls.Add(this.vScrollBar_OpenedFormList_Plate);
            this.Controls.Add(this.pictureBox_OpenedFormList_Plate);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "OpenedFormList_Plate_UserControl";
            this.Size = new System.Drawing.Size(648, 408);
            this.Load += new System.EventHandler(this.OpenedFormList_Plate_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.OpenedFormList_Plate_UserControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

		}
        #endregion

        #region Events - SizedChanged, Load
        /// <summary>
        /// Meant to be attached to the dock panel's size-change event. It makes this control fill
        /// the panel's client area, which in turn raises this control's own SizeChanged relayout.
        /// </summary>
        public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
        {
            this.Size = new Size(this.dockPanel.ClientSize.Width, this.dockPanel.ClientSize.Height);
        }

        /// <summary>
        /// One-time setup: registers this control with openedFormList, hides the scroll bar until
        /// Paint finds overflow, and applies the localized captions.
        /// </summary>
        private void OpenedFormList_Plate_UserControl_Load(object sender, System.EventArgs e)
        {
            // The loaded flag stops the back-reference and caption setup from running twice.
            if (this.loaded) return;
            this.loaded = true;

            // Lets the list reach this control; it depends on openedFormList having been assigned
            // before loading.
            openedFormList.openedFormList_Plate_UserControl = this;

            // Starts hidden. Paint shows the bar only when the tiles run past the bottom of the
            // picture box or the view is scrolled.
            this.vScrollBar_OpenedFormList_Plate.Visible = false;

            // Needs mainForm to be set, because every caption is looked up in mainForm.phraseList.
            this.UpdatePhrases();
         }

        /// <summary>
        /// Replaces each toolbar caption with the phrase looked up by its key and forces
        /// mainForm.UsedFont on it. It can be called again to reapply a language or font change.
        /// </summary>
        public void UpdatePhrases()
        {
            this.barButtonItem_Open.Caption = this.mainForm.phraseList["Open"];
            this.barButtonItem_Open.UseOwnFont = true;
            this.barButtonItem_Open.OwnFont = mainForm.UsedFont;

            this.barButtonItem_Close.Caption = this.mainForm.phraseList["Close"];
            this.barButtonItem_Close.UseOwnFont = true;
            this.barButtonItem_Close.OwnFont = mainForm.UsedFont;

            this.barButtonItem_CloseAllSampleRuns.Caption = this.mainForm.phraseList["Close All SampleRuns"];
            this.barButtonItem_CloseAllSampleRuns.UseOwnFont = true;
            this.barButtonItem_CloseAllSampleRuns.OwnFont = mainForm.UsedFont;

            this.barButtonItem_CloseAll.Caption = this.mainForm.phraseList["CloseAll"];
            this.barButtonItem_CloseAll.UseOwnFont = true;
            this.barButtonItem_CloseAll.OwnFont = mainForm.UsedFont;
        }

        /// <summary>
        /// Places the picture box under the toolbar and, when the scroll bar is visible, narrows
        /// the box by the bar's width and puts the bar along the right edge. It then scrolls back
        /// to the top and repaints.
        /// </summary>
        private void OpenedFormList_Plate_UserControl_SizeChanged(object sender, System.EventArgs e)
        {
            // The height of the top dock control is the y offset where the picture box starts, so
            // the grid never sits under the toolbar.
            int barDockControlTop_bottom = this.barDockControlTop.Size.Height;

            // With no scroll bar the picture box takes the full client width. Otherwise the box
            // gives up the bar's width, for example 648 − 17 = 631 pixels.
            if (!this.vScrollBar_OpenedFormList_Plate.Visible)
            {
                this.pictureBox_OpenedFormList_Plate.Location = new Point(0, barDockControlTop_bottom);
                this.pictureBox_OpenedFormList_Plate.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - barDockControlTop_bottom);
            }
            else
            {
                this.pictureBox_OpenedFormList_Plate.Location = new Point(0, barDockControlTop_bottom);
                this.pictureBox_OpenedFormList_Plate.Size = new Size(this.ClientSize.Width - this.vScrollBar_OpenedFormList_Plate.Size.Width, this.ClientSize.Height - barDockControlTop_bottom);

                this.vScrollBar_OpenedFormList_Plate.Location = new Point(this.ClientRectangle.Right - this.vScrollBar_OpenedFormList_Plate.Size.Width, barDockControlTop_bottom);
                this.vScrollBar_OpenedFormList_Plate.Size = new Size(this.vScrollBar_OpenedFormList_Plate.Size.Width, this.ClientSize.Height - barDockControlTop_bottom);
            }
            // A resize changes the column width and the rows that fit, so the view returns to the
            // first row rather than keeping a stale offset.
            this.vScrollBar_OpenedFormList_Plate.Value = 0;
            this.beginLineIndex_openedFormList = 0;

            this.pictureBox_OpenedFormList_Plate.Refresh();
        }
        #endregion

        #region Event - PictureBox_OpenedFormList_Plate Paint
        /// <summary>
        /// Lays the tiles out two per row, each half the picture box width and 84 pixels tall. Each
        /// tile gets its fill colour, icon, curve and text, and a new hit-test path. The handler
        /// finishes by showing or hiding the scroll bar to match the overflow.
        /// </summary>
        private void pictureBox_OpenedFormList_Plate_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // With no tiles nothing is drawn and the scroll bar state is left as it is.
            if (this.openedFormList.Count == 0) return;

            bool haveToUpscroll = false;
            // Index of the last row. For example, 5 tiles give (5 − 1) / 2 = 2, so rows 0 to 2
            // exist, and 1 or 2 tiles give 0.
            int lineNumberOfOpenedFormList = (this.openedFormList.Count - 1) / 2;
            // The scroll range is rebuilt only when the row count changes. LargeChange 1 lets
            // Value reach Maximum, so the top row can be any row from 0 to the last one.
            if (this.vScrollBar_OpenedFormList_Plate.Maximum != lineNumberOfOpenedFormList)
            {
                this.vScrollBar_OpenedFormList_Plate.Minimum = 0;
                this.vScrollBar_OpenedFormList_Plate.Maximum = lineNumberOfOpenedFormList;
                this.vScrollBar_OpenedFormList_Plate.SmallChange = 1;
                this.vScrollBar_OpenedFormList_Plate.LargeChange = 1;
                this.vScrollBar_OpenedFormList_Plate.Value = 0;
                this.beginLineIndex_openedFormList = 0;
            }

            // Geometry shared with both DAQ update methods, which must compute identical
            // rectangles. For a 608-pixel-wide box each tile is 304 × 84 (maleHeight 14 × 6), with
            // a 1-pixel gap.
            int maleWidth = (this.pictureBox_OpenedFormList_Plate.ClientRectangle.Width) / 2;
            int maleHeight = 7 * 2;
            int maleThickness = 1;
            int human_left_of_plate = 0;
            int human_top_of_plate = 0;
            // Tile height: 84 pixels. The icon square is 84 × 84, and the top and bottom halves of
            // the text/curve area are 42 pixels each.
            int y1 = maleHeight * 6;
            // Walks every tile in list order. Position advances only for rows that are actually
            // drawn, so the first visible row starts at y = 0.
            for (int j = 0; j < this.openedFormList.Count; j++)
            {
                OpenedForm openedForm = (OpenedForm)openedFormList[j];
                int verticalIndex = j / 2;
                // Tiles scrolled above the view get an empty path, so CheckForMouseHoveredObject
                // can no longer match them.
                if(verticalIndex < this.beginLineIndex_openedFormList) 
                { 
                    openedForm.graphicsPath.Reset();
                    continue; 
                }

                Point location_of_plate = new System.Drawing.Point(human_left_of_plate, human_top_of_plate);

                Size size_of_plate = new System.Drawing.Size(maleWidth, y1);
                Rectangle locatedRectangle_of_plate = new Rectangle(human_left_of_plate, human_top_of_plate, size_of_plate.Width, size_of_plate.Height);

                // The area right of the icon is split into two halves. With a 304 × 84 tile both
                // halves start at x = 84, are 220 wide and 42 tall; the top half starts at y = 0
                // and the bottom half at y = 42.
                Rectangle colorArea_top = new Rectangle(human_left_of_plate + locatedRectangle_of_plate.Height, locatedRectangle_of_plate.Top, locatedRectangle_of_plate.Width - locatedRectangle_of_plate.Height, locatedRectangle_of_plate.Height / 2);
                Rectangle colorArea_bottom = new Rectangle(human_left_of_plate + locatedRectangle_of_plate.Height, locatedRectangle_of_plate.Top + locatedRectangle_of_plate.Height / 2, locatedRectangle_of_plate.Width - locatedRectangle_of_plate.Height, locatedRectangle_of_plate.Height / 2);
                // The icon occupies a square as wide as the tile is tall, at the tile's left edge.
                Rectangle image_rectangle = new Rectangle(locatedRectangle_of_plate.Left, locatedRectangle_of_plate.Top, locatedRectangle_of_plate.Height, locatedRectangle_of_plate.Height);

                // The path is rebuilt on every paint, because mouse hit-testing relies on it
                // matching where the tile is drawn now.
                if (openedForm.graphicsPath == null)
                    openedForm.graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
                else
                    openedForm.graphicsPath.Reset();
                openedForm.graphicsPath.AddRectangle(locatedRectangle_of_plate);

                Graphics graphics = e.Graphics;
                Rectangle drawRectangle = e.ClipRectangle;

                bool uncompleted = false;
                bool started = false;
                Sequence sequence = null;
                SampleRun sampleRun = null;
                // Works out the tile's state. A Sequence with a non-null stepsScheduler counts as
                // uncompleted. A SampleRun with a non-null startToRun counts as started if
                // isInWaitingState is signalled at this moment, and as uncompleted otherwise.
                if (openedForm.obj.GetType().Name == "Sequence")
                {
                    sequence = (Sequence)openedForm.obj;
                    if (sequence.stepsScheduler != null)
                    {
                        uncompleted = true;
                    }
                }
                else if (openedForm.obj.GetType().Name == "SampleRun")
                {
                    sampleRun = (SampleRun)openedForm.obj;
                    // WaitOne(0, true) only polls the handle and never blocks painting.
                    if (sampleRun.startToRun != null)
                    {
                        // A signalled wait state makes the tile blue, and an unsignalled one makes
                        // it red.
                        if (sampleRun.isInWaitingState.WaitOne(0, true))
                        {
                            started = true;
                        }
                        else
                        {
                            uncompleted = true;
                        }
                    }
                }

                #region color
                // Fill colour by priority: yellow when selected, else blue when started, red when
                // uncompleted, light gray otherwise. Drawing is skipped when the clip rectangle
                // does not touch the tile.
                if (locatedRectangle_of_plate.IntersectsWith(drawRectangle))
                {
                    if (openedForm.selected == true)
                    {
                        graphics.FillRectangle(new SolidBrush(Color.Yellow), locatedRectangle_of_plate);
                    }
                    else
                    {
                        if (started)
                            graphics.FillRectangle(new SolidBrush(Color.Blue), locatedRectangle_of_plate);
                        else if (uncompleted)
                            graphics.FillRectangle(new SolidBrush(Color.Red), locatedRectangle_of_plate);
                        else
                            graphics.FillRectangle(new SolidBrush(Color.LightGray), locatedRectangle_of_plate);
                    }
                }
                // Repeats the same colour choice for the lower half when the clip reaches it, so
                // the text background is repainted even when only that half is invalid.
                if (colorArea_bottom.IntersectsWith(drawRectangle))
                {
                    if (openedForm.selected == true)
                    {
                        graphics.FillRectangle(new SolidBrush(Color.Yellow), colorArea_bottom);
                    }
                    else
                    {
                        if (started)
                            graphics.FillRectangle(new SolidBrush(Color.Blue), colorArea_bottom);
                        else if (uncompleted)
                            graphics.FillRectangle(new SolidBrush(Color.Red), colorArea_bottom);
                        else
                            graphics.FillRectangle(new SolidBrush(Color.LightGray), colorArea_bottom);
                    }
                }
                #endregion

                #region image
                // The icon image is loaded from the Images folder under mainForm.systemDirectory
                // on every paint that reaches the icon square.
                if (image_rectangle.IntersectsWith(drawRectangle))
                {
                    Image image = null;
                    if (openedForm.obj.GetType().Name == "Sequence")
                    {
                        image = MainForm.Image_FromFile(this.mainForm.systemDirectory + @"\Images\Plate.jpg");
                        graphics.DrawImage(image, image_rectangle);
                    }
                    else if (openedForm.obj.GetType().Name == "SampleRun")
                    {
                        image = MainForm.Image_FromFile(this.mainForm.systemDirectory + @"\Images\Vial.jpg");
                        // The vial image is fitted using its own width-to-height ratio, while the
                        // plate image is stretched to the full square.
                        Rectangle imageDrawRectangle = GraphicRelateds.MaintainRectangleReatioFromProvidedRectangle((float)image.Width / (float)image.Height, image_rectangle);
                        graphics.DrawImage(image, imageDrawRectangle);
                    }
                }
                #endregion

                #region signal and string
                // Only sample runs get a curve in the top half, and only when both locks can be
                // taken at once. If either is busy, the curve is skipped on this paint and the
                // colour fill stays.
                if (colorArea_top.IntersectsWith(drawRectangle))
                {
                    if (openedForm.obj.GetType().Name == "SampleRun")
                    {
                        sampleRun = (SampleRun)openedForm.obj;
                        Sequence parentSequence = (Sequence)sampleRun.Get_ParentObject("Sequence");
                        // The parent sequence's mutex is taken first and the detector data list's
                        // mutex second. Each is released only on the path where it was acquired,
                        // inner one first.
                        if (parentSequence.usingUserSerialization.WaitOne(0, true) == true)
                        {
                            GUI_TimeProgram gui_Program = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);
                            // Curves come from the first time program and its first detector data.
                            if (gui_Program.detectorDataList.tobeExclusivelyUsed.WaitOne(0, true) == true)
                            {
                                DetectorData detectorData = gui_Program.detectorDataList[0];

                                // WaitOne(0) only reads the event's state here. The event is
                                // cleared explicitly after drawing.
                                bool haveToReArrangeLayOut_Changed = openedForm.haveToReArrangeLayOut.WaitOne(0, true);
                                // A private copy of the detector's curve list is made the first
                                // time, and again whenever a layout change is pending. The DAQ
                                // update methods then change this copy's time window.
                                if ((openedForm.displayedCurveList == null) || (haveToReArrangeLayOut_Changed == true))
                                {
                                    openedForm.displayedCurveList = new DisplayedCurveList(openedForm);
                                    openedForm.displayedCurveList.CopyFrom(detectorData.displayedCurveList, DisplayedCurveList.enum_Purposes_CopyFrom.pictureBox_OpenedFormList_Plate_Paint);
                                }
                                // A pending layout change draws the whole top half with the
                                // rearrange flag set.
                                if (haveToReArrangeLayOut_Changed == true)
                                    detectorData.Draw_DisplayedCurveList(openedForm.displayedCurveList, null, null, colorArea_top, graphics, colorArea_top, haveToReArrangeLayOut_Changed, true, Screen.PrimaryScreen.Bounds);
                                else
                                {
                                    // A clip strictly inside the curve area, as from the narrow
                                    // invalidations in On_DaqUpdate, redraws only that clip. Any
                                    // other clip redraws the whole curve area.
                                    if ((drawRectangle.Left > colorArea_top.Left) && (drawRectangle.Right < colorArea_top.Right)
                                        && (drawRectangle.Top > colorArea_top.Top) && (drawRectangle.Bottom < colorArea_top.Bottom)
                                        )
                                        detectorData.Draw_DisplayedCurveList(openedForm.displayedCurveList, null, null, colorArea_top, graphics, drawRectangle, haveToReArrangeLayOut_Changed, true, Screen.PrimaryScreen.Bounds);
                                    else
                                        detectorData.Draw_DisplayedCurveList(openedForm.displayedCurveList, null, null, colorArea_top, graphics, colorArea_top, haveToReArrangeLayOut_Changed, true, Screen.PrimaryScreen.Bounds);
                                }
                                // Clears the pending flag only after a redraw that used it, so
                                // On_DaqUpdate resumes incremental updates for this tile.
                                if (haveToReArrangeLayOut_Changed == true)
                                    openedForm.haveToReArrangeLayOut.Reset();

                                // Releases the inner mutex before the outer one, the reverse of
                                // the order they were taken in.
                                gui_Program.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                            }
                            parentSequence.usingUserSerialization.ReleaseMutex();
                        }
                    }
                }
                // Text block in the lower half: Type, Name and Status on separate lines, sized to
                // fit the longest of the three strings.
                if (colorArea_bottom.IntersectsWith(drawRectangle))
                {
                    // Only the longest of the three strings is measured. If it fits, the shorter
                    // lines fit at the same size.
                    string fitStringText = openedForm.Name;
                    if (openedForm.Status.Length > fitStringText.Length)
                        fitStringText = openedForm.Status;
                    if (openedForm.Type.Length > fitStringText.Length)
                        fitStringText = openedForm.Type;

                    // Tries sizes from 72 points down to 1. At 1 it stops without measuring, so a
                    // font is always produced.
                    int fontSize = 72;
                    Font font = null;
                    while (true)
                    {
                        font = new Font("Arial", (float)fontSize, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(136)));
                        // The 1-point font is kept even if the text still does not fit.
                        if (fontSize == 1) break;

                        SizeF strSize = graphics.MeasureString(fitStringText, font);
                        // The text must be narrower than the bottom area width minus its height
                        // and shorter than a third of its height. For a 220 × 42 area that is
                        // under 178 pixels wide and under 14 pixels tall.
                        if ((strSize.Width < (colorArea_bottom.Width - colorArea_bottom.Height)) && (strSize.Height < (colorArea_bottom.Height / 3)))
                            break;
                        font.Dispose();
                        fontSize--;
                    }
                    // Each line after the first begins with a comma, because the separator is a
                    // newline followed by a comma.
                    string strs = openedForm.Type + "\n," + openedForm.Name + "\n," + openedForm.Status;
                    // Text colour: red on the yellow selected fill, yellow on the blue or red
                    // fills, black on light gray. The layout box is shifted right by the area's
                    // height and keeps its right edge.
                    if (openedForm.selected == true)
                    {
                        graphics.DrawString(strs, font, new SolidBrush(Color.Red), new Rectangle(colorArea_bottom.Left + colorArea_bottom.Height, colorArea_bottom.Top, colorArea_bottom.Width - colorArea_bottom.Height, colorArea_bottom.Height));
                    }
                    else
                    {
                        if (uncompleted)
                            graphics.DrawString(strs, font, new SolidBrush(Color.Yellow), new Rectangle(colorArea_bottom.Left + colorArea_bottom.Height, colorArea_bottom.Top, colorArea_bottom.Width - colorArea_bottom.Height, colorArea_bottom.Height));
                        else if (started)
                            graphics.DrawString(strs, font, new SolidBrush(Color.Yellow), new Rectangle(colorArea_bottom.Left + colorArea_bottom.Height, colorArea_bottom.Top, colorArea_bottom.Width - colorArea_bottom.Height, colorArea_bottom.Height));
                        else
                            graphics.DrawString(strs, font, new SolidBrush(Color.Black), new Rectangle(colorArea_bottom.Left + colorArea_bottom.Height, colorArea_bottom.Top, colorArea_bottom.Width - colorArea_bottom.Height, colorArea_bottom.Height));
                    }
                    font.Dispose();
                }
                #endregion

                #region outline
                // One pixel is taken off the width and height so the right and bottom edges of the
                // border fall inside the tile.
                Rectangle outline = new Rectangle(human_left_of_plate, human_top_of_plate, size_of_plate.Width - 1, size_of_plate.Height - 1);
                // The tile under the mouse, as marked by MouseMove, gets a 2-pixel red border;
                // every other tile gets a 1-pixel dark blue one.
                if (openedForm.graphicsPath_Drawed)
                {
                    Pen pen1 = new Pen(new SolidBrush(Color.Red), 2);
                    graphics.DrawRectangle(pen1, outline);
                }
                else
                {
                    Pen pen1 = new Pen(new SolidBrush(Color.DarkBlue), 1);
                    graphics.DrawRectangle(pen1, outline);
                }
                #endregion

                // Moves one column right. With a 608-pixel box the second tile starts at 305, and
                // the third would start at 610 ≥ 608, so it wraps.
                human_left_of_plate = human_left_of_plate + maleWidth + maleThickness;
                // Wrapping moves down one tile height plus the 1-pixel gap, for example from y = 0
                // to y = 85.
                if (human_left_of_plate >= this.pictureBox_OpenedFormList_Plate.ClientRectangle.Width)
                {
                    human_left_of_plate = 0;
                    human_top_of_plate = human_top_of_plate + y1 + maleThickness;

                    // Painting stops once the next row would start below the box. Only an
                    // unscrolled view records this as overflow here.
                    if (human_top_of_plate > this.pictureBox_OpenedFormList_Plate.ClientRectangle.Height)
                    {
                        // When the view is already scrolled the loop stops, and the check below
                        // keeps the bar visible anyway.
                        if (this.beginLineIndex_openedFormList != 0)
                            break;
                        haveToUpscroll = true;
                        break;
                    }
                }
            }
            // Any scroll offset keeps the bar visible, so the user can scroll back up even if the
            // remaining rows fit.
            if (this.beginLineIndex_openedFormList != 0)
                haveToUpscroll = true;

            int barDockControlTop_bottom = this.barDockControlTop.Size.Height;
            bool doRefresh = false;
            // doRefresh is set only when the bar's visibility actually flips. The Refresh below
            // therefore runs once per change, and the repeated paint finds the state already
            // matching.
            if (haveToUpscroll)
            {
                if (this.vScrollBar_OpenedFormList_Plate.Visible == false)
                    doRefresh = true;
                this.vScrollBar_OpenedFormList_Plate.Visible = true;
            }
            else
            {
                if (this.vScrollBar_OpenedFormList_Plate.Visible == true)
                    doRefresh = true;
                this.vScrollBar_OpenedFormList_Plate.Visible = false;
            }

            // A visibility change resizes the picture box, using the same two layouts as the
            // SizeChanged handler.
            if (doRefresh == true)
            {
                // When the bar has just been hidden, the box is widened back to full width and the
                // handler returns without scrolling or refreshing.
                if (this.vScrollBar_OpenedFormList_Plate.Visible == false)
                {
                    this.pictureBox_OpenedFormList_Plate.Location = new Point(0, barDockControlTop_bottom);
                    this.pictureBox_OpenedFormList_Plate.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - barDockControlTop_bottom);
                    return;
                }
                else
                {
                    this.pictureBox_OpenedFormList_Plate.Location = new Point(0, barDockControlTop_bottom);
                    this.pictureBox_OpenedFormList_Plate.Size = new Size(this.ClientSize.Width - this.vScrollBar_OpenedFormList_Plate.Size.Width, this.ClientSize.Height - barDockControlTop_bottom);

                    this.vScrollBar_OpenedFormList_Plate.Location = new Point(this.ClientRectangle.Right - this.vScrollBar_OpenedFormList_Plate.Size.Width, barDockControlTop_bottom);
                    this.vScrollBar_OpenedFormList_Plate.Size = new Size(this.vScrollBar_OpenedFormList_Plate.Size.Width, this.ClientSize.Height - barDockControlTop_bottom);
                }
                // When the bar has just appeared, the view returns to the top and is repainted at
                // the narrower width.
                this.vScrollBar_OpenedFormList_Plate.Value = 0;
                this.beginLineIndex_openedFormList = 0;

                // Refresh repaints at once, inside this paint, with the new width and scroll
                // state.
                this.pictureBox_OpenedFormList_Plate.Refresh();
                return;
            }
        }
        #endregion

        #region vScrollbar
        /// <summary>
        /// Changes the first painted row to the bar's position and repaints the whole grid.
        /// </summary>
        private void vScrollBar_OpenedFormList_Plate_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // Acts only on events whose NewValue equals the bar's current Value; events where the
            // two differ are ignored.
            if (this.vScrollBar_OpenedFormList_Plate.Value == e.NewValue)
            {
                this.beginLineIndex_openedFormList = this.vScrollBar_OpenedFormList_Plate.Value;
                this.pictureBox_OpenedFormList_Plate.Refresh();
            }
        }
        #endregion
        #region On_DaqUpdate
        public delegate void On_DaqUpdate_Delegate(OpenedForm openedForm, DetectorData detectorData, float beginTime_detectorPoint, float endTime_detectorPoint);
        /// <summary>
        /// Repaints only the newly acquired part of one running sample run's curve. It finds that
        /// tile with the same geometry as Paint, clamps or shifts the time window, and invalidates
        /// the smallest area it can. A begin or end of −1 means reset to the full time range.
        /// </summary>
        public void On_DaqUpdate(OpenedForm runningOpenedForm
            , DetectorData detectorData
            , float beginTime_detectorPoint
            , float endTime_detectorPoint
            )
        {
            // Returns at once while the control is being disposed.
            if (this.Disposing) return;

            if (this.openedFormList.Count == 0) return;

            // This geometry must match Paint exactly, or the invalidated rectangles will miss the
            // curve.
            int maleWidth = (this.pictureBox_OpenedFormList_Plate.ClientRectangle.Width) / 2;
            int maleHeight = 7 * 2;
            int maleThickness = 1;
            int human_left_of_plate = 0;
            int human_top_of_plate = 0;
            int y1 = maleHeight * 6;
            for (int i = 0; i < this.openedFormList.Count; i++)
            {
                int verticalIndex = i / 2;
                if (verticalIndex < this.beginLineIndex_openedFormList)
                {
                    continue;
                }
                OpenedForm openedForm = (OpenedForm)openedFormList[i];
                // A tile that already has a full relayout pending is skipped. Its next paint
                // redraws everything, so an incremental update would add nothing.
                if (openedForm.haveToReArrangeLayOut.WaitOne(0, true) == true)
                    continue;

                Point location_of_plate = new System.Drawing.Point(human_left_of_plate, human_top_of_plate);
                Size size_of_plate = new System.Drawing.Size(maleWidth, y1);
                Rectangle locatedRectangle_of_plate = new System.Drawing.Rectangle(human_left_of_plate, human_top_of_plate, size_of_plate.Width, size_of_plate.Height);


                Rectangle colorArea_top = new Rectangle(human_left_of_plate + locatedRectangle_of_plate.Height, locatedRectangle_of_plate.Top, locatedRectangle_of_plate.Width - locatedRectangle_of_plate.Height, locatedRectangle_of_plate.Height / 2);
                Rectangle colorArea_bottom = new Rectangle(human_left_of_plate + locatedRectangle_of_plate.Height, locatedRectangle_of_plate.Top + locatedRectangle_of_plate.Height / 2, locatedRectangle_of_plate.Width - locatedRectangle_of_plate.Height, locatedRectangle_of_plate.Height / 2);
                Rectangle image_rectangle = new Rectangle(locatedRectangle_of_plate.Left, locatedRectangle_of_plate.Top, locatedRectangle_of_plate.Height, locatedRectangle_of_plate.Height);

                Sequence sequence = null;
                SampleRun sampleRun = null;
                if (openedForm.obj.GetType().Name == "Sequence")
                {
                    sequence = (Sequence)openedForm.obj;
                    if (sequence.stepsScheduler != null)
                    {
                    }
                }
                else if (openedForm.obj.GetType().Name == "SampleRun")
                {
                    sampleRun = (SampleRun)openedForm.obj;
                    if (sampleRun.startToRun != null)
                    {
                        if (sampleRun.isInWaitingState.WaitOne(0, true))
                        {
                        }
                        else
                        {
                        }
                    }
                }

                // Only the running tile is updated. If it is not a SampleRun, or its parent
                // sequence's mutex is busy, the loop stops and nothing is repainted.
                if (runningOpenedForm == openedForm)
                {
                    // A matching tile that is not a sample run has no curve, so the search ends.
                    if (openedForm.obj.GetType().Name != "SampleRun")
                        break;
                    sampleRun = (SampleRun)openedForm.obj;

                    Sequence parentSequence = (Sequence)sampleRun.Get_ParentObject("Sequence");
                    // Both locks are polled without waiting, in the same order Paint takes them.
                    // The data update is dropped rather than blocking the caller.
                    if (parentSequence.usingUserSerialization.WaitOne(0, true) == false)
                        break;

                    GUI_TimeProgram gui_Program = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);
                    // If the detector list is busy, only the already held parent mutex is released
                    // before giving up.
                    if (gui_Program.detectorDataList.tobeExclusivelyUsed.WaitOne(0, true) == false)
                    {
                        parentSequence.usingUserSerialization.ReleaseMutex();
                        return;
                    }

                    if (openedForm.displayedCurveList != null)
                    {
                        // Maps both times to x pixels on the tile's own time axis and offsets them
                        // by the curve area's left edge.
                        if ((beginTime_detectorPoint != -1) && (endTime_detectorPoint != -1))
                        {
                            // The mapped values are truncated to int, so a very short time span
                            // can collapse to one pixel.
                            int begin_pp = (int)openedForm.displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(beginTime_detectorPoint) + openedForm.displayedCurveList.locatedRectangle.Left;
                            int end_pp = (int)openedForm.displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(endTime_detectorPoint) + openedForm.displayedCurveList.locatedRectangle.Left;

                            // When begin and end map to the same pixel there is nothing new to
                            // draw, so both locks are released and the method returns.
                            if (begin_pp == end_pp)
                            {
                                gui_Program.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                                parentSequence.usingUserSerialization.ReleaseMutex();
                                return;
                            }

                            Rectangle axisRectangle = openedForm.displayedCurveList.displayedTimeAxis.locatedRectangle;
                            // If new data runs past the axis's right edge, the window slides so it
                            // starts at the segment's begin time and keeps its width. For example,
                            // a 0–10 window and a segment starting at 10.2 give a 10.2–20.2
                            // window.
                            if (end_pp > axisRectangle.Right)
                            {
                                // ww is the current window width, kept so the visible time span
                                // does not change.
                                float ww = openedForm.displayedCurveList.displayedTimeAxis.displayedEnd - openedForm.displayedCurveList.displayedTimeAxis.displayedBegin;
                                openedForm.displayedCurveList.displayedTimeAxis.displayedBegin = beginTime_detectorPoint;
                                openedForm.displayedCurveList.displayedTimeAxis.displayedEnd = beginTime_detectorPoint + ww;

                                // A shifted window needs the whole curve area redrawn and the
                                // layout rebuilt, so the flag makes Paint recopy and rearrange.
                                this.pictureBox_OpenedFormList_Plate.Invalidate(colorArea_top);
                                openedForm.haveToReArrangeLayOut.Set();
                                gui_Program.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                                parentSequence.usingUserSerialization.ReleaseMutex();

                                // Both locks are released before Update, so the synchronous
                                // repaint starts with neither held by this call.
                                this.pictureBox_OpenedFormList_Plate.Update();
                                return;
                            }

                            // Spans the new segment's pixels over the full curve height.
                            Rectangle unitedRectangle = new Rectangle(begin_pp, openedForm.displayedCurveList.locatedRectangle.Top, end_pp - begin_pp, openedForm.displayedCurveList.locatedRectangle.Height);
                            // Widens the segment by 15 pixels on each side, for example x 200–210
                            // becomes 185–225, so line joins at the edges are redrawn as well.
                            Rectangle updatedRectangle = new Rectangle(unitedRectangle.Left - 15, unitedRectangle.Top, unitedRectangle.Width + 30, unitedRectangle.Height);
                            this.pictureBox_OpenedFormList_Plate.Invalidate(updatedRectangle);

                            gui_Program.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                            parentSequence.usingUserSerialization.ReleaseMutex();
                            
                            this.pictureBox_OpenedFormList_Plate.Update();
                            return;
                        }
                        else
                        {
                            // A −1 time restores the full minimum-to-maximum range and forces a
                            // complete curve relayout.
                            openedForm.displayedCurveList.displayedTimeAxis.displayedBegin = openedForm.displayedCurveList.displayedTimeAxis.minimum;
                            openedForm.displayedCurveList.displayedTimeAxis.displayedEnd = openedForm.displayedCurveList.displayedTimeAxis.maximum;

                            this.pictureBox_OpenedFormList_Plate.Invalidate(colorArea_top);
                            openedForm.haveToReArrangeLayOut.Set();
                            gui_Program.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                            parentSequence.usingUserSerialization.ReleaseMutex();

                            this.pictureBox_OpenedFormList_Plate.Update();
                            return;
                        }
                    }
                    else
                    {
                        // Without a curve copy there is nothing to update; the detector mutex is
                        // released here and the parent mutex after this block.
                        gui_Program.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                    }

                    parentSequence.usingUserSerialization.ReleaseMutex();
                    return;
                }

                // Advances the layout exactly as Paint does. The search stops once rows leave the
                // visible box.
                human_left_of_plate = human_left_of_plate + maleWidth + maleThickness;
                if (human_left_of_plate >= this.pictureBox_OpenedFormList_Plate.ClientRectangle.Width)
                {
                    human_left_of_plate = 0;
                    human_top_of_plate = human_top_of_plate + y1 + maleThickness;

                    if (human_top_of_plate > this.pictureBox_OpenedFormList_Plate.ClientRectangle.Height)
                    {
                        break;
                    }
                }
            }
        }
        #endregion
        #region On_DaqUpdate_UpdateDisplayedDataRanges
        public delegate void On_DaqUpdate_UpdateDisplayedDataRanges_Delegate(OpenedForm openedForm);
        /// <summary>
        /// Forces a full curve relayout for the running sample run, so its next paint copies the
        /// detector's curve list and axis ranges afresh. It uses the same tile geometry as Paint to
        /// find the area to invalidate.
        /// </summary>
        public void On_DaqUpdate_UpdateDisplayedDataRanges(OpenedForm runningOpenedForm)
        {
            if (this.Disposing) return;

            if (this.openedFormList.Count == 0) return;

            int maleWidth = (this.pictureBox_OpenedFormList_Plate.ClientRectangle.Width) / 2;
            int maleHeight = 7 * 2;
            int maleThickness = 1;
            int human_left_of_plate = 0;
            int human_top_of_plate = 0;
            int y1 = maleHeight * 6;
            for (int i = 0; i < this.openedFormList.Count; i++)
            {
                int verticalIndex = i / 2;
                if (verticalIndex < this.beginLineIndex_openedFormList)
                {
                    continue;
                }
                OpenedForm openedForm = (OpenedForm)openedFormList[i];

                Point location_of_plate = new System.Drawing.Point(human_left_of_plate, human_top_of_plate);
                Size size_of_plate = new System.Drawing.Size(maleWidth, y1);
                Rectangle locatedRectangle_of_plate = new System.Drawing.Rectangle(human_left_of_plate, human_top_of_plate, size_of_plate.Width, size_of_plate.Height);


                Rectangle colorArea_top = new Rectangle(human_left_of_plate + locatedRectangle_of_plate.Height, locatedRectangle_of_plate.Top, locatedRectangle_of_plate.Width - locatedRectangle_of_plate.Height, locatedRectangle_of_plate.Height / 2);
                Rectangle colorArea_bottom = new Rectangle(human_left_of_plate + locatedRectangle_of_plate.Height, locatedRectangle_of_plate.Top + locatedRectangle_of_plate.Height / 2, locatedRectangle_of_plate.Width - locatedRectangle_of_plate.Height, locatedRectangle_of_plate.Height / 2);
                Rectangle image_rectangle = new Rectangle(locatedRectangle_of_plate.Left, locatedRectangle_of_plate.Top, locatedRectangle_of_plate.Height, locatedRectangle_of_plate.Height);

                Sequence sequence = null;
                SampleRun sampleRun = null;
                if (openedForm.obj.GetType().Name == "Sequence")
                {
                    sequence = (Sequence)openedForm.obj;
                }
                else if (openedForm.obj.GetType().Name == "SampleRun")
                {
                    sampleRun = (SampleRun)openedForm.obj;
                }

                // A match that is not a sample run, or one never painted with a curve, ends the
                // search without any repaint.
                if (runningOpenedForm == openedForm)
                {
                    if (openedForm.obj.GetType().Name != "SampleRun")
                        break;
                    sampleRun = (SampleRun)openedForm.obj;
                    // A tile that has not received a curve copy yet gets one on its next normal
                    // paint anyway.
                    if (openedForm.displayedCurveList == null)
                        break;

                    // Unlike On_DaqUpdate, this runs even when the flag is already set, and it
                    // takes neither mutex.
                    openedForm.haveToReArrangeLayOut.Set();
                    this.pictureBox_OpenedFormList_Plate.Invalidate(colorArea_top);

                    this.pictureBox_OpenedFormList_Plate.Update();
                    return;
                }

                human_left_of_plate = human_left_of_plate + maleWidth + maleThickness;
                if (human_left_of_plate >= this.pictureBox_OpenedFormList_Plate.ClientRectangle.Width)
                {
                    human_left_of_plate = 0;
                    human_top_of_plate = human_top_of_plate + y1 + maleThickness;

                    if (human_top_of_plate > this.pictureBox_OpenedFormList_Plate.ClientRectangle.Height)
                    {
                        break;
                    }
                }
            }
        }
        #endregion

        #region MouseEvents
        /// <summary>
        /// Brings the form of the double-clicked tile to the front, then clears every selection.
        /// </summary>
        private void pictureBox_OpenedFormList_Plate_DoubleClick(object sender, System.EventArgs e)
        {
            if (this.openedFormList.Count == 0) return;

            // EventArgs has no position, so the hit test converts the current cursor position into
            // picture box coordinates.
            OpenedForm openedForm = CheckForMouseHoveredObject(this.pictureBox_OpenedFormList_Plate.PointToClient(new Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y)));
            if (openedForm != null)
            {
                if (openedForm.obj.GetType().Name == "Sequence")
                {
                    Sequence sequence = (Sequence)openedForm.obj;
                    sequence.BringToFront();
                }
                else if (openedForm.obj.GetType().Name == "SampleRun")
                {
                    SampleRun sampleRun = (SampleRun)openedForm.obj;
                    sampleRun.BringToFront(true);
                }
            }
            // Runs even when no tile was hit, so a double-click on empty space also deselects
            // everything.
            this.CheckToUnselectAll_OpenedForm();
        }

        /// <summary>
        /// Clears every selected flag and repaints only the union of the affected tiles' paths. If
        /// nothing was selected, no repaint happens.
        /// </summary>
        private void CheckToUnselectAll_OpenedForm()
        {
            if (this.openedFormList.Count == 0) return;

            Region r = null;
            for (int i = 0; i < openedFormList.Count; i++)
            {
                if ((openedFormList[i] as OpenedForm).selected == true)
                {
                    (openedFormList[i] as OpenedForm).selected = false;
                    // The first selected path starts the region, and later ones are merged in with
                    // Union.
                    if (r == null)
                    {
                        r = new Region((openedFormList[i] as OpenedForm).graphicsPath);
                    }
                    else
                    {
                        r.Union(((OpenedForm)openedFormList[i]).graphicsPath);
                    }
                }
            }
            if (r != null)
            {
                // false leaves child controls alone, and Update paints the region before
                // returning.
                this.pictureBox_OpenedFormList_Plate.Invalidate(r, false);
                this.pictureBox_OpenedFormList_Plate.Update();
            }
        }

        /// <summary>
        /// Moves the hover mark to the tile under the mouse and repaints only the tiles whose mark
        /// changed. Moving from tile A to tile B repaints A ∪ B, and moving within one tile
        /// repaints nothing.
        /// </summary>
        private void pictureBox_OpenedFormList_Plate_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.openedFormList.Count == 0) return;

            Region mouseHover_Region = null;
            // Hit-testing uses the event's coordinates, which are already relative to the picture
            // box.
            OpenedForm openedForm_Hovered = CheckForMouseHoveredObject(new Point(e.X, e.Y));
            for (int i = 0; i < openedFormList.Count; i++)
            {
                bool graphics_Drawed_Changed = false;
                if ((OpenedForm)openedFormList[i] == openedForm_Hovered)
                {
                    if ((openedFormList[i] as OpenedForm).graphicsPath_Drawed == false)
                    {
                        (openedFormList[i] as OpenedForm).graphicsPath_Drawed = true;
                        graphics_Drawed_Changed = true;
                    }
                }
                else
                {
                    if ((openedFormList[i] as OpenedForm).graphicsPath_Drawed == true)
                    {
                        (openedFormList[i] as OpenedForm).graphicsPath_Drawed = false;
                        graphics_Drawed_Changed = true;
                    }
                }
                // Only tiles whose hover state flipped are added to the repaint region.
                if (graphics_Drawed_Changed == true)
                {
                    if (mouseHover_Region == null)
                    {
                        mouseHover_Region = new Region((openedFormList[i] as OpenedForm).graphicsPath);
                    }
                    else
                    {
                        mouseHover_Region.Union(((OpenedForm)openedFormList[i]).graphicsPath);
                    }
                }
            }
            if (mouseHover_Region != null)
            {
                this.pictureBox_OpenedFormList_Plate.Invalidate(mouseHover_Region, false);
                this.pictureBox_OpenedFormList_Plate.Update();
            }
        }

        /// <summary>
        /// Returns the first tile whose last painted path contains the point, or null. Paths
        /// emptied for scrolled-off rows never match, and tiles not yet painted have no path.
        /// </summary>
        private OpenedForm CheckForMouseHoveredObject(Point point)
        {
            for (int i = 0; i < openedFormList.Count; i++)
            {
                OpenedForm openedForm = (OpenedForm)openedFormList[i];
                // The null check covers tiles that have never been painted.
                if ((openedForm.graphicsPath != null) && (openedForm.graphicsPath.IsVisible(point)))
                {
                    return openedForm;
                }
            }
            return null;
        }

        /// <summary>
        /// Target of hidePopup_Delegate, which the timer callback invokes through
        /// Threadings.BeginInvoke.
        /// </summary>
        public void HidePopup()
        {
            this.popupMenu.HidePopup();
        }

        /// <summary>
        /// Brings the form behind every selected tile to the front. With no selection it only shows
        /// the localized message; otherwise it clears the selection afterwards.
        /// </summary>
        private void barButtonItem_Open_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            int selectedCount = 0;
            for (int i = 0; i < this.openedFormList.Count; i++)
            {
                OpenedForm openedForm = (OpenedForm)openedFormList[i];
                if (openedForm.selected == true)
                {
                    selectedCount++;
                    if (openedForm.obj.GetType().Name == "Sequence")
                    {
                        Sequence sequence = (Sequence)openedForm.obj;
                        sequence.BringToFront();
                    }
                    else if (openedForm.obj.GetType().Name == "SampleRun")
                    {
                        SampleRun sampleRun = (SampleRun)openedForm.obj;
                        sampleRun.BringToFront(true);
                    }
                }
            }
            // The message is shown only after the whole list has been checked and nothing was
            // selected.
            if (selectedCount == 0)
            {
                MessageBox.Show(this, mainForm.phraseList["No item selected"]);
                return;
            }
            this.CheckToUnselectAll_OpenedForm();
        }

        /// <summary>
        /// Closes the linked form of every selected tile, then clears all selection flags and asks
        /// the main form to rebuild the list.
        /// </summary>
        private void barButtonItem_Close_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            int selectedCount = 0;
            // Walks from the end, so entries still to be visited keep their index even if closing
            // a form removes its entry.
            for (int i = this.openedFormList.Count - 1; i >= 0; i--)
            {
                OpenedForm openedForm = (OpenedForm)openedFormList[i];
                if (openedForm.selected == true)
                {
                    selectedCount++;
                    if (openedForm.obj.GetType().Name == "Sequence")
                    {
                        Sequence sequence = (Sequence)openedForm.obj;
                        sequence.LinkedForm.Close();
                    }
                    else if (openedForm.obj.GetType().Name == "SampleRun")
                    {
                        SampleRun sampleRun = (SampleRun)openedForm.obj;
                        sampleRun.LinkedForm.Close();
                    }
                }
            }
            if (selectedCount == 0)
            {
                MessageBox.Show(this, mainForm.phraseList["No item selected"]);
                return;
            }

            // Selection flags are cleared directly, with no repaint here; the refresh requested
            // below redraws the list.
            for (int i = 0; i < this.openedFormList.Count; i++)
            {
                OpenedForm openedForm = (OpenedForm)openedFormList[i];
                openedForm.selected = false;
            }
            // The refresh is queued through mainForm's delegate rather than run inside this click
            // handler.
            Threadings.BeginInvoke(mainForm, mainForm.refresh_OpenedFormList_UserControl_Delegate, new object[0]);
        }

        /// <summary>
        /// Closes every sample run's form, waiting after each close until the run's LinkedForm
        /// becomes null. Sequences stay open.
        /// </summary>
        private void barButtonItem_CloseAllSampleRuns_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            for (int i = 0; i < this.openedFormList.Count; i++)
            {
                OpenedForm openedForm = (OpenedForm)openedFormList[i];
                if (openedForm.obj.GetType().Name == "SampleRun")
                {
                    SampleRun sampleRun = (SampleRun)openedForm.obj;
                    sampleRun.LinkedForm.Close();

					// Polls every 200 milliseconds on this thread until the form's reference is
					// cleared.
					while (sampleRun.LinkedForm != null)
					{
						Thread.Sleep(200);
					}

                    // The next pass re-reads the same index, so the loop moves on only when that
                    // position no longer holds a SampleRun.
                    i--;
                }
            }
            Threadings.BeginInvoke(mainForm, mainForm.refresh_OpenedFormList_UserControl_Delegate, new object[0]);
        }

        /// <summary>
        /// Closes the linked form of every tile, sequences and sample runs alike, from last to
        /// first, then queues a list refresh.
        /// </summary>
        private void barButtonItem_CloseAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            for (int i = this.openedFormList.Count - 1; i >= 0; i--)
            {
                OpenedForm openedForm = (OpenedForm)openedFormList[i];
                if (openedForm.obj.GetType().Name == "Sequence")
                {
                    Sequence sequence = (Sequence)openedForm.obj;
                    sequence.LinkedForm.Close();
                }
                else if (openedForm.obj.GetType().Name == "SampleRun")
                {
                    SampleRun sampleRun = (SampleRun)openedForm.obj;
                    sampleRun.LinkedForm.Close();
                }
            }
            Threadings.BeginInvoke(mainForm, mainForm.refresh_OpenedFormList_UserControl_Delegate, new object[0]);
        }

        /// <summary>
        /// A left click toggles the tile's selection. A right click on a tile records it and shows
        /// the popup menu; a right click on empty space clears the recorded tile and shows nothing.
        /// </summary>
        private void pictureBox_OpenedFormList_Plate_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Any open popup is hidden first, whichever button was pressed.
            if (this.popupMenu != null)
            {
                if (this.popupMenu.Opened == true)
                   this.popupMenu.HidePopup();
            }
				// Hit-testing uses the event's own coordinates.
				if (e.Button == MouseButtons.Left)
			{
                OpenedForm openedForm = CheckForMouseHoveredObject(new Point(e.X, e.Y));
                if (openedForm != null)
                {
                    // Toggling lets one click both select and deselect, and only that tile's path
                    // is repainted.
                    openedForm.selected = !openedForm.selected;

                    Region r = new Region(openedForm.graphicsPath);
                    this.pictureBox_OpenedFormList_Plate.Invalidate(r, false);
                    this.pictureBox_OpenedFormList_Plate.Update();
                }
			}
			else if (e.Button == MouseButtons.Right)
			{
                // Right clicks hit-test using the current cursor position converted to picture box
                // coordinates.
                OpenedForm tmp_openedForm = CheckForMouseHoveredObject(this.pictureBox_OpenedFormList_Plate.PointToClient(new Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y)));
                if (tmp_openedForm != null)
                    openedForm_PopupMenu = tmp_openedForm;
                else
                {
                    openedForm_PopupMenu = null;
                    return;
                }

                // The menu, its Open and Close items and the hide timer are built on the first
                // right-click only. Later clicks reuse them.
                if (this.popupMenu == null)
				{
					this.popupMenu = new DevExpress.XtraBars.PopupMenu(barManager);
					this.popupMenu.CloseUp += new EventHandler(this.popupMenu_CloseUp);
					try
					{
                        DevExpress.XtraBars.BarButtonItem barbtn_Open = new DevExpress.XtraBars.BarButtonItem(barManager, this.mainForm.phraseList["Open"]);
                        barbtn_Open.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Open_PopupMenu_ItemClick);
                        this.popupMenu.AddItem(barbtn_Open);

                        DevExpress.XtraBars.BarButtonItem barbtn_Close = new DevExpress.XtraBars.BarButtonItem(barManager, this.mainForm.phraseList["Close"]);
                        barbtn_Close.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Close_PopupMenu_ItemClick);
                        this.popupMenu.AddItem(barbtn_Close);

						// The timer carries the Open item and fires once when it elapses,
						// triggering the hide through OnTimedEvent_PopupMenu.
						this.popupMenuTimer = new ObjectTimer(2000, barbtn_Open);
						// With AutoReset false each enable yields a single Elapsed event, so each
						// showing of the menu is re-armed by setting Enabled.
						this.popupMenuTimer.AutoReset = false;
						this.popupMenuTimer.Elapsed += new ElapsedEventHandler(this.OnTimedEvent_PopupMenu);
						this.popupMenuTimer.Enabled = true;
					}
					catch (Exception)
					{
					}
					try
					{
						// The menu opens 10 pixels up and to the left of the click, converted to
						// screen coordinates.
						this.popupMenu.ShowPopup(this.pictureBox_OpenedFormList_Plate.PointToScreen(new Point(e.X - 10, e.Y - 10)));
					}
					catch (Exception)
					{
					}
				}
				else
				{
                    // A menu that is already open is left alone; a closed one is shown again and
                    // its timer restarted.
                    if (this.popupMenu.Opened == false)
					{
						this.popupMenu.ShowPopup(this.pictureBox_OpenedFormList_Plate.PointToScreen(new Point(e.X - 10, e.Y - 10)));
						popupMenuTimer.Enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// Runs when the popup timer elapses. If the menu is still open, its hiding is queued on
		/// this control through hidePopup_Delegate rather than done here.
		/// </summary>
		public void OnTimedEvent_PopupMenu(object source, ElapsedEventArgs e)
		{
            if (popupMenu.Opened == true)
            {
                Threadings.BeginInvoke(this, this.hidePopup_Delegate, new object[0]);
            }
		}

		/// <summary>
		/// Disarms the timer whenever the menu closes, so a later elapse cannot hide a newly shown
		/// menu.
		/// </summary>
		private void popupMenu_CloseUp(object sender, System.EventArgs e)
		{
			this.popupMenuTimer.Enabled = false;
		}

        /// <summary>
        /// Acts only on the tile recorded at right-click time, not on the selection, bringing its
        /// form to front. It then forgets that tile and clears all selections.
        /// </summary>
        public void barButtonItem_Open_PopupMenu_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            this.popupMenu.HidePopup();

                // openedForm_PopupMenu is non-null here, because the menu is shown only after a
                // right click lands on a tile.
                OpenedForm openedForm = (OpenedForm)openedForm_PopupMenu;
                    if (openedForm.obj.GetType().Name == "Sequence")
                    {
                        Sequence sequence = (Sequence)openedForm.obj;
                        sequence.BringToFront();
                    }
                    else if (openedForm.obj.GetType().Name == "SampleRun")
                    {
                        SampleRun sampleRun = (SampleRun)openedForm.obj;
                        sampleRun.BringToFront(true);
                    }
            this.openedForm_PopupMenu = null;
            this.CheckToUnselectAll_OpenedForm();
		}

        /// <summary>
        /// Closes the linked form of the right-clicked tile, then forgets that tile and clears all
        /// selections.
        /// </summary>
        public void barButtonItem_Close_PopupMenu_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            this.popupMenu.HidePopup();

            OpenedForm openedForm = (OpenedForm)openedForm_PopupMenu;
            if (openedForm.obj.GetType().Name == "Sequence")
            {
                Sequence sequence = (Sequence)openedForm.obj;
                sequence.LinkedForm.Close();
            }
            else if (openedForm.obj.GetType().Name == "SampleRun")
            {
                SampleRun sampleRun = (SampleRun)openedForm.obj;
                sampleRun.LinkedForm.Close();
            }
            this.openedForm_PopupMenu = null;
            this.CheckToUnselectAll_OpenedForm();
		}

		private void pictureBox_OpenedFormList_Plate_MouseLeave(object sender, System.EventArgs e)
		{
            
		}

		private void pictureBox_OpenedFormList_Plate_MouseEnter(object sender, System.EventArgs e)
		{
        }
        #endregion
	}
}
