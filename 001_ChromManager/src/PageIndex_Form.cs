/*
 * Edits one page header or footer object: its page index items in a DevExpress grid, plus its
 * font, colors and surrounding-rectangle flag. The constructor stores the object and finds its
 * Sequence and PrintModuleList ancestors. The load handler builds the usage choices from the
 * module list's usage, binds the grid directly to the object's item list, and sets up the columns
 * and editor events. Every edit writes straight into the object as it happens, so OK only resizes
 * the form and sets the dialog result. Mouse movement over the form or grid stamps the owning
 * SampleRun, when there is one, with the current time.
 */
namespace ChromManager
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;

    public class PageIndex_Form : Form
    {
        /// <summary>
        /// Supplies the phrase list used for every caption and message, and the UI font that
        /// UpdatePhrases applies.
        /// </summary>
        public MainForm mainForm = null;
        /// <summary>
        /// The header or footer being edited. The grid is bound to its pageIndexItemList, so grid
        /// edits change that list in place.
        /// </summary>
        public DisplayedObject displayedObject = null;
        /// <summary>
        /// Its Name is used as a folder path: it is the image dialog's start folder and the target
        /// folder for copied images.
        /// </summary>
        public Sequence sequence = null;
        /// <summary>
        /// Its usage decides which item usages the combo box offers. It is also the starting point
        /// for the SampleRun lookup in the mouse-move handlers.
        /// </summary>
        public PrintModuleList printModuleList = null;

        /// <summary>
        /// Created in the load handler, not in InitializeComponent. It stays null until the form
        /// has loaded, so the cell-edit and validation handlers depend on Load having run.
        /// </summary>
        public RepositoryItemComboBox repositoryItemComboBox_PageIndexItemUsages;
        private SimpleButton simpleButton_OK;
        private Button button_BackColor;
        private Button button_Color;
        private Button button_Font;
        private RadioButton radioButton_needSurroundingRectangle;
        private GroupBox groupBox_PageIndexItemList;
        private GridControl gridControl_PageIndexItemList;
        public GridView gridView_PageIndexItemList;
        private SimpleButton simpleButton_Remove_Item;
        private SimpleButton simpleButton_Add_Item;
        private SimpleButton simpleButton_Insert;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Controls are built first, then the references are stored. Both ancestor lookups are cast
        /// directly, so each lookup must return an object of that type or null. A null
        /// printModuleList makes the load handler throw when it reads its usage.
        /// </summary>
        public PageIndex_Form(DisplayedObject displayedObject, MainForm mainForm)
        {
            this.InitializeComponent();

            this.mainForm = mainForm;
            this.displayedObject = displayedObject;
            this.sequence = (Sequence)displayedObject.Get_ParentObject("Sequence");
            this.printModuleList = (PrintModuleList)this.displayedObject.Get_ParentObject("PrintModuleList");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.simpleButton_OK = new SimpleButton();
            this.groupBox_PageIndexItemList = new GroupBox();
            this.simpleButton_Insert = new SimpleButton();
            this.gridControl_PageIndexItemList = new GridControl();
            this.gridView_PageIndexItemList = new GridView();
            this.simpleButton_Remove_Item = new SimpleButton();
            this.simpleButton_Add_Item = new SimpleButton();
            this.button_BackColor = new Button();
            this.button_Color = new Button();
            this.button_Font = new Button();
            this.radioButton_needSurroundingRectangle = new RadioButton();
            this.groupBox_PageIndexItemList.SuspendLayout();
            ((ISupportInitialize)this.gridControl_PageIndexItemList).BeginInit();
            ((ISupportInitialize)this.gridView_PageIndexItemList).BeginInit();
            base.SuspendLayout();
            this.simpleButton_OK.Location = new System.Drawing.Point(0x108, 0x1a8);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new Size(0x58, 0x18);
            this.simpleButton_OK.TabIndex = 11;
            this.simpleButton_OK.Text = "OK";
            this.simpleButton_OK.Click += new EventHandler(this.simpleButton_OK_Click);
            this.groupBox_PageIndexItemList.Controls.Add(this.simpleButton_Insert);
            this.groupBox_PageIndexItemList.Controls.Add(this.gridControl_PageIndexItemList);
            this.groupBox_PageIndexItemList.Controls.Add(this.simpleButton_Remove_Item);
            this.groupBox_PageIndexItemList.Controls.Add(this.simpleButton_Add_Item);
            this.groupBox_PageIndexItemList.Location = new System.Drawing.Point(0x18, 0x10);
            this.groupBox_PageIndexItemList.Name = "groupBox_PageIndexItemList";
            this.groupBox_PageIndexItemList.Size = new Size(0x248, 0x110);
            this.groupBox_PageIndexItemList.TabIndex = 8;
            this.groupBox_PageIndexItemList.TabStop = false;
            this.groupBox_PageIndexItemList.Text = "Item list";
            this.simpleButton_Insert.Location = new System.Drawing.Point(0xe8, 0xe8);
            this.simpleButton_Insert.Name = "simpleButton_Insert";
            this.simpleButton_Insert.Size = new Size(0x84, 0x17);
            this.simpleButton_Insert.TabIndex = 6;
            this.simpleButton_Insert.Text = "Insert Item";
            this.simpleButton_Insert.Click += new EventHandler(this.simpleButton_Insert_Click);
            this.gridControl_PageIndexItemList.EmbeddedNavigator.Name = "";
            this.gridControl_PageIndexItemList.Location = new System.Drawing.Point(0x20, 0x20);
            this.gridControl_PageIndexItemList.MainView = this.gridView_PageIndexItemList;
            this.gridControl_PageIndexItemList.Name = "gridControl_PageIndexItemList";
            this.gridControl_PageIndexItemList.Size = new Size(0x208, 0xb0);
            this.gridControl_PageIndexItemList.TabIndex = 5;
            this.gridControl_PageIndexItemList.Text = "PageIndexItemList";
            this.gridControl_PageIndexItemList.MouseMove += new MouseEventHandler(this.gridControl_PageIndexItemList_MouseMove);
            this.gridView_PageIndexItemList.GridControl = this.gridControl_PageIndexItemList;
            this.gridView_PageIndexItemList.Name = "gridView_PageIndexItemList";
            this.gridView_PageIndexItemList.MouseMove += new MouseEventHandler(this.gridView_PageIndexItemList_MouseMove);
            this.simpleButton_Remove_Item.Location = new System.Drawing.Point(0x1a0, 0xe8);
            this.simpleButton_Remove_Item.Name = "simpleButton_Remove_Item";
            this.simpleButton_Remove_Item.Size = new Size(0x84, 0x17);
            this.simpleButton_Remove_Item.TabIndex = 4;
            this.simpleButton_Remove_Item.Text = "Remove Item";
            this.simpleButton_Remove_Item.Click += new EventHandler(this.simpleButton_Remove_Item_Click);
            this.simpleButton_Add_Item.Location = new System.Drawing.Point(0x20, 0xe8);
            this.simpleButton_Add_Item.Name = "simpleButton_Add_Item";
            this.simpleButton_Add_Item.Size = new Size(140, 0x17);
            this.simpleButton_Add_Item.TabIndex = 3;
            this.simpleButton_Add_Item.Text = "Add Item";
            this.simpleButton_Add_Item.Click += new EventHandler(this.simpleButton_Add_Item_Click);
            this.button_BackColor.Location = new System.Drawing.Point(0xe8, 0x138);
            this.button_BackColor.Name = "button_BackColor";
            this.button_BackColor.Size = new Size(0x90, 0x18);
            this.button_BackColor.TabIndex = 3;
            this.button_BackColor.Text = "Back color";
            this.button_BackColor.Click += new EventHandler(this.button_BackColor_Click);
            this.button_Color.Location = new System.Drawing.Point(0x18, 0x138);
            this.button_Color.Name = "button_Color";
            this.button_Color.Size = new Size(0x90, 0x18);
            this.button_Color.TabIndex = 2;
            this.button_Color.Text = "Color";
            this.button_Color.Click += new EventHandler(this.button_Color_Click);
            this.button_Font.Location = new System.Drawing.Point(0x18, 0x158);
            this.button_Font.Name = "button_Font";
            this.button_Font.Size = new Size(0x90, 0x18);
            this.button_Font.TabIndex = 1;
            this.button_Font.Text = "Font";
            this.button_Font.Click += new EventHandler(this.button_Font_Click);
            this.radioButton_needSurroundingRectangle.AutoCheck = false;
            this.radioButton_needSurroundingRectangle.Location = new System.Drawing.Point(0x18, 0x188);
            this.radioButton_needSurroundingRectangle.Name = "radioButton_needSurroundingRectangle";
            this.radioButton_needSurroundingRectangle.Size = new Size(0xe8, 0x18);
            this.radioButton_needSurroundingRectangle.TabIndex = 10;
            this.radioButton_needSurroundingRectangle.Text = "Need surrounding rectangle";
            this.radioButton_needSurroundingRectangle.Click += new EventHandler(this.radioButton_needSurroundingRectangle_Click);
            base.AutoScaleBaseSize = new Size(5, 15);
            base.ClientSize = new Size(0x278, 0x1de);
            base.ControlBox = false;
            base.Controls.Add(this.simpleButton_OK);
            base.Controls.Add(this.groupBox_PageIndexItemList);
            base.Controls.Add(this.radioButton_needSurroundingRectangle);
            base.Controls.Add(this.button_BackColor);
            base.Controls.Add(this.button_Color);
            base.Controls.Add(this.button_Font);
            base.Name = "PageIndex_Form";
            this.Text = "PageIndex_Form";
            base.Load += new EventHandler(this.PageIndex_Form_Load);
            base.MouseMove += new MouseEventHandler(this.PageIndex_Form_MouseMove);
            this.groupBox_PageIndexItemList.ResumeLayout(false);
            ((ISupportInitialize)this.gridControl_PageIndexItemList).EndInit();
            ((ISupportInitialize)this.gridView_PageIndexItemList).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Order matters here. The combo box must exist before the grid asks for an editor. The
        /// grid must be bound and created before DO_Load_gridControl_PageIndexItemList, which looks
        /// up columns by field name.
        /// </summary>
        private void PageIndex_Form_Load(object sender, EventArgs e)
        {
            // initialized for later mods:
            this.repositoryItemComboBox_PageIndexItemUsages = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemComboBox_PageIndexItemUsages.AutoHeight = false;
            this.repositoryItemComboBox_PageIndexItemUsages.Name = "repositoryItemComboBox_PageIndexItemUsages";

            // The list holds enum values. Only their localized phrases reach the combo box, so the
            // Usage cell is edited and validated as phrase text.
            ArrayList list = new ArrayList();
            // The usage choices depend on the module list. DetectorData gets the eight common
            // usages plus four sample-related ones. Sequence gets only the eight.
            if (this.printModuleList.usage == PrintModuleList.enum_Usage.DetectorData)
            {
                // 不同模块用途不同的页眉(Top page header)/页脚(Bottom page header)项类型（edit 额外添加）
                list.Add(PageIndexItem.enum_Usage.UserName);
                list.Add(PageIndexItem.enum_Usage.Text);
                list.Add(PageIndexItem.enum_Usage.Image);
                list.Add(PageIndexItem.enum_Usage.SequenceName);
                list.Add(PageIndexItem.enum_Usage.PageIndex);
                list.Add(PageIndexItem.enum_Usage.TotalPage);
                list.Add(PageIndexItem.enum_Usage.CurrentDate);
                list.Add(PageIndexItem.enum_Usage.CurrentDateTime);

                list.Add(PageIndexItem.enum_Usage.SampleIndex);
                list.Add(PageIndexItem.enum_Usage.SampleName);
                list.Add(PageIndexItem.enum_Usage.SampleRun_runDateTime);
                list.Add(PageIndexItem.enum_Usage.SampleRunIndex);
            }
            else if (this.printModuleList.usage == PrintModuleList.enum_Usage.Sequence)
            {
                list.Add(PageIndexItem.enum_Usage.UserName);
                list.Add(PageIndexItem.enum_Usage.Text);
                list.Add(PageIndexItem.enum_Usage.Image);
                list.Add(PageIndexItem.enum_Usage.SequenceName);
                list.Add(PageIndexItem.enum_Usage.PageIndex);
                list.Add(PageIndexItem.enum_Usage.TotalPage);
                list.Add(PageIndexItem.enum_Usage.CurrentDate);
                list.Add(PageIndexItem.enum_Usage.CurrentDateTime);
            }

            // If the module list's usage matches neither case, the list is empty. The combo box
            // then has no items, and validation rejects every Usage value.
            for (int m = 0; m < list.Count; m++)
                this.repositoryItemComboBox_PageIndexItemUsages.Items.Add(this.mainForm.phraseList.GetPhrase_PageIndexItem((PageIndexItem.enum_Usage)list[m]));
            // initialized for later mods.

            this.gridControl_PageIndexItemList.DataSource = this.displayedObject.pageIndexItemList;
            this.gridControl_PageIndexItemList.CreateControl();
            this.DO_Load_gridControl_PageIndexItemList();

            // Styles the three style buttons as a preview of the object's font and colors.
            // UpdatePhrases runs later in this handler and sets their Font to the UI font again,
            // so only the colors remain visible until one of the dialogs is used.
            this.button_Font.Font = this.displayedObject.font;
            this.button_Color.Font = this.displayedObject.font;
            this.button_BackColor.Font = this.displayedObject.font;

            this.button_Font.ForeColor = this.displayedObject.color;
            this.button_Color.ForeColor = this.displayedObject.color;
            this.button_BackColor.ForeColor = this.displayedObject.color;

            this.button_Font.BackColor = this.displayedObject.backColor;
            this.button_Color.BackColor = this.displayedObject.backColor;
            this.button_BackColor.BackColor = this.displayedObject.backColor;

            // The radio button has AutoCheck off. Its checked state is only ever set from the
            // object's flag, here and in the click handler.
            this.radioButton_needSurroundingRectangle.Checked = this.displayedObject.NeedSurroundingRectangle;

            this.UpdatePhrases();
        }

        /// <summary>
        /// Builds the title from localized parts, for example "Page Index(Top)" when IndexInList is
        /// 0 and "Page Index(Bottom)" when it is 1. Any other index gives "Page Index()". Each
        /// control then gets its localized text and the main form's UI font.
        /// </summary>
        public void UpdatePhrases()
        {
            this.Text = this.mainForm.phraseList["Page Index"] + "(";
            if (this.displayedObject.IndexInList == 0)
            {
                this.Text = this.Text + this.mainForm.phraseList["Top"];
            }
            else if (this.displayedObject.IndexInList == 1)
            {
                this.Text = this.Text + this.mainForm.phraseList["Bottom"];
            }
            this.Text = this.Text + ")";
            this.Font = this.mainForm.UsedFont;

            this.groupBox_PageIndexItemList.Text = this.mainForm.phraseList["Item list"];
            this.groupBox_PageIndexItemList.Font = this.mainForm.UsedFont;
            this.simpleButton_Add_Item.Text = this.mainForm.phraseList["Add item"];
            this.simpleButton_Add_Item.Font = this.mainForm.UsedFont;
            this.simpleButton_Insert.Text = this.mainForm.phraseList["Insert item"];
            this.simpleButton_Insert.Font = this.mainForm.UsedFont;
            this.simpleButton_Remove_Item.Text = this.mainForm.phraseList["Remove item"];
            this.simpleButton_Remove_Item.Font = this.mainForm.UsedFont;

            this.button_Font.Text = this.mainForm.phraseList["Font"];
            this.button_Font.Font = this.mainForm.UsedFont;
            this.button_Color.Text = this.mainForm.phraseList["Color"];
            this.button_Color.Font = this.mainForm.UsedFont;
            this.button_BackColor.Text = this.mainForm.phraseList["Back color"];
            this.button_BackColor.Font = this.mainForm.UsedFont;

            this.radioButton_needSurroundingRectangle.Text = this.mainForm.phraseList["Need surrounding rectangle"];
            this.radioButton_needSurroundingRectangle.Font = this.mainForm.UsedFont;
        }

        private void DO_Load_gridControl_PageIndexItemList()
        {
            // Turns off sorting and multi-selection. Several handlers treat FocusedRowHandle as a
            // direct index into pageIndexItemList, and that only holds while rows stay in list
            // order.
            this.gridView_PageIndexItemList.OptionsCustomization.AllowSort = false;
            this.gridView_PageIndexItemList.OptionsSelection.MultiSelect = false;
            this.gridView_PageIndexItemList.GroupPanelText = "";
            this.gridView_PageIndexItemList.OptionsView.ShowGroupPanel = false;

            // Hides every column produced by the data binding, so only the four columns set up
            // below are shown, in the order given by their VisibleIndex.
            for (int i = 0; i < this.gridView_PageIndexItemList.Columns.Count; ++i)
            {
                this.gridView_PageIndexItemList.Columns[i].VisibleIndex = -1;
            }

            this.gridView_PageIndexItemList.Columns["Activated"].VisibleIndex = 0;
            this.gridView_PageIndexItemList.Columns["Activated"].Width = 80;
            this.gridView_PageIndexItemList.Columns["Activated"].Caption = mainForm.phraseList["Activated"];
            // The column Name is set equal to the field name because the editor handlers test
            // FocusedColumn.Name, while the cell-edit handler tests FieldName.
            this.gridView_PageIndexItemList.Columns["Activated"].Name = "Activated";

            this.gridView_PageIndexItemList.Columns["Usage"].VisibleIndex = 1;
            this.gridView_PageIndexItemList.Columns["Usage"].Width = 80;
            this.gridView_PageIndexItemList.Columns["Usage"].Caption = mainForm.phraseList["Usage"];
            this.gridView_PageIndexItemList.Columns["Usage"].Name = "Usage";

            this.gridView_PageIndexItemList.Columns["Text"].VisibleIndex = 2;
            this.gridView_PageIndexItemList.Columns["Text"].Width = 160;
            this.gridView_PageIndexItemList.Columns["Text"].Caption = mainForm.phraseList["Text"];
            this.gridView_PageIndexItemList.Columns["Text"].Name = "Text";

            this.gridView_PageIndexItemList.Columns["ImageFileName"].VisibleIndex = 3;
            this.gridView_PageIndexItemList.Columns["ImageFileName"].Width = 160;
            this.gridView_PageIndexItemList.Columns["ImageFileName"].Caption = mainForm.phraseList["Image file name"];
            this.gridView_PageIndexItemList.Columns["ImageFileName"].Name = "ImageFileName";

            // The handlers are attached here. This method is only called from the load handler, so
            // each one is attached once.
            this.gridView_PageIndexItemList.CustomRowCellEdit += new CustomRowCellEditEventHandler(this.On_CustomRowCellEdit_gridView_PageIndexItemList);
            this.gridView_PageIndexItemList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_PageIndexItemList);
            this.gridView_PageIndexItemList.ShownEditor += new EventHandler(this.gridView_PageIndexItemList_ShownEditor);

            // These widths override the ones set above, so Usage, Text and ImageFileName end up
            // 100 wide, not 80 or 160.
            this.gridView_PageIndexItemList.Columns["Activated"].Width = 80;
            this.gridView_PageIndexItemList.Columns["Usage"].Width = 100;
            this.gridView_PageIndexItemList.Columns["Text"].Width = 100;
            this.gridView_PageIndexItemList.Columns["ImageFileName"].Width = 100;
        }

        /// <summary>
        /// Only Usage cells get the combo box of allowed usages. Every other column keeps the
        /// editor the grid picks by default.
        /// </summary>
        private void On_CustomRowCellEdit_gridView_PageIndexItemList(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column.FieldName == "Usage")
            {
                e.RepositoryItem = this.repositoryItemComboBox_PageIndexItemUsages;
            }
        }

        /// <summary>
        /// Rejects a Usage value that is not one of the combo box's phrase strings, for example
        /// text typed by hand. The grid then shows the localized error and keeps the editor open.
        /// </summary>
        private void On_ValidatingEditor_gridView_PageIndexItemList(object sender, BaseContainerValidateEditorEventArgs e)
        {
            GridView view = (GridView)sender;
            // Skips validation unless the focused row maps to a real list item. Negative handles,
            // such as the new-item or group rows, are skipped.
            if (view.FocusedRowHandle < 0 || view.FocusedRowHandle >= this.displayedObject.pageIndexItemList.Count)
                return;

            if (view.FocusedColumn.FieldName == "Usage")
            {
                if (!this.repositoryItemComboBox_PageIndexItemUsages.Items.Contains(e.Value))
                {
                    e.ErrorText = this.mainForm.phraseList["The Usage does not exist, use available one instead"];
                    e.Valid = false;
                }
            }
        }

        /// <summary>
        /// Decides which cells may be edited for the focused item. Usage and Activated are always
        /// editable. Text is editable only when the item's usage is Text, and ImageFileName only
        /// when it is Image. Any other cell gets a disabled editor.
        /// </summary>
        private void gridView_PageIndexItemList_ShownEditor(object sender, EventArgs e)
        {
            BaseEdit obj = this.gridView_PageIndexItemList.ActiveEditor;
            GridView view = this.gridView_PageIndexItemList;
            if (view.FocusedRowHandle < 0 || view.FocusedRowHandle >= this.displayedObject.pageIndexItemList.Count)
                return;

            PageIndexItem item = this.displayedObject.pageIndexItemList[view.FocusedRowHandle];
            // The editor is enabled first because the grid may reuse the same editor instance for
            // another cell; only the final else branch disables it.
            obj.Enabled = true;
            if ((view.FocusedColumn.Name == "ImageFileName") && (item.usage == PageIndexItem.enum_Usage.Image))
            {
                // Removing the handlers before adding them stops a reused editor from getting them
                // twice, which would open the file dialog twice on one click or key.
                obj.MouseDown -= new MouseEventHandler(this.editor_MouseDown);
                obj.KeyDown -= new KeyEventHandler(this.editor_KeyDown);
                obj.MouseDown += new MouseEventHandler(this.editor_MouseDown);
                obj.KeyDown += new KeyEventHandler(this.editor_KeyDown);
            }
            else if (view.FocusedColumn.Name == "Usage")
            {
                // nothing
            }
            else if ((view.FocusedColumn.Name == "Text") && (item.usage == PageIndexItem.enum_Usage.Text))
            {
                // nothing
            }
            else if (view.FocusedColumn.Name == "Activated")
            {
            }
            else
            {
                obj.Enabled = false;
            }
        }

        /// <summary>
        /// Opens the file chooser when the image cell's editor is clicked. It checks the row and
        /// column again because the handler stays on the editor after focus moves.
        /// </summary>
        private void editor_MouseDown(object sender, MouseEventArgs e)
        {
            // 只能让用户某些时候可用的列处于Editting状态； 其他时候，让它非Editting状态（Can't change）
            GridView view = this.gridView_PageIndexItemList;
            if (view.FocusedRowHandle < 0 || view.FocusedRowHandle >= this.displayedObject.pageIndexItemList.Count)
                return;

            PageIndexItem item = this.displayedObject.pageIndexItemList[view.FocusedRowHandle];
            if ((view.FocusedColumn.Name == "ImageFileName") && (item.usage == PageIndexItem.enum_Usage.Image))
            {
                this.SetImageFileName_OpenFileDialog(item);
            }
        }
        /// <summary>
        /// Any key pressed in the image cell's editor, including Tab or an arrow key, opens the
        /// file chooser, so the file name cannot be typed in.
        /// </summary>
        private void editor_KeyDown(object sender, KeyEventArgs e)
        {
            // 只能让用户某些时候可用的列处于Editting状态； 其他时候，让它非Editting状态（Can't change）
            GridView view = this.gridView_PageIndexItemList;
            if (view.FocusedRowHandle < 0 || view.FocusedRowHandle >= this.displayedObject.pageIndexItemList.Count)
                return;

            PageIndexItem item = this.displayedObject.pageIndexItemList[view.FocusedRowHandle];
            if ((view.FocusedColumn.Name == "ImageFileName") && (item.usage == PageIndexItem.enum_Usage.Image))
            {
                this.SetImageFileName_OpenFileDialog(item);
            }
        }

        /// <summary>
        /// Lets the user pick an image for an item. The item keeps only the bare file name, and the
        /// file is copied into the sequence folder if needed. For example, choosing
        /// C:\pics\logo.bmp with sequence folder D:\seq1 sets ImageFileName to logo.bmp and copies
        /// the file to D:\seq1\logo.bmp.
        /// </summary>
        private void SetImageFileName_OpenFileDialog(PageIndexItem pageIndexItem)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.CheckFileExists = true;
            openFileDialog1.InitialDirectory = this.sequence.Name;
            // The dialog is seeded from the displayed object's imageFileName, not from the item
            // being edited.
            openFileDialog1.FileName = this.displayedObject.imageFileName;
            openFileDialog1.Filter = "Image Files(*.BMP;*.JPG;*.GIF;*.ICO)|*.BMP;*.JPG;*.GIF;*.ICO|All files (*.*)|*.*";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string fileName = Path.GetFileName(openFileDialog1.FileName);
                pageIndexItem.ImageFileName = fileName;

                // copy file to your working folder
                string subDir = Path.GetDirectoryName(openFileDialog1.FileName);
                // This is an exact string comparison. A folder given with different case or a
                // trailing backslash counts as different, so a copy is attempted.
                if (subDir != this.sequence.Name)
                {
                    // A file of that name already in the sequence folder is kept, not replaced.
                    if (!File.Exists((this.sequence.Name + '\\') + pageIndexItem.ImageFileName))
                        File.Copy((subDir + '\\') + pageIndexItem.ImageFileName, (this.sequence.Name + '\\') + pageIndexItem.ImageFileName);
                }
            }
        }

        /// <summary>
        /// The new item is given the list as its constructor argument, then appended at the end.
        /// Refresh redraws the grid with the extra row.
        /// </summary>
        private void simpleButton_Add_Item_Click(object sender, EventArgs e)
        {
            PageIndexItem item = new PageIndexItem(this.displayedObject.pageIndexItemList);
            this.displayedObject.pageIndexItemList.Add(item);
            this.gridControl_PageIndexItemList.Refresh();
        }

        /// <summary>
        /// Needs a focused row. The new item is inserted at the focused index, so it appears above
        /// the selected item, which moves down one place.
        /// </summary>
        private void simpleButton_Insert_Click(object sender, EventArgs e)
        {
            if (this.gridView_PageIndexItemList.FocusedRowHandle < 0 || this.gridView_PageIndexItemList.FocusedRowHandle >= this.displayedObject.pageIndexItemList.Count)
            {
                MessageBox.Show(this.mainForm.phraseList["No item selected"]);
                return;
            }

            PageIndexItem item = new PageIndexItem(this.displayedObject.pageIndexItemList);
            this.displayedObject.pageIndexItemList.Insert(this.gridView_PageIndexItemList.FocusedRowHandle, item);
            this.gridControl_PageIndexItemList.Refresh();
        }

        /// <summary>
        /// Removes the focused item by reference. RefreshDataSource makes the grid reload its rows,
        /// so it no longer shows the removed one.
        /// </summary>
        private void simpleButton_Remove_Item_Click(object sender, EventArgs e)
        {
            if (this.gridView_PageIndexItemList.FocusedRowHandle < 0 || this.gridView_PageIndexItemList.FocusedRowHandle >= this.displayedObject.pageIndexItemList.Count)
            {
                MessageBox.Show(this.mainForm.phraseList["No item selected"]);
                return;
            }
            PageIndexItem selectedPageIndexItem = this.displayedObject.pageIndexItemList[this.gridView_PageIndexItemList.FocusedRowHandle];

            this.displayedObject.pageIndexItemList.Remove(selectedPageIndexItem);
            this.gridControl_PageIndexItemList.RefreshDataSource();
        }

        /// <summary>
        /// Applies the chosen font to the object and restyles the three buttons as a preview. It
        /// also sets MemberModified, but only when the user confirms the dialog.
        /// </summary>
        private void button_Font_Click(object sender, EventArgs e)
        {
            FontDialog fontDialog1 = new FontDialog();
            fontDialog1.Font = this.displayedObject.font;
            if (fontDialog1.ShowDialog() == DialogResult.OK)
            {
                this.displayedObject.font = fontDialog1.Font;

                this.button_Font.Font = this.displayedObject.font;
                this.button_Color.Font = this.displayedObject.font;
                this.button_BackColor.Font = this.displayedObject.font;

                this.button_Font.ForeColor = this.displayedObject.color;
                this.button_Color.ForeColor = this.displayedObject.color;
                this.button_BackColor.ForeColor = this.displayedObject.color;

                this.button_Font.BackColor = this.displayedObject.backColor;
                this.button_Color.BackColor = this.displayedObject.backColor;
                this.button_BackColor.BackColor = this.displayedObject.backColor;

                // mark the label as modified
                this.displayedObject.MemberModified = true;
            }
        }

        /// <summary>
        /// Same flow as the font button, but for the text color. The buttons show it as their
        /// ForeColor.
        /// </summary>
        private void button_Color_Click(object sender, EventArgs e)
        {
            ColorDialog colorDialog1 = new ColorDialog();
            colorDialog1.Color = this.displayedObject.color;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                this.displayedObject.color = colorDialog1.Color;

                this.button_Font.Font = this.displayedObject.font;
                this.button_Color.Font = this.displayedObject.font;
                this.button_BackColor.Font = this.displayedObject.font;

                this.button_Font.ForeColor = this.displayedObject.color;
                this.button_Color.ForeColor = this.displayedObject.color;
                this.button_BackColor.ForeColor = this.displayedObject.color;

                this.button_Font.BackColor = this.displayedObject.backColor;
                this.button_Color.BackColor = this.displayedObject.backColor;
                this.button_BackColor.BackColor = this.displayedObject.backColor;

                // mark the label as modified
                this.displayedObject.MemberModified = true;
            }
        }

        /// <summary>
        /// Same flow again, but for the background color. The buttons show it as their BackColor.
        /// </summary>
        private void button_BackColor_Click(object sender, EventArgs e)
        {
            ColorDialog colorDialog1 = new ColorDialog();
            colorDialog1.Color = this.displayedObject.backColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                this.displayedObject.backColor = colorDialog1.Color;

                this.button_Font.Font = this.displayedObject.font;
                this.button_Color.Font = this.displayedObject.font;
                this.button_BackColor.Font = this.displayedObject.font;

                this.button_Font.ForeColor = this.displayedObject.color;
                this.button_Color.ForeColor = this.displayedObject.color;
                this.button_BackColor.ForeColor = this.displayedObject.color;

                this.button_Font.BackColor = this.displayedObject.backColor;
                this.button_Color.BackColor = this.displayedObject.backColor;
                this.button_BackColor.BackColor = this.displayedObject.backColor;

                // mark the label as modified
                this.displayedObject.MemberModified = true;
            }
        }

        /// <summary>
        /// Moves and sizes the form to its owner's position and client size, then closes it by
        /// setting DialogResult. It needs Owner to be set, or it throws. No other close button
        /// exists because ControlBox is off.
        /// </summary>
        private void simpleButton_OK_Click(object sender, EventArgs e)
        {
            this.Location = this.Owner.Location;// 解决from1.Owner.Width > the actual display area with,但可能仍然several pixels小的问题
            this.Size = this.Owner.ClientSize;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// With AutoCheck off, each click toggles the object's flag and then copies it to the radio
        /// button, so the button acts as an on/off switch.
        /// </summary>
        private void radioButton_needSurroundingRectangle_Click(object sender, EventArgs e)
        {
            this.displayedObject.NeedSurroundingRectangle = !this.displayedObject.NeedSurroundingRectangle;
            this.radioButton_needSurroundingRectangle.Checked = this.displayedObject.NeedSurroundingRectangle;
        }

        /// <summary>
        /// Marks user activity on the SampleRun that owns this module list, when there is one. The
        /// grid control and grid view get the same handler, so moving over them counts as activity
        /// too.
        /// </summary>
        private void PageIndex_Form_MouseMove(object sender, MouseEventArgs e)
        {
            SampleRun sampleRun = (SampleRun)this.printModuleList.Get_ParentObject("SampleRun");
            if (sampleRun != null)
            {
                sampleRun.latestUserInterActiveDateTime = System.DateTime.Now;
            }
        }

        /// <summary>
        /// Same activity stamp for movement over the grid control.
        /// </summary>
        private void gridControl_PageIndexItemList_MouseMove(object sender, MouseEventArgs e)
        {
            SampleRun sampleRun = (SampleRun)this.printModuleList.Get_ParentObject("SampleRun");
            if (sampleRun != null)
            {
                sampleRun.latestUserInterActiveDateTime = System.DateTime.Now;
            }
        }

        /// <summary>
        /// Same activity stamp for movement reported by the grid view.
        /// </summary>
        private void gridView_PageIndexItemList_MouseMove(object sender, MouseEventArgs e)
        {
            SampleRun sampleRun = (SampleRun)this.printModuleList.Get_ParentObject("SampleRun");
            if (sampleRun != null)
            {
                sampleRun.latestUserInterActiveDateTime = System.DateTime.Now;
            }
        }
    }
}
