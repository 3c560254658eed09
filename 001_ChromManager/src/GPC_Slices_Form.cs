using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraVerticalGrid;

namespace ChromManager
{
	/// <summary>
	/// Summary description for GPC_Slices_Form.
	/// </summary>
	public class GPC_Slices_Form : System.Windows.Forms.Form
	{
		private DevExpress.XtraGrid.GridControl gridControl_GPC_Slices;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView_GPC_Slices;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MainForm mainForm=null;
		public Peak peak=null;
		public Standards standards=null;
		/// <summary>
		/// One font is shared by every cell the custom draw handler paints, so it is created once
		/// per form rather than on every draw.
		/// </summary>
		Font textFont_On_CustomDrawCell=new Font("Arial",10.0f,FontStyle.Regular,GraphicsUnit.Point,((System.Byte)(136)));

		/// <summary>
		/// The three references are stored here and read later by the Load and draw handlers, so
		/// none of them may be null by the time the form loads.
		/// </summary>
		public GPC_Slices_Form(Peak peak,MainForm mainForm,Standards standards)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.peak=peak;
			this.mainForm=mainForm;
			this.standards=standards;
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
			this.gridControl_GPC_Slices = new DevExpress.XtraGrid.GridControl();
			this.gridView_GPC_Slices = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_GPC_Slices)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_GPC_Slices)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl_GPC_Slices
			// 
			// 
			// gridControl_GPC_Slices.EmbeddedNavigator
			// 
			this.gridControl_GPC_Slices.EmbeddedNavigator.Name = "";
			this.gridControl_GPC_Slices.Location = new System.Drawing.Point(24, 40);
			this.gridControl_GPC_Slices.MainView = this.gridView_GPC_Slices;
			this.gridControl_GPC_Slices.Name = "gridControl_GPC_Slices";
			this.gridControl_GPC_Slices.Size = new System.Drawing.Size(504, 192);
			this.gridControl_GPC_Slices.TabIndex = 0;
			this.gridControl_GPC_Slices.Text = "gridControl1";
			// 
			// gridView_GPC_Slices
			// 
			this.gridView_GPC_Slices.GridControl = this.gridControl_GPC_Slices;
			this.gridView_GPC_Slices.Name = "gridView_GPC_Slices";
			this.gridView_GPC_Slices.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_GPC_Slices_CustomDrawCell);
			// 
			// GPC_Slices_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(704, 382);
			this.Controls.Add(this.gridControl_GPC_Slices);
			this.Name = "GPC_Slices_Form";
			this.Text = "GPC_Slices_Form";
			this.SizeChanged += new System.EventHandler(this.GPC_Slices_Form_SizeChanged);
			this.Load += new System.EventHandler(this.GPC_Slices_Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridControl_GPC_Slices)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_GPC_Slices)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void GPC_Slices_Form_Load(object sender, System.EventArgs e)
		{
			DO_Load_gridControl_GPC_Slices();
		}

		private void DO_Load_gridControl_GPC_Slices()
		{
			// Binding creates one column per bound field, and the lookups by name below assume the
			// slice items expose fields with exactly these names.
			gridControl_GPC_Slices.DataSource=peak.GPC_Slices;
			gridView_GPC_Slices.OptionsCustomization.AllowSort=false;
			gridView_GPC_Slices.OptionsSelection.MultiSelect=false;
			gridView_GPC_Slices.GroupPanelText="";
			gridView_GPC_Slices.OptionsView.ColumnAutoWidth=true;
			gridView_GPC_Slices.OptionsView.ShowGroupPanel=false;
			gridView_GPC_Slices.DetailHeight=100;

			// Hiding every column first means only the columns given a position below are shown,
			// and in that order.
			for(int i=0;i<gridView_GPC_Slices.Columns.Count;i++)
			{gridView_GPC_Slices.Columns[i].VisibleIndex=-1;}

			// j holds the last position used and is incremented before each shown column, so
			// positions run from 0 without gaps. With universal calibration the order is # 0, RV
			// 1, Ms 2, IV 3, Height 4, Mw_Acc 5 and Mw_Dif 6; without it, Height takes 3 and
			// Mw_Dif ends at 5.
			int j=-1;
			//-------------------------------------------------------------------
			j++;
			gridView_GPC_Slices.Columns["IndexInList_1_Based"].VisibleIndex=j;
			gridView_GPC_Slices.Columns["IndexInList_1_Based"].Width=60;
			gridView_GPC_Slices.Columns["IndexInList_1_Based"].Caption=mainForm.phraseList["#"];
			// OR-ing in ReadOnly keeps whatever options the column already had.
			gridView_GPC_Slices.Columns["IndexInList_1_Based"].Options=gridView_GPC_Slices.Columns["IndexInList_1_Based"].Options|ColumnOptions.ReadOnly;
			//-------------------------------------------------------------------
			j++;
			gridView_GPC_Slices.Columns["RV"].VisibleIndex=j;
			gridView_GPC_Slices.Columns["RV"].Width=100;
			gridView_GPC_Slices.Columns["RV"].Caption=mainForm.phraseList["RV"];
			gridView_GPC_Slices.Columns["RV"].Options=gridView_GPC_Slices.Columns["RV"].Options|ColumnOptions.ReadOnly;
			//-------------------------------------------------------------------
			j++;
			gridView_GPC_Slices.Columns["Ms"].VisibleIndex=j;
			gridView_GPC_Slices.Columns["Ms"].Width=100;
			gridView_GPC_Slices.Columns["Ms"].Caption=mainForm.phraseList["Ms"];
			gridView_GPC_Slices.Columns["Ms"].Options=gridView_GPC_Slices.Columns["Ms"].Options|ColumnOptions.ReadOnly;
			//-------------------------------------------------------------------
			if(standards.gPCCaliType==Standards.enum_GPCCaliType.GPCCaliType_Universal)
			{
				// j advances only when IV is shown, so the columns after it move up one position
				// when it is hidden.
				j++;
				gridView_GPC_Slices.Columns["IV"].VisibleIndex=j;
				gridView_GPC_Slices.Columns["IV"].Width=100;
				gridView_GPC_Slices.Columns["IV"].Caption=mainForm.phraseList["IV"];
				gridView_GPC_Slices.Columns["IV"].Options=gridView_GPC_Slices.Columns["IV"].Options|ColumnOptions.ReadOnly;
			}
			else
			{
				gridView_GPC_Slices.Columns["IV"].VisibleIndex=-1;
			}
			//-------------------------------------------------------------------
			j++;
			gridView_GPC_Slices.Columns["Height"].VisibleIndex=j;
			gridView_GPC_Slices.Columns["Height"].Width=100;
			gridView_GPC_Slices.Columns["Height"].Caption=mainForm.phraseList["Height"];
			gridView_GPC_Slices.Columns["Height"].Options=gridView_GPC_Slices.Columns["Height"].Options|ColumnOptions.ReadOnly;
			//-------------------------------------------------------------------
			j++;
			gridView_GPC_Slices.Columns["Mw_Acc"].VisibleIndex=j;
			gridView_GPC_Slices.Columns["Mw_Acc"].Width=100;
			gridView_GPC_Slices.Columns["Mw_Acc"].Caption=mainForm.phraseList["Mw_Acc"];
			gridView_GPC_Slices.Columns["Mw_Acc"].Options=gridView_GPC_Slices.Columns["Mw_Acc"].Options|ColumnOptions.ReadOnly;
			//-------------------------------------------------------------------
			j++;
			gridView_GPC_Slices.Columns["Mw_Dif"].VisibleIndex=j;
			gridView_GPC_Slices.Columns["Mw_Dif"].Width=100;
			gridView_GPC_Slices.Columns["Mw_Dif"].Caption=mainForm.phraseList["Mw_Dif"];
			gridView_GPC_Slices.Columns["Mw_Dif"].Options=gridView_GPC_Slices.Columns["Mw_Dif"].Options|ColumnOptions.ReadOnly;
			//-------------------------------------------------------------------

			GPC_Slices_Form_SizeChanged(null,null);

			// The window title gets the localized '#' phrase and the peak's 1-based index appended
			// to its designer text.
			this.Text=this.Text+" : "+mainForm.phraseList["#"]+peak.IndexInList_1_Based;
		}

		/// <summary>
		/// The sender and event arguments are ignored, which lets the load code call this directly
		/// with nulls. The handler overrides the designer position of 24,40, so the grid fills the
		/// whole client area.
		/// </summary>
		private void GPC_Slices_Form_SizeChanged(object sender, System.EventArgs e)
		{
			gridControl_GPC_Slices.Width=this.ClientRectangle.Width;
			gridControl_GPC_Slices.Height=this.ClientRectangle.Height;
			gridControl_GPC_Slices.Left=0;
			gridControl_GPC_Slices.Top=0;
		}
		
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult=DialogResult.OK;
		}

		private void gridView_GPC_Slices_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView View=((DevExpress.XtraGrid.Views.Grid.GridView)sender);
			// Uses the row handle directly as an index into peak.GPC_Slices, so it relies on each
			// row handle being that slice's position in the list.
			GPCSlice gPCSlice=peak.GPC_Slices[e.RowHandle];
			string displayedPeakPropertyString_Without_displayedPeakProperty=
				gPCSlice.GetDisplayedPeakPropertyString_Without_displayedPeakProperty(e.Column.FieldName);

			SizeF sizeF=e.Graphics.MeasureString(displayedPeakPropertyString_Without_displayedPeakProperty,textFont_On_CustomDrawCell);
			// Right-aligns the text at the top of the cell: with a right edge of 300 and a
			// measured width of 40, drawing starts at x 260.
			PointF pointF=new PointF(e.Bounds.Right-sizeF.Width,e.Bounds.Top);
			e.Graphics.DrawString(displayedPeakPropertyString_Without_displayedPeakProperty,
				textFont_On_CustomDrawCell,new System.Drawing.SolidBrush(System.Drawing.Color.Black), pointF);
			// Marking the event handled stops the grid's default drawing, so only the text drawn
			// here appears in the cell.
			e.Handled=true;
		}
	}//End For GPC_Slices_Form class
}//End For ChromManager namespace
