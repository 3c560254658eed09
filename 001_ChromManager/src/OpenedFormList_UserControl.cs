/*
 * Shows the open Sequence and SampleRun windows, each wrapped in an OpenedForm held in
 * openedFormList, in a DevExpress grid, with a toolbar that brings the focused window forward or
 * closes one window, the SampleRun windows, or all of them. The owner sets mainForm,
 * openedFormList and dockPanel before the Load event. Load then binds the list, lays out the
 * columns and applies translated captions, in that order, because the later steps look up columns
 * and phrases by name. Check_latestUserInterActiveDateTime never returns and sleeps between
 * passes, so running it on the UI thread would block that thread.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using System.Threading;


namespace ChromManager
{
    public class OpenedFormList_UserControl : System.Windows.Forms.UserControl
    {

        /// <summary>
        /// Set to the construction time in the constructor.
        /// </summary>
        public DateTime dateTime_prevMouseDown_gridView;


        /// <summary>
        /// Supplies phraseList and UsedFont, and is the control that
        /// Check_latestUserInterActiveDateTime queues its close work on; it must be set before
        /// Load.
        /// </summary>
        public MainForm mainForm = null;

        /// <summary>
        /// Row source for the grid, bound in Load; the buttons and the idle check read entries by
        /// index and cast each to OpenedForm.
        /// </summary>
        public OpenedFormList openedFormList = null;

        
        /// <summary>
        /// Panel this control fills; On_SizeChanged_DockPanel reads its client size.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;


        public DevExpress.XtraGrid.GridControl gridControl_OpenedFormList;
        /// <summary>
        /// Set in Load from the grid's MainView, so it is null until Load has run.
        /// </summary>
        public DevExpress.XtraGrid.Views.Grid.GridView gridView_OpenedFormList = null;


        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;

        /// <summary>
        /// A separate BarManager from barManager1, which is the one wired to this control's
        /// toolbar.
        /// </summary>
        public DevExpress.XtraBars.BarManager barManager = new BarManager();

        public DevExpress.XtraBars.PopupMenu popupMenu = null;

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Open;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Close;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_CloseAllSampleRuns;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_CloseAll;




        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public OpenedFormList_UserControl()
        {
            InitializeComponent();
            // Sets the timestamp so it starts at construction time rather than DateTime's default.
            dateTime_prevMouseDown_gridView = DateTime.Now;
        }

        /// <summary>
        /// Resizes this control to the dock panel's client area, e.g. a 300x500 client area gives a
        /// 300x500 control; it is public so the owner can subscribe it to the panel's resize event.
        /// </summary>
        public void On_SizeChanged_DockPanel(object sender , System.EventArgs e)
        {
            this.Size = new System.Drawing.Size(((Control)dockPanel).ClientSize.Width, ((Control)dockPanel).ClientSize.Height);
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl_OpenedFormList = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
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
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_OpenedFormList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl_OpenedFormList
            // 
            // 
            // gridControl_OpenedFormList.EmbeddedNavigator
            // 
            this.gridControl_OpenedFormList.EmbeddedNavigator.Name = "";
            this.gridControl_OpenedFormList.Location = new System.Drawing.Point(40, 80);
            this.gridControl_OpenedFormList.MainView = this.gridView1;
            this.gridControl_OpenedFormList.Name = "gridControl_OpenedFormList";
            this.gridControl_OpenedFormList.Size = new System.Drawing.Size(472, 264);
            this.gridControl_OpenedFormList.TabIndex = 0;
            this.gridControl_OpenedFormList.Text = "gridControl1";
            this.gridControl_OpenedFormList.MouseEnter += new System.EventHandler(this.gridControl_OpenedFormList_MouseEnter);
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl_OpenedFormList;
            this.gridView1.Name = "gridView1";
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
            this.barButtonItem_Open,
            this.barButtonItem_Close,
            this.barButtonItem_CloseAllSampleRuns,
            this.barButtonItem_CloseAll});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 4;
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
            this.barButtonItem_Open.Id = 0;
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
            this.barButtonItem_CloseAllSampleRuns.Id = 2;
            this.barButtonItem_CloseAllSampleRuns.Name = "barButtonItem_CloseAllSampleRuns";
            this.barButtonItem_CloseAllSampleRuns.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_CloseAllSampleRuns_ItemClick);
            // 
            // barButtonItem_CloseAll
            // 
            this.barButtonItem_CloseAll.Caption = "Close All";
            this.barButtonItem_CloseAll.Id = 3;
            this.barButtonItem_CloseAll.Name = "barButtonItem_CloseAll";
            this.barButtonItem_CloseAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_CloseAll_ItemClick);
            // 
            // OpenedFormList_UserControl
            // 
            this.Controls.Add(this.gridControl_OpenedFormList);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "OpenedFormList_UserControl";
            this.Size = new System.Drawing.Size(560, 384);
            this.Load += new System.EventHandler(this.OpenedFormList_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.OpenedFormList_UserControl_SizeChanged);
            this.MouseEnter += new System.EventHandler(this.OpenedFormList_UserControl_MouseEnter);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_OpenedFormList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Guards Load so the binding and the handler subscription happen only once even if Load
        /// fires again.
        /// </summary>
        public bool loaded = false;

        private void OpenedFormList_UserControl_Load(object sender, System.EventArgs e)
        {


            if (loaded) return;
            loaded = true;


            this.bar1.Appearance.BackColor = Color.LightGray;
            this.bar1.Appearance.BackColor2 = Color.LightGray;


            this.Disposed += new EventHandler(OpenedFormList_UserControl_Disposed);


            // Binding happens before the MainView cast and the column setup, so the view has
            // columns built from the list's properties.
            gridControl_OpenedFormList.DataSource = openedFormList;

            gridView_OpenedFormList = (GridView)gridControl_OpenedFormList.MainView;


            // Creates the grid's handle now, so the column lookups by name that follow can find
            // the bound columns.
            gridControl_OpenedFormList.CreateControl();


            DO_Load_gridControl_OpenedFormList();


            // Runs after DO_Load_gridControl_OpenedFormList because it sets captions on the Name,
            // Status and Type columns through gridView_OpenedFormList.
            UpdatePhrases();
        }
        /// <summary>
        /// Sets button and column text from mainForm.phraseList and gives each button
        /// mainForm.UsedFont; it needs mainForm set and Load already run, since it reads
        /// gridView_OpenedFormList.
        /// </summary>
        public void UpdatePhrases()
        {
            this.barButtonItem_Open.Caption = mainForm.phraseList["Open"];
            this.barButtonItem_Close.Caption = mainForm.phraseList["Close"];
            this.barButtonItem_CloseAllSampleRuns.Caption = mainForm.phraseList["Close All SampleRuns"];
            this.barButtonItem_CloseAll.Caption = mainForm.phraseList["CloseAll"];




            // OwnFont is assigned below; UseOwnFont is turned on so each button uses that font.
            this.barButtonItem_Open.UseOwnFont = true;
            this.barButtonItem_Close.UseOwnFont = true;
            this.barButtonItem_CloseAllSampleRuns.UseOwnFont = true;
            this.barButtonItem_CloseAll.UseOwnFont = true;

            this.barButtonItem_Open.OwnFont = (Font)mainForm.UsedFont;
            this.barButtonItem_Close.OwnFont = (Font)mainForm.UsedFont;
            this.barButtonItem_CloseAllSampleRuns.OwnFont = (Font)mainForm.UsedFont;
            this.barButtonItem_CloseAll.OwnFont = (Font)mainForm.UsedFont;



            this.gridView_OpenedFormList.Columns["Name"].Caption = mainForm.phraseList["Name"];
            this.gridView_OpenedFormList.Columns["Status"].Caption = mainForm.phraseList["Status"];
            this.gridView_OpenedFormList.Columns["Type"].Caption = mainForm.phraseList["Type"];
        }
        /// <summary>
        /// Moves the grid down by the height of the top bar dock control, e.g. a 26-pixel toolbar
        /// puts the grid at y = 26, and sizes it to the full client area.
        /// </summary>
        private void OpenedFormList_UserControl_SizeChanged(object sender, System.EventArgs e)
        {
            System.Drawing.Size actualSize = this.barDockControlTop.Size;
            int formTabHeight = actualSize.Height;

            gridControl_OpenedFormList.Location = new Point(0, formTabHeight);


            gridControl_OpenedFormList.Size = new Size(this.ClientSize.Width , this.ClientSize.Height);
        }

        private void DO_Load_gridControl_OpenedFormList()
        {

            // Sorting is off and selection single, so the focused row handle identifies one entry.
            gridView_OpenedFormList.OptionsCustomization.AllowSort = false;
            gridView_OpenedFormList.OptionsSelection.MultiSelect = false;

            gridView_OpenedFormList.GroupPanelText = "";
            gridView_OpenedFormList.OptionsView.ColumnAutoWidth = true;
            gridView_OpenedFormList.OptionsView.ShowGroupPanel = false;



            // Hides every bound column first, so only the three named below are shown.
            for (int i = 0; i < gridView_OpenedFormList.Columns.Count; i++)
            {
                gridView_OpenedFormList.Columns[i].VisibleIndex = -1;
            }



            // Shows Name, Status and Type in that order; all three are read-only.
            gridView_OpenedFormList.Columns["Name"].VisibleIndex = 0;
            gridView_OpenedFormList.Columns["Name"].Width = 80;
            gridView_OpenedFormList.Columns["Name"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.NonEditable;

            gridView_OpenedFormList.Columns["Status"].VisibleIndex = 1;
            gridView_OpenedFormList.Columns["Status"].Width = 160;
            gridView_OpenedFormList.Columns["Status"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.NonEditable;

            gridView_OpenedFormList.Columns["Type"].VisibleIndex = 2;
            gridView_OpenedFormList.Columns["Type"].Width = 160;
            gridView_OpenedFormList.Columns["Type"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.NonEditable;

            
           

            // Hooks editor display so a double-click inside a cell can act on its row.
            gridView_OpenedFormList.ShownEditor += new System.EventHandler(this.On_ShownEditor_gridView_OpenedFormList);
        }

        /// <summary>
        /// Runs each time a cell editor appears; it attaches the double-click handler and stores
        /// the focused row in the editor's Tag for that handler.
        /// </summary>
        private void On_ShownEditor_gridView_OpenedFormList(object sender, System.EventArgs e)
        {

            DevExpress.XtraEditors.BaseEdit view = gridView_OpenedFormList.ActiveEditor;
            // Removing before adding keeps one subscription when the same editor instance is shown
            // again, so a double-click does not run the handler twice.
            view.DoubleClick -= new System.EventHandler(this.On_EditorDoubleClick_gridView_OpenedFormList);
            view.DoubleClick += new System.EventHandler(this.On_EditorDoubleClick_gridView_OpenedFormList);

            GridView gridView = (GridView)sender;
            view.Tag = gridView.GetRow(gridView.FocusedRowHandle);
        }
        /// <summary>
        /// Brings the window of the row stored in Tag to the front, choosing by the runtime type
        /// name: a Sequence uses BringToFront(), a SampleRun BringToFront(true); any other type
        /// does nothing.
        /// </summary>
        private void On_EditorDoubleClick_gridView_OpenedFormList(object sender, System.EventArgs e)
        {
            if (((DevExpress.XtraEditors.BaseEdit)sender).Tag.GetType().Name == "OpenedForm")
            {
                OpenedForm openedForm = (OpenedForm)((DevExpress.XtraEditors.BaseEdit)sender).Tag;
                if (openedForm.obj.GetType().Name == "Sequence")
                {
                    ((Sequence)openedForm.obj).BringToFront();
                    return;
                }

                if (openedForm.obj.GetType().Name == "SampleRun")
                {
                    ((SampleRun)openedForm.obj).BringToFront(true);
                }
            }
            return;
        }

        private void barButtonItem_Open_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // A negative handle means no data row is focused, so the user is told and nothing is
            // opened.
            if (gridView_OpenedFormList.FocusedRowHandle < 0) // single selection
            {
                MessageBox.Show(this, mainForm.phraseList["No item selected"]);
                return;
            }

            OpenedForm openedForm = (OpenedForm)gridView_OpenedFormList.GetRow(gridView_OpenedFormList.FocusedRowHandle);
            if (openedForm.obj.GetType().Name == "Sequence")
            {
                ((Sequence)openedForm.obj).BringToFront();
                return;
            }

            if (openedForm.obj.GetType().Name == "SampleRun")
            {
                ((SampleRun)openedForm.obj).BringToFront(true);
            }


        }

        /// <summary>
        /// Closes the linked window of the focused Sequence or SampleRun row, then refreshes the
        /// grid so it shows the list's current contents.
        /// </summary>
        private void barButtonItem_Close_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (gridView_OpenedFormList.FocusedRowHandle < 0) // single selection
            {
                MessageBox.Show(this, mainForm.phraseList["No item selected"]);
                return;
            }

            OpenedForm openedForm = (OpenedForm)gridView_OpenedFormList.GetRow(gridView_OpenedFormList.FocusedRowHandle);
            if (openedForm.obj.GetType().Name == "Sequence")
            {
                ((Sequence)openedForm.obj).LinkedForm.Close();
            }
            else if (openedForm.obj.GetType().Name == "SampleRun")
            {
                ((SampleRun)openedForm.obj).LinkedForm.Close();
            }

            gridControl_OpenedFormList.RefreshDataSource();
        }

        /// <summary>
        /// Walks forward, closing each SampleRun window, then waits in 200 ms steps until its
        /// LinkedForm becomes null.
        /// </summary>
        private void barButtonItem_CloseAllSampleRuns_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            for (int i = 0; i < openedFormList.Count ; i++)
            {
                OpenedForm openedForm = (OpenedForm)openedFormList[i];
                if (openedForm.obj.GetType().Name == "SampleRun")
                {
                    ((SampleRun)openedForm.obj).LinkedForm.Close();
                    while (((SampleRun)openedForm.obj).LinkedForm != null)
                    {
                        Thread.Sleep(200);
                    }
                    // Keeps the next pass at the same index i, so the entry that now sits at i is
                    // checked.
                    i--;
                }
            }
            gridControl_OpenedFormList.RefreshDataSource();
        }

        /// <summary>
        /// Walks from the last index to the first, closing every Sequence and SampleRun window;
        /// going backwards means entries that leave the list during a close do not shift the
        /// indices still to be visited.
        /// </summary>
        private void barButtonItem_CloseAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            for (int i = openedFormList.Count - 1; i >= 0; i--)
            {
                OpenedForm openedForm = (OpenedForm)openedFormList[i];
                if (openedForm.obj.GetType().Name == "Sequence")
                {
                    ((Sequence)openedForm.obj).LinkedForm.Close();
                }
                else if (openedForm.obj.GetType().Name == "SampleRun")
                {
                    ((SampleRun)openedForm.obj).LinkedForm.Close();
                }
            }
            gridControl_OpenedFormList.RefreshDataSource();
        }


        /// <summary>
        /// Every two minutes, looks for a SampleRun whose startToRun is null and whose
        /// latestUserInterActiveDateTime is more than 10 seconds old, and queues its window to
        /// close.
        /// </summary>
        public void Check_latestUserInterActiveDateTime()
        {
            while (true)
            {
                for (int i = 0; i < openedFormList.Count; i++)
                {
                    OpenedForm openedForm = (OpenedForm)openedFormList[i];
                    if (openedForm.obj.GetType().Name == "SampleRun")
                    {
                        SampleRun sampleRun = (SampleRun)openedForm.obj;
                        if (sampleRun.startToRun == null)
                        {
                            if ((DateTime.Now - sampleRun.latestUserInterActiveDateTime) > TimeSpan.FromSeconds(10))
                            {
                                // The window, the list and the grid belong to the UI thread, so
                                // closing is queued there.
                                Threadings.BeginInvoke(mainForm, new MethodInvoker(delegate
                                {
                                    ((SampleRun)openedForm.obj).LinkedForm.Close();
                                    // Runs inside the queued delegate, so the list is changed on
                                    // the UI thread and not while the loop above reads it.
                                    openedFormList.Remove(sampleRun);
                                    gridControl_OpenedFormList.RefreshDataSource();
                                }));
                                // Stops the scan after the first match, so each pass queues at
                                // most one close; later idle runs wait for the next pass.
                                break;
                            }
                        }
                   }
                }
                // Waits 120000 ms, i.e. 2 minutes, between scans.
                Thread.Sleep((2 * 60) * 1000);
            }

        }

        private void OpenedFormList_UserControl_Disposed(object sender, System.EventArgs e)
        {
        }

        private void OpenedFormList_UserControl_MouseEnter(object sender, EventArgs e)
        {
        }

        private void gridControl_OpenedFormList_MouseEnter(object sender, EventArgs e)
        {
        }







    }
}
