/*
 * Edits the per-component settings of one standard sample (concentration, whether it is used, data
 * channel and calculation factors) in a DevExpress grid bound to the sample's stdComponetList.
 * Load prepares the sample's calculation data, binds the grid, then shows and orders the columns
 * and hooks the grid events. Accepted cell edits and calc-factor dialog results are written into
 * the row's StdComponet, then the sample metadata, the standard curves in sequence.standards and
 * the calibration and calculation user controls are rebuilt. The caller must set sample, sequence,
 * mainForm and sequence_UserControl before showing the form, since Load and the handlers use them
 * without null checks. memberModified records any accepted change, and the OK button turns it into
 * DialogResult.OK or Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraBars;
using System.Threading;

namespace ChromManager
{
	/// <summary>
	/// Summary description for Components_StdSamples_Form.
	/// </summary>
	public class Components_StdSamples_Form : System.Windows.Forms.Form
	{
		#region controls
		/// <summary>
		/// Set to true by every accepted edit or factor change; simpleButton_OK_Click reads it to
		/// pick the dialog result.
		/// </summary>
		public bool memberModified = false;
		public Sequence sequence = null;
		public Sample sample = null;
		/// <summary>
		/// Assigned in Load from sample.calculations; grid row handles are used directly as indexes
		/// into this list.
		/// </summary>
		public StdComponetList stdComponetList = null;
		public MainForm mainForm = null;
		/// <summary>
		/// Only passed on to CalcFactorList_Form; nothing here reads it.
		/// </summary>
		public Sequence_Form sequence_Form = null;
		public Sequence_UserControl sequence_UserControl = null;

		public delegate void GridControl_StdComponetList_RefreshDataSourceDelegate();

		private DevExpress.XtraGrid.GridControl gridControl_StdComponetList;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView_StdComponetList;

		/// <summary>
		/// Rebuilt each time DO_Load_gridControl_StdComponetList runs and handed to channel cells
		/// by On_CustomRowCellEdit_gridView_StdComponetList.
		/// </summary>
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_UsedDataChannel;

		/// <summary>
		/// Created once in the constructor so the worker thread started from the mouse handler can
		/// marshal a grid refresh back onto the form's thread.
		/// </summary>
		public GridControl_StdComponetList_RefreshDataSourceDelegate gridControl_StdComponetList_RefreshDataSourceDelegate = null;
		#endregion

		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_calcFactorList;
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;


		#region Methods
		public Components_StdSamples_Form()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.gridControl_StdComponetList_RefreshDataSourceDelegate = new Components_StdSamples_Form.GridControl_StdComponetList_RefreshDataSourceDelegate(this.GridControl_StdComponetList_RefreshDataSource);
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
		//Since I can't restore this form with the VS designer, I turn to the old ways......
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The positions and sizes given here to the grid and the OK button are recomputed by
		/// Components_Form_SizeChanged whenever the form's size changes.
		/// </summary>
		private void InitializeComponent()
		{
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.gridControl_StdComponetList = new DevExpress.XtraGrid.GridControl();
			this.gridView_StdComponetList = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barButtonItem_calcFactorList = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_StdComponetList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_StdComponetList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(264, 320);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(192, 32);
			this.simpleButton_OK.TabIndex = 8;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// gridControl_StdComponetList
			// 
			this.gridControl_StdComponetList.EmbeddedNavigator.Name = "";
			this.gridControl_StdComponetList.Location = new System.Drawing.Point(8, 72);
			this.gridControl_StdComponetList.MainView = this.gridView_StdComponetList;
			this.gridControl_StdComponetList.Name = "gridControl_StdComponetList";
			this.gridControl_StdComponetList.Size = new System.Drawing.Size(696, 224);
			this.gridControl_StdComponetList.TabIndex = 9;
			this.gridControl_StdComponetList.Text = "gridControl1";
			// 
			// gridView_StdComponetList
			// 
			this.gridView_StdComponetList.GridControl = this.gridControl_StdComponetList;
			this.gridView_StdComponetList.Name = "gridView_StdComponetList";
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
																				  this.barButtonItem_calcFactorList});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 2;
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {																								  
                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_calcFactorList)});
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// barButtonItem_calcFactorList
			// 
			this.barButtonItem_calcFactorList.Caption = "Calculation factors";
			this.barButtonItem_calcFactorList.Id = 1;
			this.barButtonItem_calcFactorList.Name = "barButtonItem_calcFactorList";
			this.barButtonItem_calcFactorList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_calcFactorList_ItemClick);
			// 
			// Components_StdSamples_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(712, 382);
			this.ControlBox = false;
			this.Controls.Add(this.gridControl_StdComponetList);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "Components_StdSamples_Form";
			this.Text = "Components_StdSamples_Form";
			this.SizeChanged += new System.EventHandler(this.Components_Form_SizeChanged);
			this.Load += new System.EventHandler(this.Components_StdSamples_Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridControl_StdComponetList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_StdComponetList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void Components_StdSamples_Form_Load(object sender, System.EventArgs e)
		{
			// Widens the form to four fifths of the primary screen and keeps its height; for
			// example, a 1920-pixel screen gives a width of 1536.
			this.Size = new Size(Screen.PrimaryScreen.Bounds.Width * 4 / 5, this.Size.Height);

			// Order matters: default members are created and the calculation data is deserialized
			// before stdComponetList is read, so the grid binds to the loaded list.
			sample.CheckToCreateDefaultMembers();
			sample.calculations.CheckToDeSerializeFromIdle(sequence.Name);
			this.stdComponetList = sample.calculations.stdComponetList;

			// Binding makes the grid generate one column per bound field, and the column setup
			// below looks these columns up by field name.
			gridControl_StdComponetList.DataSource = stdComponetList;
	        
			//Since datagrid does NOT get doInvoke in the Load event,
			//this is needed !!!
			gridControl_StdComponetList.CreateControl();

			// Must run after binding and CreateControl, because it indexes columns that exist only
			// once the data source is applied.
			DO_Load_gridControl_StdComponetList();
			UpdatePhrases();
		}

		public void UpdatePhrases()
		{
			// The title shape is "Components(Standard Samples: <sample name>)", with both words
			// looked up in phraseList.
			this.Text = mainForm.phraseList["Components"] + "(" + mainForm.phraseList["Standard Samples"] + ": " + this.sample.Name + ")";
			this.Font = mainForm.UsedFont;

			this.barButtonItem_calcFactorList.Caption = mainForm.phraseList["Factors"] + "(" + mainForm.phraseList["For all Standard Level(s)"] + ")";
			this.barButtonItem_calcFactorList.UseOwnFont = true;
			this.barButtonItem_calcFactorList.OwnFont = mainForm.UsedFont;
		}

		public void Update_repositoryItemComboBox_UsedDataChannel()
		{
			// A new item is built on each call, holding the strings "1" to "n" for n used
			// detectors; with 3 detectors that is "1", "2", "3".
			this.repositoryItemComboBox_UsedDataChannel = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			for(int i = 0; i < sequence.usedDetectorList.Count; i ++)
			{
				this.repositoryItemComboBox_UsedDataChannel.Items.Add((i + 1).ToString());
			}
			this.repositoryItemComboBox_UsedDataChannel.AutoHeight = false;
			this.repositoryItemComboBox_UsedDataChannel.Name = "repositoryItemComboBox_UsedDataChannel";
		}


		public void DO_Load_gridControl_StdComponetList()
		{
			Update_repositoryItemComboBox_UsedDataChannel();

			this.gridView_StdComponetList.OptionsCustomization.AllowSort = false;		
			this.gridView_StdComponetList.OptionsSelection.MultiSelect = false; 
			this.gridView_StdComponetList.OptionsView.ColumnAutoWidth = false;
			this.gridView_StdComponetList.OptionsView.ShowGroupPanel = false;

			// Hides every generated column first, so only the columns listed below are shown, in
			// the order their VisibleIndex sets.
			for(int i = 0; i < this.gridView_StdComponetList.Columns.Count; i ++)
			{
				this.gridView_StdComponetList.Columns[i].VisibleIndex = -1;
			}

            // Fixed-left columns stay in view while the other columns scroll sideways.
            this.gridView_StdComponetList.Columns["IndexInList_1_Based"].VisibleIndex = 0;
			this.gridView_StdComponetList.Columns["IndexInList_1_Based"].Width = 80;
			this.gridView_StdComponetList.Columns["IndexInList_1_Based"].Caption = mainForm.phraseList["#"];
			this.gridView_StdComponetList.Columns["IndexInList_1_Based"].Options |=  DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
			this.gridView_StdComponetList.Columns["IndexInList_1_Based"].Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;

            this.gridView_StdComponetList.Columns["Name"].VisibleIndex = 1;
			this.gridView_StdComponetList.Columns["Name"].Width = 160;
			this.gridView_StdComponetList.Columns["Name"].Caption = mainForm.phraseList["Name"];
			this.gridView_StdComponetList.Columns["Name"].Options |=  DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
			this.gridView_StdComponetList.Columns["Name"].Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;

            this.gridView_StdComponetList.Columns["Time"].VisibleIndex = 2;
			this.gridView_StdComponetList.Columns["Time"].Width = 160;
			this.gridView_StdComponetList.Columns["Time"].Caption = mainForm.phraseList["Time"];
			this.gridView_StdComponetList.Columns["Time"].Options |=  DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

            this.gridView_StdComponetList.Columns["IsInternal"].VisibleIndex = 3;
			this.gridView_StdComponetList.Columns["IsInternal"].Width = 160;
            this.gridView_StdComponetList.Columns["IsInternal"].Caption = mainForm.phraseList["Is Internal"];
            this.gridView_StdComponetList.Columns["IsInternal"].Options |=  DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

            this.gridView_StdComponetList.Columns["LotCode"].VisibleIndex = 4;
			this.gridView_StdComponetList.Columns["LotCode"].Width = 160;
			this.gridView_StdComponetList.Columns["LotCode"].Caption = mainForm.phraseList["Lot Code"];
			this.gridView_StdComponetList.Columns["LotCode"].Options |=  DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

            // Concentration, Used, the factor columns and the channel column are not read-only, so
            // On_ValidatingEditor_gridView_StdComponetList checks their edits.
            this.gridView_StdComponetList.Columns["Conc_StdSamples"].VisibleIndex = 5;
			this.gridView_StdComponetList.Columns["Conc_StdSamples"].Width = 160;
			this.gridView_StdComponetList.Columns["Conc_StdSamples"].Caption = mainForm.phraseList["Concentration"];

            this.gridView_StdComponetList.Columns["IncludedForCalc_StdSamples"].VisibleIndex = 6;
			this.gridView_StdComponetList.Columns["IncludedForCalc_StdSamples"].Width = 60;
			this.gridView_StdComponetList.Columns["IncludedForCalc_StdSamples"].Caption = mainForm.phraseList["Used"];

			// Running VisibleIndex. For LCGC with 2 factors, the factors get 7 and 8 and the
			// channel gets 9; for other usages the channel gets 7.
			int allocatedIndex = 6;
			if(this.sequence.standards.usage == Standards.enum_Usage.LCGC)
			{
				for(int i = 0; i < this.sequence.calcFactorList_Standard.Count; i ++)
				{
					allocatedIndex ++;
					// The bound rows must have one field for each factor, named
					// "CalcFactor_StdSamples_0", "CalcFactor_StdSamples_1" and so on.
					string key = "CalcFactor_StdSamples_" + i.ToString();
					this.gridView_StdComponetList.Columns[key].VisibleIndex = allocatedIndex;
					this.gridView_StdComponetList.Columns[key].Width = 80;
					this.gridView_StdComponetList.Columns[key].Caption = this.sequence.calcFactorList_Standard[i].Name;
				}
			}

			allocatedIndex ++;
			
			this.gridView_StdComponetList.Columns["UsedDataChannel_1_Based_StdSamples"].VisibleIndex = allocatedIndex;
			this.gridView_StdComponetList.Columns["UsedDataChannel_1_Based_StdSamples"].Width = 60;
			this.gridView_StdComponetList.Columns["UsedDataChannel_1_Based_StdSamples"].Caption = mainForm.phraseList["Used Data Channel"];



			// These widths replace the ones set above, so the final width is 80 for every column
			// listed here and 100 for the channel column.
			this.gridView_StdComponetList.Columns["IndexInList_1_Based"].Width = 80;
			this.gridView_StdComponetList.Columns["Name"].Width = 80;

			this.gridView_StdComponetList.Columns["Time"].Width = 80;
			this.gridView_StdComponetList.Columns["IsInternal"].Width = 80;
			this.gridView_StdComponetList.Columns["LotCode"].Width = 80;

			this.gridView_StdComponetList.Columns["Conc_StdSamples"].Width = 80;
			this.gridView_StdComponetList.Columns["ConcUnit"].Width = 80;


			if(this.sequence.standards.usage == Standards.enum_Usage.LCGC)
			{
				for(int i = 0; i < this.sequence.calcFactorList_Standard.Count; i ++)
				{
					string key = "CalcFactor_StdSamples_" + i.ToString();
					this.gridView_StdComponetList.Columns[key].Width = 80;
				}
			}

			this.gridView_StdComponetList.Columns["UsedDataChannel_1_Based_StdSamples"].Width = 100;

			//Load events
			this.gridView_StdComponetList.ValidatingEditor -= new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_StdComponetList);
			this.gridView_StdComponetList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_StdComponetList);
			this.gridView_StdComponetList.CustomRowCellEdit -= new CustomRowCellEditEventHandler(On_CustomRowCellEdit_gridView_StdComponetList);
			this.gridView_StdComponetList.CustomRowCellEdit += new CustomRowCellEditEventHandler(On_CustomRowCellEdit_gridView_StdComponetList);	

			this.gridView_StdComponetList.CustomDrawCell -= new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_StdComponetList_CustomDrawCell);
			this.gridView_StdComponetList.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_StdComponetList_CustomDrawCell);
			this.gridView_StdComponetList.MouseDown -= new MouseEventHandler(this.gridView_StdComponetList_MouseDown);
			this.gridView_StdComponetList.MouseDown += new MouseEventHandler(this.gridView_StdComponetList_MouseDown);
		}

		/// <summary>
		/// Gives the channel cells the combo box of detector numbers; all other cells keep their
		/// default editor.
		/// </summary>
		private void On_CustomRowCellEdit_gridView_StdComponetList(object sender, CustomRowCellEditEventArgs e)
		{
			if(e.Column.FieldName == "UsedDataChannel_1_Based_StdSamples")
			{
				e.RepositoryItem = repositoryItemComboBox_UsedDataChannel;
			}
		}


		/// <summary>
		/// Paints only the concentration and factor cells; returning without setting Handled leaves
		/// the other cells to the grid's own drawing.
		/// </summary>
		private void gridView_StdComponetList_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView gridView = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
			// The row handle is used as the list index, and the referring level decides how the
			// concentration cell is painted.
			StdComponet stdComponet = (StdComponet)this.stdComponetList[e.RowHandle];
			StdLevel stdLevel =  stdComponet.GetReferingStdLevel_StdSamples();

			if(e.Column.FieldName == "Conc_StdSamples")
			{				
				// With a level that is excluded from calculation, the value is drawn grey with a
				// "(Not used)" suffix; with no level, only "Not used" is drawn.
				if(stdLevel != null)
				{
					if(stdLevel.IncludedForCalc == false)
					{
						string s = stdComponet.Conc_StdSamples.ToString() + "(" + mainForm.phraseList["Not used"] + ")";

						// GetFont picks a font based on UsedFont, the cell bounds and the whole
						// string.
						Font fontToDraw = GraphicRelateds.GetFont(e.Graphics, e.Bounds, s, GraphicRelateds.enum_RegardedStringLength_For_RezingFont.Full, mainForm.UsedFont);						
						e.Graphics.DrawString(s, fontToDraw, new SolidBrush(Color.Gray), e.Bounds);
						e.Handled = true;
						return;
					}
				}
				else
				{
					Font fontToDraw = GraphicRelateds.GetFont(e.Graphics, e.Bounds, mainForm.phraseList["Not used"], GraphicRelateds.enum_RegardedStringLength_For_RezingFont.Full, mainForm.UsedFont);						
					e.Graphics.DrawString(mainForm.phraseList["Not used"], fontToDraw, new SolidBrush(Color.Gray), e.Bounds);
					e.Handled = true;
					return;
				}
			}

			else if(e.Column.FieldName.IndexOf("CalcFactor_StdSamples_") > -1)
			{
				// The text is "* " when toMultiplyOrDevide is true and "/ " otherwise, followed by
				// the factor rounded to 3 places; a multiply factor of 1.23456 shows "* 1.235".
				CalcFactor cf = stdComponet.Get_CalcFactor_StdSamples(e.Column.FieldName);
				if(cf != null)
				{		
					string s = "";
					if(cf.toMultiplyOrDevide == true)
					{
						s = "* ";
					}
					else
					{
						s = "/ ";
					}
					s += Math.Round(cf.factor, 3);

					Font fontToDraw = GraphicRelateds.GetFont(e.Graphics, e.Bounds, s, GraphicRelateds.enum_RegardedStringLength_For_RezingFont.Full, mainForm.UsedFont);
					e.Graphics.DrawString(s, fontToDraw, new SolidBrush(Color.Black), e.Bounds);
					e.Handled = true;
					return;
				}
				else
				{	
					Font fontToDraw = GraphicRelateds.GetFont(e.Graphics, e.Bounds, mainForm.phraseList["Not used"], GraphicRelateds.enum_RegardedStringLength_For_RezingFont.Full, mainForm.UsedFont);						
					e.Graphics.DrawString(mainForm.phraseList["Not used"], fontToDraw, new SolidBrush(Color.Gray), e.Bounds);
					e.Handled = true;
					return;
				}
			}
		}

		/// <summary>
		/// Checks and applies an edit in the focused cell, recomputes the affected curves, then
		/// refreshes calibration data and the two sequence user controls.
		/// </summary>
		private void On_ValidatingEditor_gridView_StdComponetList(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
		{
			// While stepsScheduler is set, the sequence is treated as running, and every edit is
			// rejected with a message.
			if(this.sequence.stepsScheduler != null)
			{
				MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
				e.Valid = false;
				return;
			}

			DevExpress.XtraGrid.Views.Grid.GridView gridView = (DevExpress.XtraGrid.Views.Grid.GridView)sender;	
			// A focused handle that is negative or past the end of the list leaves without any
			// recompute.
			if(gridView.FocusedRowHandle < 0 || gridView.FocusedRowHandle >= this.stdComponetList.Count)
			{
				return;
			}
			StdComponet stdComponet = (StdComponet)this.stdComponetList[gridView.FocusedRowHandle];
			// The matching component in the sequence-level standards list is found by IndexInList;
			// its IsInternal flag decides which curves are rebuilt.
			StdComponet stdComponet_Std = (StdComponet)this.sequence.standards.stdComponetList[stdComponet.IndexInList];

			if(gridView.FocusedColumn.FieldName == "UsedDataChannel_1_Based_StdSamples")
			{
				StdLevel stdLevel = stdComponet.GetReferingStdLevel_StdSamples();
				if(stdLevel == null)
				{
					MessageBox.Show(mainForm.phraseList["The Conc does not exist, use available one instead"]);
					return;
				}
				
				// Contains compares e.Value against the string items "1".."n", so a channel
				// outside the detector count is rejected with ErrorText.
				if(repositoryItemComboBox_UsedDataChannel.Items.Contains(e.Value) == false)
				{
					e.ErrorText = mainForm.phraseList["The Channel index does not exist, use available one instead"];
					e.Valid = false;
					return;
				}
				else if(stdComponet.UsedDataChannel_1_Based_StdSamples != Convert.ToInt32(e.Value))
				{
					stdComponet.UsedDataChannel_1_Based_StdSamples = Convert.ToInt32(e.Value);

					// A non-internal component refreshes its own metadata and curve, or the single
					// GPC curve; an internal one refreshes all metadata with a null component and
					// all standard curves.
					if(stdComponet_Std.IsInternal == false)
					{
						this.sample.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, false, stdComponet_Std);
						if(this.sequence.standards.usage == Standards.enum_Usage.GPC)
						{
							this.sequence.standards.UpdateStandardCurve_GPC();
						}
						else
						{
							this.sequence.standards.UpdateOneStandardCurve(stdComponet_Std);
						}
					}
					else
					{
						this.sample.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, false, null);
						this.sequence.standards.UpdateAllStandardCurve();
					}
					this.memberModified = true;
				}
			}

			else if(gridView.FocusedColumn.FieldName == "Conc_StdSamples") 
			{
				// For internal components there is no check, no assignment here and no curve
				// update.
				if(stdComponet_Std.IsInternal == false) 
				{
					// Negative values are rejected; zero is accepted.
					if(Convert.ToDouble(e.Value) >= 0)
					{
						// The new value is compared as a float, so an unchanged value skips the
						// recompute and leaves memberModified as it was.
						if(stdComponet.Conc_StdSamples != (float)Convert.ToDouble(e.Value))
						{
							stdComponet.Conc_StdSamples = (float)Convert.ToDouble(e.Value);

							if(this.sequence.standards.usage == Standards.enum_Usage.GPC)
							{
								this.sequence.standards.UpdateStandardCurve_GPC();
							}
							else
							{
								this.sequence.standards.UpdateOneStandardCurve(stdComponet_Std);
							}
							this.memberModified = true;
						}
					}
					else
					{
						e.ErrorText = mainForm.phraseList["The Conc does not exist, use available one instead"];
						e.Valid = false;
					}
				}
			}

			else if(gridView.FocusedColumn.FieldName == "IncludedForCalc_StdSamples" && stdComponet_Std.IsInternal == false) 
			{
				StdLevel stdLevel = stdComponet.GetReferingStdLevel_StdSamples();
				if(stdLevel == null)
				{
					MessageBox.Show(mainForm.phraseList["The Conc does not exist, use available one instead"]);
					return;
				}

				if(stdComponet.IncludedForCalc_StdSamples != Convert.ToBoolean(e.Value))
				{
					bool bool_OK = true;
					// Switching a component off is refused when its parent StdLevelList has
					// exactly one level included for calculation, so at least one level stays in
					// use.
					if(stdComponet.IncludedForCalc_StdSamples == true)
					{
						StdLevelList tempStdLevelList = (StdLevelList)stdLevel.Get_ParentObject("StdLevelList");
						if(tempStdLevelList.GetCounts_LevelIncludedForCalc() == 1)
						{
							bool_OK = false;
							MessageBox.Show(mainForm.phraseList["At least One Standard Level(s) have to be used"]);
						}
					}

					if(bool_OK)
					{
						stdComponet.IncludedForCalc_StdSamples = Convert.ToBoolean(e.Value);
						this.sample.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, false, stdComponet_Std);
						if(this.sequence.standards.usage == Standards.enum_Usage.GPC)
						{
							this.sequence.standards.UpdateStandardCurve_GPC();
						}
						else
						{
							this.sequence.standards.UpdateOneStandardCurve(stdComponet_Std);
						}
						this.memberModified = true;
					}
				}
			}

			// Every validation that reaches this point, changed or not, rebuilds the calibration
			// data for the current usage and reloads both user controls.
			if(this.sequence.standards.usage == Standards.enum_Usage.LCGC)
			{
				this.sequence.standards.Update_caliCurveData();
			}
			else if(this.sequence.standards.usage == Standards.enum_Usage.GPC)
			{
				this.sequence.standards.Update_caliCurveData_GPC();
			}
			
			this.sequence_UserControl.caliCurves_UserControl.DoLoad();

			this.sequence.Update_stdComponetList_Calculations_UserControl(this.sequence_UserControl.stdComponetList_Calculations_UserControl);
		}

		/// <summary>
		/// Runs on a worker thread; BeginInvoke queues the refresh delegate onto the form's thread.
		/// </summary>
		private void Thread_gridControl_StdComponetList_RefreshDataSource()
		{
			Threadings.BeginInvoke(this, this.gridControl_StdComponetList_RefreshDataSourceDelegate, new object[0]);
		}

		public void GridControl_StdComponetList_RefreshDataSource()
		{
			this.gridControl_StdComponetList.RefreshDataSource();
		}

		private void Components_Form_SizeChanged(object sender, System.EventArgs e)
		{
			// The grid sits under the toolbar at full width and leaves the button height plus 5
			// pixels free at the bottom; the button is centred on the bottom edge. With a 700x400
			// client area, a 24-pixel toolbar and a 192x32 button, the grid is 700x339 at (0,24)
			// and the button is at (254,368).
			int headHeight = this.barDockControlTop.Size.Height;
			this.gridControl_StdComponetList.Location = new System.Drawing.Point(0, 0 + headHeight);
			this.gridControl_StdComponetList.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height - headHeight - this.simpleButton_OK.Size.Height - 5);
			this.simpleButton_OK.Location = new System.Drawing.Point(this.ClientRectangle.Width/2 - this.simpleButton_OK.Size.Width/2, this.ClientRectangle.Height - this.simpleButton_OK.Size.Height);
		}

		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			// Runs on every OK click, whether or not anything changed.
			this.sample.calculations.CheckToReleaseLargeArrayForIdle();
			
			// The result is OK only when something was changed, and Cancel otherwise, even though
			// the OK button was pressed.
			if(this.memberModified == true)
			{
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				this.DialogResult = DialogResult.Cancel;
			}
		}
		#endregion

		/// <summary>
		/// Opens the calculation factor list for the whole sequence; on OK, the columns are rebuilt
		/// because DO_Load reads the factor count again.
		/// </summary>
		private void barButtonItem_calcFactorList_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			CalcFactorList_Form calcFactorList_Form = new CalcFactorList_Form();
			calcFactorList_Form.sequence = this.sequence;
			calcFactorList_Form.mainForm = this.mainForm;
			calcFactorList_Form.sequence_Form = this.sequence_Form;
			calcFactorList_Form.sequence_UserControl = this.sequence_UserControl;
			
			calcFactorList_Form.standards = this.sequence.standards;
			calcFactorList_Form.calcFactorList = this.sequence.calcFactorList_Standard;

			DialogResult dr = calcFactorList_Form.ShowDialog(this);

			if(dr == DialogResult.OK)
			{
				this.DO_Load_gridControl_StdComponetList();
				this.memberModified = true;
			}
		}

		private void gridView_StdComponetList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only clicks that hit a row cell are handled; headers and empty space return at once.
			GridHitInfo info = this.gridView_StdComponetList.CalcHitInfo(new Point(e.X, e.Y));
			if(info.InRowCell == false)
			{
				return;
			}

			StdComponet stdComponet = (StdComponet)this.stdComponetList[info.RowHandle];
			StdComponet stdComponet_Std = (StdComponet)this.sequence.standards.stdComponetList[stdComponet.IndexInList];
			// A non-internal component without a referring level shows the message on a click in
			// any of its cells, not only in factor cells.
			if(stdComponet_Std.IsInternal == false)
			{
				StdLevel stdLevel = stdComponet.GetReferingStdLevel_StdSamples();
				if(stdLevel == null)
				{
					MessageBox.Show(mainForm.phraseList["The Conc does not exist, use available one instead"]);
					return;
				}
			}
							
			
			if(info.Column.FieldName.IndexOf("CalcFactor_StdSamples_") > -1)
			{
				// Set_CalcFactor_StdSamples returns true when the dialog's calcFactor_New was
				// applied as a change; only then does the full recompute run.
				CalcFactor cf = stdComponet.Get_CalcFactor_StdSamples(info.Column.FieldName);
				CalcFactor_Form frm = new CalcFactor_Form(cf, this.mainForm);
				DialogResult dr = frm.ShowDialog(this);
				if(dr == DialogResult.OK)
				{
					bool bool_New = stdComponet.Set_CalcFactor_StdSamples(info.Column.FieldName, frm.calcFactor_New); 
					if(bool_New == true)
					{
						// The same branching as a channel change: the component's own curve for
						// non-internal components, and all curves for internal ones.
						if(stdComponet_Std.IsInternal == false)
						{
							this.sample.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, false, stdComponet_Std);
							if(this.sequence.standards.usage == Standards.enum_Usage.GPC)
							{
								this.sequence.standards.UpdateStandardCurve_GPC();
							}
							else
							{
								this.sequence.standards.UpdateOneStandardCurve(stdComponet_Std);
							}
						}
						else
						{
							this.sample.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, false, null);
							this.sequence.standards.UpdateAllStandardCurve();
						}
						this.memberModified = true;

						if(this.sequence.standards.usage == Standards.enum_Usage.LCGC)
						{
							this.sequence.standards.Update_caliCurveData();
						}
						else if(this.sequence.standards.usage == Standards.enum_Usage.GPC)
						{
							this.sequence.standards.Update_caliCurveData_GPC();
						}
			
						this.sequence_UserControl.caliCurves_UserControl.DoLoad();

						this.sequence.Update_stdComponetList_Calculations_UserControl(this.sequence_UserControl.stdComponetList_Calculations_UserControl);

						// The grid refresh is started on a new thread, which only queues the
						// refresh back onto the UI thread through BeginInvoke.
						Thread thread = new Thread(new ThreadStart(Thread_gridControl_StdComponetList_RefreshDataSource));
						thread.Start();
					}
				}
			}
		}
	}
}
