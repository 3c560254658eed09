/*
 * Shows and edits the standard levels of one standard component as a modal dialog, using a
 * DevExpress grid bound directly to that component's StdLevelList, so edits change the live list.
 * Callers must set sequence, stdComponet_Sequence, mainForm and sequence_UserControl before
 * showing the form, because Load and the handlers use them. Load turns off the sequence's
 * automatic curve and control updates. Cell edits then pass through ValidatingEditor, which writes
 * values into the StdLevel and may queue a curve recalculation (UpdateConc) through
 * Threadings.BeginInvoke. The menu handlers and the Sample picker change the list and recompute
 * curves right away. The memberModified and haveTo_UpdateAllStandardCurve flags build up over the
 * whole session and are read by the OK handler, which turns updates back on, recalculates curves,
 * re-runs the peak work for changed LCGC standard samples and sets DialogResult.
 */
#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
#endregion

namespace ChromManager
{
	/// <summary>
	/// The form keeps no copy of the levels; every change goes into
	/// stdComponet_Sequence.stdLevelList and the shared sequence.standards at once, even before OK
	/// is pressed.
	/// </summary>
	public class StdLevelList_Form : System.Windows.Forms.Form
	{
		#region Members
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		public DevExpress.XtraGrid.GridControl gridControl_StdLevelList;
		public DevExpress.XtraGrid.Views.Grid.GridView gridView_StdLevelList;

		/// <summary>
		/// Any successful add, remove or edit path sets this to true and nothing in this form sets
		/// it back. At OK it decides whether curves are recomputed and whether DialogResult is OK
		/// or Cancel.
		/// </summary>
		public bool memberModified = false;

		public Sequence sequence = null;
		/// <summary>
		/// Reassigned from stdComponet_Sequence in Load and again in UpdateConc, so it follows the
		/// component's current list rather than a list passed in.
		/// </summary>
		public StdLevelList stdLevelList = null;
		public StdComponet stdComponet_Sequence = null;
		public MainForm mainForm = null;

		public Sequence_Form sequence_Form = null;
		public Sequence_UserControl sequence_UserControl = null;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarSubItem barSubItem_StdLevelList;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Remove;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_calcFactorList;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Add;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ApplyToAllComponents;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Test;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ApplyFromOneComponent;
		/// <summary>
		/// Rebuilt on every DO_Load_gridControl_StdLevelList call. It holds the channel numbers as
		/// strings, and On_CustomRowCellEdit assigns the newest instance to the channel column.
		/// </summary>
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_UsedDataChannel;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set by a CalcFactor cell edit just before the UpdateConc thread starts. UpdateConc reads
		/// its applyType to choose between rebuilding every curve and rebuilding only this
		/// component's curve, and clears it only on its ordered, non-GPC path.
		/// </summary>
		public CalcFactor calcFactor_Validating = null;
		/// <summary>
		/// Created in the constructor. The helper thread methods pass these to
		/// Threadings.BeginInvoke together with this form.
		/// </summary>
		public GridControl_StdLevelList_RefreshDataSourceDelegate gridControl_StdLevelList_RefreshDataSourceDelegate = null;
		public UpdateConcDelegate updateConcDelegate = null;

		/// <summary>
		/// Stays true for the rest of the form's life once any path sets it. OK then calls
		/// UpdateAllStandardCurve instead of updating only this component's curve.
		/// </summary>
		public bool haveTo_UpdateAllStandardCurve = false;
		#endregion

		#region Constructor
		public StdLevelList_Form()
		{
			InitializeComponent();

			updateConcDelegate = new UpdateConcDelegate(UpdateConc);
			// The delegates must exist before any edit can start Thread_UpdateConc, which passes
			// updateConcDelegate on without checking it for null.
			gridControl_StdLevelList_RefreshDataSourceDelegate = new GridControl_StdLevelList_RefreshDataSourceDelegate(GridControl_StdLevelList_RefreshDataSource);
		}
		#endregion

