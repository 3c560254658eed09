/*
 * Shows a DisplayedPeakColumnList in a DevExpress grid, with captions taken from
 * mainForm.phraseList and the font from mainForm.UsedFont. On Load, the list is bound as the
 * grid's data source and the control is created so the view has columns. All columns are then
 * hidden and two are shown, and the button texts are localized. With nested set, the item and
 * group buttons are hidden, and clicking a data cell stores its row handle in selectedRowHandle
 * and closes the form with OK. Otherwise the OK button closes it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Text.RegularExpressions;

namespace ChromManager
{
    /// <summary>
    /// Summary description for DisplayedPeakColumnList_Form.
    /// </summary>
    public class DisplayedPeakColumnList_Form : System.Windows.Forms.Form
    {
        private SimpleButton simpleButton_Insert;
        private SimpleButton simpleButton_Remove_Item;
        private SimpleButton simpleButton_Add_Item;
        private SimpleButton simpleButton_OK;
        private GroupBox groupBox_DisplayedPeakColumnListList;
        public DevExpress.XtraGrid.GridControl gridControl_DisplayedPeakColumnListList;
        public DevExpress.XtraGrid.Views.Grid.GridView gridView_DisplayedPeakColumnListList;
        private SimpleButton simpleButton_InsertGroup;
        private SimpleButton simpleButton_Remove_Group;
        private SimpleButton simpleButton_Add_Group;


        /// <summary>
        /// Supplies the phraseList lookups and UsedFont. It must be set before Load, because
        /// UpdatePhrases and the column setup use it directly.
        /// </summary>
        public MainForm mainForm = null;
        /// <summary>
        /// Bound as the grid's DataSource on Load. The column lookups by name below expect it to
        /// expose IndexInList_1_Based, PropertyName_Through_phraseList and PropertyName.
        /// </summary>
        public DisplayedPeakColumnList displayedPeakColumnList = null;

        /// <summary>
        /// When true, the form works as a row picker: editing buttons are hidden and a cell click
        /// selects a row and closes the form.
        /// </summary>
        public bool nested = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Stays -1 unless a cell is clicked in nested mode, so closing with OK alone leaves it at
        /// -1. It is public so the code that owns the form can read it after the form closes.
        /// </summary>
        public int selectedRowHandle = -1;

        /// <summary>
        /// Only stores the arguments; grid binding and localization wait until Load, when the grid
        /// control exists.
        /// </summary>
        public DisplayedPeakColumnList_Form(
            DisplayedPeakColumnList displayedPeakColumnList,
            MainForm mainForm , bool nested)
        {
            // 
            // Required for Windows Form Designer support
            // 
            InitializeComponent();

            this.nested = nested;
            this.mainForm = mainForm;
            this.displayedPeakColumnList = displayedPeakColumnList;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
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
            this.groupBox_DisplayedPeakColumnListList = new System.Windows.Forms.GroupBox();
            this.simpleButton_Insert = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Remove_Item = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Add_Item = new DevExpress.XtraEditors.SimpleButton();
            this.gridControl_DisplayedPeakColumnListList = new DevExpress.XtraGrid.GridControl();
            this.gridView_DisplayedPeakColumnListList = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_InsertGroup = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Remove_Group = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Add_Group = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox_DisplayedPeakColumnListList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_DisplayedPeakColumnListList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_DisplayedPeakColumnListList)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox_DisplayedPeakColumnListList
            // 
            this.groupBox_DisplayedPeakColumnListList.Controls.Add(this.simpleButton_InsertGroup);
            this.groupBox_DisplayedPeakColumnListList.Controls.Add(this.simpleButton_Remove_Group);
            this.groupBox_DisplayedPeakColumnListList.Controls.Add(this.simpleButton_Add_Group);
            this.groupBox_DisplayedPeakColumnListList.Controls.Add(this.simpleButton_Insert);
            this.groupBox_DisplayedPeakColumnListList.Controls.Add(this.simpleButton_Remove_Item);
            this.groupBox_DisplayedPeakColumnListList.Controls.Add(this.simpleButton_Add_Item);
            this.groupBox_DisplayedPeakColumnListList.Controls.Add(this.gridControl_DisplayedPeakColumnListList);
            this.groupBox_DisplayedPeakColumnListList.Location = new System.Drawing.Point(8, 16);
            this.groupBox_DisplayedPeakColumnListList.Name = "groupBox_DisplayedPeakColumnListList";
            this.groupBox_DisplayedPeakColumnListList.Size = new System.Drawing.Size(640, 376);
            this.groupBox_DisplayedPeakColumnListList.TabIndex = 24;
            this.groupBox_DisplayedPeakColumnListList.TabStop = false;
            this.groupBox_DisplayedPeakColumnListList.Text = "Item list";
            // 
            // simpleButton_Insert
            // 
            this.simpleButton_Insert.Location = new System.Drawing.Point(256, 288);
            this.simpleButton_Insert.Name = "simpleButton_Insert";
            this.simpleButton_Insert.Size = new System.Drawing.Size(132, 23);
            this.simpleButton_Insert.TabIndex = 9;
            this.simpleButton_Insert.Text = "Insert Item";
            this.simpleButton_Insert.Click += new System.EventHandler(this.simpleButton_Insert_Click);
            // 
            // simpleButton_Remove_Item
            // 
            this.simpleButton_Remove_Item.Location = new System.Drawing.Point(448, 288);
            this.simpleButton_Remove_Item.Name = "simpleButton_Remove_Item";
            this.simpleButton_Remove_Item.Size = new System.Drawing.Size(132, 23);
            this.simpleButton_Remove_Item.TabIndex = 8;
            this.simpleButton_Remove_Item.Text = "Remove Item";
            this.simpleButton_Remove_Item.Click += new System.EventHandler(this.simpleButton_Remove_Item_Click);
            // 
            // simpleButton_Add_Item
            // 
            this.simpleButton_Add_Item.Location = new System.Drawing.Point(56, 288);
            this.simpleButton_Add_Item.Name = "simpleButton_Add_Item";
            this.simpleButton_Add_Item.Size = new System.Drawing.Size(140, 23);
            this.simpleButton_Add_Item.TabIndex = 7;
            this.simpleButton_Add_Item.Text = "Add Item";
            this.simpleButton_Add_Item.Click += new System.EventHandler(this.simpleButton_Add_Item_Click);
            // 
            // gridControl_DisplayedPeakColumnListList
            // 
            this.gridControl_DisplayedPeakColumnListList.EmbeddedNavigator.Name = "";
            this.gridControl_DisplayedPeakColumnListList.Location = new System.Drawing.Point(56, 24);
            this.gridControl_DisplayedPeakColumnListList.MainView = this.gridView_DisplayedPeakColumnListList;
            this.gridControl_DisplayedPeakColumnListList.Name = "gridControl_DisplayedPeakColumnListList";
            this.gridControl_DisplayedPeakColumnListList.Size = new System.Drawing.Size(520, 256);
            this.gridControl_DisplayedPeakColumnListList.TabIndex = 5;
            this.gridControl_DisplayedPeakColumnListList.Text = "CombinedDisplayedObjectItemList";
            this.gridView_DisplayedPeakColumnListList.GridControl = this.gridControl_DisplayedPeakColumnListList;
            this.gridView_DisplayedPeakColumnListList.Name = "gridView_DisplayedPeakColumnListList";
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.Location = new System.Drawing.Point(256, 408);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(144, 32);
            this.simpleButton_OK.TabIndex = 22;
            this.simpleButton_OK.Text = "OK";
            this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
            // 
            // simpleButton_InsertGroup
            // 
            this.simpleButton_InsertGroup.Location = new System.Drawing.Point(258, 328);
            this.simpleButton_InsertGroup.Name = "simpleButton_InsertGroup";
            this.simpleButton_InsertGroup.Size = new System.Drawing.Size(132, 23);
            this.simpleButton_InsertGroup.TabIndex = 12;
            this.simpleButton_InsertGroup.Text = "Insert Group";
            this.simpleButton_InsertGroup.Click += new System.EventHandler(this.simpleButton_InsertGroup_Click);
            // 
            // simpleButton_Remove_Group
            // 
            this.simpleButton_Remove_Group.Location = new System.Drawing.Point(450, 328);
            this.simpleButton_Remove_Group.Name = "simpleButton_Remove_Group";
            this.simpleButton_Remove_Group.Size = new System.Drawing.Size(132, 23);
            this.simpleButton_Remove_Group.TabIndex = 11;
            this.simpleButton_Remove_Group.Text = "Remove Group";
            this.simpleButton_Remove_Group.Click += new System.EventHandler(this.simpleButton_Remove_Group_Click);
            // 
            // simpleButton_Add_Group
            // 
            this.simpleButton_Add_Group.Location = new System.Drawing.Point(58, 328);
            this.simpleButton_Add_Group.Name = "simpleButton_Add_Group";
            this.simpleButton_Add_Group.Size = new System.Drawing.Size(140, 23);
            this.simpleButton_Add_Group.TabIndex = 10;
            this.simpleButton_Add_Group.Text = "Add Group";
            this.simpleButton_Add_Group.Click += new System.EventHandler(this.simpleButton_Add_Group_Click);
            // 
            // DisplayedPeakColumnList_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(664, 462);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox_DisplayedPeakColumnListList);
            this.Controls.Add(this.simpleButton_OK);
            this.Name = "DisplayedPeakColumnList_Form";
            this.Text = "DisplayedPeakColumnList_Form";
            this.Load += new System.EventHandler(this.DisplayedPeakColumnList_Form_Load);
            this.groupBox_DisplayedPeakColumnListList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_DisplayedPeakColumnListList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_DisplayedPeakColumnListList)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Order matters here: DataSource is set first and CreateControl forces the view to build
        /// its columns, so DO_Load can find them by name.
        /// </summary>
        private void DisplayedPeakColumnList_Form_Load(object sender, System.EventArgs e)
        {
            gridControl_DisplayedPeakColumnListList.DataSource = displayedPeakColumnList;
            gridControl_DisplayedPeakColumnListList.CreateControl();
            DO_Load_gridControl_DisplayedPeakColumnListList();
            UpdatePhrases();
        }
        /// <summary>
        /// Public so the texts and fonts can be applied again. Every caption is looked up through
        /// phraseList by its English key.
        /// </summary>
        public void UpdatePhrases()
        {
            this.Text = mainForm.phraseList["Column list"];
            this.Font = mainForm.UsedFont;


            groupBox_DisplayedPeakColumnListList.Text = mainForm.phraseList["Item list"];
            groupBox_DisplayedPeakColumnListList.Font = mainForm.UsedFont;

            simpleButton_Add_Item.Text = mainForm.phraseList["Add item"];
            simpleButton_Add_Item.Font = mainForm.UsedFont;

            simpleButton_Insert.Text = mainForm.phraseList["Insert item"];
            simpleButton_Insert.Font = mainForm.UsedFont;

            simpleButton_Remove_Item.Text = mainForm.phraseList["Remove item"];
            simpleButton_Remove_Item.Font = mainForm.UsedFont;

            simpleButton_Add_Group.Text = mainForm.phraseList["Add Group"];
            simpleButton_Add_Group.Font = mainForm.UsedFont;

            simpleButton_InsertGroup.Text = mainForm.phraseList["Insert Group"];
            simpleButton_InsertGroup.Font = mainForm.UsedFont;

            simpleButton_Remove_Group.Text = mainForm.phraseList["Remove Group"];
            simpleButton_Remove_Group.Font = mainForm.UsedFont;

            // In nested mode all six item and group buttons are hidden, leaving only the grid and
            // OK.
            if (nested)
            {
                simpleButton_Insert.Visible = false;
                simpleButton_Remove_Item.Visible = false;
                simpleButton_Add_Item.Visible = false;
                simpleButton_InsertGroup.Visible = false;
                simpleButton_Remove_Group.Visible = false;
                simpleButton_Add_Group.Visible = false;
            }
        }

        /// <summary>
        /// Turns off sorting, multi-select and the group panel, then sets which columns are
        /// visible. This must run after the columns exist.
        /// </summary>
        private void DO_Load_gridControl_DisplayedPeakColumnListList()
        {
            {
                gridView_DisplayedPeakColumnListList.OptionsCustomization.AllowSort = false;
                gridView_DisplayedPeakColumnListList.OptionsSelection.MultiSelect = false;
                gridView_DisplayedPeakColumnListList.GroupPanelText = "";
                gridView_DisplayedPeakColumnListList.OptionsView.ShowGroupPanel = false;

                // Every generated column is hidden first. For example, if the bound list yields
                // five columns, none of them is visible after this loop, and only "#" (index 0)
                // and the property name (index 1) are shown again.
                for (int i = 0; i < gridView_DisplayedPeakColumnListList.Columns.Count; i++)
                {
                    gridView_DisplayedPeakColumnListList.Columns[i].VisibleIndex = -1;
                }

                gridView_DisplayedPeakColumnListList.Columns["IndexInList_1_Based"].VisibleIndex = 0;
                gridView_DisplayedPeakColumnListList.Columns["IndexInList_1_Based"].Width = 30;
                gridView_DisplayedPeakColumnListList.Columns["IndexInList_1_Based"].Caption = mainForm.phraseList["#"];

                gridView_DisplayedPeakColumnListList.Columns["PropertyName_Through_phraseList"].VisibleIndex = 1;
                gridView_DisplayedPeakColumnListList.Columns["PropertyName_Through_phraseList"].Width = 180;
                gridView_DisplayedPeakColumnListList.Columns["PropertyName_Through_phraseList"].Caption = mainForm.phraseList["Displayed Peak Property"];

                gridView_DisplayedPeakColumnListList.Columns["IndexInList_1_Based"].Width = 30;
                // PropertyName gets a width but stays hidden, since the loop above set its
                // VisibleIndex to -1.
                gridView_DisplayedPeakColumnListList.Columns["PropertyName"].Width = 180;

            }

            // The handler is attached each time this method runs, which is once per Load.
            gridView_DisplayedPeakColumnListList.MouseDown += new MouseEventHandler(gridView_DisplayedPeakColumnListList_MouseDown);

        }


        private void gridView_DisplayedPeakColumnListList_MouseDown(object sender, MouseEventArgs e)
        {
            // A hit test at the mouse position. Clicks on headers, indicators or empty space are
            // ignored by the InRowCell check.
            GridHitInfo gridHitInfo = gridView_DisplayedPeakColumnListList.CalcHitInfo(new Point(e.X, e.Y));
            if (!gridHitInfo.InRowCell)
                return;
            // Outside nested mode a click only moves the grid focus and nothing is recorded.
            if (!nested)
                return;
            selectedRowHandle = gridHitInfo.RowHandle;
            {
                // On a modal form, setting DialogResult closes it and returns OK to the caller.
                DialogResult = DialogResult.OK;
            }
        }

        #region SimpleButton_Handlers

        private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Closes with OK in either mode without changing selectedRowHandle.
        /// </summary>
        private void simpleButton_OK_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void simpleButton_Add_Item_Click(object sender, System.EventArgs e)
        {
        }

        private void simpleButton_Insert_Click(object sender, System.EventArgs e)
        {
        }

        private void simpleButton_Remove_Item_Click(object sender, System.EventArgs e)
        {
        }

        #endregion

        private void simpleButton_Add_Group_Click(object sender, EventArgs e)
        {

        }

        private void simpleButton_InsertGroup_Click(object sender, EventArgs e)
        {

        }

        private void simpleButton_Remove_Group_Click(object sender, EventArgs e)
        {

        }
    }
}
