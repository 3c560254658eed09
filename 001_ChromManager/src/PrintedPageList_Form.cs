/*
 * Shows the pages of a print module in a grid with one row per page and three check boxes, writes
 * each toggled box into its PrintedPage at once, and repaints the print module's picture box when
 * the window closes so the preview reflects the new settings. The page list given to the
 * constructor must already hang under a MainForm, because Load takes every caption and the font
 * from that form.
 */
namespace ChromManager
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The pages of a print module: whether each is printed, and whether it draws its margins
    /// rectangle and its surrounding rectangle. Every change is written straight into the page.
    /// </summary>
    public class PrintedPageList_Form : Form
    {
        /// <summary>
        /// Found by walking up from the page list's parents. It supplies the phrase list that
        /// translates every caption, and the window's font.
        /// </summary>
        public MainForm mainForm = null;
        public PrintedPageList printedPageList = null;

        private DataGridView dataGridView_PrintedPageList;
        private DataGridViewTextBoxColumn column_Page;
        private DataGridViewCheckBoxColumn column_Activated;
        private DataGridViewCheckBoxColumn column_NeedMarginsRectangle;
        private DataGridViewCheckBoxColumn column_NeedSurroundingRectangle;
        private Button button_OK;

        public PrintedPageList_Form(PrintedPageList printedPageList)
        {
            this.InitializeComponent();

            this.printedPageList = printedPageList;
            this.mainForm = (MainForm)printedPageList.Get_ParentObject("MainForm");
        }

        private void InitializeComponent()
        {
            this.dataGridView_PrintedPageList = new DataGridView();
            this.column_Page = new DataGridViewTextBoxColumn();
            this.column_Activated = new DataGridViewCheckBoxColumn();
            this.column_NeedMarginsRectangle = new DataGridViewCheckBoxColumn();
            this.column_NeedSurroundingRectangle = new DataGridViewCheckBoxColumn();
            this.button_OK = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_PrintedPageList)).BeginInit();
            this.SuspendLayout();
            this.column_Page.HeaderText = "Page";
            this.column_Page.Name = "column_Page";
            this.column_Page.ReadOnly = true;
            this.column_Activated.HeaderText = "Activated";
            this.column_Activated.Name = "column_Activated";
            this.column_NeedMarginsRectangle.HeaderText = "Need margins rectangle";
            this.column_NeedMarginsRectangle.Name = "column_NeedMarginsRectangle";
            this.column_NeedSurroundingRectangle.HeaderText = "Need surrounding rectangle";
            this.column_NeedSurroundingRectangle.Name = "column_NeedSurroundingRectangle";
            this.dataGridView_PrintedPageList.AllowUserToAddRows = false;
            this.dataGridView_PrintedPageList.AllowUserToDeleteRows = false;
            this.dataGridView_PrintedPageList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_PrintedPageList.Columns.AddRange(new DataGridViewColumn[] {
                this.column_Page, this.column_Activated, this.column_NeedMarginsRectangle, this.column_NeedSurroundingRectangle});
            this.dataGridView_PrintedPageList.Location = new Point(8, 8);
            this.dataGridView_PrintedPageList.Name = "dataGridView_PrintedPageList";
            this.dataGridView_PrintedPageList.RowHeadersVisible = false;
            this.dataGridView_PrintedPageList.Size = new Size(464, 216);
            this.dataGridView_PrintedPageList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridView_PrintedPageList.CurrentCellDirtyStateChanged += new EventHandler(this.dataGridView_PrintedPageList_CurrentCellDirtyStateChanged);
            this.dataGridView_PrintedPageList.CellValueChanged += new DataGridViewCellEventHandler(this.dataGridView_PrintedPageList_CellValueChanged);
            this.button_OK.Anchor = AnchorStyles.Bottom;
            this.button_OK.DialogResult = DialogResult.OK;
            this.button_OK.Location = new Point(192, 232);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new Size(96, 24);
            this.button_OK.Text = "OK";
            this.AcceptButton = this.button_OK;
            this.ClientSize = new Size(480, 264);
            this.Controls.Add(this.dataGridView_PrintedPageList);
            this.Controls.Add(this.button_OK);
            this.Name = "PrintedPageList_Form";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "PrintedPageList_Form";
            this.Load += new EventHandler(this.PrintedPageList_Form_Load);
            this.FormClosed += new FormClosedEventHandler(this.PrintedPageList_Form_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_PrintedPageList)).EndInit();
            this.ResumeLayout(false);
        }

        private void PrintedPageList_Form_Load(object sender, EventArgs e)
        {
            // The designer captions are replaced here, so every visible text comes from the phrase
            // list of the running main form.
            this.Text = mainForm.phraseList["Page List"];
            this.Font = mainForm.UsedFont;
            column_Page.HeaderText = mainForm.phraseList["Page"];
            column_Activated.HeaderText = mainForm.phraseList["Activated"];
            column_NeedMarginsRectangle.HeaderText = mainForm.phraseList["Need margins rectangle"];
            column_NeedSurroundingRectangle.HeaderText = mainForm.phraseList["Need surrounding rectangle"];
            button_OK.Text = mainForm.phraseList["OK"];

            // Rows are added in list order, so a row's index equals its page's index in
            // printedPageList. CellValueChanged relies on this, and the grid allows no added or
            // deleted rows that could break the pairing.
            for (int i = 0; i < printedPageList.Count; i++)
            {
                PrintedPage printedPage = printedPageList[i];
                dataGridView_PrintedPageList.Rows.Add(printedPage.IndexInList_1_Based, printedPage.Activated, printedPage.NeedMarginsRectangle, printedPage.NeedSurroundingRectangle);
            }
        }

        // a check box writes back at once, not when its cell is left
        private void dataGridView_PrintedPageList_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits only while the cell is dirty; the commit clears the dirty state, so this
            // handler does not loop.
            if (dataGridView_PrintedPageList.IsCurrentCellDirty)
            {
                dataGridView_PrintedPageList.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dataGridView_PrintedPageList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Rejects the header row (-1) and any row index beyond the page list.
            if (e.RowIndex < 0 || e.RowIndex >= printedPageList.Count)
            {
                return;
            }
            PrintedPage printedPage = printedPageList[e.RowIndex];
            // The value is read for every column, but only the three check-box columns below store
            // it; the read-only page-number column matches none of them.
            bool value = Convert.ToBoolean(dataGridView_PrintedPageList.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
            if (e.ColumnIndex == column_Activated.Index)
            {
                printedPage.Activated = value;
            }
            else if (e.ColumnIndex == column_NeedMarginsRectangle.Index)
            {
                printedPage.NeedMarginsRectangle = value;
            }
            else if (e.ColumnIndex == column_NeedSurroundingRectangle.Index)
            {
                printedPage.NeedSurroundingRectangle = value;
            }
        }

        private void PrintedPageList_Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Null when the list does not sit under a print module; in that case nothing is
            // repainted.
            PrintModule printModule = (PrintModule)printedPageList.Get_ParentObject("PrintModule");
            if (printModule != null && printModule.pictureBox_PrintModule != null)
            {
                printModule.pictureBox_PrintModule.Refresh();
            }
        }
    }
}