		#region Use Resource

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Standard WinForms dispose pattern: owned components are freed only on an explicit
			// Dispose, never from the finalizer path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout. The grid view gets no columns here; DO_Load_gridControl_StdLevelList
		/// looks them up by field name once Load has bound the data source. The Apply From One
		/// Component, Apply To All Components and Test items are set to Visibility Never, and
		/// ControlBox is false, which leaves the OK button as the visible way to close the dialog.
		/// </summary>
		private void InitializeComponent()
		{
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.gridControl_StdLevelList = new DevExpress.XtraGrid.GridControl();
			this.gridView_StdLevelList = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barSubItem_StdLevelList = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_Add = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Remove = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ApplyFromOneComponent = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ApplyToAllComponents = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_calcFactorList = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Test = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_StdLevelList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_StdLevelList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(470, 355);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(231, 39);
			this.simpleButton_OK.TabIndex = 10;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// gridControl_StdLevelList
			// 
			// 
			// gridControl_StdLevelList.EmbeddedNavigator
			// 
			this.gridControl_StdLevelList.EmbeddedNavigator.Name = "";
			this.gridControl_StdLevelList.Location = new System.Drawing.Point(19, 58);
			this.gridControl_StdLevelList.MainView = this.gridView_StdLevelList;
			this.gridControl_StdLevelList.Name = "gridControl_StdLevelList";
			this.gridControl_StdLevelList.Size = new System.Drawing.Size(1037, 249);
			this.gridControl_StdLevelList.TabIndex = 11;
			this.gridControl_StdLevelList.Text = "gridControl1";
			// 
			// gridView_StdLevelList
			// 
			this.gridView_StdLevelList.GridControl = this.gridControl_StdLevelList;
			this.gridView_StdLevelList.Name = "gridView_StdLevelList";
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
																				  this.barSubItem_StdLevelList,
																				  this.barButtonItem_Remove,
																				  this.barButtonItem_calcFactorList,
																				  this.barButtonItem_Add,
																				  this.barButtonItem_ApplyToAllComponents,
																				  this.barButtonItem_Test,
																				  this.barButtonItem_ApplyFromOneComponent});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 7;
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_StdLevelList),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_calcFactorList),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Test)});
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// barSubItem_StdLevelList
			// 
			this.barSubItem_StdLevelList.Caption = "Standard Level(s)";
			this.barSubItem_StdLevelList.Id = 0;
			this.barSubItem_StdLevelList.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																												 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Add),
																												 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Remove),
																												 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ApplyFromOneComponent),
																												 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ApplyToAllComponents)});
			this.barSubItem_StdLevelList.Name = "barSubItem_StdLevelList";
			// 
			// barButtonItem_Add
			// 
			this.barButtonItem_Add.Caption = "Add";
			this.barButtonItem_Add.Id = 3;
			this.barButtonItem_Add.Name = "barButtonItem_Add";
			this.barButtonItem_Add.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Add_ItemClick);
			// 
			// barButtonItem_Remove
			// 
			this.barButtonItem_Remove.Caption = "Remove";
			this.barButtonItem_Remove.Id = 1;
			this.barButtonItem_Remove.Name = "barButtonItem_Remove";
			this.barButtonItem_Remove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Remove_ItemClick);
			// 
			// barButtonItem_ApplyFromOneComponent
			// 
			this.barButtonItem_ApplyFromOneComponent.Caption = "Apply From One Component";
			this.barButtonItem_ApplyFromOneComponent.Id = 6;
			this.barButtonItem_ApplyFromOneComponent.Name = "barButtonItem_ApplyFromOneComponent";
			this.barButtonItem_ApplyFromOneComponent.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem_ApplyFromOneComponent.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ApplyFromOneComponent_ItemClick);
			// 
			// barButtonItem_ApplyToAllComponents
			// 
			this.barButtonItem_ApplyToAllComponents.ActAsDropDown = true;
			this.barButtonItem_ApplyToAllComponents.Caption = "Apply To All Components";
			this.barButtonItem_ApplyToAllComponents.Id = 4;
			this.barButtonItem_ApplyToAllComponents.Name = "barButtonItem_ApplyToAllComponents";
			this.barButtonItem_ApplyToAllComponents.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem_ApplyToAllComponents.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ApplyToAllComponents_ItemClick);
			// 
			// barButtonItem_calcFactorList
			// 
			this.barButtonItem_calcFactorList.Caption = "Calculation factors";
			this.barButtonItem_calcFactorList.Id = 2;
			this.barButtonItem_calcFactorList.Name = "barButtonItem_calcFactorList";
			this.barButtonItem_calcFactorList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_calcFactorList_ItemClick);
			// 
			// barButtonItem_Test
			// 
			this.barButtonItem_Test.Caption = "Test";
			this.barButtonItem_Test.Id = 5;
			this.barButtonItem_Test.Name = "barButtonItem_Test";
			this.barButtonItem_Test.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			// 
			// StdLevelList_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 18);
			this.ClientSize = new System.Drawing.Size(1113, 458);
			this.ControlBox = false;
			this.Controls.Add(this.gridControl_StdLevelList);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "StdLevelList_Form";
			this.Text = "StdLevelList_Form";
			this.SizeChanged += new System.EventHandler(this.StdLevelList_Form_SizeChanged);
			this.Load += new System.EventHandler(this.StdLevelList_Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridControl_StdLevelList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_StdLevelList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Form Event Handlers
		/// <summary>
		/// Width is four fifths of the primary screen; for example, 1920 pixels gives 1536, while
		/// the height is kept. The grid is bound and created first, then columns are configured by
		/// name, and only after that are handlers attached and captions translated.
		/// </summary>
		private void StdLevelList_Form_Load(object sender, System.EventArgs e)
		{
			Size = new Size(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width * 4 / 5, this.Size.Height);

			stdLevelList = stdComponet_Sequence.stdLevelList;
			gridControl_StdLevelList.DataSource = stdLevelList;

			// Creating the control before the column setup lets the view hold the bound columns
			// when DO_Load_gridControl_StdLevelList indexes them by field name.
			gridControl_StdLevelList.CreateControl();
			DO_Load_gridControl_StdLevelList();
			SetEventHnadlers_gridView_StdLevelList();

			UpdatePhrases();

			// Both sequence flags stay false while the dialog is open. They are set back to true
			// only in simpleButton_OK_Click.
			sequence.enabled_UpdateStandardCurve = false;
			sequence.enabled_UpdateControls_StdLevelList_Form = false;
		}

		/// <summary>
		/// Captions come from mainForm.phraseList, keyed by English text, and the title adds the
		/// component name. For example, a component named Benzene gets "Standard
		/// Level(s)(Components: Benzene)" in translated words. UseOwnFont is set on each bar item
		/// so that mainForm.UsedFont is used instead of the bar's default font.
		/// </summary>
		public void UpdatePhrases()
		{
			this.Text = mainForm.phraseList["Standard Level(s)"]
				+ "(" 
				+ mainForm.phraseList["Components"]
				+ ": "
				+ stdComponet_Sequence.Name
				+ ")";
			this.Font = mainForm.UsedFont; 
			barSubItem_StdLevelList.Caption = mainForm.phraseList["Standard Level(s)"];
			barSubItem_StdLevelList.UseOwnFont = true;
			barSubItem_StdLevelList.OwnFont = mainForm.UsedFont;
			barButtonItem_Add.Caption = mainForm.phraseList["Add"];
			barButtonItem_Add.UseOwnFont = true;
			barButtonItem_Add.OwnFont = mainForm.UsedFont;
			barButtonItem_Remove.Caption = mainForm.phraseList["Remove"];
			barButtonItem_Remove.UseOwnFont = true;
			barButtonItem_Remove.OwnFont = mainForm.UsedFont;
			barButtonItem_calcFactorList.Caption = mainForm.phraseList["Standard"] + " " + mainForm.phraseList["Calculation Factors"];
			barButtonItem_calcFactorList.UseOwnFont = true;
			barButtonItem_calcFactorList.OwnFont = mainForm.UsedFont;
			barButtonItem_ApplyToAllComponents.Caption = mainForm.phraseList["Apply To All Components"];
			barButtonItem_ApplyToAllComponents.UseOwnFont = true;
			barButtonItem_ApplyToAllComponents.OwnFont = mainForm.UsedFont;
			barButtonItem_ApplyFromOneComponent.Caption = mainForm.phraseList["Apply From One Component"];
			barButtonItem_ApplyFromOneComponent.UseOwnFont = true;	
			barButtonItem_ApplyFromOneComponent.OwnFont = mainForm.UsedFont;
		}

		/// <summary>
		/// Offers one entry per used detector, counting from 1. For example, three detectors give
		/// "1", "2" and "3". Because the items are strings, the membership test during validation
		/// compares against these strings.
		/// </summary>
		public void Update_repositoryItemComboBox_UsedDataChannel()
		{
			repositoryItemComboBox_UsedDataChannel = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			for(int i=0; i<sequence.usedDetectorList.Count;i++)
			{
				repositoryItemComboBox_UsedDataChannel.Items.Add((i+1).ToString());
			}
			repositoryItemComboBox_UsedDataChannel.AutoHeight = false;
			repositoryItemComboBox_UsedDataChannel.Name = "repositoryItemComboBox_UsedDataChannel";
		}

		/// <summary>
		/// First hides every column, then shows the fixed ones in order (#, Name, IsInternal, Conc,
		/// Used, SampleName), then one CalcFactor_i column per standard factor for LCGC only, and
		/// puts the data channel column last. For example, LCGC with two factors puts CalcFactor_0
		/// at 6, CalcFactor_1 at 7 and the channel at 8; with any other usage the channel is at 6.
		/// The method is called again after most edits, so it also rebuilds the channel combo.
		/// </summary>
		public void DO_Load_gridControl_StdLevelList()
		{
			Update_repositoryItemComboBox_UsedDataChannel();

			gridView_StdLevelList.OptionsCustomization.AllowSort = false;
			gridView_StdLevelList.OptionsSelection.MultiSelect = false;
			gridView_StdLevelList.OptionsView.ColumnAutoWidth = false;
			gridView_StdLevelList.OptionsView.ShowGroupPanel = false;

			// Hiding everything first keeps any other bound property of StdLevel out of view; only
			// the columns named below get a visible index.
			for(int i=0; i<gridView_StdLevelList.Columns.Count; i++)
			{
				gridView_StdLevelList.Columns[i].VisibleIndex = -1;
			}

			gridView_StdLevelList.Columns["IndexInList_1_Based"].VisibleIndex = 0;
			gridView_StdLevelList.Columns["IndexInList_1_Based"].Width = 80;
			gridView_StdLevelList.Columns["IndexInList_1_Based"].Caption = mainForm.phraseList["#"];
			// The #, Name, IsInternal and SampleName columns are marked read-only. SampleName is
			// changed only through the picker dialog opened from its editor's Click.
			gridView_StdLevelList.Columns["IndexInList_1_Based"].Options = gridView_StdLevelList.Columns["IndexInList_1_Based"].Options 
				| DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
			gridView_StdLevelList.Columns["IndexInList_1_Based"].Fixed = DevExpress
				.XtraGrid.Columns.FixedStyle.Left;


			gridView_StdLevelList.Columns["Name"].VisibleIndex = 1;
			gridView_StdLevelList.Columns["Name"].Width = 100;
			gridView_StdLevelList.Columns["Name"].Caption = mainForm.phraseList["Name"];
			gridView_StdLevelList.Columns["Name"].Options = gridView_StdLevelList.Columns["Name"].Options 
				| DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
			
			gridView_StdLevelList.Columns["IsInternal"].VisibleIndex = 2;
			gridView_StdLevelList.Columns["IsInternal"].Width = 60;
			gridView_StdLevelList.Columns["IsInternal"].Caption = mainForm.phraseList["Is Internal"];
			gridView_StdLevelList.Columns["IsInternal"].Options = gridView_StdLevelList.Columns["IsInternal"].Options 
				| DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

			gridView_StdLevelList.Columns["Conc"].VisibleIndex = 3;
			gridView_StdLevelList.Columns["Conc"].Width = 100;
			gridView_StdLevelList.Columns["Conc"].Caption = mainForm.phraseList["Concentration"];

			gridView_StdLevelList.Columns["IncludedForCalc"].VisibleIndex = 4;
			gridView_StdLevelList.Columns["IncludedForCalc"].Width = 60;
			gridView_StdLevelList.Columns["IncludedForCalc"].Caption = mainForm.phraseList["Used"];

			gridView_StdLevelList.Columns["SampleName"].VisibleIndex = 5;
			gridView_StdLevelList.Columns["SampleName"].Width = 100;
			gridView_StdLevelList.Columns["SampleName"].Caption = mainForm.phraseList["Sample"] + mainForm.phraseList["Name"];
			gridView_StdLevelList.Columns["SampleName"].Options = gridView_StdLevelList.Columns["SampleName"].Options 
				| DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

			// Starts at SampleName's index; each factor column and the final channel column
			// pre-increment it.
			int displayIndex = 5; 
			if(sequence.standards.usage == Standards.enum_Usage.LCGC)
			{
				for(int i=0; i<sequence.calcFactorList_Standard.Count; i++)
				{
					displayIndex++;
					string colName = "CalcFactor_" + i.ToString();
					gridView_StdLevelList.Columns[colName].VisibleIndex = displayIndex;
					gridView_StdLevelList.Columns[colName].Width = 80;
					gridView_StdLevelList.Columns[colName].Caption = sequence.calcFactorList_Standard[i].Name;
					// The caption suffix shows whether the factor multiplies or divides: "(*)"
					// when ToMultiplyOrDevide is true, "(/)" otherwise.
					if(sequence.calcFactorList_Standard[i].ToMultiplyOrDevide)
					{
						gridView_StdLevelList.Columns[colName].Caption = gridView_StdLevelList.Columns[colName].Caption + "(*)";
					}
					else
					{
						gridView_StdLevelList.Columns[colName].Caption = gridView_StdLevelList.Columns[colName].Caption + "(/)";
					}
				}
			}
			displayIndex++;
			gridView_StdLevelList.Columns["UsedDataChannel_1_Based"].VisibleIndex = displayIndex;
			gridView_StdLevelList.Columns["UsedDataChannel_1_Based"].Width = 60;
			gridView_StdLevelList.Columns["UsedDataChannel_1_Based"].Caption = mainForm.phraseList["Used Data Channel"];
			
			// This second pass overrides the widths set above. It ends with # at 40 and every
			// other shown column at 80.
			gridView_StdLevelList.Columns["IndexInList_1_Based"].Width = 40;
			gridView_StdLevelList.Columns["Name"].Width = 80;
			gridView_StdLevelList.Columns["IsInternal"].Width = 80;
			gridView_StdLevelList.Columns["Conc"].Width = 80;
			gridView_StdLevelList.Columns["IncludedForCalc"].Width = 80;
			if(sequence.standards.usage == Standards.enum_Usage.LCGC)
			{
				for(int i=0; i<sequence.calcFactorList_Standard.Count; i++)
				{
					string colName = "CalcFactor_" + i.ToString();
					gridView_StdLevelList.Columns[colName].Width = 80;
				}
			}
			gridView_StdLevelList.Columns["SampleName"].Width = 80;
			gridView_StdLevelList.Columns["UsedDataChannel_1_Based"].Width = 80;
		}

		/// <summary>
		/// Each call adds one more subscription per event, so it is called only once, from Load.
		/// </summary>
		public void SetEventHnadlers_gridView_StdLevelList()
		{
			gridView_StdLevelList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_StdLevelList);
			gridView_StdLevelList.ShownEditor += new System.EventHandler(this.gridView_StdLevelList_ShownEditor);
			gridView_StdLevelList.CustomRowCellEdit +=new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.On_CustomRowCellEdit_gridView_StdLevelList);
			gridView_StdLevelList.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_StdLevelList_CustomDrawCell);
			gridView_StdLevelList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView_StdLevelList_MouseDown);
		}

		/// <summary>
		/// Only the channel column gets the combo editor. Every other column keeps the editor the
		/// grid chose from its bound type.
		/// </summary>
		private void On_CustomRowCellEdit_gridView_StdLevelList(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
			if(e.Column.FieldName == "UsedDataChannel_1_Based")
			{
				e.RepositoryItem = this.repositoryItemComboBox_UsedDataChannel;
			}
		}

		/// <summary>
		/// Every edit is refused while sequence.stepsScheduler is non-null, that is, while the
		/// sequence runs. Edits with a focused row outside the list pass without checks. Otherwise
		/// the focused column's field name chooses the rule: channel, Conc, IncludedForCalc or a
		/// CalcFactor_ column. Each rejected value sets e.Valid false, with e.ErrorText where the
		/// code gives one.
		/// </summary>
		private void On_ValidatingEditor_gridView_StdLevelList(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
		{
			if(sequence.stepsScheduler != null)
			{
				MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
				e.Valid = false;
				return;
			}

			DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;

			if(view.FocusedRowHandle < 0 || view.FocusedRowHandle >= stdLevelList.Count)
			{
				return;
			}
			StdLevel stdLevel = stdLevelList[view.FocusedRowHandle];

			if(view.FocusedColumn.FieldName == "UsedDataChannel_1_Based")
			{
				stdLevel.IncludedForCalc = true;
				// The value must match one of the combo's strings. For example, "4" is rejected
				// when only three detectors are used.
				if(this.repositoryItemComboBox_UsedDataChannel.Items.Contains(e.Value) == false)
				{
					e.ErrorText = mainForm.phraseList["The Channel index does not exist, use available one instead"];
					e.Valid = false;
					return;
				}
				// Curves are recomputed right here, without the deferred UpdateConc, and only when
				// a sample is linked, meaning randomID_Sample is not -1 and Get_Sample finds it.
				if(stdLevel.UsedDataChannel_1_Based != Convert.ToInt32(e.Value))
				{
					stdLevel.UsedDataChannel_1_Based = Convert.ToInt32(e.Value);
					if(stdLevel.randomID_Sample != -1)
					{
						Sample sample = sequence.Get_Sample(stdLevel.randomID_Sample);
						if(sample != null)
						{
							// An internal component's change reaches every curve, so all curves
							// are rebuilt and OK is told to rebuild them again.
							if(!stdComponet_Sequence.IsInternal)
							{
								if(sequence.standards.usage == Standards.enum_Usage.GPC)
								{
									sequence.standards.UpdateStandardCurve_GPC();
								}
								else
								{
									sequence.standards.UpdateOneStandardCurve(stdComponet_Sequence);
								}
							}
							else
							{
								sequence.standards.UpdateAllStandardCurve();
								haveTo_UpdateAllStandardCurve = true;
							}
						}
					}
					memberModified = true;
				}
			}
			else if(view.FocusedColumn.FieldName == "Conc")
			{
				// For internal components a Conc edit gets no check and no recalculation here.
				if(!stdComponet_Sequence.IsInternal)
				{
					// Negative values are rejected and zero is accepted. Because -1 is negative, a
					// level cannot be set back to the -1 value that CustomDrawCell shows as not
					// specified.
					if(Convert.ToDouble(e.Value) < 0)
					{
						e.ErrorText = mainForm.phraseList["The Conc does not exist, use available one instead"];
						e.Valid = false;
						return;
					}
					else
					{
						stdLevel.IncludedForCalc = true;
						// The comparison uses the value cast to float; for example, 0.1 entered is
						// compared as 0.1f. UpdateConc is queued only when stdLevel.MemberModified
						// is true after the assignment.
						if(stdLevel.Conc != (float)Convert.ToDouble(e.Value))
						{
							stdLevel.Conc = (float)Convert.ToDouble(e.Value);
							memberModified = true;
							if(stdLevel.MemberModified)
							{
								// The thread only hands updateConcDelegate to
								// Threadings.BeginInvoke with this form as target, so the
								// reordering and curve rebuild are not run inside this validation
								// handler.
								System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(Thread_UpdateConc));
								thread.Start();
							}
						}
					}
				}
			}
			else if(view.FocusedColumn.FieldName == "IncludedForCalc")
			{
				// Nothing happens unless the value actually changes. Turning a level off is
				// blocked when it is the only included level; for example, with three levels and
				// just this one used, the uncheck is refused with a message, while the others can
				// still be changed.
				if(!stdComponet_Sequence.IsInternal && stdLevel.IncludedForCalc != Convert.ToBoolean(e.Value))
				{
					bool canBeChanged = true;
					if(stdLevel.IncludedForCalc && stdLevelList.GetCounts_LevelIncludedForCalc() == 1)
					{
						canBeChanged = false;
						MessageBox.Show(mainForm.phraseList["At least One Standard Level(s) have to be used"]);
					}

					if(canBeChanged)
					{
						memberModified = true;
						// The deferred recalculation is queued only when a linked sample exists;
						// otherwise the change waits for OK.
						if(stdLevel.randomID_Sample != -1)
						{
							Sample sample = sequence.Get_Sample(stdLevel.randomID_Sample);
							if(sample != null)
							{
								if(!stdComponet_Sequence.IsInternal)
								{
									System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(Thread_UpdateConc));
									thread.Start();
								}
							}
						}
					}
				}
			}
			else if(view.FocusedColumn.FieldName.IndexOf("CalcFactor_") > -1)
			{
				// Factors must be strictly positive, so 0 is rejected, unlike Conc where 0 is
				// allowed.
				if(Convert.ToDouble(e.Value) <= 0)
				{
					e.ErrorText = mainForm.phraseList["The Factor does not exist, use available one instead"];
					e.Valid = false;
					return;
				}
				else
				{
					stdLevel.IncludedForCalc = true;
					// calcFactor is fetched before Set_CalcFactor, so the inequality test compares
					// against the factor held before this edit.
					CalcFactor calcFactor = stdLevel.Get_CalcFactor(view.FocusedColumn.FieldName);
					if(calcFactor.Factor != (float)Convert.ToDouble(e.Value))
					{
						stdLevel.Set_CalcFactor(view.FocusedColumn.FieldName, MBRObj.ConvertObjToFloat(e.Value));

						// The change is passed on to the sequence's shared standard factor list,
						// along with the Factor mode and the factor's IndexInList.
						sequence.calcFactorList_Standard.PropagateCalcFactor(calcFactor, Standards.enum_PropagateCalcFactor.Factor, calcFactor.IndexInList);

						// Stored so the queued UpdateConc can read this factor's applyType.
						calcFactor_Validating = calcFactor;

						System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(Thread_UpdateConc));
						thread.Start();
					
						memberModified = true;
					}
				}
			}
		}

		private void Thread_gridControl_StdLevelList_RefreshDataSource()
		{
			// Queues a grid refresh with Threadings.BeginInvoke, using the same pattern as
			// Thread_UpdateConc.
			Threadings.BeginInvoke(this, this.gridControl_StdLevelList_RefreshDataSourceDelegate, new object[0]);
		}

		public delegate void GridControl_StdLevelList_RefreshDataSourceDelegate();
		public void GridControl_StdLevelList_RefreshDataSource()
		{
			this.gridControl_StdLevelList.RefreshDataSource();
		}

		/// <summary>
		/// UpdateConc
		/// </summary>
		public delegate void UpdateConcDelegate();
		/// <summary>
		/// Runs as the deferred part of a Conc, IncludedForCalc or factor edit. It reorders this
		/// component's concentrations, then checks ordering for LCGC or GPC, and rebuilds curves
		/// only when they are ordered. The rebind, grid refresh and column reload at the end run
		/// either way. The local sequence comes from the list's parent lookup and hides the field
		/// of the same name inside this method.
		/// </summary>
		public void UpdateConc()
		{
			Sequence sequence = (Sequence)stdLevelList.Get_ParentObject("Sequence");
			sequence.standards.CheckToReoderConcsOfOneStandardCurve(stdComponet_Sequence.IndexInList);

			bool concOrdered = true;
			if(sequence.standards.usage == Standards.enum_Usage.LCGC)
			{
				concOrdered = sequence.standards.CheckIfConcentrationOrdered_All_StdComponet();
			}
			else if(sequence.standards.usage == Standards.enum_Usage.GPC)
			{
				concOrdered = sequence.standards.CheckIfConcentrationOrdered_GPC();
			}
			if(concOrdered)
			{
				if(sequence.standards.usage == Standards.enum_Usage.GPC)
				{
					sequence.standards.UpdateStandardCurve_GPC();
				}
				else
				{
					if(this.calcFactor_Validating != null)
					{
						// These two apply types reach every standard component, so every curve is
						// rebuilt and OK will rebuild them all again.
						if(this.calcFactor_Validating.applyType == CalcFactor.enum_ApplyType.ToOneLevelOfAllStdComponets
							|| this.calcFactor_Validating.applyType == CalcFactor.enum_ApplyType.ToAllLevelsOfAllStdComponets)
						{
							sequence.standards.UpdateAllStandardCurve();
							haveTo_UpdateAllStandardCurve = true;
						}
						else
						{
							sequence.standards.UpdateOneStandardCurve(stdComponet_Sequence);
						}

						// Cleared only on this path. When usage is GPC or the concentrations are
						// not ordered, the stored factor is kept until a later call reaches here.
						this.calcFactor_Validating = null;
					}
					else
					{
						sequence.standards.UpdateOneStandardCurve(stdComponet_Sequence);
					}
				}

				sequence.Update_stdComponetList_Calculations_UserControl(sequence_UserControl.stdComponetList_Calculations_UserControl);
			}

			// Re-reading the component's list keeps the field, the grid rows and the column set in
			// step with whatever the rebuilt curves left in the component.
			this.stdLevelList = stdComponet_Sequence.stdLevelList;
			gridControl_StdLevelList.RefreshDataSource();
			DO_Load_gridControl_StdLevelList();
		}
		
		private void Thread_UpdateConc()
		{
			Threadings.BeginInvoke(this, this.updateConcDelegate, new object[0]);
		}

		/// <summary>
		/// Only the SampleName column is handled. The Click handler is moved from the previously
		/// remembered editor to the current active editor, so at most one editor carries
		/// editor_Click at a time.
		/// </summary>
		private void gridView_StdLevelList_ShownEditor(object sender, System.EventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;

			if(view.FocusedColumn.FieldName == "SampleName")
			{
				if(editor != null)
					editor.Click -= eventHandler;

				editor = view.ActiveEditor;
				
				eventHandler = new EventHandler(editor_Click);

				editor.Click += eventHandler;
			}
		}
		/// <summary>
		/// Remember the last hooked editor and its delegate so the same delegate can be removed
		/// before the next editor is hooked.
		/// </summary>
		DevExpress.XtraEditors.BaseEdit editor = null;
		EventHandler eventHandler = null;
		private void editor_Click(object sender, System.EventArgs e)
		{
			// The picker is refused while the sequence runs, matching the checks in the other edit
			// paths.
			if(sequence.stepsScheduler != null)
			{
				MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
			}
			else
			{
				ShowDialog_ShownEditor();
			}
		}

		/// <summary>
		/// Lists the names of existing Sample steps with Standard usage, in stepList order. The
		/// chosen list position is then passed to GetStep as the index, so the result depends on
		/// GetStep counting the same steps in the same order. Picking a sample links it to the
		/// focused level, marks that level as used and then recomputes the curves.
		/// </summary>
		private void ShowDialog_ShownEditor()
		{
			StdLevel stdLevel = stdLevelList[gridView_StdLevelList.FocusedRowHandle];

			if(gridView_StdLevelList.FocusedColumn.FieldName == "SampleName")
			{				
				GenericListBoxForm dialog = new GenericListBoxForm();
				dialog.simpleButton_MoreItems.Visible = false;
				dialog.mainForm = mainForm;
				if(sequence.standards.usage == Standards.enum_Usage.LCGC)
				{
					dialog.stdLevelList_Form = this;
				}
				dialog.Text = mainForm.phraseList["Please select a Standard Sample"];
				for(int i=0; i<sequence.stepList.Count; i++)
				{
					if(sequence.stepList[i].Exist 
						&& sequence.stepList[i].function == Step.enum_SupportedFunctions.Sample)
					{
						Sample sample = (Sample)sequence.stepList[i];
						if(sample.calculations_usage == Calculations.enum_Usage.Standard)
						{
							dialog.listBox_Items.Items.Add(sample.Name);
						}
					}
				}

				dialog.listBox_Items.SelectedIndex = -1;
				if(DialogResult.OK == dialog.ShowDialog(this))
				{
					if(dialog.listBox_Items.SelectedIndex != -1)
					{
						string SampleName = (string)dialog.listBox_Items.Items[dialog.listBox_Items.SelectedIndex];
						Sample sample = (Sample)sequence.stepList.GetStep(Step.enum_SupportedFunctions.Sample,
							Calculations.enum_Usage.Standard, dialog.listBox_Items.SelectedIndex);
						
						sample.CheckToCreateDefaultMembers();

						stdLevel.IncludedForCalc = true;
						stdLevel.randomID_Sample = sample.randomID;
					
						// When the dialog's checkbox is ticked, the same sample is linked to every
						// level in every component whose Conc exactly equals this level's Conc.
						// For example, picking a sample for a level at 10 also links every other
						// level at 10.
						if(dialog.checkBox_bool_1_Checked)
						{
							for(int j=0; j<sequence.standards.stdComponetList.Count; j++)
							{
								StdComponet stdComponet_Temp = sequence.standards.stdComponetList[j];
								for(int k=0; k<stdComponet_Temp.stdLevelList.Count; k++)
								{
									StdLevel stdLevel_Temp = stdComponet_Temp.stdLevelList[k];

									if(stdLevel_Temp.Conc == stdLevel.Conc)
									{
										stdLevel_Temp.randomID_Sample = sample.randomID;
									}
								}
							}
						}

						DO_Load_gridControl_StdLevelList();
	
						memberModified = true;

						// Curves are rebuilt only if concentrations are ordered. The code rebuilds
						// all of them when this component is internal or the checkbox was ticked,
						// otherwise only this one, or the single GPC curve. It then refreshes
						// calibration data and both user controls.
						bool concOrdered = true;
						if(sequence.standards.usage == Standards.enum_Usage.LCGC)
						{
							concOrdered = sequence.standards.CheckIfConcentrationOrdered_All_StdComponet();
						}
						else if(sequence.standards.usage == Standards.enum_Usage.GPC)
						{
							concOrdered = sequence.standards.CheckIfConcentrationOrdered_GPC();
						}
						if(concOrdered)
						{
							if(!stdComponet_Sequence.IsInternal)
							{
								if(sequence.standards.usage == Standards.enum_Usage.GPC)
								{
									sequence.standards.UpdateStandardCurve_GPC();
								}
								else
								{
									if(!dialog.checkBox_bool_1_Checked)
									{
										sequence.standards.UpdateOneStandardCurve(stdComponet_Sequence);
									}
									else
									{
										sequence.standards.UpdateAllStandardCurve();
										haveTo_UpdateAllStandardCurve = true;
									}
								}
							}
							else
							{
								sequence.standards.UpdateAllStandardCurve();
								haveTo_UpdateAllStandardCurve = true;
							}

							if(sequence.standards.usage == Standards.enum_Usage.LCGC)
							{
								sequence.standards.Update_caliCurveData();
							}
							else if(sequence.standards.usage == Standards.enum_Usage.GPC)
							{
								sequence.standards.Update_caliCurveData_GPC();
							}
							sequence_UserControl.caliCurves_UserControl.DoLoad();

							sequence.Update_stdComponetList_Calculations_UserControl(sequence_UserControl.stdComponetList_Calculations_UserControl);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// A Conc of -1 is drawn as grey translated "Not sepecified" text, and CalcFactor_ cells
		/// show the raw factor value. The font is fitted to the cell by GraphicRelateds.GetFont,
		/// and e.Handled stops the default drawing. Every other cell, including a Conc other than
		/// -1, is drawn by the grid.
		/// </summary>
		private void gridView_StdLevelList_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
			StdLevel stdLevel = stdLevelList[e.RowHandle];
			if(e.Column.FieldName == "Conc")
			{
				if(stdLevel.Conc == -1)
				{
					string s = mainForm.phraseList["Not sepecified"];
					Font f = GraphicRelateds.GetFont(e.Graphics, e.Bounds, s, 2, mainForm.UsedFont);
					e.Graphics.DrawString(s, f, new SolidBrush(Color.Gray), e.Bounds);
					e.Handled = true;
					return;
				}
			}
			else if(e.Column.FieldName.IndexOf("CalcFactor_") > -1)
			{
				CalcFactor calcFactor = stdLevel.Get_CalcFactor(e.Column.FieldName);
				if(calcFactor != null)
				{
					string s = "";
					s = Convert.ToString(calcFactor.factor);
				
					Font f = GraphicRelateds.GetFont(e.Graphics, e.Bounds, s, 2, mainForm.UsedFont);
					e.Graphics.DrawString(s, f, new SolidBrush(Color.Black), e.Bounds);
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Centres OK at the bottom and fills the rest below the top bar with the grid. For
		/// example, a 1113x458 client area and a 231x39 button put the button at (441, 419), and
		/// the grid height becomes 458 minus the bar height minus 39.
		/// </summary>
		private void StdLevelList_Form_SizeChanged(object sender, System.EventArgs e)
		{
			int barHeight = 0;
			barHeight = this.barDockControlTop.Size.Height;

			simpleButton_OK.Location  = new Point(
				ClientRectangle.Width / 2 - simpleButton_OK.Size.Width / 2, 
				ClientRectangle.Height - simpleButton_OK.Size.Height);

			gridControl_StdLevelList.Location = new Point(0, barHeight); 
			gridControl_StdLevelList.Size = new Size(ClientRectangle.Width, 

				this.ClientSize.Height
				- barHeight  
				- simpleButton_OK.Size.Height );
		}

		/// <summary>
		/// With changes and ordered concentrations, updates are turned back on, curves are rebuilt
		/// (all of them when haveTo_UpdateAllStandardCurve is set), and the calibration views are
		/// refreshed. Both sequence flags are then set back to true in every case. Setting
		/// DialogResult on the modal form closes it: OK when anything was modified, Cancel
		/// otherwise.
		/// </summary>
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			if(this.memberModified)
			{
				bool concOrdered = true;
				if(sequence.standards.usage == Standards.enum_Usage.LCGC)
				{
					concOrdered = sequence.standards.CheckIfConcentrationOrdered_All_StdComponet();
				}
				else if(sequence.standards.usage == Standards.enum_Usage.GPC)
				{
					concOrdered = sequence.standards.CheckIfConcentrationOrdered_GPC();
				}
				if(concOrdered)
				{
					sequence.enabled_UpdateStandardCurve = true;
					if(this.haveTo_UpdateAllStandardCurve)
					{
						sequence.standards.UpdateAllStandardCurve();
					}
					else
					{
						if(sequence.standards.usage == Standards.enum_Usage.LCGC)
						{
							sequence.standards.UpdateOneStandardCurve(stdComponet_Sequence);
						}
						else if(sequence.standards.usage == Standards.enum_Usage.GPC)
						{
							sequence.standards.UpdateStandardCurve_GPC();
						}
					}
				
					sequence.enabled_UpdateControls_StdLevelList_Form = true;
					if(sequence.standards.usage == Standards.enum_Usage.LCGC)
					{
						sequence.standards.ClearTo_Update_caliCurveList();
					}
					else if(sequence.standards.usage == Standards.enum_Usage.GPC)
					{
						sequence.standards.ClearTo_Update_caliCurveList_GPC();
					}
					sequence_UserControl.caliCurves_UserControl.DoLoad();

					sequence.Update_stdComponetList_Calculations_UserControl(sequence_UserControl.stdComponetList_Calculations_UserControl);
				}
			}

			// This is reached whether or not anything changed, so the updates turned off in Load
			// are turned back on by any OK click.
			sequence.enabled_UpdateStandardCurve = true;
			sequence.enabled_UpdateControls_StdLevelList_Form = true;

			if(this.memberModified)
			{
				// 有些StdLevel的Conc可能变了，如果他们已经被解析过了，则要重新解析这些Sample
				if(sequence.standards.usage == Standards.enum_Usage.LCGC)
				{
					Sample sample = null;
					for(int i=0; i<stdLevelList.Count; i++)
					{
						StdLevel stdLevel = stdLevelList[i];
						// Only used levels whose MemberModified is true and whose linked sample is
						// found get their peaks reworked.
						if(stdLevel.IncludedForCalc && stdLevel.MemberModified)
						{
							sample = sequence.Get_Sample(stdLevel.randomID_Sample);
							if(sample != null)
							{
								sample.CheckToCreateDefaultMembers();

								// Both updates are off while peaks are reassigned and averaged.
								// Curve updates come back on before
								// UpdateAllStandardCurve_Referenced, and control updates come back
								// on last.
								sequence.enabled_UpdateStandardCurve = false;
								sequence.enabled_UpdateControls_StdLevelList_Form = false;

								// Works only on the first run, the first time program of its
								// runnable sections and its first detector's data.
								GUI_TimeProgram gui_TimeProgram = sample.sampleRunList[0].runnableSectionList.Get_GUI_TimeProgram(0);
								DetectorData detectorData =  gui_TimeProgram.detectorDataList[0];
								detectorData.CheckToSet_randomID_StdComponet_AllPeaks();

								sample.CheckToSet_AveragedReady(Sample.enum_CheckToSet_AveragedReadyPurposes.peak_Averaged_AveragedReady,
									stdComponet_Sequence, null, true);

								sequence.enabled_UpdateStandardCurve = true;

								detectorData.peakList.UpdateAllStandardCurve_Referenced(null);

								sequence.enabled_UpdateControls_StdLevelList_Form = true; 
							}
						}
					}
					sequence.standards.ClearTo_Update_caliCurveList();

					if(sequence.sequence_Form.sequence_UserControl != null)
					{
						if(sequence.sequence_Form.sequence_UserControl.caliCurves_UserControl != null)
						{
							sequence.sequence_Form.sequence_UserControl.caliCurves_UserControl.DoLoad();
						}
					}

					if(sequence.sequence_Form.sequence_UserControl != null)
					{
						if(sequence.sequence_Form.sequence_UserControl.stdLevelList_StdComponets_UserControl != null)
						{
							sequence.sequence_Form.sequence_UserControl.stdLevelList_StdComponets_UserControl.DoLoad();
						}
					}
				}
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				this.DialogResult = DialogResult.Cancel;
			}
		}
		#endregion

		#region Event Handlers For Control Buttons
		/// <summary>
		/// Refused while the sequence runs. The new level is created with the list as its parent,
		/// appended and logged as component name and conc. Columns are reloaded, and this
		/// component's curve (or the GPC curve) and the calibration view are rebuilt at once, not
		/// deferred to OK.
		/// </summary>
		private void barButtonItem_Add_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if(sequence.stepsScheduler != null)
			{
				MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
				return;
			}

			StdLevel stdLevel = new StdLevel(stdLevelList);
			stdLevelList.Add(stdLevel);

			// Update Modification Log
			sequence.AddModiLog(StdComponet.enum_ModiLog_Type.StdComponet_Add_StdLevel.ToString(),
				stdComponet_Sequence.Name + ":" + Convert.ToString(stdLevel.conc));

			DO_Load_gridControl_StdLevelList();

			if(sequence.standards.usage == Standards.enum_Usage.GPC)
			{
				sequence.standards.UpdateStandardCurve_GPC();
			}
			else
			{
				sequence.standards.UpdateOneStandardCurve(stdComponet_Sequence);
			}

			if(sequence.standards.usage == Standards.enum_Usage.LCGC)
			{
				sequence.standards.Update_caliCurveData();
			}
			else if(sequence.standards.usage == Standards.enum_Usage.GPC)
			{
				sequence.standards.Update_caliCurveData_GPC();
			}
			sequence_UserControl.caliCurves_UserControl.DoLoad();

			MessageBox.Show(mainForm.phraseList["The SampleName and Concentration have to be specified for correct calculations"]);

			memberModified = true;
		}

		/// <summary>
		/// Acts on the focused row and shows a message when no valid row is focused. The log entry
		/// reads the level's conc before RemoveAt, while the index still points at the removed
		/// level. A data refresh is enough here because the set of columns does not change.
		/// </summary>
		private void barButtonItem_Remove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if(sequence.stepsScheduler != null)
			{
				MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
				return;
			}

			int index = gridView_StdLevelList.FocusedRowHandle;
			if(index < 0 || index >= stdLevelList.Count)
			{
				MessageBox.Show(null, 
					mainForm.phraseList["No item selected"], 
					mainForm.phraseList["No item selected"]);
				return ;
			}

			// Update Modification Log
			sequence.AddModiLog(StdComponet.enum_ModiLog_Type.StdComponet_Remove_StdLevel.ToString(),
				stdComponet_Sequence.Name + ":" + Convert.ToString(stdLevelList[index].conc));
			
			stdLevelList.RemoveAt(index);

			gridControl_StdLevelList.RefreshDataSource();

			if(sequence.standards.usage == Standards.enum_Usage.GPC)
			{
				sequence.standards.UpdateStandardCurve_GPC();
			}
			else
			{
				sequence.standards.UpdateOneStandardCurve(stdComponet_Sequence);
			}

			if(sequence.standards.usage == Standards.enum_Usage.LCGC)
			{
				sequence.standards.Update_caliCurveData();
			}
			else if(sequence.standards.usage == Standards.enum_Usage.GPC)
			{
				sequence.standards.Update_caliCurveData_GPC();
			}
			sequence_UserControl.caliCurves_UserControl.DoLoad();

			memberModified = true;
		}

		/// <summary>
		/// Opens the calculation-factor editor on the sequence's shared standard factor list. After
		/// OK the columns are reloaded, because the number and names of the factors set the
		/// CalcFactor_i columns and their captions. The curves are rebuilt after that.
		/// </summary>
		private void barButtonItem_calcFactorList_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if(sequence.stepsScheduler != null)
			{
				MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
				return ;
			}

			CalcFactorList_Form form = new CalcFactorList_Form();
			form.sequence = sequence;
			form.mainForm = mainForm;
			form.sequence_Form = this.sequence_Form;
			form.sequence_UserControl = this.sequence_UserControl;
			form.standards = sequence.standards;
			form.calcFactorList = sequence.calcFactorList_Standard;

			if(DialogResult.OK == form.ShowDialog(this))
			{
				DO_Load_gridControl_StdLevelList();

				if(sequence.standards.usage == Standards.enum_Usage.GPC)
				{
					sequence.standards.UpdateStandardCurve_GPC();
				}
				else
				{
					sequence.standards.UpdateOneStandardCurve(stdComponet_Sequence);
				}

				if(sequence.standards.usage == Standards.enum_Usage.LCGC)
				{
					sequence.standards.Update_caliCurveData();
				}
				else if(sequence.standards.usage == Standards.enum_Usage.GPC)
				{
					sequence.standards.Update_caliCurveData_GPC();
				}
				sequence_UserControl.caliCurves_UserControl.DoLoad();

				memberModified = true;
			}
		}

		private void barButtonItem_ApplyToAllComponents_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
		}

		private void barButtonItem_ApplyFromOneComponent_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
		}

		private void gridView_StdLevelList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}
		#endregion
	}
}
