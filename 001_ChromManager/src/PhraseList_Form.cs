/*
 * Shows a PhraseList in a DevExpress grid so the user can edit each phrase's defined text, add and
 * delete entries, find rows by name or defined text, and move the list to and from text files. The
 * Load handler binds the list, lays out the grid and reads mainForm from the list, and every other
 * handler uses the state it sets. Imports rebuild the grid binding, and OK writes the whole list
 * to fileName with BinaryFormatter. Sorting is turned off, so grid row handles equal list indices,
 * which the search, New and Delete handlers rely on.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ChromManager 
{
	/// <summary>
	/// Summary description for PhraseList_Form.
	/// </summary>
	public class PhraseList_Form : System.Windows.Forms.Form
	{
        /// <summary>
        /// Holds no view until the Load handler copies the grid's MainView into it, so every
        /// handler that touches rows needs Load to have run first.
        /// </summary>
        public DevExpress.XtraGrid.Views.Grid.GridView gridView_PhraseList;
        public DevExpress.XtraGrid.GridControl gridControl_PhraseList;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Delete;
        private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
        private DevExpress.XtraEditors.TextEdit textEdit_Search;
        private DevExpress.XtraEditors.TextEdit textEdit_New;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Search;
        private DevExpress.XtraEditors.SimpleButton simpleButton_New;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Search_DefinedPhrase;
        private DevExpress.XtraEditors.TextEdit textEdit_Search_DefinedPhrase;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportData;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ExportData;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ExportData_Raw;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportData_Raw;

        /// <summary>
        /// Taken from the phrase list's parent object in the Load handler; the OK button, the
        /// caption lookups and every file dialog's starting folder read it.
        /// </summary>
        public MainForm mainForm = null;
        /// <summary>
        /// Target file that the OK button overwrites with the serialized list; it also appears in
        /// the window title.
        /// </summary>
        public string fileName = "";

        /// <summary>
        /// Used in two ways: its integer indexer yields Phrase rows for the grid and searches, and
        /// its string indexer supplies the displayed text for a key such as "Delete".
        /// </summary>
        public PhraseList phraseList = null;

        private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only stores the arguments; binding and layout wait for the Load handler, when the
		/// controls exist.
		/// </summary>
		public PhraseList_Form(PhraseList phraseList,string fileName)
		{
			InitializeComponent();

            this.phraseList = phraseList;
            this.fileName = fileName;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.gridControl_PhraseList = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonItem_Delete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ImportData = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ExportData = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ExportData_Raw = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ImportData_Raw = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit_Search = new DevExpress.XtraEditors.TextEdit();
            this.textEdit_New = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton_Search = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_New = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Search_DefinedPhrase = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit_Search_DefinedPhrase = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_PhraseList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Search.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_New.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Search_DefinedPhrase.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl_PhraseList
            // 
            // 
            // gridControl_PhraseList.EmbeddedNavigator
            // 
            this.gridControl_PhraseList.EmbeddedNavigator.Name = "";
            this.gridControl_PhraseList.Location = new System.Drawing.Point(0, 20);
            this.gridControl_PhraseList.MainView = this.gridView1;
            this.gridControl_PhraseList.Name = "gridControl_PhraseList";
            this.gridControl_PhraseList.Size = new System.Drawing.Size(740, 273);
            this.gridControl_PhraseList.TabIndex = 0;
            this.gridControl_PhraseList.Text = "gridControl1";
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl_PhraseList;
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
            this.barButtonItem_Delete,
            this.barButtonItem_ImportData,
            this.barButtonItem_ExportData,
            this.barButtonItem_ExportData_Raw,
            this.barButtonItem_ImportData_Raw});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Delete),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ExportData),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportData),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ExportData_Raw),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportData_Raw)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // barButtonItem_Delete
            // 
            this.barButtonItem_Delete.Caption = "Delete";
            this.barButtonItem_Delete.Id = 1;
            this.barButtonItem_Delete.Name = "barButtonItem_Delete";
            this.barButtonItem_Delete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Delete_ItemClick);
            // 
            // barButtonItem_ImportData
            // 
            this.barButtonItem_ImportData.Caption = "Import Data";
            this.barButtonItem_ImportData.Id = 2;
            this.barButtonItem_ImportData.Name = "barButtonItem_ImportData";
            this.barButtonItem_ImportData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportData_ItemClick);
            // 
            // barButtonItem_ExportData
            // 
            this.barButtonItem_ExportData.Caption = "Export Data";
            this.barButtonItem_ExportData.Id = 3;
            this.barButtonItem_ExportData.Name = "barButtonItem_ExportData";
            this.barButtonItem_ExportData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ExportData_ItemClick);
            // 
            // barButtonItem_ExportData_Raw
            // 
            this.barButtonItem_ExportData_Raw.Caption = "Export Data_Raw";
            this.barButtonItem_ExportData_Raw.Id = 4;
            this.barButtonItem_ExportData_Raw.Name = "barButtonItem_ExportData_Raw";
            this.barButtonItem_ExportData_Raw.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ExportData_Raw_ItemClick);
            // 
            // barButtonItem_ImportData_Raw
            // 
            this.barButtonItem_ImportData_Raw.Caption = "Import Data_Raw";
            this.barButtonItem_ImportData_Raw.Id = 5;
            this.barButtonItem_ImportData_Raw.Name = "barButtonItem_ImportData_Raw";
            this.barButtonItem_ImportData_Raw.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportData_Raw_ItemClick);
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.Location = new System.Drawing.Point(312, 424);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(120, 26);
            this.simpleButton_OK.TabIndex = 5;
            this.simpleButton_OK.Text = "OK";
            this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
            // 
            // textEdit_Search
            // 
            this.textEdit_Search.EditValue = "Search";
            this.textEdit_Search.Location = new System.Drawing.Point(96, 312);
            this.textEdit_Search.Name = "textEdit_Search";
            this.textEdit_Search.Size = new System.Drawing.Size(632, 21);
            this.textEdit_Search.TabIndex = 7;
            // 
            // textEdit_New
            // 
            this.textEdit_New.EditValue = "New";
            this.textEdit_New.Location = new System.Drawing.Point(96, 344);
            this.textEdit_New.Name = "textEdit_New";
            this.textEdit_New.Size = new System.Drawing.Size(632, 21);
            this.textEdit_New.TabIndex = 9;
            // 
            // simpleButton_Search
            // 
            this.simpleButton_Search.Location = new System.Drawing.Point(16, 312);
            this.simpleButton_Search.Name = "simpleButton_Search";
            this.simpleButton_Search.Size = new System.Drawing.Size(73, 24);
            this.simpleButton_Search.TabIndex = 10;
            this.simpleButton_Search.Text = "Search";
            this.simpleButton_Search.Click += new System.EventHandler(this.simpleButton_Search_Click);
            // 
            // simpleButton_New
            // 
            this.simpleButton_New.Location = new System.Drawing.Point(16, 344);
            this.simpleButton_New.Name = "simpleButton_New";
            this.simpleButton_New.Size = new System.Drawing.Size(73, 24);
            this.simpleButton_New.TabIndex = 11;
            this.simpleButton_New.Text = "New";
            this.simpleButton_New.Click += new System.EventHandler(this.simpleButton_New_Click);
            // 
            // simpleButton_Search_DefinedPhrase
            // 
            this.simpleButton_Search_DefinedPhrase.Location = new System.Drawing.Point(16, 384);
            this.simpleButton_Search_DefinedPhrase.Name = "simpleButton_Search_DefinedPhrase";
            this.simpleButton_Search_DefinedPhrase.Size = new System.Drawing.Size(200, 24);
            this.simpleButton_Search_DefinedPhrase.TabIndex = 13;
            this.simpleButton_Search_DefinedPhrase.Text = "Search Defined Phrase";
            this.simpleButton_Search_DefinedPhrase.Click += new System.EventHandler(this.simpleButton_Search_DefinedPhrase_Click);
            // 
            // textEdit_Search_DefinedPhrase
            // 
            this.textEdit_Search_DefinedPhrase.EditValue = "Search";
            this.textEdit_Search_DefinedPhrase.Location = new System.Drawing.Point(232, 384);
            this.textEdit_Search_DefinedPhrase.Name = "textEdit_Search_DefinedPhrase";
            this.textEdit_Search_DefinedPhrase.Size = new System.Drawing.Size(496, 21);
            this.textEdit_Search_DefinedPhrase.TabIndex = 12;
            // 
            // PhraseList_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(753, 470);
            this.ControlBox = false;
            this.Controls.Add(this.simpleButton_Search_DefinedPhrase);
            this.Controls.Add(this.textEdit_Search_DefinedPhrase);
            this.Controls.Add(this.simpleButton_New);
            this.Controls.Add(this.simpleButton_Search);
            this.Controls.Add(this.textEdit_New);
            this.Controls.Add(this.textEdit_Search);
            this.Controls.Add(this.simpleButton_OK);
            this.Controls.Add(this.gridControl_PhraseList);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "PhraseList_Form";
            this.Text = "PhraseList_Form";
            this.SizeChanged += new System.EventHandler(this.PhraseList_Form_SizeChanged);
            this.Load += new System.EventHandler(this.PhraseList_Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_PhraseList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Search.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_New.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Search_DefinedPhrase.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        private void PhraseList_Form_Load(object sender, System.EventArgs e)
        {
            bar1.Appearance.BackColor = Color.LightGray;
            bar1.Appearance.BackColor2 = Color.LightGray;

            this.Text = "Phrase List Form : " + this.fileName;
            // The direct cast throws if the parent object is not a MainForm. Lines below that read
            // mainForm.phraseList also need it to be non-null.
            mainForm = (MainForm)phraseList.Get_ParentObject("MainForm");

            // The list is bound before MainView is read, so the view's columns come from the
            // list's Phrase fields.
            gridControl_PhraseList.DataSource = phraseList;

            gridView_PhraseList = (GridView)gridControl_PhraseList.MainView;
            // Creating the control here makes sure the columns that DO_Load_gridControl_PhraseList
            // looks up by field name exist.
            gridControl_PhraseList.CreateControl();

            DO_Load_gridControl_PhraseList();

            barButtonItem_Delete.Caption = phraseList["Delete"];

            simpleButton_Search.Text = phraseList["Search"];
            simpleButton_Search_DefinedPhrase.Text = phraseList["Search Defined Phrase"];
            simpleButton_New.Text = phraseList["New"];

            // These two captions come from the main form's list, while the others above come from
            // the list being edited.
            barButtonItem_ExportData.Caption = mainForm.phraseList["Export Data"];
            barButtonItem_ImportData.Caption = mainForm.phraseList["Import Data"];
        }

        /// <summary>
        /// Called after the first binding and again after each import. Rebinding rebuilds the
        /// columns, so the hiding, ordering and captions must be applied again.
        /// </summary>
        private void DO_Load_gridControl_PhraseList()
        {
            // setup phraseListGrid
            gridView_PhraseList.OptionsCustomization.AllowSort = false;
            gridView_PhraseList.OptionsSelection.MultiSelect = false;
            gridView_PhraseList.GroupPanelText = "";
            gridView_PhraseList.OptionsView.ColumnAutoWidth = true;
            gridView_PhraseList.OptionsView.ShowGroupPanel = false;   // 분류끈 display 여부

            // A VisibleIndex of -1 hides a column, so only the three fields set below stay
            // visible, in the order 0, 1, 2.
            for (int i = 0; i < gridView_PhraseList.Columns.Count; i++)
                gridView_PhraseList.Columns[i].VisibleIndex = -1;

            // Each lookup below is used without a null check, so Phrase must expose fields with
            // exactly these names.
            gridView_PhraseList.Columns["Name"].VisibleIndex = 0;
            gridView_PhraseList.Columns["Name"].Width = 200;
            // Name is read-only and DefinedPhrase is not, so the text the user changes in the grid
            // is the defined phrase.
            gridView_PhraseList.Columns["Name"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
            gridView_PhraseList.Columns["Name"].Caption = phraseList["Name"];

            gridView_PhraseList.Columns["DefinedPhrase"].VisibleIndex = 1;
            gridView_PhraseList.Columns["DefinedPhrase"].Width = 200;
            gridView_PhraseList.Columns["DefinedPhrase"].Caption = phraseList["Defined Phrase"];

            gridView_PhraseList.Columns["IndexInList"].VisibleIndex = 2;
            gridView_PhraseList.Columns["IndexInList"].Width = 60;
            gridView_PhraseList.Columns["IndexInList"].Caption = phraseList["#"];
        }

        private void PhraseList_Form_SizeChanged(object sender, System.EventArgs e)
        {
            // Only the width follows the window; the height stays at the 273 set in
            // InitializeComponent.
            gridControl_PhraseList.Size = new Size(this.ClientSize.Width, gridControl_PhraseList.Size.Height);
        }

        /// <summary>
        /// The list is written even if the form then closes. FileMode.Create empties an existing
        /// file before the new data is written.
        /// </summary>
        private void simpleButton_OK_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;

            Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            phraseList.Serialize(stream, binaryFormatter);
            stream.Close();
            // Passes the list's English culture name to the main form. The message that follows
            // says the changes apply only after a restart.
            mainForm.CultureInfo_EnglishName_Latest = phraseList.englishName;

            MessageBox.Show(this, phraseList["Please exit this application and re-enter to take changes"]);
        }

        /// <summary>
        /// Adds a phrase named by the New box. An empty box or an existing name is rejected with a
        /// message and changes nothing.
        /// </summary>
        private void simpleButton_New_Click(object sender, System.EventArgs e)
        {
            // Convert.ToString returns an empty string for a null EditValue, so a cleared box also
            // fails the check below.
            string str = Convert.ToString(textEdit_New.EditValue);
            if (str == "")
            {
                MessageBox.Show(this, phraseList["No New Phrase Name specified"]);
                return;
            }

            bool isExist = false;
            // This is a linear, exact and case-sensitive comparison against every Name. "save" and
            // "Save" count as different names.
            for (int i = 0; i < phraseList.Count; i++)
            {
                if (phraseList[i].Name == str)
                {
                    isExist = true;
                    break;
                }
            }
            if (isExist)
            {
                MessageBox.Show(this, phraseList["Duplicated Phrase Name specified"]);
                return;
            }
            Phrase phrase = new Phrase(phraseList);
            phrase.Name = str;
            // The defined phrase starts as a copy of the name, so a new row shows its own name
            // until the user edits it.
            phrase.DefinedPhrase = phrase.Name;
            // The returned index is used directly as a row handle to focus the new row. That works
            // because row handles equal list indices here.
            int indexNew = phraseList.BinaryComparedToInsert(phrase);

            gridControl_PhraseList.RefreshDataSource();

            gridView_PhraseList.FocusedRowHandle = indexNew;
        }

        /// <summary>
        /// An exact Name match wins first. Otherwise the focus goes to the row whose Name contains
        /// the search text earliest. If no row matches, a message is shown.
        /// </summary>
        private void simpleButton_Search_Click(object sender, System.EventArgs e)
        {
            string str = Convert.ToString(textEdit_Search.EditValue);
            if (str == "")
            {
                MessageBox.Show(this, phraseList["No Phrase Name specified for search"]);
                return;
            }

            bool isExist = false;
            for (int i = 0; i < phraseList.Count; i++)
            {
                if (phraseList[i].Name == str)
                {
                    isExist = true;
                    gridView_PhraseList.FocusedRowHandle = i;
                    return;
                }
            }
            if (!isExist)
            {
                // These two lists are used as parallel integer lists with zero time spans: entry k
                // of each holds the match position and the row of the same hit.
                TimedIntValueList matchStrIndexList = new TimedIntValueList(null);
                TimedIntValueList rowIndexList = new TimedIntValueList(null);
                for (int i = 0; i < phraseList.Count; i++)
                {
                    int matchIndex = phraseList[i].Name.IndexOf(str);
                    if (matchIndex >= 0)
                    {
                        matchStrIndexList.Add(new TimedIntValue(matchStrIndexList, matchIndex, TimeSpan.FromSeconds(0)));
                        rowIndexList.Add(new TimedIntValue(rowIndexList, i, TimeSpan.FromSeconds(0)));
                    }
                }
                if (matchStrIndexList.Count > 0)
                {
                    int min = matchStrIndexList[0].IntValue;
                    int argMin = 0;
                    // The strict < keeps the first row found among equal positions. Example:
                    // searching "ave" over Leave (row 0, position 2), Save (row 4, position 1) and
                    // Wave (row 7, position 1) focuses row 4.
                    for (int i = 1; i < matchStrIndexList.Count; i++)
                    {
                        if (matchStrIndexList[i].IntValue < min)
                        {
                            min = matchStrIndexList[i].IntValue;
                            argMin = i;
                        }
                    }
                    gridView_PhraseList.FocusedRowHandle = rowIndexList[argMin].IntValue;
                    return;
                }

            }
            // Reached only when no Name equals or contains the text. string.IndexOf here is
            // case-sensitive.
            MessageBox.Show(this, phraseList["The specified phrase is not exist"]);
        }

        /// <summary>
        /// Works the same way as the Name search but compares DefinedPhrase. An exact match focuses
        /// its row; otherwise the earliest substring position wins, with ties going to the lower
        /// row.
        /// </summary>
        private void simpleButton_Search_DefinedPhrase_Click(object sender, System.EventArgs e)
        {
            string str = Convert.ToString(textEdit_Search_DefinedPhrase.EditValue);
            if (str == "")
            {
                MessageBox.Show(this, phraseList["No Phrase Name specified for search"]);
                return;
            }

            bool isExist = false;
            for (int i = 0; i < phraseList.Count; i++)
            {
                if (phraseList[i].DefinedPhrase == str)
                {
                    isExist = true;
                    gridView_PhraseList.FocusedRowHandle = i;
                    return;
                }
            }
            if (!isExist)
            {
                TimedIntValueList matchStrIndexList = new TimedIntValueList(null);
                TimedIntValueList rowIndexList = new TimedIntValueList(null);
                for (int i = 0; i < phraseList.Count; i++)
                {
                    int matchIndex = phraseList[i].DefinedPhrase.IndexOf(str);
                    if (matchIndex >= 0)
                    {
                        matchStrIndexList.Add(new TimedIntValue(matchStrIndexList, matchIndex, TimeSpan.FromSeconds(0)));
                        rowIndexList.Add(new TimedIntValue(rowIndexList, i, TimeSpan.FromSeconds(0)));
                    }
                }
                if (matchStrIndexList.Count > 0)
                {
                    int min = matchStrIndexList[0].IntValue;
                    int argMin = 0;
                    for (int i = 1; i < matchStrIndexList.Count; i++)
                    {
                        if (matchStrIndexList[i].IntValue < min)
                        {
                            min = matchStrIndexList[i].IntValue;
                            argMin = i;
                        }
                    }
                    gridView_PhraseList.FocusedRowHandle = rowIndexList[argMin].IntValue;
                    return;
                }

            }
            MessageBox.Show(this, phraseList["The specified phrase is not exist"]);
        }

        /// <summary>
        /// A negative FocusedRowHandle means no data row has focus, so nothing is removed.
        /// </summary>
        private void barButtonItem_Delete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (gridView_PhraseList.FocusedRowHandle < 0)
            {
                MessageBox.Show(this, phraseList["No Item specified !"]);
                return;
            }

            // The row handle is passed straight to RemoveAt as a list index. This relies on the
            // grid being unsorted.
            phraseList.RemoveAt(gridView_PhraseList.FocusedRowHandle);

            gridControl_PhraseList.RefreshDataSource();
        }

        /// <summary>
        /// Writes the list through PhraseList.ExportData to a text file the user picks, then opens
        /// that file with its associated program. Cancelling the dialog returns with nothing
        /// written.
        /// </summary>
        private void barButtonItem_ExportData_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.DefaultExt = "txt";
            saveFileDialog.InitialDirectory = mainForm.systemDirectory + "\\ExportedRawDataFiles_TXT";
            saveFileDialog.Title = "Please keyin or select a text file(ASCII file) name to save the Data";

            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;

            saveFileDialog.Dispose();
            phraseList.ExportData(saveFileDialog.FileName);

            GenericIOs.OpenWithAssociatedProgram(saveFileDialog.FileName);
        }

        /// <summary>
        /// Reads a text file chosen by the user into the list through PhraseList.ImportData.
        /// </summary>
        private void barButtonItem_ImportData_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = "txt";
            openFileDialog.InitialDirectory = mainForm.systemDirectory + "\\RawDataFiles_TXT_ToBeImported";
            openFileDialog.Title = "Please select a phrase definition text file(ASCII file) in your Language";

            if (openFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                openFileDialog.Dispose();
                return;
            }

            phraseList.ImportData(openFileDialog.FileName);

            // Setting DataSource to null and then back to the list makes the grid rebuild its
            // columns. That is why the layout has to be applied again after it.
            gridControl_PhraseList.DataSource = null;
            gridControl_PhraseList.DataSource = phraseList;
            DO_Load_gridControl_PhraseList();
        }

        /// <summary>
        /// Writes the same raw name list to a second file the user picks. A message box shown
        /// before the dialog, and the dialog's title, ask for the copy whose entries will be
        /// replaced with translated defined phrases.
        /// </summary>
        private void ExportData_Raw_ForReplacedWithTranslatedDefinedPhrases()
        {
            SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.DefaultExt = "txt";
            saveFileDialog.InitialDirectory = mainForm.systemDirectory + "\\ExportedRawDataFiles_TXT";
            MessageBox.Show("Please keyin or select a text file(ASCII file) name to save the phrase name list To Be Replaced With Yuor Translated Defined Phrases");
            saveFileDialog.Title = "Please keyin or select a text file(ASCII file) name to save the phrase name list To Be Replaced With Yuor Translated Defined Phrases";

            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;

            saveFileDialog.Dispose();
            phraseList.ExportData_Raw(saveFileDialog.FileName);

            GenericIOs.OpenWithAssociatedProgram(saveFileDialog.FileName);
        }

        /// <summary>
        /// Exports the raw name list twice. The first file is titled as the before-translation
        /// list. The second export starts only if the first dialog was confirmed, because
        /// cancelling returns before the call at the end.
        /// </summary>
        private void barButtonItem_ExportData_Raw_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.DefaultExt = "txt";
            saveFileDialog.InitialDirectory = mainForm.systemDirectory + "\\ExportedRawDataFiles_TXT";
            saveFileDialog.Title = "Please keyin or select a text file(ASCII file) name to save the Before-Translated phrase name list";

            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;

            saveFileDialog.Dispose();
            phraseList.ExportData_Raw(saveFileDialog.FileName);

            GenericIOs.OpenWithAssociatedProgram(saveFileDialog.FileName);

            ExportData_Raw_ForReplacedWithTranslatedDefinedPhrases();
        }

        /// <summary>
        /// Returns the chosen file path, or an empty string on cancel, which the caller treats as a
        /// signal to stop. The starting folder is the one the raw exports default to.
        /// </summary>
        string ImportData_Raw_BeforeTranslated()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = "txt";
            openFileDialog.InitialDirectory = mainForm.systemDirectory + "\\ExportedRawDataFiles_TXT";
            openFileDialog.Title = mainForm.phraseList["Please select a phrase name list Before-Translated text file(ASCII file) in your Language"];

            if (openFileDialog.ShowDialog(this) != DialogResult.OK)  
            {
                openFileDialog.Dispose();
                return "";
            }

            return openFileDialog.FileName;
        }

        /// <summary>
        /// Needs two files in order: first the before-translation name list, then the translated
        /// definition file. Cancelling either dialog leaves the list unchanged.
        /// </summary>
        private void barButtonItem_ImportData_Raw_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string str1 = ImportData_Raw_BeforeTranslated();
            if (str1 == "")
                return;

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = "txt";
            openFileDialog.InitialDirectory = mainForm.systemDirectory + "\\RawDataFiles_TXT_ToBeImported";
            openFileDialog.Title = "Please select a phrase definition text file(ASCII file) in your Language";

            if (openFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                openFileDialog.Dispose();
                return;
            }

            // Both paths go to ImportData_Raw together, the before-translation list first. The
            // grid is then rebound and laid out as after a normal import.
            phraseList.ImportData_Raw(str1, openFileDialog.FileName);

            gridControl_PhraseList.DataSource = null;
            gridControl_PhraseList.DataSource =  phraseList;
            DO_Load_gridControl_PhraseList();
        }
	}
}
