/*
 * Shows a release serial number list in a grid bound directly to that list, lets the user delete
 * the file behind the focused row, and closes on OK. The constructor binds the grid and resolves
 * the main form. The Load handler depends on both being done first: it takes every caption, the
 * window title and the toolbar font from the main form, and it picks grid columns by the property
 * names of the list's items. The remove handler reads the same list to check the focused row
 * before deleting that item's file.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

using System.IO;

namespace ChromManager
{
    /// <summary>
    /// Summary description for ReleaseManagerList_Form.
    /// </summary>
    public class ReleaseManagerList_Form : System.Windows.Forms.Form
    {
        private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_RemoveReleaseSerialNumberFile;
        private DevExpress.XtraGrid.GridControl gridControl_ReleaseManagerList;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView_ReleaseManagerList;
        /// <summary>
        /// Grid data source; the remove handler also uses its Count as the upper bound for a valid
        /// focused row.
        /// </summary>
        public ReleaseManagerList releaseManagerList = null;
        /// <summary>
        /// Source of the phraseList translations and UsedFont used by Load and the remove handler;
        /// it stays null until the constructor resolves it, and neither handler checks for null.
        /// </summary>
        public MainForm mainForm = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent must run first because it creates the grid control. Binding the list
        /// here means the grid has generated its columns by the time Load looks them up by field
        /// name.
        /// </summary>
        public ReleaseManagerList_Form(ReleaseManagerList releaseManagerList)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.releaseManagerList = releaseManagerList;
            this.gridControl_ReleaseManagerList.DataSource = releaseManagerList;

            // The cast throws InvalidCastException if the lookup returns some other type; a null
            // result passes the cast and fails later, in Load.
            mainForm = (MainForm)releaseManagerList.Get_ParentObject("MainForm");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only a managed Dispose call releases the designer components; a finalizer call skips
            // them.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barButtonItem_RemoveReleaseSerialNumberFile = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.gridControl_ReleaseManagerList = new DevExpress.XtraGrid.GridControl();
            this.gridView_ReleaseManagerList = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_ReleaseManagerList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_ReleaseManagerList)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar2});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem_RemoveReleaseSerialNumberFile});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 1;
            this.barManager1.StatusBar = this.bar1;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // bar2
            // 
            this.bar2.BarName = "Custom 2";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_RemoveReleaseSerialNumberFile)});
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Custom 2";
            // 
            // barButtonItem_RemoveReleaseSerialNumberFile
            // 
            this.barButtonItem_RemoveReleaseSerialNumberFile.Caption = "Remove Release Serial Number file";
            this.barButtonItem_RemoveReleaseSerialNumberFile.Id = 0;
            this.barButtonItem_RemoveReleaseSerialNumberFile.Name = "barButtonItem_RemoveReleaseSerialNumberFile";
            this.barButtonItem_RemoveReleaseSerialNumberFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_RemoveReleaseSerialNumberFile_ItemClick);
            // 
            // gridControl_ReleaseManagerList
            // 
            this.gridControl_ReleaseManagerList.EmbeddedNavigator.Name = "";
            this.gridControl_ReleaseManagerList.Location = new System.Drawing.Point(0, 32);
            this.gridControl_ReleaseManagerList.MainView = this.gridView_ReleaseManagerList;
            this.gridControl_ReleaseManagerList.Name = "gridControl_ReleaseManagerList";
            this.gridControl_ReleaseManagerList.Size = new System.Drawing.Size(600, 328);
            this.gridControl_ReleaseManagerList.TabIndex = 4;
            this.gridControl_ReleaseManagerList.Text = "gridControl_ReleaseManagerList";
            // 
            // gridView_ReleaseManagerList
            // 
            this.gridView_ReleaseManagerList.GridControl = this.gridControl_ReleaseManagerList;
            this.gridView_ReleaseManagerList.Name = "gridView_ReleaseManagerList";
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.Location = new System.Drawing.Point(224, 368);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(168, 24);
            this.simpleButton_OK.TabIndex = 5;
            this.simpleButton_OK.Text = "OK";
            this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
            // 
            // ReleaseManagerList_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(616, 430);
            this.ControlBox = false;
            this.Controls.Add(this.simpleButton_OK);
            this.Controls.Add(this.gridControl_ReleaseManagerList);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ReleaseManagerList_Form";
            this.Text = "CEO_ReleaseManagerList_Form";
            this.Load += new System.EventHandler(this.ReleaseManagerList_Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_ReleaseManagerList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_ReleaseManagerList)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void ReleaseManagerList_Form_Load(object sender, System.EventArgs e)
        {
            gridView_ReleaseManagerList.OptionsCustomization.AllowSort = false;
            gridView_ReleaseManagerList.OptionsSelection.MultiSelect = false;
            gridView_ReleaseManagerList.GroupPanelText = "";
            gridView_ReleaseManagerList.OptionsView.ColumnAutoWidth = true;
            gridView_ReleaseManagerList.OptionsView.ShowGroupPanel = false;
            gridView_ReleaseManagerList.DetailHeight = 100;

            // A VisibleIndex of -1 hides a column, so any item property not named below stays out
            // of view.
            for (int i = 0; i < gridView_ReleaseManagerList.Columns.Count; i++)
                gridView_ReleaseManagerList.Columns[i].VisibleIndex = -1;

            // Each name must match a property of the ReleaseManager items, or there is no column
            // to configure.
            gridView_ReleaseManagerList.Columns["IndexInList_1_Based"].VisibleIndex = 0;
            gridView_ReleaseManagerList.Columns["IndexInList_1_Based"].Width = 30;
            gridView_ReleaseManagerList.Columns["IndexInList_1_Based"].Caption = mainForm.phraseList["#"];

            gridView_ReleaseManagerList.Columns["ProductNameVersions"].VisibleIndex = 1;
            gridView_ReleaseManagerList.Columns["ProductNameVersions"].Width = 100;
            gridView_ReleaseManagerList.Columns["ProductNameVersions"].Caption = mainForm.phraseList["Version"];

            gridView_ReleaseManagerList.Columns["ReleaseSerialNumber"].VisibleIndex = 2;
            gridView_ReleaseManagerList.Columns["ReleaseSerialNumber"].Width = 100;
            gridView_ReleaseManagerList.Columns["ReleaseSerialNumber"].Caption = mainForm.phraseList["Release#"];

            gridView_ReleaseManagerList.Columns["CreationTime"].VisibleIndex = 3;
            gridView_ReleaseManagerList.Columns["CreationTime"].Width = 100;
            gridView_ReleaseManagerList.Columns["CreationTime"].Caption = mainForm.phraseList["Creation Time"];

            gridView_ReleaseManagerList.Columns["CEHVControl"].VisibleIndex = 4;
            gridView_ReleaseManagerList.Columns["CEHVControl"].Width = 30;
            gridView_ReleaseManagerList.Columns["CEHVControl"].Caption = mainForm.phraseList["CE HV Control"];

            gridView_ReleaseManagerList.Columns["GPC"].VisibleIndex = 5;
            gridView_ReleaseManagerList.Columns["GPC"].Width = 30;
            gridView_ReleaseManagerList.Columns["GPC"].Caption = mainForm.phraseList["GPC"];

            gridView_ReleaseManagerList.Columns["TBPatternAnalysis"].VisibleIndex = 6;
            gridView_ReleaseManagerList.Columns["TBPatternAnalysis"].Width = 30;
            gridView_ReleaseManagerList.Columns["TBPatternAnalysis"].Caption = mainForm.phraseList["TB Pattern Analysis"];

            gridView_ReleaseManagerList.Columns["HPLCPumpControl"].VisibleIndex = 7;
            gridView_ReleaseManagerList.Columns["HPLCPumpControl"].Width = 30;
            gridView_ReleaseManagerList.Columns["HPLCPumpControl"].Caption = mainForm.phraseList["HPLC Pump Control"];

            gridView_ReleaseManagerList.Columns["GCGradintControl"].VisibleIndex = 8;
            gridView_ReleaseManagerList.Columns["GCGradintControl"].Width = 30;
            gridView_ReleaseManagerList.Columns["GCGradintControl"].Caption = mainForm.phraseList["GC Gradint Control"];

            // These widths override the ones set above, so three columns end at 60 instead of 100.
            // With ColumnAutoWidth on they work as proportions: the widths total 360, so a 60
            // column gets about one sixth of the grid width and a 30 column about one twelfth.
            gridView_ReleaseManagerList.Columns["IndexInList_1_Based"].Width = 30;
            gridView_ReleaseManagerList.Columns["ProductNameVersions"].Width = 60;
            gridView_ReleaseManagerList.Columns["ReleaseSerialNumber"].Width = 60;
            gridView_ReleaseManagerList.Columns["CreationTime"].Width = 60;
            gridView_ReleaseManagerList.Columns["CEHVControl"].Width = 30;
            gridView_ReleaseManagerList.Columns["GPC"].Width = 30;
            gridView_ReleaseManagerList.Columns["TBPatternAnalysis"].Width = 30;
            gridView_ReleaseManagerList.Columns["HPLCPumpControl"].Width = 30;
            gridView_ReleaseManagerList.Columns["GCGradintControl"].Width = 30;

            // Every caption and message goes through phraseList, keyed by its English text.
            this.Text = mainForm.phraseList["Supported Release Serial Number files"];

            barButtonItem_RemoveReleaseSerialNumberFile.Caption = mainForm.phraseList["Remove supported Release Serial Number file"];
            barButtonItem_RemoveReleaseSerialNumberFile.UseOwnFont = true;
            // Explicit cast, so UsedFont must hold a Font at run time or this throws
            // InvalidCastException.
            barButtonItem_RemoveReleaseSerialNumberFile.OwnFont = (Font)mainForm.UsedFont;
        }

        private void simpleButton_OK_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult closes a dialog shown with ShowDialog. InitializeComponent
            // turns off the control box, so this button is the visible way to close the form.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Deletes the file of the focused release and reports that its serial number is not
        /// supported.
        /// </summary>
        private void barButtonItem_RemoveReleaseSerialNumberFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView g = this.gridView_ReleaseManagerList;
            // FocusedRowHandle is negative when no data row has focus; the Count check keeps
            // GetRow within the bound list.
            if ((g.FocusedRowHandle < 0) || (g.FocusedRowHandle >= releaseManagerList.Count))
            {
                MessageBox.Show(mainForm.phraseList["No item selected"]);
                return;
            }
            // GetRow returns the bound item itself, which is cast to ReleaseManager.
            ReleaseManager r = (ReleaseManager)g.GetRow(g.FocusedRowHandle);

            // File.Delete does nothing if the file is already gone. It throws on a bad path or
            // denied access, and nothing here catches that, so the message below is then skipped.
            File.Delete(r.FilePathName);
            MessageBox.Show(mainForm.phraseList["Release Serial Number"] + ": " + r.ReleaseSerialNumber + " " + mainForm.phraseList["is not supported"]);
        }
    }
}
