/*
 * Edits one DisplayedObject's list of combined items, plus the object's font, colors and
 * surrounding-rectangle flag, in a modal form. The constructor stores the object and finds its
 * Sequence and PrintModuleList ancestors. Load then builds the allowed usage phrases from the
 * list's usage, binds the grid straight to the object's item list, sets up its columns and hooks
 * the editor events. Every handler writes its change directly into displayedObject or its items,
 * so the changes are already applied when the form closes. Mouse movement over the form or grid
 * stamps the current time on the SampleRun ancestor, when there is one.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;

namespace ChromManager
{
	/// <summary>
	/// The only buttons that close the form are OK and Remove, and both set DialogResult.OK, so a
	/// caller cannot tell them apart by the result alone.
	/// </summary>
	public class CombinedDisplayedObject_Form : System.Windows.Forms.Form
	{
       /// <summary>
       /// Built in Load rather than by the designer. It serves as the Usage column's editor and
       /// also as the list of allowed values that the validation handler checks against.
       /// </summary>
       public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_CombinedDisplayedObjectItemUsages;
       private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
       public DevExpress.XtraGrid.GridControl gridControl_CombinedDisplayedObjectItemList;
       public DevExpress.XtraGrid.Views.Grid.GridView gridView_CombinedDisplayedObjectItemList;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Insert;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Remove_Item;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Add_Item;
		private System.Windows.Forms.RadioButton radioButton_needSurroundingRectangle;
		private System.Windows.Forms.Button button_BackColor;
		private System.Windows.Forms.Button button_Color;
		private System.Windows.Forms.Button button_Font;
		private System.Windows.Forms.GroupBox groupBox_CombinedDisplayedObjectItemList;
       private SimpleButton simpleButton_Remove;



		/// <summary>
		/// mainForm supplies the phrase list for every caption and message, and the UsedFont
		/// applied in UpdatePhrases.
		/// </summary>
		public MainForm mainForm = null;
		public DisplayedObject displayedObject = null;
		/// <summary>
		/// sequence.Name is used as the directory that image files are browsed from and copied
		/// into.
		/// </summary>
		public Sequence sequence = null;
        /// <summary>
        /// Its usage decides which item usages are offered, and its SampleRun ancestor receives the
        /// activity timestamps.
        /// </summary>
        public PrintModuleList printModuleList = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// InitializeComponent must run first so the controls exist. The ancestors are looked up by
		/// type name, and later code dereferences them: Load needs a PrintModuleList ancestor, and
		/// the image dialog needs a Sequence ancestor.
		/// </summary>
		public CombinedDisplayedObject_Form(DisplayedObject displayedObject, MainForm mainForm)
		{

			InitializeComponent();

            this.mainForm = mainForm;
			this.displayedObject = displayedObject;
			this.sequence = (Sequence)displayedObject.Get_ParentObject("Sequence");
            this.printModuleList = (PrintModuleList)displayedObject.Get_ParentObject("PrintModuleList");

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.groupBox_CombinedDisplayedObjectItemList = new System.Windows.Forms.GroupBox();
			this.simpleButton_Insert = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_Remove_Item = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_Add_Item = new DevExpress.XtraEditors.SimpleButton();
			this.gridControl_CombinedDisplayedObjectItemList = new DevExpress.XtraGrid.GridControl();
			this.gridView_CombinedDisplayedObjectItemList = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.radioButton_needSurroundingRectangle = new System.Windows.Forms.RadioButton();
			this.button_BackColor = new System.Windows.Forms.Button();
			this.button_Color = new System.Windows.Forms.Button();
			this.button_Font = new System.Windows.Forms.Button();
			this.simpleButton_Remove = new DevExpress.XtraEditors.SimpleButton();
			this.groupBox_CombinedDisplayedObjectItemList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_CombinedDisplayedObjectItemList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_CombinedDisplayedObjectItemList)).BeginInit();
			this.SuspendLayout();
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(160, 488);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(232, 24);
			this.simpleButton_OK.TabIndex = 17;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// groupBox_CombinedDisplayedObjectItemList
			// 
			this.groupBox_CombinedDisplayedObjectItemList.Controls.Add(this.simpleButton_Insert);
			this.groupBox_CombinedDisplayedObjectItemList.Controls.Add(this.simpleButton_Remove_Item);
			this.groupBox_CombinedDisplayedObjectItemList.Controls.Add(this.simpleButton_Add_Item);
			this.groupBox_CombinedDisplayedObjectItemList.Controls.Add(this.gridControl_CombinedDisplayedObjectItemList);
			this.groupBox_CombinedDisplayedObjectItemList.Location = new System.Drawing.Point(40, 16);
			this.groupBox_CombinedDisplayedObjectItemList.Name = "groupBox_CombinedDisplayedObjectItemList";
			this.groupBox_CombinedDisplayedObjectItemList.Size = new System.Drawing.Size(584, 336);
			this.groupBox_CombinedDisplayedObjectItemList.TabIndex = 18;
			this.groupBox_CombinedDisplayedObjectItemList.TabStop = false;
			this.groupBox_CombinedDisplayedObjectItemList.Text = "Item list";
			// 
			// simpleButton_Insert
			// 
			this.simpleButton_Insert.Location = new System.Drawing.Point(232, 296);
			this.simpleButton_Insert.Name = "simpleButton_Insert";
			this.simpleButton_Insert.Size = new System.Drawing.Size(132, 23);
			this.simpleButton_Insert.TabIndex = 9;
			this.simpleButton_Insert.Text = "Insert Item";
			this.simpleButton_Insert.Click += new System.EventHandler(this.simpleButton_Insert_Click);
			// 
			// simpleButton_Remove_Item
			// 
			this.simpleButton_Remove_Item.Location = new System.Drawing.Point(424, 296);
			this.simpleButton_Remove_Item.Name = "simpleButton_Remove_Item";
			this.simpleButton_Remove_Item.Size = new System.Drawing.Size(132, 23);
			this.simpleButton_Remove_Item.TabIndex = 8;
			this.simpleButton_Remove_Item.Text = "Remove Item";
			this.simpleButton_Remove_Item.Click += new System.EventHandler(this.simpleButton_Remove_Item_Click);
			// 
			// simpleButton_Add_Item
			// 
			this.simpleButton_Add_Item.Location = new System.Drawing.Point(32, 296);
			this.simpleButton_Add_Item.Name = "simpleButton_Add_Item";
			this.simpleButton_Add_Item.Size = new System.Drawing.Size(140, 23);
			this.simpleButton_Add_Item.TabIndex = 7;
			this.simpleButton_Add_Item.Text = "Add Item";
			this.simpleButton_Add_Item.Click += new System.EventHandler(this.simpleButton_Add_Item_Click);
			// 
			// gridControl_CombinedDisplayedObjectItemList
			// 
			this.gridControl_CombinedDisplayedObjectItemList.EmbeddedNavigator.Name = "";
			this.gridControl_CombinedDisplayedObjectItemList.Location = new System.Drawing.Point(32, 32);
			this.gridControl_CombinedDisplayedObjectItemList.MainView = this.gridView_CombinedDisplayedObjectItemList;
			this.gridControl_CombinedDisplayedObjectItemList.Name = "gridControl_CombinedDisplayedObjectItemList";
			this.gridControl_CombinedDisplayedObjectItemList.Size = new System.Drawing.Size(520, 256);
			this.gridControl_CombinedDisplayedObjectItemList.TabIndex = 5;
			this.gridControl_CombinedDisplayedObjectItemList.Text = "CombinedDisplayedObjectItemList";
			this.gridControl_CombinedDisplayedObjectItemList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridControl_CombinedDisplayedObjectItemList_MouseMove);
			// 
			// gridView_CombinedDisplayedObjectItemList
			// 
			this.gridView_CombinedDisplayedObjectItemList.GridControl = this.gridControl_CombinedDisplayedObjectItemList;
			this.gridView_CombinedDisplayedObjectItemList.Name = "gridView_CombinedDisplayedObjectItemList";
			this.gridView_CombinedDisplayedObjectItemList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridView_CombinedDisplayedObjectItemList_MouseMove);
			// 
			// radioButton_needSurroundingRectangle
			// 
			this.radioButton_needSurroundingRectangle.AutoCheck = false;
			this.radioButton_needSurroundingRectangle.Location = new System.Drawing.Point(40, 448);
			this.radioButton_needSurroundingRectangle.Name = "radioButton_needSurroundingRectangle";
			this.radioButton_needSurroundingRectangle.Size = new System.Drawing.Size(232, 24);
			this.radioButton_needSurroundingRectangle.TabIndex = 22;
			this.radioButton_needSurroundingRectangle.Text = "Need surrounding rectangle";
			this.radioButton_needSurroundingRectangle.Click += new System.EventHandler(this.radioButton_needSurroundingRectangle_Click);
			// 
			// button_BackColor
			// 
			this.button_BackColor.Location = new System.Drawing.Point(248, 368);
			this.button_BackColor.Name = "button_BackColor";
			this.button_BackColor.Size = new System.Drawing.Size(144, 24);
			this.button_BackColor.TabIndex = 21;
			this.button_BackColor.Text = "Back color";
			this.button_BackColor.Click += new System.EventHandler(this.button_BackColor_Click);
			// 
			// button_Color
			// 
			this.button_Color.Location = new System.Drawing.Point(40, 368);
			this.button_Color.Name = "button_Color";
			this.button_Color.Size = new System.Drawing.Size(144, 24);
			this.button_Color.TabIndex = 20;
			this.button_Color.Text = "Color";
			this.button_Color.Click += new System.EventHandler(this.button_Color_Click);
			// 
			// button_Font
			// 
			this.button_Font.Location = new System.Drawing.Point(40, 400);
			this.button_Font.Name = "button_Font";
			this.button_Font.Size = new System.Drawing.Size(144, 24);
			this.button_Font.TabIndex = 19;
			this.button_Font.Text = "Font";
			this.button_Font.Click += new System.EventHandler(this.button_Font_Click);
			// 
			// simpleButton_Remove
			// 
			this.simpleButton_Remove.Location = new System.Drawing.Point(480, 488);
			this.simpleButton_Remove.Name = "simpleButton_Remove";
			this.simpleButton_Remove.Size = new System.Drawing.Size(136, 24);
			this.simpleButton_Remove.TabIndex = 23;
			this.simpleButton_Remove.Text = "Remove";
			this.simpleButton_Remove.Click += new System.EventHandler(this.simpleButton_Remove_Click);
			// 
			// CombinedDisplayedObject_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(680, 526);
			this.ControlBox = false;
			this.Controls.Add(this.simpleButton_Remove);
			this.Controls.Add(this.radioButton_needSurroundingRectangle);
			this.Controls.Add(this.button_BackColor);
			this.Controls.Add(this.button_Color);
			this.Controls.Add(this.button_Font);
			this.Controls.Add(this.groupBox_CombinedDisplayedObjectItemList);
			this.Controls.Add(this.simpleButton_OK);
			this.Name = "CombinedDisplayedObject_Form";
			this.Text = "CombinedDisplayedObject_Form";
			this.Load += new System.EventHandler(this.CombinedDisplayedObject_Form_Load);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CombinedDisplayedObject_Form_MouseMove);
			this.groupBox_CombinedDisplayedObjectItemList.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControl_CombinedDisplayedObjectItemList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_CombinedDisplayedObjectItemList)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Order matters here. The combo repository must exist before the grid shows an editor. The
        /// grid is bound and its control created before DO_Load, which looks up columns by field
        /// name. UpdatePhrases runs last, so its mainForm.UsedFont replaces the object font just
        /// put on the three style buttons; the buttons keep only the object's colors until one of
        /// the style dialogs reapplies its font.
        /// </summary>
        private void CombinedDisplayedObject_Form_Load(object sender, System.EventArgs e)
        {
            repositoryItemComboBox_CombinedDisplayedObjectItemUsages = new RepositoryItemComboBox();
            this.repositoryItemComboBox_CombinedDisplayedObjectItemUsages.AutoHeight = false;
            this.repositoryItemComboBox_CombinedDisplayedObjectItemUsages.Name = "repositoryItemComboBox_CombinedDisplayedObjectItemUsages";

            // Holds boxed enum values. Their order here becomes the order of the combo entries. If
            // the list usage is neither DetectorData nor Sequence, the list stays empty, and every
            // edit of a Usage cell then fails validation.
            System.Collections.ArrayList enum_Usages = new System.Collections.ArrayList();
            // DetectorData lists offer sample-level items as well as the general ones, while
            // Sequence lists get only the general ones.
            if (printModuleList.usage == PrintModuleList.enum_Usage.DetectorData)
            {
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.UserName);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.Text); 
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.Image);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.SequenceName);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.PageIndex);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.TotalPage);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.CurrentDate);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.CurrentDateTime);

                // These four sample-level usages are offered only when the print module list
                // serves detector data.
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.SampleIndex);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.SampleName);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.SampleRun_runDateTime);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.SampleRunIndex);
            }
            else if (printModuleList.usage == PrintModuleList.enum_Usage.Sequence)
            {
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.UserName);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.Text);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.Image);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.SequenceName);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.PageIndex);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.TotalPage);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.CurrentDate);
                enum_Usages.Add(CombinedDisplayedObjectItem.enum_Usage.CurrentDateTime);
            }

            // The combo receives the translated phrase strings, not the enum values. Validation
            // later compares edited values with these strings, so a Usage cell is valid only when
            // it matches one of these phrases exactly.
            for (int i = 0; i < enum_Usages.Count; i++)
            {
                repositoryItemComboBox_CombinedDisplayedObjectItemUsages.Items.Add(
                    mainForm.phraseList.GetPhrase_CombinedDisplayedObjectItem(
                    (CombinedDisplayedObjectItem.enum_Usage)(enum_Usages[i])));
            }

            // Binding to the object's own list means grid edits write straight into the
            // CombinedDisplayedObjectItem instances, with no copy to commit or discard.
            gridControl_CombinedDisplayedObjectItemList.DataSource = displayedObject.combinedDisplayedObjectItemList;
            gridControl_CombinedDisplayedObjectItemList.CreateControl();

            DO_Load_gridControl_CombinedDisplayedObjectItemList();

			button_Font.Font = displayedObject.font;
			button_Color.Font = displayedObject.font;
			button_BackColor.Font = displayedObject.font;
			
			button_Font.ForeColor = displayedObject.color;
			button_Color.ForeColor = displayedObject.color;
			button_BackColor.ForeColor = displayedObject.color;

			button_Font.BackColor = displayedObject.backColor;
			button_Color.BackColor = displayedObject.backColor;
			button_BackColor.BackColor = displayedObject.backColor;

			// AutoCheck is off in the designer, so Checked changes only where the code sets it,
			// here and in the click handler.
			radioButton_needSurroundingRectangle.Checked = displayedObject.NeedSurroundingRectangle;

            UpdatePhrases();
        }


		/// <summary>
		/// Public, so it can be called again to retranslate the open form. The title is built as
		/// the form phrase, " -- ", then the phrase for the object's usage; for example "Combined
		/// Displayed Object -- " followed by the usage phrase.
		/// </summary>
		public void UpdatePhrases()
		{
            this.Text = mainForm.phraseList["Combined Displayed Object"];
            this.Text = this.Text + " -- ";
            this.Text = this.Text + mainForm.phraseList.GetDisplayedObjectUsagePhrase(Convert.ToString(displayedObject.usage));

			this.Font = mainForm.UsedFont;

            groupBox_CombinedDisplayedObjectItemList.Text = mainForm.phraseList["Item list"];
            groupBox_CombinedDisplayedObjectItemList.Font = mainForm.UsedFont;

			simpleButton_Add_Item.Text = mainForm.phraseList["Add item"];
			simpleButton_Add_Item.Font = mainForm.UsedFont;
			
			simpleButton_Insert.Text = mainForm.phraseList["Insert item"];
			simpleButton_Insert.Font = mainForm.UsedFont;
			
			simpleButton_Remove_Item.Text = mainForm.phraseList["Remove item"];
			simpleButton_Remove_Item.Font = mainForm.UsedFont;

            button_Font.Text = mainForm.phraseList["Font"];
            button_Font.Font = mainForm.UsedFont;

            button_Color.Text = mainForm.phraseList["Color"];
            button_Color.Font = mainForm.UsedFont;

            button_BackColor.Text = mainForm.phraseList["Back color"];
            button_BackColor.Font = mainForm.UsedFont;

            radioButton_needSurroundingRectangle.Text = mainForm.phraseList["Need surrounding rectangle"];
            radioButton_needSurroundingRectangle.Font = mainForm.UsedFont;

            simpleButton_Remove.Text = mainForm.phraseList["Remove"];
            simpleButton_Remove.Font = mainForm.UsedFont;
		}

        /// <summary>
        /// Hides every column the view generated from the item type, then shows five chosen ones at
        /// positions 0 to 4. Any other property of the item stays hidden. The width block at the
        /// end overrides the widths set earlier, so Text ends up 60 wide, and ImageFileName and
        /// NewLine end up 80 wide.
        /// </summary>
        private void DO_Load_gridControl_CombinedDisplayedObjectItemList()
        {
            gridView_CombinedDisplayedObjectItemList.OptionsCustomization.AllowSort = false;
            gridView_CombinedDisplayedObjectItemList.OptionsSelection.MultiSelect = false;
            gridView_CombinedDisplayedObjectItemList.GroupPanelText = "";
            gridView_CombinedDisplayedObjectItemList.OptionsView.ShowGroupPanel = false;
            // A VisibleIndex of -1 removes a column from view without deleting it from the Columns
            // collection.
            for (int i = 0; i < gridView_CombinedDisplayedObjectItemList.Columns.Count; i++)
            {
                gridView_CombinedDisplayedObjectItemList.Columns[i].VisibleIndex = -1;
            }

            // The lookups by field name expect the bound item type to expose properties named
            // exactly Activated, Usage, Text, ImageFileName and NewLine.
            gridView_CombinedDisplayedObjectItemList.Columns["Activated"].VisibleIndex = 0;
            gridView_CombinedDisplayedObjectItemList.Columns["Activated"].Width = 80;
            gridView_CombinedDisplayedObjectItemList.Columns["Activated"].Caption = mainForm.phraseList["Activated"];
            gridView_CombinedDisplayedObjectItemList.Columns["Activated"].Name = "Activated";

            gridView_CombinedDisplayedObjectItemList.Columns["Usage"].VisibleIndex = 1;
            gridView_CombinedDisplayedObjectItemList.Columns["Usage"].Width = 80;
            gridView_CombinedDisplayedObjectItemList.Columns["Usage"].Caption = mainForm.phraseList["Usage"];
            gridView_CombinedDisplayedObjectItemList.Columns["Usage"].Name = "Usage";

            gridView_CombinedDisplayedObjectItemList.Columns["Text"].VisibleIndex = 2;
            gridView_CombinedDisplayedObjectItemList.Columns["Text"].Width = 160;
            gridView_CombinedDisplayedObjectItemList.Columns["Text"].Caption = mainForm.phraseList["Text"];
            gridView_CombinedDisplayedObjectItemList.Columns["Text"].Name = "Text";

            gridView_CombinedDisplayedObjectItemList.Columns["ImageFileName"].VisibleIndex = 3;
            gridView_CombinedDisplayedObjectItemList.Columns["ImageFileName"].Width = 160;
            gridView_CombinedDisplayedObjectItemList.Columns["ImageFileName"].Caption = mainForm.phraseList["Image file name"];
            gridView_CombinedDisplayedObjectItemList.Columns["ImageFileName"].Name = "ImageFileName";

            gridView_CombinedDisplayedObjectItemList.Columns["NewLine"].VisibleIndex = 4;
            gridView_CombinedDisplayedObjectItemList.Columns["NewLine"].Width = 160;
            gridView_CombinedDisplayedObjectItemList.Columns["NewLine"].Caption = mainForm.phraseList["New line"];
            gridView_CombinedDisplayedObjectItemList.Columns["NewLine"].Name = "NewLine";


            // These three handlers together limit editing. CustomRowCellEdit picks the editor,
            // ShownEditor enables or disables it, and ValidatingEditor rejects unknown usages.
            gridView_CombinedDisplayedObjectItemList.CustomRowCellEdit +=
                new CustomRowCellEditEventHandler(
                On_CustomRowCellEdit_gridView_CombinedDisplayedObjectItemList);

            gridView_CombinedDisplayedObjectItemList.ValidatingEditor +=
                new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(
                On_ValidatingEditor_gridView_CombinedDisplayedObjectItemList);

            gridView_CombinedDisplayedObjectItemList.ShownEditor += new EventHandler(
                gridView_CombinedDisplayedObjectItemList_ShownEditor);
            
            gridView_CombinedDisplayedObjectItemList.Columns["Activated"].Width = 80;
            gridView_CombinedDisplayedObjectItemList.Columns["Usage"].Width = 80;
            gridView_CombinedDisplayedObjectItemList.Columns["Text"].Width = 60;
            gridView_CombinedDisplayedObjectItemList.Columns["ImageFileName"].Width = 80;
            gridView_CombinedDisplayedObjectItemList.Columns["NewLine"].Width = 80;

        }

        /// <summary>
        /// Only Usage cells get the combo; every other column keeps the editor the grid chose for
        /// its data type.
        /// </summary>
        private void On_CustomRowCellEdit_gridView_CombinedDisplayedObjectItemList(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column.FieldName == "Usage")
            {
                e.RepositoryItem = repositoryItemComboBox_CombinedDisplayedObjectItemUsages;
            }

        }



        /// <summary>
        /// Rows outside the bound list give a negative or out-of-range handle. For those, the
        /// method returns without touching e.Valid, so the edit passes.
        /// </summary>
        private void On_ValidatingEditor_gridView_CombinedDisplayedObjectItemList(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            GridView gridView = (GridView)sender;
            if (gridView.FocusedRowHandle < 0 || gridView.FocusedRowHandle >= displayedObject.combinedDisplayedObjectItemList.Count)
            {
                return;
            }

            if (gridView.FocusedColumn.FieldName == "Usage")
            {
                // Items.Contains uses object equality, so strings match by value; a phrase typed
                // with different case or extra spaces is rejected.
                if (!repositoryItemComboBox_CombinedDisplayedObjectItemUsages.Items.Contains(e.Value))
                {
                    e.ErrorText = mainForm.phraseList["The Usage does not exist, use available one instead"];
                    e.Valid = false;
                }
            }

        }

        /// <summary>
        /// The editor starts enabled and stays enabled only in these columns: Activated, Usage and
        /// NewLine for any row, Text when the row's usage is Text, and ImageFileName when it is
        /// Image. For example, the Text cell of a SequenceName row gets a disabled editor.
        /// </summary>
        private void gridView_CombinedDisplayedObjectItemList_ShownEditor(object sender, EventArgs e)
        {
            BaseEdit edit = gridView_CombinedDisplayedObjectItemList.ActiveEditor;
            GridView gridView = gridView_CombinedDisplayedObjectItemList;
            if (gridView.FocusedRowHandle < 0 || gridView.FocusedRowHandle >= displayedObject.combinedDisplayedObjectItemList.Count)
            {
                return;
            }

            CombinedDisplayedObjectItem combinedDisplayedObjectItem = displayedObject.combinedDisplayedObjectItemList[gridView.FocusedRowHandle];
            edit.Enabled = true;
            if (gridView.FocusedColumn.Name == "ImageFileName" && combinedDisplayedObjectItem.usage == CombinedDisplayedObjectItem.enum_Usage.Image)
            {
                // Removing the handlers before adding them works because delegates for the same
                // method and target compare equal. Each showing of the editor therefore leaves
                // just one subscription of each handler.
                edit.MouseDown -= new MouseEventHandler(editor_MouseDown);
                edit.KeyDown -= new KeyEventHandler(editor_KeyDown);
                edit.MouseDown += new MouseEventHandler(editor_MouseDown);
                edit.KeyDown += new KeyEventHandler(editor_KeyDown);
                return;
            }

            if (gridView.FocusedColumn.Name == "Usage")
            {
                return;
            }

            if (gridView.FocusedColumn.Name == "NewLine")
            {
                return;
            }

            if (gridView.FocusedColumn.Name == "Text" && combinedDisplayedObjectItem.usage == CombinedDisplayedObjectItem.enum_Usage.Text)
            {
                return;
            }

            if (gridView.FocusedColumn.Name == "Activated")
            {
                return;
            }

            edit.Enabled = false;

        }

        /// <summary>
        /// Any mouse press in an active ImageFileName editor opens the file dialog. The row and
        /// usage are checked again because the editor can outlive the state that existed when it
        /// was shown.
        /// </summary>
        private void editor_MouseDown(object sender, MouseEventArgs e)
        {
            GridView gridView = gridView_CombinedDisplayedObjectItemList;
            if (gridView.FocusedRowHandle < 0 || gridView.FocusedRowHandle >= displayedObject.combinedDisplayedObjectItemList.Count)
            {
                return;
            }

            CombinedDisplayedObjectItem combinedDisplayedObjectItem = displayedObject.combinedDisplayedObjectItemList[gridView.FocusedRowHandle];
            if (gridView.FocusedColumn.Name == "ImageFileName" && combinedDisplayedObjectItem.usage == CombinedDisplayedObjectItem.enum_Usage.Image)
            {
                SetImageFileName_OpenFileDialog(combinedDisplayedObjectItem);
            }

        }


        /// <summary>
        /// Any key pressed in the ImageFileName editor also opens the dialog, so the file name is
        /// chosen rather than typed.
        /// </summary>
        private void editor_KeyDown(object sender, KeyEventArgs e)
        {
            GridView gridView = gridView_CombinedDisplayedObjectItemList;
            if (gridView.FocusedRowHandle < 0 || gridView.FocusedRowHandle >= displayedObject.combinedDisplayedObjectItemList.Count)
            {
                return;
            }

            CombinedDisplayedObjectItem combinedDisplayedObjectItem = displayedObject.combinedDisplayedObjectItemList[gridView.FocusedRowHandle];
            if (gridView.FocusedColumn.Name == "ImageFileName" && combinedDisplayedObjectItem.usage == CombinedDisplayedObjectItem.enum_Usage.Image)
            {
                SetImageFileName_OpenFileDialog(combinedDisplayedObjectItem);
            }
        }

        /// <summary>
        /// The dialog is preselected with the object's imageFileName, not the item's. Only the bare
        /// file name is stored on the item. For example, choosing C:\pics\logo.bmp stores
        /// "logo.bmp" and copies the file to sequence.Name\logo.bmp, unless that file already
        /// exists there. A cancelled dialog changes nothing.
        /// </summary>
        private void SetImageFileName_OpenFileDialog(CombinedDisplayedObjectItem combinedDisplayedObjectItem)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.InitialDirectory = sequence.Name;
            openFileDialog.FileName = displayedObject.imageFileName;
            openFileDialog.Filter = "Image Files(*.BMP;*.JPG;*.GIF;*.ICO)|*.BMP;*.JPG;*.GIF;*.ICO|All files (*.*)|*.*";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The variable drive holds the file name without its directory.
                string drive = Path.GetFileName(openFileDialog.FileName);
                combinedDisplayedObjectItem.ImageFileName = drive;

                string sourceFileDirectory = Path.GetDirectoryName(openFileDialog.FileName);
                // The directory test is a plain string comparison, so a trailing backslash or a
                // difference in case counts as a different folder. The File.Exists test keeps the
                // copy from overwriting a file of the same name, which would make File.Copy throw.
                // Other copy failures propagate out of this handler.
                if (sourceFileDirectory != sequence.Name && !File.Exists(sequence.Name + "\\" + combinedDisplayedObjectItem.ImageFileName))
                {
                    File.Copy(sourceFileDirectory + "\\" + combinedDisplayedObjectItem.ImageFileName, sequence.Name + "\\" + combinedDisplayedObjectItem.ImageFileName);
                }
            }

        }

        private void simpleButton_Add_Item_Click(object sender, EventArgs e)
        {
            // The new item receives the list it will belong to, then is appended as the last row.
            // Refresh redraws the grid.
            CombinedDisplayedObjectItem combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(displayedObject.combinedDisplayedObjectItemList);
            displayedObject.combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);
            gridControl_CombinedDisplayedObjectItemList.Refresh();
        }

        /// <summary>
        /// Inserts before the focused row. For example, with row 2 focused, the new item takes
        /// index 2 and the old row 2 moves to index 3.
        /// </summary>
        private void simpleButton_Insert_Click(object sender, EventArgs e)
        {
            GridView gridView = gridView_CombinedDisplayedObjectItemList;
            if (gridView.FocusedRowHandle < 0 || gridView.FocusedRowHandle >= displayedObject.combinedDisplayedObjectItemList.Count)
            {
                MessageBox.Show(mainForm.phraseList["No item selected"]);
                return;
            }

            CombinedDisplayedObjectItem combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(displayedObject.combinedDisplayedObjectItemList);
            displayedObject.combinedDisplayedObjectItemList.Insert(gridView.FocusedRowHandle, combinedDisplayedObjectItem);
            gridControl_CombinedDisplayedObjectItemList.Refresh();
        }

        /// <summary>
        /// Removes the focused item by reference. RefreshDataSource makes the grid read the list
        /// again, so the row count follows the removal.
        /// </summary>
        private void simpleButton_Remove_Item_Click(object sender, EventArgs e)
        {
            GridView gridView = gridView_CombinedDisplayedObjectItemList;
            if (gridView.FocusedRowHandle < 0 || gridView.FocusedRowHandle >= displayedObject.combinedDisplayedObjectItemList.Count)
            {
                MessageBox.Show(mainForm.phraseList["No item selected"]);
                return;
            }

            CombinedDisplayedObjectItem combinedDisplayedObjectItem = displayedObject.combinedDisplayedObjectItemList[gridView.FocusedRowHandle];
            displayedObject.combinedDisplayedObjectItemList.Remove(combinedDisplayedObjectItem);
            gridControl_CombinedDisplayedObjectItemList.RefreshDataSource();
        }


		/// <summary>
		/// Cancelling leaves the object untouched. On OK, the font is stored, the font and both
		/// colors are reapplied to the three style buttons as a preview, and MemberModified is set.
		/// </summary>
		private void button_Font_Click(object sender, System.EventArgs e)
		{
			FontDialog fontDialog = new System.Windows.Forms.FontDialog();
			fontDialog.Font = displayedObject.font;
			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				displayedObject.font = fontDialog.Font;
				button_Font.Font = displayedObject.font;
				button_Color.Font = displayedObject.font;
				button_BackColor.Font = displayedObject.font;
				
				button_Font.ForeColor = displayedObject.color;
				button_Color.ForeColor = displayedObject.color;
				button_BackColor.ForeColor = displayedObject.color;

				button_Font.BackColor = displayedObject.backColor;
				button_Color.BackColor = displayedObject.backColor;
				button_BackColor.BackColor = displayedObject.backColor;

				displayedObject.MemberModified = true;
			}
		}

		/// <summary>
		/// Same pattern as the font handler, for the fore color. The buttons show the new color at
		/// once.
		/// </summary>
		private void button_Color_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();
			colorDialog.Color = displayedObject.color;
			
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				displayedObject.color = colorDialog.Color;
				button_Font.Font = displayedObject.font;
				button_Color.Font = displayedObject.font;
				button_BackColor.Font = displayedObject.font;
				
				button_Font.ForeColor = displayedObject.color;
				button_Color.ForeColor = displayedObject.color;
				button_BackColor.ForeColor = displayedObject.color;

				button_Font.BackColor = displayedObject.backColor;
				button_Color.BackColor = displayedObject.backColor;
				button_BackColor.BackColor = displayedObject.backColor;

				displayedObject.MemberModified = true;
			}
		}

		/// <summary>
		/// Same pattern again, for the background color. The three buttons take it as their
		/// BackColor.
		/// </summary>
		private void button_BackColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();
			colorDialog.Color = displayedObject.backColor;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				displayedObject.backColor = colorDialog.Color;
				button_Font.Font = displayedObject.font;
				button_Color.Font = displayedObject.font;
				button_BackColor.Font = displayedObject.font;

				button_Font.ForeColor = displayedObject.color;
				button_Color.ForeColor = displayedObject.color;
				button_BackColor.ForeColor = displayedObject.color;

				button_Font.BackColor = displayedObject.backColor;
				button_Color.BackColor = displayedObject.backColor;
				button_BackColor.BackColor = displayedObject.backColor;

				displayedObject.MemberModified = true;
			}
        }

        /// <summary>
        /// Owner is used without a null check, so this button expects the form to be shown with an
        /// owner. Setting DialogResult closes the modal form.
        /// </summary>
        private void simpleButton_OK_Click(object sender, System.EventArgs e)
        {
            this.Location = Owner.Location;
            this.Size = Owner.ClientSize;
            this.DialogResult = DialogResult.OK;
        }

		/// <summary>
		/// Because AutoCheck is off, each click toggles the flag, and the radio button can be
		/// unchecked by clicking it again, unlike a normal radio button.
		/// </summary>
		private void radioButton_needSurroundingRectangle_Click(object sender, System.EventArgs e)
		{
			displayedObject.NeedSurroundingRectangle = ! displayedObject.NeedSurroundingRectangle;
			radioButton_needSurroundingRectangle.Checked = displayedObject.NeedSurroundingRectangle;
		}

        /// <summary>
        /// The SampleRun ancestor is looked up again on every mouse move. When the list has no
        /// SampleRun ancestor the result is null and nothing is stamped.
        /// </summary>
        private void CombinedDisplayedObject_Form_MouseMove(object sender, MouseEventArgs e)
        {
            SampleRun sampleRun = (SampleRun)printModuleList.Get_ParentObject("SampleRun");
            if (sampleRun != null)
            {
                sampleRun.latestUserInterActiveDateTime = DateTime.Now;
            }
        }

        /// <summary>
        /// The grid control receives its own mouse events instead of the form, so it needs the same
        /// timestamp update.
        /// </summary>
        private void gridControl_CombinedDisplayedObjectItemList_MouseMove(object sender, MouseEventArgs e)
        {
            SampleRun sampleRun = (SampleRun)printModuleList.Get_ParentObject("SampleRun");
            if (sampleRun != null)
            {
                sampleRun.latestUserInterActiveDateTime = DateTime.Now;
            }
        }

        /// <summary>
        /// The same timestamp update for mouse moves that the grid view reports.
        /// </summary>
        private void gridView_CombinedDisplayedObjectItemList_MouseMove(object sender, MouseEventArgs e)
        {
            SampleRun sampleRun = (SampleRun)printModuleList.Get_ParentObject("SampleRun");
            if (sampleRun != null)
            {
                sampleRun.latestUserInterActiveDateTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Deletes the whole displayed object from its parent DisplayedObjectList, then closes with
        /// the same OK result as the OK button. A DisplayedObjectList ancestor is required. Unlike
        /// OK, this path checks Owner for null and copies Owner.Size rather than ClientSize.
        /// </summary>
        private void simpleButton_Remove_Click(object sender, EventArgs e)
        {
            DisplayedObjectList displayedObjectList = (DisplayedObjectList)displayedObject.Get_ParentObject("DisplayedObjectList");
            displayedObjectList.Remove(displayedObject);

            if (this.Owner != null)
            {
                this.Location = Owner.Location;
                this.Size = Owner.Size;
            }
            this.DialogResult = DialogResult.OK;
        }


    }
}
