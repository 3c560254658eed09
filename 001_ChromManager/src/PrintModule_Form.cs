/*
 * Shows one print module in a window: a picture box fills the client area under a DevExpress menu
 * bar, with a scroll bar to its right and one below it. The constructor looks up the module's
 * parent list and main form. Load then builds the picture box, gives it those references and
 * routes its mouse events, the Edit menu commands and the form's Closing event to it. Resizing, a
 * new zoom value and Load itself all go through Do_PrintModule_Form_SizeChanged, which lays out
 * the controls, marks the module for rearranging and repaints. For a module that sits under a
 * sample run, a one-minute timer handler is also set up to write the current time into that run.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Timers;
using System.Drawing.Drawing2D;
using System.IO;
using DevExpress.XtraBars;

namespace ChromManager
{
    public class PrintModule_Form : System.Windows.Forms.Form
    {
        /// <summary>
        /// Created in Load, not in InitializeComponent. It replaces the designer's
        /// repositoryItemComboBox2 as the zoom item's editor and offers the fixed choices 10, 25,
        /// 50, 75, 100, 150, 200 and 500.
        /// </summary>
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_ZoomingFactor;
        /// <summary>
        /// Stays null until Load runs, and Do_PrintModule_Form_SizeChanged returns early while it
        /// is null. A resize before Load therefore lays out nothing.
        /// </summary>
        public PictureBox_PrintModule pictureBox_PrintModule;

        /// <summary>
        /// These four references are filled by the constructor from the module. mainForm and
        /// printModuleList are dereferenced in Load and UpdatePhrases without a null check.
        /// </summary>
        public MainForm mainForm = null;
        public PrintModuleList printModuleList = null;
        public PrintModule printModule = null;
        public PrintedPageList printedPageList = null;

        /// <summary>
        /// The handler is kept in a field so that PrintModule_Form_Disposed can remove the same
        /// delegate instance it added.
        /// </summary>
        public System.Timers.ElapsedEventHandler elapsedEventHandler_latestUserInterActiveDateTime_Timer = null;
        /// <summary>
        /// Created in Load only when the module has a SampleRun parent, and null otherwise.
        /// </summary>
        public System.Timers.Timer latestUserInterActiveDateTime_Timer = null;

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        /// <summary>
        /// Its position and height are set by Do_PrintModule_Form_SizeChanged. This form sets its
        /// Value only from Calculate_vScrollBar_PrintModule_Value.
        /// </summary>
        public System.Windows.Forms.VScrollBar vScrollBar_PrintModule;
        private DevExpress.XtraBars.BarEditItem barEditItem_ZoomingFactor;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        public System.Windows.Forms.HScrollBar hScrollBar_PrintModule;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ToPrint;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_PrintedPageList;
        private DevExpress.XtraBars.BarSubItem barSubItem_Edit;
        /// <summary>
        /// The Edit menu commands from here on are public, and Load connects their ItemClick to
        /// handlers on the picture box, not on this form.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem barButtonItem_NewDisplayedObject;
        public DevExpress.XtraBars.BarButtonItem barButtonItem_NewPrintedPage;
        public DevExpress.XtraBars.BarButtonItem barButtonItem_InsertPrintedPage;
        public DevExpress.XtraBars.BarButtonItem barButtonItem_RemovePrintedPage;
        public DevExpress.XtraBars.BarButtonItem barButtonItem_ToPrintPage;
        public DevExpress.XtraBars.BarButtonItem barButtonItem_ApplyToAllPages;
        public DevExpress.XtraBars.BarButtonItem barButtonItem_ApplyToAllPrintModules;
        public DevExpress.XtraBars.BarButtonItem barButtonItem_ApplyToAllSamples;
        public DevExpress.XtraBars.BarButtonItem barButtonItem_ApplyToSystemDefaultPage;
        public DevExpress.XtraBars.BarButtonItem barButtonItem_RemoveSelectedDisplayedObject;
        /// <summary>
        /// This item and the next two are hidden by the designer (Visibility Never), yet Load still
        /// attaches click handlers to them and UpdatePhrases still sets their captions.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem barButtonItem_PropertiesAndSettings;
        public DevExpress.XtraBars.BarButtonItem barButtonItem_Remove;
        public DevExpress.XtraBars.BarButtonItem barButtonItem_Select;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Parents are found by type name through Get_ParentObject. The module has to sit under a
        /// PrintModuleList and a MainForm for Load and UpdatePhrases to work. InitializeComponent
        /// runs first, so the designer controls exist before any of these fields are used.
        /// </summary>
        public PrintModule_Form(PrintModule printModule)
        {
            InitializeComponent();
            this.printModule = printModule;
            printModuleList = (PrintModuleList)printModule.Get_ParentObject("PrintModuleList");
            // The page list comes from the module itself, not through a parent lookup.
            printedPageList = printModule.printedPageList;
            mainForm = (MainForm)printModule.Get_ParentObject("MainForm");
        }

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The timer handler is detached
            // separately, by PrintModule_Form_Disposed.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            vScrollBar_PrintModule = new VScrollBar();
            barManager1 = new DevExpress.XtraBars.BarManager();
            bar1 = new DevExpress.XtraBars.Bar();
            barEditItem_ZoomingFactor = new DevExpress.XtraBars.BarEditItem();
            repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            barSubItem_Edit = new DevExpress.XtraBars.BarSubItem();
            barButtonItem_NewDisplayedObject = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_RemoveSelectedDisplayedObject = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_NewPrintedPage = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_InsertPrintedPage = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_RemovePrintedPage = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_ToPrintPage = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_ApplyToAllPages = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_ApplyToAllPrintModules = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_ApplyToAllSamples = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_ApplyToSystemDefaultPage = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_PropertiesAndSettings = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_Remove = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_Select = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_ToPrint = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem_PrintedPageList = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            hScrollBar_PrintModule = new HScrollBar();
            ((System.ComponentModel.ISupportInitialize)(barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit1)).BeginInit();
            this.SuspendLayout();
            //
            // vScrollBar_PrintModule
            //
            vScrollBar_PrintModule.Location = new System.Drawing.Point(568, 24);
            vScrollBar_PrintModule.Name = "vScrollBar_PrintModule";
            vScrollBar_PrintModule.Size = new System.Drawing.Size(17, 384);
            vScrollBar_PrintModule.TabIndex = 2;
            vScrollBar_PrintModule.Scroll += new System.Windows.Forms.ScrollEventHandler(vScrollBar_PrintModule_Scroll);
            // 
            // barManager1
            // 
            barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            bar1});
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            barEditItem_ZoomingFactor,
            barButtonItem1,
            barButtonItem_ToPrint,
            barButtonItem_PrintedPageList,
            barSubItem_Edit,
            barButtonItem_NewDisplayedObject,
            barButtonItem_NewPrintedPage,
            barButtonItem_InsertPrintedPage,
            barButtonItem_RemovePrintedPage,
            barButtonItem_ToPrintPage,
            barButtonItem_ApplyToAllPages,
            barButtonItem_ApplyToAllPrintModules,
            barButtonItem_ApplyToAllSamples,
            barButtonItem_ApplyToSystemDefaultPage,
            barButtonItem_RemoveSelectedDisplayedObject,
            barButtonItem_PropertiesAndSettings,
            barButtonItem_Remove,
            barButtonItem_Select});
            barManager1.MainMenu = bar1;
            barManager1.MaxItemId = 27;
            barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            repositoryItemTextEdit1,
            repositoryItemTextEdit2,
            repositoryItemComboBox1,
            repositoryItemSpinEdit1,
            repositoryItemCheckEdit1,
            repositoryItemComboBox2});
            // 
            // bar1
            // 
            bar1.BarName = "Custom 1";
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(barEditItem_ZoomingFactor),
            new DevExpress.XtraBars.LinkPersistInfo(barSubItem_Edit),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_ToPrint),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_PrintedPageList)});
            bar1.OptionsBar.MultiLine = true;
            bar1.OptionsBar.UseWholeRow = true;
            bar1.Text = "Custom 1";
            // 
            // barEditItem_ZoomingFactor
            // 
            barEditItem_ZoomingFactor.Caption = "ZoomingFactor";
            barEditItem_ZoomingFactor.Edit = this.repositoryItemComboBox2;
            barEditItem_ZoomingFactor.Id = 6;
            barEditItem_ZoomingFactor.Name = "barEditItem_ZoomingFactor";
            barEditItem_ZoomingFactor.EditValueChanged += new System.EventHandler(barEditItem_ZoomingFactor_EditValueChanged);
            // 
            // repositoryItemComboBox2
            // 
            this.repositoryItemComboBox2.AutoHeight = false;
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            // 
            // barSubItem_Edit
            // 
            barSubItem_Edit.Caption = "Edit";
            barSubItem_Edit.Id = 12;
            barSubItem_Edit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_NewDisplayedObject),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_RemoveSelectedDisplayedObject),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_NewPrintedPage),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_InsertPrintedPage),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_RemovePrintedPage),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_ToPrintPage),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_ApplyToAllPages),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_ApplyToAllPrintModules),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_ApplyToAllSamples),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_ApplyToSystemDefaultPage),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_PropertiesAndSettings),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_Remove),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem_Select)});
            barSubItem_Edit.Name = "barSubItem_Edit";
            // 
            // barButtonItem_NewDisplayedObject
            // 
            barButtonItem_NewDisplayedObject.Caption = "New Displayed Object";
            barButtonItem_NewDisplayedObject.Id = 13;
            barButtonItem_NewDisplayedObject.Name = "barButtonItem_NewDisplayedObject";
            // 
            // barButtonItem_RemoveSelectedDisplayedObject
            // 
            barButtonItem_RemoveSelectedDisplayedObject.Caption = "Remove selected Displayed Object";
            barButtonItem_RemoveSelectedDisplayedObject.Id = 23;
            barButtonItem_RemoveSelectedDisplayedObject.Name = "barButtonItem_RemoveSelectedDisplayedObject";
            // 
            // barButtonItem_NewPrintedPage
            // 
            barButtonItem_NewPrintedPage.Caption = "New Printed Page";
            barButtonItem_NewPrintedPage.Id = 14;
            barButtonItem_NewPrintedPage.Name = "barButtonItem_NewPrintedPage";
            // 
            // barButtonItem_InsertPrintedPage
            // 
            barButtonItem_InsertPrintedPage.Caption = "Insert Printed Page";
            barButtonItem_InsertPrintedPage.Id = 15;
            barButtonItem_InsertPrintedPage.Name = "barButtonItem_InsertPrintedPage";
            // 
            // barButtonItem_RemovePrintedPage
            // 
            barButtonItem_RemovePrintedPage.Caption = "Remove Printed Page";
            barButtonItem_RemovePrintedPage.Id = 16;
            barButtonItem_RemovePrintedPage.Name = "barButtonItem_RemovePrintedPage";
            // 
            // barButtonItem_ToPrintPage
            // 
            barButtonItem_ToPrintPage.Caption = "To Print Page";
            barButtonItem_ToPrintPage.Id = 17;
            barButtonItem_ToPrintPage.Name = "barButtonItem_ToPrintPage";
            // 
            // barButtonItem_ApplyToAllPages
            // 
            barButtonItem_ApplyToAllPages.Caption = "Apply to all pages";
            barButtonItem_ApplyToAllPages.Id = 18;
            barButtonItem_ApplyToAllPages.Name = "barButtonItem_ApplyToAllPages";
            // 
            // barButtonItem_ApplyToAllPrintModules
            // 
            barButtonItem_ApplyToAllPrintModules.Caption = "Apply to all Print Modules";
            barButtonItem_ApplyToAllPrintModules.Id = 20;
            barButtonItem_ApplyToAllPrintModules.Name = "barButtonItem_ApplyToAllPrintModules";
            // 
            // barButtonItem_ApplyToAllSamples
            // 
            barButtonItem_ApplyToAllSamples.Caption = "Apply to all Samples";
            barButtonItem_ApplyToAllSamples.Id = 21;
            barButtonItem_ApplyToAllSamples.Name = "barButtonItem_ApplyToAllSamples";
            // 
            // barButtonItem_ApplyToSystemDefaultPage
            // 
            barButtonItem_ApplyToSystemDefaultPage.Caption = "Apply to System Default page";
            barButtonItem_ApplyToSystemDefaultPage.Id = 22;
            barButtonItem_ApplyToSystemDefaultPage.Name = "barButtonItem_ApplyToSystemDefaultPage";
            // 
            // barButtonItem_PropertiesAndSettings
            // 
            barButtonItem_PropertiesAndSettings.Caption = "Properties and settings";
            barButtonItem_PropertiesAndSettings.Id = 24;
            barButtonItem_PropertiesAndSettings.Name = "barButtonItem_PropertiesAndSettings";
            barButtonItem_PropertiesAndSettings.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barButtonItem_Remove
            // 
            barButtonItem_Remove.Caption = "Remove";
            barButtonItem_Remove.Id = 25;
            barButtonItem_Remove.Name = "barButtonItem_Remove";
            barButtonItem_Remove.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barButtonItem_Select
            // 
            barButtonItem_Select.Caption = "Select";
            barButtonItem_Select.Id = 26;
            barButtonItem_Select.Name = "barButtonItem_Select";
            barButtonItem_Select.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barButtonItem_ToPrint
            // 
            barButtonItem_ToPrint.Caption = "To Print";
            barButtonItem_ToPrint.Id = 9;
            barButtonItem_ToPrint.Name = "barButtonItem_ToPrint";
            barButtonItem_ToPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButtonItem_ToPrint_ItemClick);
            // 
            // barButtonItem_PrintedPageList
            // 
            barButtonItem_PrintedPageList.Caption = "Page List";
            barButtonItem_PrintedPageList.Id = 10;
            barButtonItem_PrintedPageList.Name = "barButtonItem_PrintedPageList";
            barButtonItem_PrintedPageList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButtonItem_PrintedPageList_ItemClick);
            // 
            // barButtonItem1
            // 
            barButtonItem1.Caption = "Test";
            barButtonItem1.Id = 7;
            barButtonItem1.Name = "barButtonItem1";
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.AutoHeight = false;
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // repositoryItemSpinEdit1
            // 
            this.repositoryItemSpinEdit1.AutoHeight = false;
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            this.repositoryItemSpinEdit1.UseCtrlIncrement = true;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // hScrollBar_PrintModule
            // 
            hScrollBar_PrintModule.Location = new System.Drawing.Point(16, 416);
            hScrollBar_PrintModule.Name = "hScrollBar_PrintModule";
            hScrollBar_PrintModule.Size = new System.Drawing.Size(528, 17);
            hScrollBar_PrintModule.TabIndex = 4;
            hScrollBar_PrintModule.Scroll += new System.Windows.Forms.ScrollEventHandler(hScrollBar_PrintModule_Scroll);
            // 
            // PrintModule_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(816, 502);
            this.Controls.Add(hScrollBar_PrintModule);
            this.Controls.Add(vScrollBar_PrintModule);
            this.Controls.Add(barDockControlLeft);
            this.Controls.Add(barDockControlRight);
            this.Controls.Add(barDockControlBottom);
            this.Controls.Add(barDockControlTop);
            this.Name = "PrintModule_Form";
            this.Text = "PrintModule_Form";
            this.SizeChanged += new System.EventHandler(PrintModule_Form_SizeChanged);
            this.Load += new System.EventHandler(this.PrintModule_Form_Load);
            ((System.ComponentModel.ISupportInitialize)(barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The order matters. The picture box gets all of its references before CreateControl and
        /// before being added, its handlers are attached next, and only then does the first layout
        /// run, because the layout returns early while the picture box is missing.
        /// </summary>
        private void PrintModule_Form_Load(object sender, System.EventArgs e)
        {
            pictureBox_PrintModule = new PictureBox_PrintModule();
            // Gives the module a back-reference to the viewer that draws it.
            printModule.pictureBox_PrintModule = pictureBox_PrintModule;

            pictureBox_PrintModule.printModuleList = printModuleList;
            pictureBox_PrintModule.printModule = printModule;
            pictureBox_PrintModule.printedPageList = printedPageList;
            // The main form is taken from the parent list here, whereas the constructor takes it
            // from the module.
            pictureBox_PrintModule.mainForm = (MainForm)printModuleList.Get_ParentObject("MainForm");

            pictureBox_PrintModule.printModule_Form = this;
            pictureBox_PrintModule.barManager = barManager1;
            // Forces the picture box's window handle to be created before the control is added to
            // the form.
            pictureBox_PrintModule.CreateControl();
            this.Controls.Add(pictureBox_PrintModule);

            // The picture box handles its own painting and mouse input; the form only forwards the
            // scroll bar and size events.
            pictureBox_PrintModule.Paint  += new System.Windows.Forms.PaintEventHandler(pictureBox_PrintModule.On_Paint);
            pictureBox_PrintModule.MouseEnter += new System.EventHandler(pictureBox_PrintModule.On_MouseEnter);
            pictureBox_PrintModule.MouseWheel += new System.Windows.Forms.MouseEventHandler(pictureBox_PrintModule.On_MouseWheel);
            pictureBox_PrintModule.DoubleClick += new System.EventHandler(pictureBox_PrintModule.On_DoubleClick);
            pictureBox_PrintModule.MouseDown += new System.Windows.Forms.MouseEventHandler(pictureBox_PrintModule.On_MouseDown);
            pictureBox_PrintModule.MouseMove += new System.Windows.Forms.MouseEventHandler(pictureBox_PrintModule.On_MouseMove);
            pictureBox_PrintModule.MouseUp += new System.Windows.Forms.MouseEventHandler(pictureBox_PrintModule.On_MouseUp);

            //
            // barEditItem_ZoomingFactor
            //
            this.repositoryItemComboBox_ZoomingFactor = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemComboBox_ZoomingFactor.AutoHeight = false;
            this.repositoryItemComboBox_ZoomingFactor.Name = "repositoryItemComboBox_ZoomingFactor";
            this.repositoryItemComboBox_ZoomingFactor.Items.Add(10);
            this.repositoryItemComboBox_ZoomingFactor.Items.Add(25);
            this.repositoryItemComboBox_ZoomingFactor.Items.Add(50);
            this.repositoryItemComboBox_ZoomingFactor.Items.Add(75);
            this.repositoryItemComboBox_ZoomingFactor.Items.Add(100);
            this.repositoryItemComboBox_ZoomingFactor.Items.Add(150);
            this.repositoryItemComboBox_ZoomingFactor.Items.Add(200);
            this.repositoryItemComboBox_ZoomingFactor.Items.Add(500);
            // From here on this combo box, not the designer's one, edits the zoom. The value it
            // shows starts at the module's stored ZoomingFactor.
            barEditItem_ZoomingFactor.Edit = repositoryItemComboBox_ZoomingFactor;
            barEditItem_ZoomingFactor.EditValue = printModule.ZoomingFactor;


            // Each Edit menu command is served by the picture box, so the form only routes the
            // clicks.
            barButtonItem_NewDisplayedObject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(pictureBox_PrintModule.barButtonItem_NewDisplayedObject_ItemClick);
            barButtonItem_RemoveSelectedDisplayedObject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(pictureBox_PrintModule.barButtonItem_RemoveSelectedDisplayedObject_ItemClick);
            barButtonItem_NewPrintedPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(pictureBox_PrintModule.barButtonItem_NewPrintedPage_ItemClick);
            barButtonItem_InsertPrintedPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(pictureBox_PrintModule.barButtonItem_InsertPrintedPage_ItemClick);
            barButtonItem_RemovePrintedPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(pictureBox_PrintModule.barButtonItem_RemovePrintedPage_ItemClick);
            barButtonItem_ToPrintPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(pictureBox_PrintModule.barButtonItem_ToPrintPage_ItemClick);
            barButtonItem_ApplyToAllPages.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(pictureBox_PrintModule.barButtonItem_ApplyToAllPages_ItemClick);
            barButtonItem_ApplyToAllPrintModules.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(pictureBox_PrintModule.barButtonItem_ApplyToAllPrintModules_ItemClick);
            barButtonItem_ApplyToAllSamples.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(pictureBox_PrintModule.barButtonItem_ApplyToAllSamples_ItemClick);
            barButtonItem_ApplyToSystemDefaultPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(pictureBox_PrintModule.barButtonItem_ApplyToSystemDefaultPage_ItemClick);
            barButtonItem_PropertiesAndSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(pictureBox_PrintModule.barButtonItem_PropertiesAndSettings_ItemClick);
            barButtonItem_Remove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(pictureBox_PrintModule.barButtonItem_Remove_ItemClick);
            barButtonItem_Select.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(pictureBox_PrintModule.barButtonItem_Select_ItemClick);


            // Closing is decided by the picture box. Its handler receives the CancelEventArgs and
            // so can stop the close.
            this.Closing += new System.ComponentModel.CancelEventHandler(pictureBox_PrintModule.PrintModule_Form_Closing);


            // First layout, run now that the picture box exists. Passing null means no page is
            // scrolled into view.
            Do_PrintModule_Form_SizeChanged(null);

            UpdatePhrases();
            // Only a module under a SampleRun gets the timer. For other modules the timer and its
            // handler field stay null.
            SampleRun sampleRun = (SampleRun)printModule.Get_ParentObject("SampleRun");
            if (sampleRun != null)
            {
                // The interval is 60000 milliseconds, which is one minute between Elapsed events.
                this.latestUserInterActiveDateTime_Timer = new System.Timers.Timer(60000);
                this.elapsedEventHandler_latestUserInterActiveDateTime_Timer = new System.Timers.ElapsedEventHandler(OnTimedEvent_latestUserInterActiveDateTime_Timer);
                this.latestUserInterActiveDateTime_Timer.Elapsed += elapsedEventHandler_latestUserInterActiveDateTime_Timer;
                // Detaches the Elapsed handler when the form is disposed.
                this.Disposed += new EventHandler(PrintModule_Form_Disposed);
            }

        }
        /// <summary>
        /// Sets the window title, the form font and every menu caption from mainForm.phraseList,
        /// keyed by the English caption text. It reassigns them all on each call, so calling it
        /// again picks up the phrase list and font as they stand then. UseOwnFont has to be true
        /// for OwnFont to take effect on a bar item.
        /// </summary>
        public void UpdatePhrases()
        {
            // For example, a module named "A" gets the title of the "Print Module" phrase followed
            // by " : A".
            this.Text = mainForm.phraseList["Print Module"] + " : " + printModule.Name;
            this.Font = mainForm.UsedFont;

            barButtonItem_ToPrint.Caption = mainForm.phraseList["To Print"];
            barButtonItem_ToPrint.UseOwnFont = true;
            barButtonItem_ToPrint.OwnFont = mainForm.UsedFont;

            barButtonItem_PrintedPageList.Caption = mainForm.phraseList["Page List"];
            barButtonItem_PrintedPageList.UseOwnFont = true;
            barButtonItem_PrintedPageList.OwnFont = mainForm.UsedFont;

            barSubItem_Edit.Caption = mainForm.phraseList["Edit"];
            barSubItem_Edit.UseOwnFont = true;
            barSubItem_Edit.OwnFont = mainForm.UsedFont;

            barButtonItem_NewDisplayedObject.Caption = mainForm.phraseList["New Displayed Object"];
            barButtonItem_NewDisplayedObject.UseOwnFont = true;
            barButtonItem_NewDisplayedObject.OwnFont = mainForm.UsedFont;

            barButtonItem_RemoveSelectedDisplayedObject.Caption = mainForm.phraseList["Remove selected Displayed Object"];
            barButtonItem_RemoveSelectedDisplayedObject.UseOwnFont = true;
            barButtonItem_RemoveSelectedDisplayedObject.OwnFont = mainForm.UsedFont;

            barButtonItem_NewPrintedPage.Caption = mainForm.phraseList["New Printed Page"];
            barButtonItem_NewPrintedPage.UseOwnFont = true;
            barButtonItem_NewPrintedPage.OwnFont = mainForm.UsedFont;

            barButtonItem_InsertPrintedPage.Caption = mainForm.phraseList["Insert Printed Page"];
            barButtonItem_InsertPrintedPage.UseOwnFont = true;
            barButtonItem_InsertPrintedPage.OwnFont = mainForm.UsedFont;

            barButtonItem_RemovePrintedPage.Caption = mainForm.phraseList["Remove Printed Page"];
            barButtonItem_RemovePrintedPage.UseOwnFont = true;
            barButtonItem_RemovePrintedPage.OwnFont = mainForm.UsedFont;

            barButtonItem_ToPrintPage.Caption = mainForm.phraseList["To Print Page"];
            barButtonItem_ToPrintPage.UseOwnFont = true;
            barButtonItem_ToPrintPage.OwnFont = mainForm.UsedFont;

            barButtonItem_ApplyToAllPages.Caption = mainForm.phraseList["Apply to all pages"];
            barButtonItem_ApplyToAllPages.UseOwnFont = true;
            barButtonItem_ApplyToAllPages.OwnFont = mainForm.UsedFont;

            barButtonItem_ApplyToAllPrintModules.Caption = mainForm.phraseList["Apply to all Print Modules"];
            barButtonItem_ApplyToAllPrintModules.UseOwnFont = true;
            barButtonItem_ApplyToAllPrintModules.OwnFont = mainForm.UsedFont;

            barButtonItem_ApplyToAllSamples.Caption = mainForm.phraseList["Apply to all Samples"];
            barButtonItem_ApplyToAllSamples.UseOwnFont = true;
            barButtonItem_ApplyToAllSamples.OwnFont = mainForm.UsedFont;

            barButtonItem_ApplyToSystemDefaultPage.Caption = mainForm.phraseList["Apply to System Default page"];
            barButtonItem_ApplyToSystemDefaultPage.UseOwnFont = true;
            barButtonItem_ApplyToSystemDefaultPage.OwnFont = mainForm.UsedFont;

            // For the sequence print module list, the three apply-to-all
            // commands are disabled. Nothing here enables them again, so they stay disabled for
            // the life of the form.
            if (printModuleList.usage == PrintModuleList.enum_Usage.Sequence)
            {
                // Only the Enabled flag changes here; captions and fonts are still set as for the
                // other items.
                barButtonItem_ApplyToAllPages.Enabled = false;
                barButtonItem_ApplyToAllPrintModules.Enabled = false;
                barButtonItem_ApplyToAllSamples.Enabled = false;
            }

            // This item and the last two are hidden, but they still receive captions and fonts.
            barButtonItem_PropertiesAndSettings.Caption = mainForm.phraseList["Properties and settings"];
            barButtonItem_PropertiesAndSettings.UseOwnFont = true;
            barButtonItem_PropertiesAndSettings.OwnFont = mainForm.UsedFont;

            barButtonItem_Remove.Caption = mainForm.phraseList["Remove"];
            barButtonItem_Remove.UseOwnFont = true;
            barButtonItem_Remove.OwnFont = mainForm.UsedFont;

            barButtonItem_Select.Caption = mainForm.phraseList["Select"];
            barButtonItem_Select.UseOwnFont = true;
            barButtonItem_Select.OwnFont = mainForm.UsedFont;

        }

        /// <summary>
        /// A resize has no page to scroll to, so null is passed and the vertical scroll position is
        /// left as it is.
        /// </summary>
        private void PrintModule_Form_SizeChanged(object sender, System.EventArgs e)
        {
            Do_PrintModule_Form_SizeChanged(null);
        }

        /// <summary>
        /// A pick from the combo arrives as an int. For example, choosing 150 converts to "150",
        /// parses to 150 and is stored. Typed "abc" or "0" returns before anything changes.
        /// </summary>
        private void barEditItem_ZoomingFactor_EditValueChanged(object sender, EventArgs e)
        {
            // Only a whole number of 1 or more is taken; other typed text or an empty value
            // keeps the stored zoom.
            int zoomingFactor;
            if (!int.TryParse(Convert.ToString(barEditItem_ZoomingFactor.EditValue), out zoomingFactor) || zoomingFactor < 1)
                return;
            printModule.ZoomingFactor = zoomingFactor;
            // The new zoom takes effect through a full layout and repaint. No page is passed, so
            // the vertical position is not recomputed.
            Do_PrintModule_Form_SizeChanged(null);
        }




        /// <summary>
        /// Lays the picture box out under the top dock bar and fits the scroll bars along its right
        /// and bottom edges. Then it optionally scrolls to a page, marks the module for rearranging
        /// and repaints. For example, with the designer's client size of 816 by 502, 17-pixel
        /// scroll bars and a top bar 24 high, the picture box is 799 by 461 at (0,24), the vertical
        /// bar sits at (799,24) with height 461, and the horizontal bar sits at (0,485) with width
        /// 799.
        /// </summary>
        public void Do_PrintModule_Form_SizeChanged(PrintedPage printedPage)
        {
            int topHeight;

            if (pictureBox_PrintModule == null)
                return;

            // The height of the top dock control is the space the menu bar takes, so the picture
            // box starts just below it.
            Size barSize = barDockControlTop.Size;
            topHeight = barSize.Height;
            pictureBox_PrintModule.Location = new System.Drawing.Point(0, topHeight);
            pictureBox_PrintModule.Size = new Size(this.ClientSize.Width - vScrollBar_PrintModule.Size.Width,
                                           this.ClientSize.Height - (topHeight + hScrollBar_PrintModule.Size.Height));

            vScrollBar_PrintModule.Location = new System.Drawing.Point(pictureBox_PrintModule.Size.Width,
                                                               topHeight);
            vScrollBar_PrintModule.Size = new Size(vScrollBar_PrintModule.Size.Width,
                                           pictureBox_PrintModule.Size.Height);

            hScrollBar_PrintModule.Location = new System.Drawing.Point(this.ClientRectangle.Left, topHeight + pictureBox_PrintModule.Size.Height);
            hScrollBar_PrintModule.Size = new Size(pictureBox_PrintModule.Size.Width,
                                                   hScrollBar_PrintModule.Size.Height);


            // Runs after the new size is set and before any page is scrolled into view, so that
            // step works from the current size.
            pictureBox_PrintModule.CalculateMaxLineIndex();
            if (printedPage != null)
            {
                // The caller names a page, for example after adding or inserting one. The vertical
                // bar moves to the value that the picture box computes for that page.
                vScrollBar_PrintModule.Value = pictureBox_PrintModule.Calculate_vScrollBar_PrintModule_Value(printedPage);
            }

            // Marks the module's displayed objects, curves and pages to be arranged again. Refresh
            // then repaints the picture box at once instead of waiting for an idle paint.
            printModule.Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage();

            pictureBox_PrintModule.Refresh();
        }

        /// <summary>
        /// The body runs only for scroll events whose NewValue already equals the bar's Value.
        /// Other scroll events cause no rearranging or repaint here.
        /// </summary>
        private void vScrollBar_PrintModule_Scroll(object sender, ScrollEventArgs e)
        {
            if (vScrollBar_PrintModule.Value == e.NewValue)
            {

                printModule.Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage();
                pictureBox_PrintModule.Refresh();
            }
        }

        /// <summary>
        /// Uses the same NewValue-equals-Value test as the vertical bar before rearranging and
        /// repainting.
        /// </summary>
        private void hScrollBar_PrintModule_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            if (hScrollBar_PrintModule.Value == e.NewValue)
            {

                printModule.Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage();
                pictureBox_PrintModule.Refresh();
            }
        }

        /// <summary>
        /// Prints the whole module first, then adds a modification log entry to the parent
        /// sequence. The log type is chosen by whether a DetectorData parent exists.
        /// </summary>
        private void barButtonItem_ToPrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            printModule.ToPrint(-1, null);

            Sequence sequence = (Sequence)printModule.Get_ParentObject("Sequence");
            Sample sample = (Sample)printModule.Get_ParentObject("Sample");
            SampleRun sampleRun = (SampleRun)printModule.Get_ParentObject("SampleRun");
            DetectorData detectorData = (DetectorData)printModule.Get_ParentObject("DetectorData");
            // For a module under a detector, the log text joins sample name, run index, detector
            // index and module index, all 1-based. For example, sample "S1", run 2, detector 1 and
            // module 3 give "S1-2-1-3".
            if (detectorData != null)
            {
                sequence.AddModiLog(DetectorData.enum_ModiLog_Type.DetectorData_ModulizedPrint.ToString(),
                                    sample.Name +
                                    "-" +
                                    sampleRun.IndexInList_1_Based.ToString() +
                                    "-" +
                                    detectorData.IndexInList_1_Based +
                                    "-" +
                                    printModule.IndexInList_1_Based);
            }
            else
            {
                // A sequence's module has no sample, run or detector above it: only the module is logged.
                sequence.AddModiLog(Sequence.enum_ModiLog_Type.Sequence_ModulizedPrint.ToString(),
                                    printModule.IndexInList_1_Based.ToString());
            }
        }

        /// <summary>
        /// Opens the module's page list as a modal dialog; this handler returns only after the
        /// dialog closes.
        /// </summary>
        private void barButtonItem_PrintedPageList_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PrintedPageList_Form printedPageList_Form = new PrintedPageList_Form(printModule.printedPageList);
            printedPageList_Form.ShowDialog();
        }

        /// <summary>
        /// Writes the location ratios of every displayed object on the module's first page to a
        /// text file under the sequence's name folder. FileMode.Create replaces any earlier file.
        /// Each object takes three lines: its index and usage, then its left, top, right and bottom
        /// ratios, then a dashed separator, for example "0, &lt;usage&gt;", "0.1, 0.2, 0.9, 0.5".
        /// Any exception thrown while writing is caught and not reported.
        /// </summary>
        private void Write_DisplayedObject_LocationRatio()
        {
            Sequence sequence = (Sequence)printModule.Get_ParentObject("Sequence");
            string pathFilename = sequence.Name + "\\RawDataFiles_TXT\\All_DisplayedObjects_Locations.txt";
            Stream stream = null;
            StreamWriter streamWriter = null;
            try
            {
                stream = new FileStream(pathFilename, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                streamWriter = new StreamWriter(stream);
                for (int i = 0; i < printModule.printedPageList[0].displayedObjectList.Count; i++)
                {
                    DisplayedObject displayedObject = printModule.printedPageList[0].displayedObjectList[i];
                    streamWriter.WriteLine("{0}, {1}", i, displayedObject.usage);
                    streamWriter.WriteLine("{0}, {1}, {2}, {3}", displayedObject.LocationRatio_Left,
                                                                 displayedObject.LocationRatio_Top,
                                                                 displayedObject.LocationRatio_Right,
                                                                 displayedObject.LocationRatio_Bottom
                                           );
                    streamWriter.WriteLine("---------------------------------------");
                }
                streamWriter.Close();
                stream.Close();
            }
            catch (System.Exception)
            {
            }

        }
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread. The
        /// SampleRun is looked up again on each tick, and its latestUserInterActiveDateTime is set
        /// to the current local time.
        /// </summary>
        public void OnTimedEvent_latestUserInterActiveDateTime_Timer(Object source, ElapsedEventArgs e)
        {
            SampleRun sampleRun = (SampleRun)printModule.Get_ParentObject("SampleRun");
            if (sampleRun != null)
            {
                sampleRun.latestUserInterActiveDateTime = System.DateTime.Now;
            }
        }
        /// <summary>
        /// Uses the same SampleRun test as Load, so it detaches the handler only when Load created
        /// the timer and the handler field.
        /// </summary>
        private void PrintModule_Form_Disposed(object sender, EventArgs e)
        { 
            SampleRun sampleRun = (SampleRun)printModule.Get_ParentObject("SampleRun");
            if (sampleRun != null)
            {
                this.latestUserInterActiveDateTime_Timer.Elapsed -= elapsedEventHandler_latestUserInterActiveDateTime_Timer;
            }
        }
    }
}
