using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.BandedGrid;

using System.Xml.Serialization;

namespace ChromManager
{
    partial class ModiLogList_UserControl
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

        public DevExpress.XtraGrid.GridControl gridControl_ModiLogList;
        public DevExpress.XtraGrid.Views.Grid.GridView gridView_ModiLogList;

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;

        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ToPrint;
        private PrintDocument printDocument1;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl_ModiLogList = new DevExpress.XtraGrid.GridControl();
            this.gridView_ModiLogList = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonItem_ToPrint = new DevExpress.XtraBars.BarButtonItem();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_ModiLogList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_ModiLogList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // gridControl_ModiLogList
            this.gridControl_ModiLogList.EmbeddedNavigator.Name = "";
            this.gridControl_ModiLogList.Location = new System.Drawing.Point(48, 64);
            this.gridControl_ModiLogList.MainView = this.gridView_ModiLogList;
            this.gridControl_ModiLogList.Name = "gridControl_ModiLogList";
            this.gridControl_ModiLogList.TabIndex = 0;
            this.gridControl_ModiLogList.Text = "gridControl1";
            // gridView_ModiLogList
            this.gridView_ModiLogList.GridControl = this.gridControl_ModiLogList;
            this.gridView_ModiLogList.Name = "gridView_ModiLogList";
            this.gridView_ModiLogList.OptionsView.ShowGroupPanel = false;
            // barManager1
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem_ToPrint});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 1;
            // bar1
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ToPrint)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // barButtonItem_ToPrint
            this.barButtonItem_ToPrint.Caption = "To Print";
            this.barButtonItem_ToPrint.Id = 0;
            this.barButtonItem_ToPrint.Name = "barButtonItem_ToPrint";
            this.barButtonItem_ToPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ToPrint_ItemClick);
            // printDocument1
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            // ModiLogList_UserControl
            this.Controls.Add(this.gridControl_ModiLogList);
            this.Controls.Add(this.barDockControlTop);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Name = "ModiLogList_UserControl";
            this.Size = new System.Drawing.Size(600, 384);
            this.Load += new System.EventHandler(this.ModiLogList_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.ModiLogList_UserControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_ModiLogList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_ModiLogList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
