/*
 * Lets the user edit one list of calculation factors in a DevExpress grid. The list is either the
 * sequence's standard list or, for any other list, the unknown-sample list. The caller must set
 * sequence, mainForm, calcFactorList and sequence_UserControl before the form loads, because Load
 * and every handler use them without null checks. Cell edits pass through ValidatingEditor, and
 * the Add, Insert and Remove menu items change the list directly; each change is propagated
 * through PropagateCalcFactor on the matching sequence list, and the calibration data and any open
 * sequence views are then refreshed. Every successful change sets memberModified, which the OK
 * button turns into DialogResult.OK or Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;


using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;


namespace ChromManager
{
	/// <summary>
	/// Summary description for CalcFactorList_Form.
	/// </summary>
	public class CalcFactorList_Form : System.Windows.Forms.Form
	{
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarSubItem barSubItem_calcFactorList;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Add;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Insert;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Remove;
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		private DevExpress.XtraGrid.GridControl gridControl_CalcFactorList;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView_CalcFactorList;
		/// <summary>
		/// Created in Load rather than in InitializeComponent, because its items depend on which
		/// list is edited. CustomRowCellEdit attaches it to ApplyType cells, and its items are also
		/// the full set of values validation accepts.
		/// </summary>
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_ApplyType;

		/// <summary>
		/// Context set by the caller. The code below uses sequence, mainForm, calcFactorList and
		/// sequence_UserControl without null checks, so they must be assigned before the form is
		/// shown.
		/// </summary>
		public Sequence sequence = null;
		public Standards standards = null;
		/// <summary>
		/// Compared by reference with sequence.calcFactorList_Standard to pick standard or unknown
		/// mode: the combo items, the window title and which sequence list receives propagation all
		/// follow from that test.
		/// </summary>
		public CalcFactorList calcFactorList = null;
		public StepList stepList = null;
		public SamplePlate samplePlate = null;
		public MainForm mainForm = null;
		public Sequence_Form sequence_Form = null;
		public Sequence_UserControl sequence_UserControl = null;

		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set true by any successful edit, add, insert or remove, and never reset here; the OK
		/// button reads it to choose the dialog result.
		/// </summary>
		public bool memberModified = false;

		public CalcFactorList_Form()
		{
			//
			// Required for Windows Form Designer support
			//

			InitializeComponent();


			// Binds the delegate that
			// Thread_gridControl_CalcFactorList_Do_ValidatingEditor_dataChanged queues onto this
			// form's thread, so it must exist before that method is called.
			gridControl_CalcFactorList_Do_ValidatingEditor_dataChangedDelegate = new GridControl_CalcFactorList_Do_ValidatingEditor_dataChangedDelegate( GridControl_CalcFactorList_Do_ValidatingEditor_dataChanged );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Standard dispose pattern: owned components are released only on an explicit dispose,
			// never from a finalizer.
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
			this.gridControl_CalcFactorList = new DevExpress.XtraGrid.GridControl();
			this.gridView_CalcFactorList = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barSubItem_calcFactorList = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_Add = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Insert = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Remove = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_CalcFactorList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_CalcFactorList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl_CalcFactorList
			// 
			this.gridControl_CalcFactorList.EmbeddedNavigator.Name = "";
			this.gridControl_CalcFactorList.Location = new System.Drawing.Point(8, 32);
			this.gridControl_CalcFactorList.MainView = this.gridView_CalcFactorList;
			this.gridControl_CalcFactorList.Name = "gridControl_CalcFactorList";
			this.gridControl_CalcFactorList.Size = new System.Drawing.Size(744, 152);
			this.gridControl_CalcFactorList.TabIndex = 5;
			this.gridControl_CalcFactorList.Text = "gridControl1";
			this.gridControl_CalcFactorList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
																													   this.gridView_CalcFactorList});
			// 
			// gridView_CalcFactorList
			// 
			this.gridView_CalcFactorList.GridControl = this.gridControl_CalcFactorList;
			this.gridView_CalcFactorList.Name = "gridView_CalcFactorList";
			this.gridView_CalcFactorList.OptionsView.ShowGroupPanel = false;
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
																				  this.barSubItem_calcFactorList,
																				  this.barButtonItem_Add,
																				  this.barButtonItem_Insert,
																				  this.barButtonItem_Remove});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 4;
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_calcFactorList)});
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// barSubItem_calcFactorList
			// 
			this.barSubItem_calcFactorList.Caption = "Calculation factors";
			this.barSubItem_calcFactorList.Id = 0;
			this.barSubItem_calcFactorList.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																												  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Add),
																												  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Insert),
																												  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Remove)});
			this.barSubItem_calcFactorList.Name = "barSubItem_calcFactorList";
			// 
			// barButtonItem_Add
			// 
			this.barButtonItem_Add.Caption = "Add";
			this.barButtonItem_Add.Id = 1;
			this.barButtonItem_Add.Name = "barButtonItem_Add";
			this.barButtonItem_Add.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Add_ItemClick);
			// 
			// barButtonItem_Insert
			// 
			this.barButtonItem_Insert.Caption = "Insert";
			this.barButtonItem_Insert.Id = 2;
			this.barButtonItem_Insert.Name = "barButtonItem_Insert";
			this.barButtonItem_Insert.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Insert_ItemClick);
			// 
			// barButtonItem_Remove
			// 
			this.barButtonItem_Remove.Caption = "Remove";
			this.barButtonItem_Remove.Id = 3;
			this.barButtonItem_Remove.Name = "barButtonItem_Remove";
			this.barButtonItem_Remove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Remove_ItemClick);
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(344, 200);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(152, 23);
			this.simpleButton_OK.TabIndex = 10;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// CalcFactorList_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(776, 254);
			this.ControlBox = false;
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.gridControl_CalcFactorList);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "CalcFactorList_Form";
			this.Text = "CalcFactorList_Form";
			this.SizeChanged += new System.EventHandler(this.CalcFactorList_Form_SizeChanged);
			this.Load += new System.EventHandler(this.CalcFactorList_Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridControl_CalcFactorList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_CalcFactorList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Builds the ApplyType editor for the current mode, binds the list to the grid, configures
		/// its columns and then applies the localized texts.
		/// </summary>
		private void CalcFactorList_Form_Load(object sender, System.EventArgs e)
		{

			this.repositoryItemComboBox_ApplyType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			// A reference test, not a content comparison: an unknown list that happens to equal
			// the standard list still counts as unknown.
			if ( this.calcFactorList == this.sequence.calcFactorList_Standard )
			{
				// The items are localized phrase strings, not enum values. Validation later
				// compares the typed text with these strings and converts it back with
				// Get_enum_CalcFactor_enum_ApplyType, so both directions must use the same phrase
				// list.
				this.repositoryItemComboBox_ApplyType.Items.Add( this.mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor( CalcFactor.enum_ApplyType.ToOneLevelsOfOneStdComponet ) );
				this.repositoryItemComboBox_ApplyType.Items.Add( this.mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor( CalcFactor.enum_ApplyType.ToOneLevelOfAllStdComponets ) );
				this.repositoryItemComboBox_ApplyType.Items.Add( this.mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor( CalcFactor.enum_ApplyType.ToAllLevelsOfOneStdComponet ) );
				this.repositoryItemComboBox_ApplyType.Items.Add( this.mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor( CalcFactor.enum_ApplyType.ToAllLevelsOfAllStdComponets ) );
			}
			else
			{
				this.repositoryItemComboBox_ApplyType.Items.Add( this.mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor( CalcFactor.enum_ApplyType.ToOneStdComponetOfOneUnknowns ) );
				this.repositoryItemComboBox_ApplyType.Items.Add( this.mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor( CalcFactor.enum_ApplyType.ToOneStdComponetOfAllUnknowns ) );
				this.repositoryItemComboBox_ApplyType.Items.Add( this.mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor( CalcFactor.enum_ApplyType.ToAllStdComponetsOfOneUnknown ) );
				this.repositoryItemComboBox_ApplyType.Items.Add( this.mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor( CalcFactor.enum_ApplyType.ToAllStdComponetsOfAllUnknowns ) );
			}
			this.repositoryItemComboBox_ApplyType.AutoHeight = false;
			this.repositoryItemComboBox_ApplyType.Name = "repositoryItemComboBox_ApplyType";

		
			// The grid control is created right after binding so the view has columns from the
			// data source before DO_Load_gridControl_CalcFactorList looks them up by field name.
			this.gridControl_CalcFactorList.DataSource = this.calcFactorList;
			this.gridView_CalcFactorList = (DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl_CalcFactorList.MainView;

			this.gridControl_CalcFactorList.CreateControl();
			DO_Load_gridControl_CalcFactorList();

			UpdatePhrases();
		}

		/// <summary>
		/// Hides every bound column, then shows only the index, Name, ToMultiplyOrDevide and
		/// ApplyType columns in that order. Columns are found by field name, so renaming those
		/// CalcFactor properties makes the lookups return null and this method throw. It also
		/// subscribes the view's drawing, editor and validation handlers.
		/// </summary>
		private void DO_Load_gridControl_CalcFactorList()
		{
			this.gridView_CalcFactorList.OptionsCustomization.AllowSort = false;
			this.gridView_CalcFactorList.OptionsSelection.MultiSelect = false;
			this.gridView_CalcFactorList.OptionsView.ColumnAutoWidth = true;
			this.gridView_CalcFactorList.OptionsView.ShowGroupPanel = false;

			// A VisibleIndex of -1 removes a column from view while keeping it bound.
			for( int i= 0; i < this.gridView_CalcFactorList.Columns.Count; i++ )
				this.gridView_CalcFactorList.Columns[ i ].VisibleIndex = -1;

			// The visible indices 0, 1, 2 and 4 only set the order; the gap leaves no empty
			// column.
			this.gridView_CalcFactorList.Columns[ "IndexInList_1_Based" ].VisibleIndex = 0;
			this.gridView_CalcFactorList.Columns[ "IndexInList_1_Based" ].Width = 80;
			this.gridView_CalcFactorList.Columns[ "IndexInList_1_Based" ].Caption = this.mainForm.phraseList[ "#" ];
			// The 1-based position is derived from the list, so it is read-only in the grid.
			this.gridView_CalcFactorList.Columns[ "IndexInList_1_Based" ].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

			this.gridView_CalcFactorList.Columns[ "Name" ].VisibleIndex = 1;
			this.gridView_CalcFactorList.Columns[ "Name" ].Width = 160;
			this.gridView_CalcFactorList.Columns[ "Name" ].Caption = this.mainForm.phraseList[ "Name" ];

			this.gridView_CalcFactorList.Columns[ "ToMultiplyOrDevide" ].VisibleIndex = 2;
			this.gridView_CalcFactorList.Columns[ "ToMultiplyOrDevide" ].Width = 80;
			this.gridView_CalcFactorList.Columns[ "ToMultiplyOrDevide" ].Caption = this.mainForm.phraseList[ "ToMultiplyOrDevide" ];

			this.gridView_CalcFactorList.Columns[ "ApplyType" ].VisibleIndex = 4;
			this.gridView_CalcFactorList.Columns[ "ApplyType" ].Width = 80;
			this.gridView_CalcFactorList.Columns[ "ApplyType" ].Caption = this.mainForm.phraseList[ "ApplyType" ];

			this.gridView_CalcFactorList.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler( this.On_CustomRowCellEdit_gridView_CalcFactorList );
			this.gridView_CalcFactorList.CustomDrawCell +=new RowCellCustomDrawEventHandler(gridView_CalcFactorList_CustomDrawCell);
			this.gridView_CalcFactorList.ValidatingEditor += new BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_CalcFactorList);


			// These widths replace the ones set above. With ColumnAutoWidth on, the grid scales
			// them to fill its width, so they act as ratios: 40:80:80:260 gives ApplyType about
			// 57% of the 460 total.
			this.gridView_CalcFactorList.Columns[ "IndexInList_1_Based" ].Width = 40;
			this.gridView_CalcFactorList.Columns[ "Name" ].Width = 80;
			this.gridView_CalcFactorList.Columns[ "ToMultiplyOrDevide" ].Width = 80;
			this.gridView_CalcFactorList.Columns[ "ApplyType" ].Width = 260;

		}

		/// <summary>
		/// Gives only ApplyType cells the combo editor; all other columns keep their default
		/// editors.
		/// </summary>
		private void On_CustomRowCellEdit_gridView_CalcFactorList(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
			if( e.Column.FieldName == "ApplyType" )
				e.RepositoryItem = this.repositoryItemComboBox_ApplyType;
		}

		/// <summary>
		/// Paints ApplyType cells itself. GraphicRelateds.GetFont receives the text, the cell
		/// bounds, 2 and the main font, and the text is drawn in black from the cell's top-left
		/// corner. Setting Handled stops the grid's default painting of that cell. The row is read
		/// from calcFactorList by row handle for every cell, before the column test.
		/// </summary>
		private void gridView_CalcFactorList_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			CalcFactor calcFactor = this.calcFactorList[ e.RowHandle ];
			if( e.Column.FieldName == "ApplyType" )
			{
				string s = calcFactor.ApplyType;
				Font font = GraphicRelateds.GetFont( e.Graphics, e.Bounds, s, 2, this.mainForm.UsedFont );
				e.Graphics.MeasureString( s, font );
				e.Graphics.DrawString(s, font, new SolidBrush( Color.Black ), new PointF( e.Bounds.Left, e.Bounds.Top ));
				e.Handled = true;
			}
		}


		/// <summary>
		/// Checks and applies one edited cell value. A running sequence rejects any edit; a focused
		/// row outside the list returns with the value still valid but unapplied; duplicate names
		/// and unlisted ApplyType texts are rejected with an error text. Example: changing
		/// ToMultiplyOrDevide from false to true stores true, marks ToMultiplyOrDevide for
		/// propagation, propagates it with the row index, recomputes the calibration data and
		/// reloads the open views.
		/// </summary>
		private void On_ValidatingEditor_gridView_CalcFactorList(object sender, BaseContainerValidateEditorEventArgs e)
		{
			bool thereAreModifications = false;

			// A non-null stepsScheduler means the sequence is running; factors must not change
			// then, so the edit is refused before anything else is checked.
			if( this.sequence.stepsScheduler != null )
			{
				MessageBox.Show( this.mainForm.phraseList[ "The Sequence is running" ] );
				e.Valid = false;
				return;
			}

			DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
			// Returning without setting Valid leaves the editor value accepted but nothing is
			// written to any CalcFactor.
			if( view.FocusedRowHandle < 0 || view.FocusedRowHandle >= this.calcFactorList.Count )
				return;

			// Only a default: each branch that records a change overwrites it, and it is used only
			// when thereAreModifications is true.
			Standards.enum_PropagateCalcFactor propagateCalcFactor = Standards.enum_PropagateCalcFactor.Name;
			CalcFactor calcFactor = this.calcFactorList[ view.FocusedRowHandle ];
		
			// The duplicate check comes before the change test, so any name IsNameExist reports as
			// present is refused.
			if( view.FocusedColumn.FieldName == "Name" && this.calcFactorList.IsNameExist( Convert.ToString( e.Value ) ) )
			{
				e.ErrorText = this.mainForm.phraseList[ "The Name have been exist, use new one instead" ];
				e.Valid = false;
				return;
			}

			if( view.FocusedColumn.FieldName == "Name" && calcFactor.name != Convert.ToString( e.Value ) )
			{
		
				calcFactor.name = Convert.ToString( e.Value );
		
				propagateCalcFactor = Standards.enum_PropagateCalcFactor.Name;
				thereAreModifications = true;
			}
			if( view.FocusedColumn.FieldName == "ToMultiplyOrDevide" && calcFactor.toMultiplyOrDevide != Convert.ToBoolean(e.Value)  )
			{
		
				calcFactor.toMultiplyOrDevide = Convert.ToBoolean(e.Value);
		
				propagateCalcFactor = Standards.enum_PropagateCalcFactor.ToMultiplyOrDevide;
				thereAreModifications = true;
			}
			if( view.FocusedColumn.FieldName == "ApplyType" )
			{
				// Items.Contains compares the value with the localized strings added in Load, so
				// text typed into the combo must exactly match one of the four phrases for this
				// mode.
				if( !this.repositoryItemComboBox_ApplyType.Items.Contains( e.Value ) )
				{
					e.ErrorText = this.mainForm.phraseList[ "The type or value is not supported" ];
					e.Valid = false;
					return;
				}

				// ApplyType is compared as text, as it is shown, while the enum is written to
				// applyType, after converting the phrase back.
				if( calcFactor.ApplyType != Convert.ToString( e.Value ) )
				{
					calcFactor.applyType = this.mainForm.phraseList.Get_enum_CalcFactor_enum_ApplyType( Convert.ToString( e.Value ) );
					propagateCalcFactor = Standards.enum_PropagateCalcFactor.ApplyType;
					thereAreModifications = true;
				}
			}
			if( thereAreModifications )
			{
				// Propagation goes through the sequence's own list for the current mode, with the
				// focused row index and the kind of field that changed.
				if( this.calcFactorList == this.sequence.calcFactorList_Standard )
					this.sequence.calcFactorList_Standard.PropagateCalcFactor( calcFactorList[ view.FocusedRowHandle ], propagateCalcFactor, view.FocusedRowHandle );
				else
					this.sequence.calcFactorList_Unknown.PropagateCalcFactor( calcFactorList[ view.FocusedRowHandle ], propagateCalcFactor, view.FocusedRowHandle );
		
				// The calibration data is recomputed only for LCGC or GPC usage; other usages skip
				// this step.
				if( this.sequence.standards.usage == Standards.enum_Usage.LCGC )
					this.sequence.standards.Update_caliCurveData();
				else if( this.sequence.standards.usage == Standards.enum_Usage.GPC )
					this.sequence.standards.Update_caliCurveData_GPC();

				// These user controls exist only while their views are open, so each refresh is
				// guarded by a null check.
				if( this.sequence_UserControl.caliCurves_UserControl != null )
					this.sequence_UserControl.caliCurves_UserControl.DoLoad();

				if( this.sequence_UserControl.stdComponetList_Calculations_UserControl != null )
					this.sequence.Update_stdComponetList_Calculations_UserControl( this.sequence_UserControl.stdComponetList_Calculations_UserControl );
			}

			if( thereAreModifications )
				this.memberModified = true;
		}


				/// <summary>
				/// Arguments for the queued propagation. The caller must set these three fields
				/// before calling
				/// Thread_gridControl_CalcFactorList_Do_ValidatingEditor_dataChanged, which passes
				/// this form, the delegate and the current field values to Threadings.BeginInvoke.
				/// </summary>
				public CalcFactor calcFactor_Thread_gridControl_CalcFactorList_Do_ValidatingEditor_dataChanged = null;
				public Standards.enum_PropagateCalcFactor propagateCalcFactor_Thread_gridControl_CalcFactorList_Do_ValidatingEditor_dataChanged = Standards.enum_PropagateCalcFactor.Factor;
				public int indexInList_Thread_gridControl_CalcFactorList_Do_ValidatingEditor_dataChanged = -1;
				public delegate void GridControl_CalcFactorList_Do_ValidatingEditor_dataChangedDelegate( CalcFactor calcFactor, Standards.enum_PropagateCalcFactor propagateCalcFactor, int indexInList );
				public GridControl_CalcFactorList_Do_ValidatingEditor_dataChangedDelegate gridControl_CalcFactorList_Do_ValidatingEditor_dataChangedDelegate = null;
				public void Thread_gridControl_CalcFactorList_Do_ValidatingEditor_dataChanged()
				{
					Threadings.BeginInvoke( this, gridControl_CalcFactorList_Do_ValidatingEditor_dataChangedDelegate, new object[]{ this.calcFactor_Thread_gridControl_CalcFactorList_Do_ValidatingEditor_dataChanged, this.propagateCalcFactor_Thread_gridControl_CalcFactorList_Do_ValidatingEditor_dataChanged, this.indexInList_Thread_gridControl_CalcFactorList_Do_ValidatingEditor_dataChanged } );
				}
				/// <summary>
				/// Runs the same propagation and refresh sequence as the end of cell validation,
				/// for the list entry at indexInList. It does no checking of its own, so
				/// indexInList must be a valid position in calcFactorList.
				/// </summary>
				public void GridControl_CalcFactorList_Do_ValidatingEditor_dataChanged( CalcFactor calcFactor, Standards.enum_PropagateCalcFactor propagateCalcFactor, int indexInList )
				{
					if( this.calcFactorList == this.sequence.calcFactorList_Standard )
						this.sequence.calcFactorList_Standard.PropagateCalcFactor( calcFactorList[ indexInList ], propagateCalcFactor, indexInList );
					else
						this.sequence.calcFactorList_Unknown.PropagateCalcFactor( calcFactorList[ indexInList ], propagateCalcFactor, indexInList );
		
					if( this.sequence.standards.usage == Standards.enum_Usage.LCGC )
						this.sequence.standards.Update_caliCurveData();
					else if( this.sequence.standards.usage == Standards.enum_Usage.GPC )
						this.sequence.standards.Update_caliCurveData_GPC();

					if( this.sequence_UserControl.caliCurves_UserControl != null )
						this.sequence_UserControl.caliCurves_UserControl.DoLoad();
					if( this.sequence_UserControl.stdComponetList_Calculations_UserControl != null )
						this.sequence.Update_stdComponetList_Calculations_UserControl( this.sequence_UserControl.stdComponetList_Calculations_UserControl );
				}

		/// <summary>
		/// Applies the mainForm phrase list and font to the title and menu items. In standard mode
		/// the title is phraseList["Standard"] followed by a space and phraseList["Calculation
		/// Factors"]; otherwise the Sample and Unknown phrases form the prefix.
		/// </summary>
		public void UpdatePhrases()
		{
			if( this.calcFactorList == this.sequence.calcFactorList_Standard )
				this.Text = this.mainForm.phraseList[ "Standard" ] + " " + this.mainForm.phraseList[ "Calculation Factors" ];
			else
				this.Text = this.mainForm.phraseList[ "Sample" ] + "(" + this.mainForm.phraseList[ "Unknown" ] + ") " + this.mainForm.phraseList[ "Calculation Factors" ];
			this.Font = this.mainForm.UsedFont;
			this.barSubItem_calcFactorList.Caption = this.mainForm.phraseList[ "Factors" ];

			// UseOwnFont must be true, or the bar items ignore OwnFont and keep the bar manager's
			// font.
			this.barSubItem_calcFactorList.UseOwnFont = true;
			this.barSubItem_calcFactorList.OwnFont = this.mainForm.UsedFont;

			this.barButtonItem_Add.Caption = this.mainForm.phraseList[ "Add" ];
			this.barButtonItem_Add.UseOwnFont = true;
			this.barButtonItem_Add.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_Insert.Caption = this.mainForm.phraseList[ "Insert" ];
			this.barButtonItem_Insert.UseOwnFont = true;
			this.barButtonItem_Insert.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_Remove.Caption = this.mainForm.phraseList[ "Remove" ];
			this.barButtonItem_Remove.UseOwnFont = true;
			this.barButtonItem_Remove.OwnFont = this.mainForm.UsedFont;
		}

		private void CalcFactorList_Form_SizeChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Appends a new factor, unless the sequence is running or the list is full. It then
		/// propagates the addition, reloads the standard component and sample grids, rebuilds
		/// metadata and standard curves, recomputes the calibration data and reloads the
		/// calibration view.
		/// </summary>
		private void barButtonItem_Add_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if( this.sequence.stepsScheduler != null )
			{
				MessageBox.Show( this.mainForm.phraseList[ "The Sequence is running" ] );
				return;
			}

			// The limit is silent: a list of 6 still accepts one more and reaches 7, while a list
			// of 7 or more is left unchanged with no message.
			if( this.calcFactorList.Count > 6 )
			{
				return;
			}

			// The new factor is added to the list before it is named, so GetNextNewCalcFactorName
			// runs on the list that already holds it.
			CalcFactor newCalcFactor = new CalcFactor( this.calcFactorList );
			this.calcFactorList.Add( newCalcFactor );
			newCalcFactor.name = this.calcFactorList.GetNextNewCalcFactorName();
			// The log entry records the new name and its default factor value.
			this.sequence.AddModiLog( Sequence.enum_ModiLog_Type.Sequence_CalcFactor_Standard_Add.ToString(), newCalcFactor.name + ":" + Convert.ToString( newCalcFactor.factor ) );

			// An Add propagation passes -1 instead of a position.
			if( this.calcFactorList == this.sequence.calcFactorList_Standard )
				this.sequence.calcFactorList_Standard.PropagateCalcFactor( newCalcFactor, Standards.enum_PropagateCalcFactor.Add, -1 );
			else
				this.sequence.calcFactorList_Unknown.PropagateCalcFactor( newCalcFactor, Standards.enum_PropagateCalcFactor.Add, -1 );

			if( this.sequence_UserControl.stdLevelList_StdComponets_UserControl != null )
				this.sequence_UserControl.stdLevelList_StdComponets_UserControl.DO_Load_gridControl_StdComponetList();
			if( this.sequence_UserControl.stdLevelList_StdSamples_UserControl != null )
				this.sequence_UserControl.stdLevelList_StdSamples_UserControl.DO_Load_gridControl_SampleList();

			// Metadata is rebuilt for the Standard or Unknown usage, matching the list being
			// edited.
			if( this.calcFactorList == this.sequence.calcFactorList_Standard )
				this.sequence.UpdateAll_MetaData( null, Calculations.enum_Usage.Standard );
			else
				this.sequence.UpdateAll_MetaData( null, Calculations.enum_Usage.Unknown );

			this.sequence.standards.UpdateAllStandardCurve();

			if( this.sequence.standards.usage == Standards.enum_Usage.LCGC )
				this.sequence.standards.Update_caliCurveData();
			else if( this.sequence.standards.usage == Standards.enum_Usage.GPC )
				this.sequence.standards.Update_caliCurveData_GPC();

			if( this.sequence_UserControl.caliCurves_UserControl != null )
				this.sequence_UserControl.caliCurves_UserControl.DoLoad();

			this.memberModified = true;
		}

		/// <summary>
		/// Inserts a new factor at the focused row, shifting that row and those after it down one;
		/// with no valid focused row it behaves exactly like Add. Example: focused row 2 in a list
		/// of 4 puts the new factor at 2, moves the old row 2 to 3, and the list grows to 5.
		/// </summary>
		private void barButtonItem_Insert_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if( this.sequence.stepsScheduler != null )
			{
				MessageBox.Show( this.mainForm.phraseList[ "The Sequence is running" ] );
				return;
			}

			// Same silent cap as Add: the list never grows past 7.
			if( this.calcFactorList.Count > 6 )
			{
				return;
			}

			CalcFactor newCalcFactor = new CalcFactor( this.calcFactorList );

			int focusedRowHandle = this.gridView_CalcFactorList.FocusedRowHandle;
			if( focusedRowHandle < 0 || focusedRowHandle >= this.calcFactorList.Count )
			{
				this.calcFactorList.Add( newCalcFactor );
				newCalcFactor.name = this.calcFactorList.GetNextNewCalcFactorName();
				this.sequence.AddModiLog( Sequence.enum_ModiLog_Type.Sequence_CalcFactor_Standard_Add.ToString(), newCalcFactor.name + ":" + Convert.ToString( newCalcFactor.factor ) );

				if( this.calcFactorList == this.sequence.calcFactorList_Standard )
					this.sequence.calcFactorList_Standard.PropagateCalcFactor( newCalcFactor, Standards.enum_PropagateCalcFactor.Add, -1 );
				else
					this.sequence.calcFactorList_Unknown.PropagateCalcFactor( newCalcFactor, Standards.enum_PropagateCalcFactor.Add, -1 );
			}
			else
			{
				// The Insert propagation gets the same index used here, so other data can place
				// its entry at the matching position.
				this.calcFactorList.Insert( focusedRowHandle, newCalcFactor );
				newCalcFactor.name = this.calcFactorList.GetNextNewCalcFactorName();
				this.sequence.AddModiLog( Sequence.enum_ModiLog_Type.Sequence_CalcFactor_Standard_Add.ToString(), newCalcFactor.name + ":" + Convert.ToString( newCalcFactor.factor ) );

				if( this.calcFactorList == this.sequence.calcFactorList_Standard )
					this.sequence.calcFactorList_Standard.PropagateCalcFactor( newCalcFactor, Standards.enum_PropagateCalcFactor.Insert, focusedRowHandle );
				else
					this.sequence.calcFactorList_Unknown.PropagateCalcFactor( newCalcFactor, Standards.enum_PropagateCalcFactor.Insert, focusedRowHandle );
			}

			if( this.sequence_UserControl.stdLevelList_StdComponets_UserControl != null )
				this.sequence_UserControl.stdLevelList_StdComponets_UserControl.DO_Load_gridControl_StdComponetList();
			if( this.sequence_UserControl.stdLevelList_StdSamples_UserControl != null )
				this.sequence_UserControl.stdLevelList_StdSamples_UserControl.DO_Load_gridControl_SampleList();

			if( this.calcFactorList == this.sequence.calcFactorList_Standard )
				this.sequence.UpdateAll_MetaData( null, Calculations.enum_Usage.Standard );
			else
				this.sequence.UpdateAll_MetaData( null, Calculations.enum_Usage.Unknown );

			this.sequence.standards.UpdateAllStandardCurve();

			if( this.sequence.standards.usage == Standards.enum_Usage.LCGC )
				this.sequence.standards.Update_caliCurveData();
			else if( this.sequence.standards.usage == Standards.enum_Usage.GPC )
				this.sequence.standards.Update_caliCurveData_GPC();

			if( this.sequence_UserControl.caliCurves_UserControl != null )
				this.sequence_UserControl.caliCurves_UserControl.DoLoad();

			this.memberModified = true;
		}

		/// <summary>
		/// Removes the focused factor after the running check and a row check that warns when
		/// nothing is selected. It then refreshes the same views and calculations as Add.
		/// </summary>
		private void barButtonItem_Remove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if( this.sequence.stepsScheduler != null )
			{
				MessageBox.Show( this.mainForm.phraseList[ "The Sequence is running" ] );
				return;
			}

			int focusedRowHandle = this.gridView_CalcFactorList.FocusedRowHandle;
			if( focusedRowHandle < 0 || focusedRowHandle >= this.calcFactorList.Count )
			{
				MessageBox.Show( null, this.mainForm.phraseList[ "No item selected" ], this.mainForm.phraseList[ "No item selected" ] );
				return;
			}
			// The entry is logged before RemoveAt, while its name and factor can still be read
			// from the list.
			this.sequence.AddModiLog( Sequence.enum_ModiLog_Type.Sequence_CalcFactor_Standard_Remove.ToString(), this.calcFactorList[ focusedRowHandle ].name + ":" + Convert.ToString( this.calcFactorList[ focusedRowHandle ].factor ) );
			this.calcFactorList.RemoveAt( focusedRowHandle );
			// A Remove propagation passes no factor, only the index the entry had before removal.
			if( this.calcFactorList == this.sequence.calcFactorList_Standard )
				this.sequence.calcFactorList_Standard.PropagateCalcFactor( null, Standards.enum_PropagateCalcFactor.Remove, focusedRowHandle );
			else
				this.sequence.calcFactorList_Unknown.PropagateCalcFactor( null, Standards.enum_PropagateCalcFactor.Remove, focusedRowHandle );

			if( this.sequence_UserControl.stdLevelList_StdComponets_UserControl != null )
				this.sequence_UserControl.stdLevelList_StdComponets_UserControl.DO_Load_gridControl_StdComponetList();
			if( this.sequence_UserControl.stdLevelList_StdSamples_UserControl != null )
				this.sequence_UserControl.stdLevelList_StdSamples_UserControl.DO_Load_gridControl_SampleList();
			
			// Refreshes the grid after the removal so it drops the deleted row.
			this.gridControl_CalcFactorList.RefreshDataSource();

			if( this.calcFactorList == this.sequence.calcFactorList_Standard )
				this.sequence.UpdateAll_MetaData( null, Calculations.enum_Usage.Standard );
			else
				this.sequence.UpdateAll_MetaData( null, Calculations.enum_Usage.Unknown );

			this.sequence.standards.UpdateAllStandardCurve();

			if( this.sequence.standards.usage == Standards.enum_Usage.LCGC )
				this.sequence.standards.Update_caliCurveData();
			else if( this.sequence.standards.usage == Standards.enum_Usage.GPC )
				this.sequence.standards.Update_caliCurveData_GPC();

			if( this.sequence_UserControl.caliCurves_UserControl != null )
				this.sequence_UserControl.caliCurves_UserControl.DoLoad();

			this.memberModified = true;
		}

		/// <summary>
		/// With no control box, this button is the form's way out. Setting DialogResult closes a
		/// modal dialog; OK reports that something changed, and Cancel reports that nothing did.
		/// </summary>
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			if( this.memberModified == true )
				this.DialogResult = DialogResult.OK;
			else
				this.DialogResult = DialogResult.Cancel;
		}
	}
}
