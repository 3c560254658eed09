/*
 * Shows a ModiLogList in a DevExpress grid and prints it as a paged table. The Load handler binds
 * the list and runs DoLoad, which hides every column and then shows five fixed ones with captions
 * from mainForm.phraseList. The print button checks print access, works out the page count, shows
 * a print dialog and prints. It then adds a modification log entry to the sequence or to the main
 * form, depending on usage. mainForm must be assigned before Load. sequence must also be assigned
 * when usage is modiLogList_Sequence.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.BandedGrid;

using System.Xml.Serialization;
using System.Security.Principal;

namespace ChromManager
{
	public partial class ModiLogList_UserControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Chooses the printed title and the log that records printing: the sequence's own log,
        /// with its name in the title, or the system events log through mainForm.
        /// </summary>
        public enum enum_Usages
        {
            modiLogList_Sequence,
            modiLogList_System
        }

        public enum_Usages usage = enum_Usages.modiLogList_Sequence;

        /// <summary>
        /// The constructor does not set these; callers assign them as fields before the handlers
        /// that read them run.
        /// </summary>
        public Sequence sequence = null;
        public ModiLogList modiLogList = null;

        public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
        public MainForm mainForm = null;
        public Sequence_UserControl sequence_UserControl = null;

        public ModiLogList_UserControl(enum_Usages usage, ModiLogList modiLogList)
        {
            this.InitializeComponent();

            this.usage = usage;
            this.modiLogList = modiLogList;
        }

        /// <summary>
        /// Sizes this control to dockPanel's client area. The SizeChanged this raises refits the
        /// grid below the toolbar.
        /// </summary>
        public void On_SizeChanged_DockPanel(object sender, EventArgs e)
        {
            this.Size = new Size(this.dockPanel.ClientSize.Width, this.dockPanel.ClientSize.Height);
        }

        private void ModiLogList_UserControl_Load(object sender, EventArgs e)
        {
            // The loaded flag limits binding, registration and the caption setup to the first
            // Load.
            if (this.loaded)
            {
                return;
            }

            // DoLoad looks columns up by name, so the list is bound first.
            this.gridControl_ModiLogList.DataSource = this.modiLogList;

            this.DoLoad();

            if (this.sequence_UserControl != null)
            {
                this.sequence_UserControl.modiLogList_UserControl = this;
            }

            this.barButtonItem_ToPrint.Caption = this.mainForm.phraseList["To Print"];


            this.loaded = true;
        }

        public bool loaded = false;
        /// <summary>
        /// Runs on first Load and on every UpdateControls call. It refreshes the bound data and
        /// turns off sorting and multi-select. It hides every column by setting VisibleIndex to -1,
        /// then shows five named columns in a fixed order with fixed widths, translated captions
        /// and read-only options.
        /// </summary>
        public void DoLoad()
        {
            this.gridControl_ModiLogList.RefreshDataSource();

            this.gridView_ModiLogList.OptionsCustomization.AllowSort = false;
            this.gridView_ModiLogList.OptionsSelection.MultiSelect = false;

            this.gridView_ModiLogList.GroupPanelText = "";

            this.gridView_ModiLogList.OptionsView.ColumnAutoWidth = false;
            this.gridView_ModiLogList.OptionsView.ShowGroupPanel = false;

            this.gridView_ModiLogList.DetailHeight = 100;

            for (int i = 0; i < this.gridView_ModiLogList.Columns.Count; i++)
            {
                this.gridView_ModiLogList.Columns[i].VisibleIndex = -1;
            }

            this.gridView_ModiLogList.Columns["IndexInList_1_Based"].VisibleIndex = 0;
            this.gridView_ModiLogList.Columns["IndexInList_1_Based"].Width = 50;
            this.gridView_ModiLogList.Columns["IndexInList_1_Based"].Caption = this.mainForm.phraseList["#"];
            this.gridView_ModiLogList.Columns["IndexInList_1_Based"].Options |= ColumnOptions.ReadOnly;
            this.gridView_ModiLogList.Columns["UserID"].VisibleIndex = 1;
            this.gridView_ModiLogList.Columns["UserID"].Width = 80;
            this.gridView_ModiLogList.Columns["UserID"].Caption = this.mainForm.phraseList["UserID"];
            this.gridView_ModiLogList.Columns["UserID"].Options |= ColumnOptions.ReadOnly;
            this.gridView_ModiLogList.Columns["ModifiedTime"].VisibleIndex = 2;
            this.gridView_ModiLogList.Columns["ModifiedTime"].Width = 100;
            this.gridView_ModiLogList.Columns["ModifiedTime"].Caption = this.mainForm.phraseList["DateTime"];
            this.gridView_ModiLogList.Columns["ModifiedTime"].Options |= ColumnOptions.ReadOnly;
            this.gridView_ModiLogList.Columns["Type"].VisibleIndex = 3;
            this.gridView_ModiLogList.Columns["Type"].Width = 100;
            this.gridView_ModiLogList.Columns["Type"].Caption = this.mainForm.phraseList["Type"];
            this.gridView_ModiLogList.Columns["Type"].Options |= ColumnOptions.ReadOnly;
            this.gridView_ModiLogList.Columns["Descriptions"].VisibleIndex = 4;
            this.gridView_ModiLogList.Columns["Descriptions"].Width = 200;
            this.gridView_ModiLogList.Columns["Descriptions"].Caption = this.mainForm.phraseList["Descriptions"];
            this.gridView_ModiLogList.Columns["Descriptions"].Options |= ColumnOptions.ReadOnly;
        }

        /// <summary>
        /// Keeps the grid just under the top bar dock control and fills the rest of the client
        /// area. For example, a 600x384 control with a 24-pixel bar gives a grid at (0,24) sized
        /// 600x360.
        /// </summary>
        private void ModiLogList_UserControl_SizeChanged(object sender, EventArgs e)
        {
            int barDockControlTop_Height = this.barDockControlTop.Size.Height;
            this.gridControl_ModiLogList.Location = new Point(0, barDockControlTop_Height);
            this.gridControl_ModiLogList.Size = new Size(this.ClientRectangle.Width, this.ClientRectangle.Height - barDockControlTop_Height);

        }


        public void UpdateControls()
        {
            DoLoad();
        }

        private void barButtonItem_ToPrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Without print report access, a translated message is shown and nothing is printed or
            // logged.
            if (!this.mainForm.accessesOpened.printReport)
            {
                MessageBox.Show(this.mainForm.phraseList["Print Report"] + ", " + this.mainForm.phraseList["Access have to be Opened"]);
                return;
            }

            // Gives ceil(Count/60) pages with a minimum of one. Count 0 gives 1/60+1 = 1, Count 60
            // gives 59/60+1 = 1, and Count 61 gives 60/60+1 = 2.
            printDocument1_totalPages = (Math.Abs(this.modiLogList.Count - 1)) / printDocument1_modiLogLinesPerPage + 1;

            // Limits the dialog to pages 1 through totalPages and preselects the whole range.
            this.printDocument1.PrinterSettings.MinimumPage = 1;
            this.printDocument1.PrinterSettings.MaximumPage = this.printDocument1_totalPages;
            this.printDocument1.PrinterSettings.FromPage = this.printDocument1.PrinterSettings.MinimumPage;
            this.printDocument1.PrinterSettings.ToPage = this.printDocument1.PrinterSettings.MaximumPage;

            PrintDialog printDialog1 = new PrintDialog();
            printDialog1.AllowPrintToFile = false;
            printDialog1.ShowNetwork = false;
            printDialog1.PrinterSettings = this.printDocument1.PrinterSettings;
            if (printDialog1.ShowDialog() != DialogResult.Cancel)
            {
                // Starts at -1 because printDocument1_PrintPage increments it before drawing, so
                // the first page drawn has index 0.
                this.printDocument1_currentPrintedPage = -1;
                this.printDocument1.Print();

                // The log entry is added only when the dialog was not cancelled, to the target
                // chosen by usage.
                switch (this.usage)
                {
                    case enum_Usages.modiLogList_Sequence:
                        this.sequence.AddModiLog(Sequence.enum_ModiLog_Type.Sequence_ToPrint_ModiLogList.ToString(), "");
                        break;
                    case enum_Usages.modiLogList_System:
                        this.mainForm.AddModiLog(SecurityDB.enum_ModiLog_Type.SecurityDB_ToPrint_ModiLogList.ToString(), "");
                        break;
                    default:
                        break;
                }
            }

        }

        /// <summary>
        /// Zero-based index of the page being drawn. The click handler and printDocument1_PrintPage
        /// share it across the calls of one print job.
        /// </summary>
        public int printDocument1_currentPrintedPage = -1;
        public int printDocument1_totalPages = 1;

        /// <summary>
        /// Rows per printed page; the page count and the row height both derive from it.
        /// </summary>
        public int printDocument1_modiLogLinesPerPage = 60;
        /// <summary>
        /// Draws one page per call: a title, a line with page number, time and current Windows
        /// user, then a bordered table with a header row and up to 60 log rows. When
        /// Printings.DrawThroughImage returns true, this call draws nothing itself.
        /// </summary>
        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            if (Printings.DrawThroughImage(sender, e, printDocument1_PrintPage))
                return;
            this.printDocument1_currentPrintedPage++;

            WindowsIdentity currentWindowsUser = WindowsIdentity.GetCurrent();
            string curretUserID = System.IO.Path.GetFileName(currentWindowsUser.Name);

            // The title box spans the margin width and one fortieth of the margin height.
            Rectangle titleRectangle = new Rectangle(e.MarginBounds.Left, e.MarginBounds.Top, e.MarginBounds.Width, e.MarginBounds.Height / 40);

            string toPrint = "";
            switch (this.usage)
            {
                case enum_Usages.modiLogList_Sequence:
                    toPrint = "ChromManager" + this.mainForm.phraseList["Sequence"] + this.mainForm.phraseList["Modification records"] + " (" + this.sequence.Name + ")";
                    break;
                case enum_Usages.modiLogList_System:
                    toPrint = this.mainForm.phraseList["System Events records"];
                    break;
                default:
                    break;
            }

            SolidBrush blackBrush = new SolidBrush(Color.Black);
            e.Graphics.DrawString(toPrint, GraphicRelateds.GetFont(e.Graphics, titleRectangle, toPrint, 6, null), blackBrush, titleRectangle);

            // The page and time line is three quarters of the margin width and one sixtieth of its
            // height, 3 pixels below the title.
            Rectangle pageAndTimeRectangle = new Rectangle(e.MarginBounds.Left, titleRectangle.Bottom + 3, e.MarginBounds.Width * 3 / 4, e.MarginBounds.Height / 60);

            toPrint = "Page " + (this.printDocument1_currentPrintedPage + 1).ToString() + " / " + this.printDocument1_totalPages.ToString();
            toPrint = toPrint + ", " + DateTime.Now.ToString() + ", by: " + curretUserID;
            e.Graphics.DrawString(toPrint, GraphicRelateds.GetFont(e.Graphics, pageAndTimeRectangle, toPrint, 6, null), blackBrush, pageAndTimeRectangle);

            // The table fills the margin area from 3 pixels below the page and time line down to
            // the bottom margin.
            Rectangle modiLogRectangle = new Rectangle(e.MarginBounds.Left, pageAndTimeRectangle.Bottom + 3, e.MarginBounds.Width, e.MarginBounds.Bottom - (pageAndTimeRectangle.Bottom + 3));
            Pen blackPen = new Pen(new SolidBrush(Color.Black), 1);
            e.Graphics.DrawRectangle(blackPen, modiLogRectangle);

            // Splits the table height into 61 rows, a header plus 60 items, capped at the page and
            // time line height. For example, a 900-unit table gives 900/61 = 14.75, truncated to
            // 14; 14 is kept unless that line is shorter.
            int modiLogRectangle_EachHeight = (int)((float)modiLogRectangle.Height / (float)(this.printDocument1_modiLogLinesPerPage + 1));
            if (modiLogRectangle_EachHeight > pageAndTimeRectangle.Height)
            {
                modiLogRectangle_EachHeight = pageAndTimeRectangle.Height;
            }

            // Column widths are 1, 3, 6, 6 and 9 twenty-fifths of the table width, placed left to
            // right with 1-pixel gaps. Each column draws a full-height divider at its right edge.
            Rectangle indexInList_1_BasedRectangle = new Rectangle(e.MarginBounds.Left, modiLogRectangle.Top, modiLogRectangle.Width * 1 / 25, modiLogRectangle_EachHeight);
            e.Graphics.DrawLine(blackPen, indexInList_1_BasedRectangle.Right, modiLogRectangle.Top, indexInList_1_BasedRectangle.Right, modiLogRectangle.Bottom);
            toPrint = this.mainForm.phraseList["#"];
            e.Graphics.DrawString(toPrint, GraphicRelateds.GetFont(e.Graphics, indexInList_1_BasedRectangle, toPrint, 6, null), blackBrush, indexInList_1_BasedRectangle);

            Rectangle userIDRectangle = new Rectangle(indexInList_1_BasedRectangle.Right + 1, modiLogRectangle.Top, modiLogRectangle.Width * 3 / 25, modiLogRectangle_EachHeight);
            e.Graphics.DrawLine(blackPen, userIDRectangle.Right, modiLogRectangle.Top, userIDRectangle.Right, modiLogRectangle.Bottom);
            toPrint = this.mainForm.phraseList["UserID"];
            e.Graphics.DrawString(toPrint, GraphicRelateds.GetFont(e.Graphics, userIDRectangle, toPrint, 6, null), blackBrush, userIDRectangle);

            Rectangle modifiedTimeRectangle = new Rectangle(userIDRectangle.Right + 1, modiLogRectangle.Top, modiLogRectangle.Width * 6 / 25, modiLogRectangle_EachHeight);
            e.Graphics.DrawLine(blackPen, modifiedTimeRectangle.Right, modiLogRectangle.Top, modifiedTimeRectangle.Right, modiLogRectangle.Bottom);
            toPrint = this.mainForm.phraseList["DateTime"];
            e.Graphics.DrawString(toPrint, GraphicRelateds.GetFont(e.Graphics, modifiedTimeRectangle, toPrint, 6, null), blackBrush, modifiedTimeRectangle);

            Rectangle typeRectangle = new Rectangle(modifiedTimeRectangle.Right + 1, modiLogRectangle.Top, modiLogRectangle.Width * 6 / 25, modiLogRectangle_EachHeight);
            e.Graphics.DrawLine(blackPen, typeRectangle.Right, modiLogRectangle.Top, typeRectangle.Right, modiLogRectangle.Bottom);
            toPrint = this.mainForm.phraseList["Type"];
            e.Graphics.DrawString(toPrint, GraphicRelateds.GetFont(e.Graphics, typeRectangle, toPrint, 6, null), blackBrush, typeRectangle);

            Rectangle descriptionsRectangle = new Rectangle(typeRectangle.Right + 1, modiLogRectangle.Top, modiLogRectangle.Width * 9 / 25, modiLogRectangle_EachHeight);
            e.Graphics.DrawLine(blackPen, descriptionsRectangle.Right, modiLogRectangle.Top, descriptionsRectangle.Right, modiLogRectangle.Bottom);
            toPrint = this.mainForm.phraseList["Descriptions"];
            e.Graphics.DrawString(toPrint, GraphicRelateds.GetFont(e.Graphics, descriptionsRectangle, toPrint, 6, null), blackBrush, descriptionsRectangle);

            // Item rows begin one pixel below the header cell.
            int toPrintTopY = indexInList_1_BasedRectangle.Bottom + 1;
            // Page p draws items p*60 through p*60+59 and stops at the list's end. For example,
            // page index 1 of a 130-item list draws items 60 to 119.
            for (int i = this.printDocument1_currentPrintedPage * this.printDocument1_modiLogLinesPerPage; i < (this.printDocument1_currentPrintedPage + 1) * this.printDocument1_modiLogLinesPerPage && i < this.modiLogList.Count; i++)
            {
                // Each row draws only the rule above itself.
                e.Graphics.DrawLine(blackPen, modiLogRectangle.Left, toPrintTopY, modiLogRectangle.Right, toPrintTopY);

                Rectangle toPrintRectangle = new Rectangle(indexInList_1_BasedRectangle.Left, toPrintTopY, indexInList_1_BasedRectangle.Width, modiLogRectangle_EachHeight);
                toPrint = (this.modiLogList[i] as ModiLog).IndexInList_1_Based.ToString();
                e.Graphics.DrawString(toPrint, GraphicRelateds.GetFont(e.Graphics, toPrintRectangle, toPrint, 6, null), blackBrush, toPrintRectangle);

                toPrintRectangle = new Rectangle(userIDRectangle.Left, toPrintTopY, userIDRectangle.Width, modiLogRectangle_EachHeight);
                toPrint = (this.modiLogList[i] as ModiLog).UserID;
                e.Graphics.DrawString(toPrint, GraphicRelateds.GetFont(e.Graphics, toPrintRectangle, toPrint, 6, null), blackBrush, toPrintRectangle);

                toPrintRectangle = new Rectangle(modifiedTimeRectangle.Left, toPrintTopY, modifiedTimeRectangle.Width, modiLogRectangle_EachHeight);
                toPrint = (this.modiLogList[i] as ModiLog).ModifiedTime;
                e.Graphics.DrawString(toPrint, GraphicRelateds.GetFont(e.Graphics, toPrintRectangle, toPrint, 6, null), blackBrush, toPrintRectangle);

                toPrintRectangle = new Rectangle(typeRectangle.Left, toPrintTopY, typeRectangle.Width, modiLogRectangle_EachHeight);
                toPrint = (this.modiLogList[i] as ModiLog).type;
                e.Graphics.DrawString(toPrint, GraphicRelateds.GetFont(e.Graphics, toPrintRectangle, toPrint, 6, null), blackBrush, toPrintRectangle);

                toPrintRectangle = new Rectangle(descriptionsRectangle.Left, toPrintTopY, descriptionsRectangle.Width, modiLogRectangle_EachHeight);
                toPrint = (this.modiLogList[i] as ModiLog).descriptions;
                e.Graphics.DrawString(toPrint, GraphicRelateds.GetFont(e.Graphics, toPrintRectangle, toPrint, 6, null), blackBrush, toPrintRectangle);

                toPrintTopY += modiLogRectangle_EachHeight;

                // After the last item, a closing rule goes under its row, since rows only draw the
                // rule above them.
                if (i == this.modiLogList.Count - 1)
                {
                    e.Graphics.DrawLine(blackPen, modiLogRectangle.Left, toPrintTopY, modiLogRectangle.Right, toPrintTopY);
                }
            }

            // HasMorePages makes PrintDocument call this handler again for the next page; on the
            // last page it stays false.
            if (this.printDocument1_currentPrintedPage + 1 < this.printDocument1_totalPages)
            {
                e.HasMorePages = true;
            }
        }



	}
}
