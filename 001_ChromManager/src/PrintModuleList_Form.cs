/*
 * Dialog that lets the user edit, in place, a PrintModuleList shown in a DevExpress grid, then
 * print it. The constructor binds the grid to the list and finds the MainForm through the list's
 * Get_ParentObject. Load then builds the Copies combo, picks and captions the grid columns, and
 * translates every caption through mainForm.phraseList and mainForm.UsedFont. Toolbar handlers
 * add, remove and edit modules, change page margins and orientation, and the To Print button
 * prints and logs on the parent Sequence. Load and most handlers use mainForm, so the constructor
 * must find one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;


using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;

using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;

using DevExpress.XtraEditors.Repository ;

namespace ChromManager
{
	/// <summary>
	/// Dialog listing the print modules of a print module list.
	/// </summary>
	public class PrintModuleList_Form : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created in Load, not in InitializeComponent. It is the Copies cell editor, and its items
		/// are also the list of allowed values checked in validation.
		/// </summary>
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Copies;
		private DevExpress.XtraEditors.SimpleButton simpleButton_ToPrint;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_New;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Remove;
		private DevExpress.XtraGrid.GridControl gridControl_PrintModuleList;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView_PrintModuleList;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_PageSetup;
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		private System.Windows.Forms.RadioButton radioButton_PrintedInColor;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Printer;
		private DevExpress.XtraBars.BarSubItem barSubItem_Edit;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_EditSelectedPrintModule;
		/// <summary>
		/// The list being edited. The grid shows this same instance, so after Add or RemoveAt the
		/// grid is told to RefreshDataSource.
		/// </summary>
		public PrintModuleList printModuleList= null ;
	/// <summary>
	/// Supplies translated phrases, the font used for all captions, and the shared PrintDialog.
	/// </summary>
	public MainForm mainForm= null ;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PrintModuleList_Form( PrintModuleList printModuleList )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.printModuleList = printModuleList ;
			// The grid makes its columns from the list items' properties.
			// DO_Load_gridControl_PrintModuleList then looks up the columns "Name", "Activated"
			// and "Copies" by name.
			this.gridControl_PrintModuleList.DataSource = printModuleList ;
			// The cast throws if the parent found under "MainForm" is some other type.
			this.mainForm = (MainForm)(printModuleList.Get_ParentObject("MainForm"));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			this.simpleButton_ToPrint = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barSubItem_Edit = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_EditSelectedPrintModule = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_New = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Remove = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Printer = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_PageSetup = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.gridControl_PrintModuleList = new DevExpress.XtraGrid.GridControl();
			this.gridView_PrintModuleList = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.radioButton_PrintedInColor = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_PrintModuleList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_PrintModuleList)).BeginInit();
			this.SuspendLayout();
			this.simpleButton_ToPrint.Location = new System.Drawing.Point(120, 256);
			this.simpleButton_ToPrint.Name = "simpleButton_ToPrint";
			this.simpleButton_ToPrint.Size = new System.Drawing.Size(176, 24);
			this.simpleButton_ToPrint.TabIndex = 0;
			this.simpleButton_ToPrint.Text = "To Print";
			this.simpleButton_ToPrint.Click += new System.EventHandler(this.simpleButton_ToPrint_Click);
			this.simpleButton_OK.Location = new System.Drawing.Point(352, 256);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(192, 24);
			this.simpleButton_OK.TabIndex = 1;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
																			 this.bar1});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
																				  this.barButtonItem_New,
																				  this.barButtonItem_Remove,
																				  this.barButtonItem_PageSetup,
																				  this.barButtonItem_Printer,
																				  this.barSubItem_Edit,
																				  this.barButtonItem_EditSelectedPrintModule});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 9;
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Edit),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_New),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Remove),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Printer),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_PageSetup)});
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			this.barSubItem_Edit.Caption = "Edit";
			this.barSubItem_Edit.Id = 5;
			this.barSubItem_Edit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_EditSelectedPrintModule)});
			this.barSubItem_Edit.Name = "barSubItem_Edit";
			this.barSubItem_Edit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSubItem_Edit_ItemClick);
			this.barSubItem_Edit.Popup += new EventHandler(this.barSubItem_Edit_Popup);
			this.barSubItem_Edit.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barSubItem_Edit_ItemPress);
			this.barButtonItem_EditSelectedPrintModule.Caption = "Edit selected Print Module";
			this.barButtonItem_EditSelectedPrintModule.Id = 6;
			this.barButtonItem_EditSelectedPrintModule.Name = "barButtonItem_EditSelectedPrintModule";
			this.barButtonItem_EditSelectedPrintModule.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_EditSelectedPrintModule_ItemClick);
			this.barButtonItem_New.Caption = "New";
			this.barButtonItem_New.Id = 0;
			this.barButtonItem_New.Name = "barButtonItem_New";
			this.barButtonItem_New.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_New_ItemClick);
			this.barButtonItem_Remove.Caption = "Remove";
			this.barButtonItem_Remove.Id = 2;
			this.barButtonItem_Remove.Name = "barButtonItem_Remove";
			this.barButtonItem_Remove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Remove_ItemClick);
			this.barButtonItem_Printer.Caption = "Printer";
			this.barButtonItem_Printer.Id = 4;
			this.barButtonItem_Printer.Name = "barButtonItem_Printer";
			this.barButtonItem_Printer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Printer_ItemClick);
			this.barButtonItem_PageSetup.Caption = "PageSetup";
			this.barButtonItem_PageSetup.Id = 3;
			this.barButtonItem_PageSetup.Name = "barButtonItem_PageSetup";
			this.barButtonItem_PageSetup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_PageSetup_ItemClick);
			// 
			// gridControl_PrintModuleList
			// 
			// 
			// gridControl_PrintModuleList.EmbeddedNavigator
			// 
			this.gridControl_PrintModuleList.EmbeddedNavigator.Name = "";
			this.gridControl_PrintModuleList.Location = new System.Drawing.Point(24, 32);
			this.gridControl_PrintModuleList.MainView = this.gridView_PrintModuleList;
			this.gridControl_PrintModuleList.Name = "gridControl_PrintModuleList";
			this.gridControl_PrintModuleList.Size = new System.Drawing.Size(576, 176);
			this.gridControl_PrintModuleList.TabIndex = 6;
			this.gridControl_PrintModuleList.Text = "gridControl1";
			// 
			// gridView_PrintModuleList
			// 
			this.gridView_PrintModuleList.GridControl = this.gridControl_PrintModuleList;
			this.gridView_PrintModuleList.Name = "gridView_PrintModuleList";
			// 
			// radioButton_PrintedInColor
			// 
			this.radioButton_PrintedInColor.AutoCheck = false;
			this.radioButton_PrintedInColor.Location = new System.Drawing.Point(24, 224);
			this.radioButton_PrintedInColor.Name = "radioButton_PrintedInColor";
			this.radioButton_PrintedInColor.Size = new System.Drawing.Size(176, 24);
			this.radioButton_PrintedInColor.TabIndex = 7;
			this.radioButton_PrintedInColor.Text = "Printed in Color";
			this.radioButton_PrintedInColor.Click += new System.EventHandler(this.radioButton_PrintedInColor_Click);
			// 
			// PrintModuleList_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(640, 294);
			this.ControlBox = false;
			this.Controls.Add(this.radioButton_PrintedInColor);
			this.Controls.Add(this.gridControl_PrintModuleList);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.simpleButton_ToPrint);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "PrintModuleList_Form";
			this.Text = "Print Module List";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PrintModuleList_Form_Closing);
			this.Load += new System.EventHandler(this.PrintModuleList_Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_PrintModuleList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_PrintModuleList)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void PrintModuleList_Form_Load(object sender, System.EventArgs e)
		{
			// 
			// repositoryItemComboBox_Copies
			// 
			this.repositoryItemComboBox_Copies = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			// Adds the boxed ints 1 through 9. Validation accepts a Copies value only if it equals
			// one of these items.
			for(int i=1; i<=9 ; i++)
			{
				this.repositoryItemComboBox_Copies.Items.Add(i) ;
			}
			this.repositoryItemComboBox_Copies.AutoHeight = false;
			this.repositoryItemComboBox_Copies.Name = "repositoryItemComboBox_Copies";

			// Creates the grid control first, so the columns made from the bound list are in place
			// before the next call sets them up.
			this.gridControl_PrintModuleList.CreateControl() ;
			this.DO_Load_gridControl_PrintModuleList();

			this.Text = this.mainForm.phraseList["Print Module List"] ;
			this.Font = mainForm.UsedFont ;

			this.barButtonItem_Remove.Caption = this.mainForm.phraseList["Remove"] ;
			this.barButtonItem_Remove.UseOwnFont = true;
			this.barButtonItem_Remove.OwnFont = this.mainForm.UsedFont;
			this.barSubItem_Edit.Caption = this.mainForm.phraseList["Edit"] ;
			this.barSubItem_Edit.UseOwnFont = true;
			this.barSubItem_Edit.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_EditSelectedPrintModule.Caption = this.mainForm.phraseList["Edit selected Print Module"] ;
			this.barButtonItem_EditSelectedPrintModule.UseOwnFont = true;
			this.barButtonItem_EditSelectedPrintModule.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_New.Caption = this.mainForm.phraseList["New"] ;
			this.barButtonItem_New.UseOwnFont = true;
			this.barButtonItem_New.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_Printer.Caption = this.mainForm.phraseList["Printer"] ;
			this.barButtonItem_Printer.UseOwnFont = true;
			this.barButtonItem_Printer.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_PageSetup.Caption = this.mainForm.phraseList["PageSetup"] ;
			this.barButtonItem_PageSetup.UseOwnFont = true;
			this.barButtonItem_PageSetup.OwnFont = this.mainForm.UsedFont;

			this.simpleButton_ToPrint.Text = this.mainForm.phraseList["To Print"] ;
			this.simpleButton_ToPrint.Font = this.mainForm.UsedFont;
			
			this.radioButton_PrintedInColor.Text = this.mainForm.phraseList["Printed in Color"] ;
			this.radioButton_PrintedInColor.Font = this.mainForm.UsedFont;
			// AutoCheck is false, so the control only mirrors PrintedInColor. The click handler
			// does the toggling.
			this.radioButton_PrintedInColor.Checked = this.printModuleList.PrintedInColor ;
		}

		private void DO_Load_gridControl_PrintModuleList()
		{
			// With sorting off, a row handle equals its index in printModuleList. Remove, Edit and
			// double-click all rely on this to index the list.
			this.gridView_PrintModuleList.OptionsCustomization.AllowSort = false ;
			this.gridView_PrintModuleList.OptionsSelection.MultiSelect = false ;

			this.gridView_PrintModuleList.GroupPanelText = "" ;

			this.gridView_PrintModuleList.OptionsView.ColumnAutoWidth = true;
			this.gridView_PrintModuleList.OptionsView.ShowGroupPanel = false ;

			
			this.gridView_PrintModuleList.DetailHeight = 100 ;
			// Hides every generated column, then shows only Name, Activated and Copies, in that
			// order.
			for(int i=0; i< this.gridView_PrintModuleList.Columns.Count; i++)
			{
				this.gridView_PrintModuleList.Columns[i].VisibleIndex = -1 ; // Hide Unwanted columns	
			}
			
			this.gridView_PrintModuleList.Columns["Name"].VisibleIndex = 0 ;
			this.gridView_PrintModuleList.Columns["Name"].Width = 100 ;
			gridView_PrintModuleList.Columns["Name"].Caption = this.mainForm.phraseList["Name"] ;

			this.gridView_PrintModuleList.Columns["Activated"].VisibleIndex = 1 ;
			this.gridView_PrintModuleList.Columns["Activated"].Width = 50 ;
			this.gridView_PrintModuleList.Columns["Activated"].Caption = this.mainForm.phraseList["Activated"] ;
			this.gridView_PrintModuleList.Columns["Copies"].VisibleIndex = 2 ;
			this.gridView_PrintModuleList.Columns["Copies"].Width = 200 ;
			this.gridView_PrintModuleList.Columns["Copies"].Caption = this.mainForm.phraseList["Copies"] ;

	
			// Handlers are hooked here, and this method runs only from Load, so each is attached
			// once.
			this.gridView_PrintModuleList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.OnValidatingEditorgridView_PrintModuleList);
			this.gridView_PrintModuleList.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.OnCustomRowCellEditgridView_PrintModuleList);
			this.gridView_PrintModuleList.ShownEditor += new EventHandler( this.gridView_PrintModuleList_ShownEditor );
		}

		private void OnCustomRowCellEditgridView_PrintModuleList(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
			// Only Copies cells get the 1 to 9 combo. Other columns keep the editors the grid
			// chooses.
			if(e.Column.FieldName == "Copies")
			{
				e.RepositoryItem = this.repositoryItemComboBox_Copies;
			}
		}

		private void OnValidatingEditorgridView_PrintModuleList(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
		{
			GridView view = (GridView) sender ;
			// Negative handles and handles past the list's end do not match a list item, so
			// validation is skipped for them.
			if(view.FocusedRowHandle < 0 || view.FocusedRowHandle >= this.printModuleList.Count )
				return;
			PrintModule printModule = (PrintModule)view.GetRow(view.FocusedRowHandle);
			if( view.FocusedColumn.FieldName == "Copies" )
			{
				// A value outside the combo items, such as 12, gets an error text and Valid =
				// false.
				if( !this.repositoryItemComboBox_Copies.Items.Contains(e.Value) )
				{
					e.ErrorText = mainForm.phraseList["The specified Copies is not supported, use available one instead"] ;
					e.Valid = false;
				}
			}
		}

		private void simpleButton_ToPrint_Click(object sender, System.EventArgs e)
		{
			// The print runs first. Logging happens afterwards, whatever the parent chain turns
			// out to be.
			this.printModuleList.ToPrint();

			Sequence sequence = (Sequence)this.printModuleList.Get_ParentObject("Sequence") ;
			
			Sample sample = (Sample)printModuleList.Get_ParentObject("Sample") ;															
			SampleRun sampleRun = (SampleRun)printModuleList.Get_ParentObject("SampleRun") ;						
			DetectorData detectorData = (DetectorData)printModuleList.Get_ParentObject("DetectorData") ;
			// When the list sits under a DetectorData, the log detail is built from the sample
			// name and 1-based indices. For example, sample "S1", run 2 and detector 3 give
			// "S1-2-3". This path also needs sample and sampleRun as parents. With no detector, a
			// sequence-level entry is logged with empty detail.
			if(detectorData != null )
			{
				sequence.AddModiLog( DetectorData.enum_ModiLog_Type.DetectorData_ModulizedPrint.ToString() , sample.Name + "-" + sampleRun.IndexInList_1_Based.ToString() + "-" + detectorData.IndexInList_1_Based ) ;
			}
			else
			{
				sequence.AddModiLog( Sequence.enum_ModiLog_Type.Sequence_ModulizedPrint.ToString(), "" ) ;
			}
		}

		private void barSubItem_Edit_Popup(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// "Edit selected Print Module" is shown only when there are two or more modules. With none
		/// or one, it is hidden.
		/// </summary>
		private void barSubItem_Edit_ItemPress(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if(this.printModuleList.Count > 1)
				this.barButtonItem_EditSelectedPrintModule.Visibility = DevExpress.XtraBars.BarItemVisibility.Always ;
			else
				this.barButtonItem_EditSelectedPrintModule.Visibility = DevExpress.XtraBars.BarItemVisibility.Never ;
		}

		private void barSubItem_Edit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if(this.printModuleList.Count > 1)
				this.barButtonItem_EditSelectedPrintModule.Visibility = DevExpress.XtraBars.BarItemVisibility.Always ;
			else
				this.barButtonItem_EditSelectedPrintModule.Visibility = DevExpress.XtraBars.BarItemVisibility.Never ;

			// With exactly one module, clicking Edit opens it directly, without a submenu choice.
			// With zero modules, nothing opens.
			if(this.printModuleList.Count == 1)
			{
				// Count-1 is 0 here, the only module.
				PrintModule printModule = this.printModuleList[this.printModuleList.Count-1] ;
				PrintModule_Form form = new PrintModule_Form( printModule );
				form.ShowDialog() ;
			}
		}

		private void barButtonItem_EditSelectedPrintModule_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Handles outside 0..Count-1 mean no list item is focused, so the user is told and
			// nothing opens.
			if(this.gridView_PrintModuleList.FocusedRowHandle <0 || this.gridView_PrintModuleList.FocusedRowHandle >= printModuleList.Count )
			{
				MessageBox.Show(null, mainForm.phraseList["No item selected"]  , mainForm.phraseList["No item selected"] );	
				return;
			}
			PrintModule printModule = this.printModuleList[this.gridView_PrintModuleList.FocusedRowHandle] ;
			PrintModule_Form form = new PrintModule_Form( printModule );
			form.ShowDialog() ;
		}

		private void barButtonItem_ApplyToAllSamples_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{

		}

		private void barButtonItem_New_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The new module gets the list as its parent before it is added.
			PrintModule printModule = new PrintModule(printModuleList);
			printModule.CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject();

			this.printModuleList.Add( printModule );
			// The name is set after Add, so Count already includes the new module. Adding to a
			// list of two gives the translated "Print Module" plus "(3)". After a removal, a later
			// add can repeat an existing number.
			printModule.Name = mainForm.phraseList["Print Module"] + "(" + this.printModuleList.Count.ToString() + ")";
			gridControl_PrintModuleList.RefreshDataSource();
		}

		private void barButtonItem_Remove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if(this.gridView_PrintModuleList.FocusedRowHandle <0 || this.gridView_PrintModuleList.FocusedRowHandle >= printModuleList.Count )
			{
				MessageBox.Show(null, mainForm.phraseList["No item selected"]  , mainForm.phraseList["No item selected"] );	
				return;
			}
			// The focused handle is used directly as the list index. This is valid because sorting
			// is disabled.
			printModuleList.RemoveAt(this.gridView_PrintModuleList.FocusedRowHandle);
			gridControl_PrintModuleList.RefreshDataSource();
		}


		private void barButtonItem_PageSetup_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The margins form edits the list's genericPageSettings object itself.
			PageMarginsSettings_Form form = new PageMarginsSettings_Form( this.printModuleList.genericPageSettings);
			form.ShowDialog();
		}

		private void barButtonItem_Printer_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// This is the dialog instance from mainForm, so the options set below stay on it for
			// other users of that dialog.
			PrintDialog printDialog = mainForm.PrintDialog ;
			// We don't want the user to select a range, or do anything with the output to file.
			printDialog.ShowNetwork		= false;
			printDialog.ShowHelp		= false;
			printDialog.AllowSomePages	= false;
			printDialog.AllowSelection	= false;
			printDialog.AllowPrintToFile = false;
			DialogResult result = printDialog.ShowDialog();
			if( result == DialogResult.OK )
			{
				// Only the landscape orientation is copied back from the chosen printer.
				// MemberModified flags the page settings as changed.
				this.printModuleList.genericPageSettings.pageSettings.Landscape = printDialog.PrinterSettings.DefaultPageSettings.Landscape ;
				this.printModuleList.genericPageSettings.MemberModified = true ;
			}
		}
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the dialog when it is shown modally. This raises
			// Closing.
			this.DialogResult = DialogResult.OK ;
		}

		private void radioButton_PrintedInColor_Click(object sender, System.EventArgs e)
		{
			// Flips the model value first, then mirrors it in the control, which cannot check
			// itself.
			this.printModuleList.PrintedInColor = !this.printModuleList.PrintedInColor ;
			this.radioButton_PrintedInColor.Checked = this.printModuleList.PrintedInColor ;
		}

		private void PrintModuleList_Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Sequence sequence = (Sequence)this.printModuleList.Get_ParentObject("Sequence");
			// On every close, the Sequence that owns this list is asked to release its large
			// arrays.
			sequence.CheckToReleaseLargeArrayForIdle_DisplayedObject();
		}

		private void gridView_PrintModuleList_ShownEditor(object sender, System.EventArgs e)
		{
			DevExpress.XtraEditors.BaseEdit edit = this.gridView_PrintModuleList.ActiveEditor ;
			// Removing before adding keeps exactly one handler when the grid shows the same editor
			// again. Without it, one double-click would open several dialogs.
			edit.DoubleClick -= new EventHandler( this.editor_DoubleClick ) ;
			edit.DoubleClick += new EventHandler( this.editor_DoubleClick ) ;
		}

		private void editor_DoubleClick(object sender, System.EventArgs e)
		{
			// The open editor belongs to the focused row, so its handle is used as the list index,
			// as in the other edit paths.
			PrintModule printModule = this.printModuleList[this.gridView_PrintModuleList.FocusedRowHandle] ;
			PrintModule_Form form = new PrintModule_Form( printModule );
			form.ShowDialog() ;
		}
	
	}
}
