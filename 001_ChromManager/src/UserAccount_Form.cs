/*
 * Lets the user edit the user accounts and the idle-lock time of a SecurityDB on a copy and then
 * commit or drop that copy. The Load handler builds securityDB_new, copies the caller's securityDB
 * into it, binds its userAccountList to the grid and fills the idle-time combo. Add, Remove,
 * in-grid edits and the idle-time combo all act on securityDB_new. OK copies it back with
 * securityDB.CopyFrom and asks mainForm to refresh and save, while Cancel only sets DialogResult.
 * mainForm must be set before the form loads, because Load and every handler read its phraseList,
 * UsedFont or AddModiLog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Resources;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;


namespace ChromManager
{
	public class UserAccount_Form : System.Windows.Forms.Form
	{
		/// <summary>
		/// The caller's database, passed to the constructor; only the OK handler writes to it,
		/// through CopyFrom.
		/// </summary>
		public SecurityDB securityDB = null;
		/// <summary>
		/// Working copy built in Load; every edit made in this form goes through it.
		/// </summary>
		public SecurityDB securityDB_new = null;

		/// <summary>
		/// Taken from securityDB_new in Load. Grid row handles are used directly as indexes into
		/// this list, which relies on sorting being turned off in DO_Load_gridControl_UserAccount.
		/// </summary>
		public UserAccountList userAccountList = null;
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarSubItem barSubItem_UserAccounts;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Add;
		private DevExpress.XtraGrid.GridControl gridControl_UserAccount;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView_UserAccount;

		/// <summary>
		/// Must be assigned by the caller before the form is shown; Load reads it straight away.
		/// </summary>
		public MainForm mainForm = null;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Remove;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_idleTimeToLockApplication;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraBars.BarEditItem barEditItem_idleTimeToLockApplication;
		/// <summary>
		/// Built in Load with the values 1 to 25 and then replaces repositoryItemComboBox1 as the
		/// editor of barEditItem_idleTimeToLockApplication.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_idleTimeToLockApplication = null;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only stores the reference; the working copy is not built until Load.
		/// </summary>
		public UserAccount_Form(SecurityDB securityDB)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.securityDB = securityDB;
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
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barSubItem_UserAccounts = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_Add = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Remove = new DevExpress.XtraBars.BarButtonItem();
			this.barStaticItem_idleTimeToLockApplication = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_idleTimeToLockApplication = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.gridControl_UserAccount = new DevExpress.XtraGrid.GridControl();
			this.gridView_UserAccount = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_UserAccount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_UserAccount)).BeginInit();
			this.SuspendLayout();
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(128, 320);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(112, 40);
			this.simpleButton_OK.TabIndex = 7;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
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
																				  this.barSubItem_UserAccounts,
																				  this.barButtonItem_Add,
																				  this.barButtonItem_Remove,
																				  this.barStaticItem_idleTimeToLockApplication,
																				  this.barEditItem_idleTimeToLockApplication});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 6;
			this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																												 this.repositoryItemTextEdit1,
																												 this.repositoryItemComboBox1});
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_UserAccounts),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_idleTimeToLockApplication),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_idleTimeToLockApplication)});
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// barSubItem_UserAccounts
			// 
			this.barSubItem_UserAccounts.Caption = "User Accounts";
			this.barSubItem_UserAccounts.Id = 0;
			this.barSubItem_UserAccounts.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																												 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Add),
																												 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Remove)});
			this.barSubItem_UserAccounts.Name = "barSubItem_UserAccounts";
			// 
			// barButtonItem_Add
			// 
			this.barButtonItem_Add.Caption = "Add";
			this.barButtonItem_Add.Id = 1;
			this.barButtonItem_Add.Name = "barButtonItem_Add";
			this.barButtonItem_Add.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Add_ItemClick);
			// 
			// barButtonItem_Remove
			// 
			this.barButtonItem_Remove.Caption = "Remove";
			this.barButtonItem_Remove.Id = 2;
			this.barButtonItem_Remove.Name = "barButtonItem_Remove";
			this.barButtonItem_Remove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Remove_ItemClick);
			// 
			// barStaticItem_idleTimeToLockApplication
			// 
			this.barStaticItem_idleTimeToLockApplication.Caption = "Idle time to lock Application";
			this.barStaticItem_idleTimeToLockApplication.Id = 3;
			this.barStaticItem_idleTimeToLockApplication.Name = "barStaticItem_idleTimeToLockApplication";
			this.barStaticItem_idleTimeToLockApplication.TextAlignment = System.Drawing.StringAlignment.Near;
			this.barStaticItem_idleTimeToLockApplication.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
			// 
			// barEditItem_idleTimeToLockApplication
			// 
			this.barEditItem_idleTimeToLockApplication.Caption = "barEditItem1";
			this.barEditItem_idleTimeToLockApplication.Edit = this.repositoryItemComboBox1;
			this.barEditItem_idleTimeToLockApplication.Id = 5;
			this.barEditItem_idleTimeToLockApplication.Name = "barEditItem_idleTimeToLockApplication";
			this.barEditItem_idleTimeToLockApplication.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
			this.barEditItem_idleTimeToLockApplication.EditValueChanged += new System.EventHandler(this.barEditItem_idleTimeToLockApplication_EditValueChanged);
			// 
			// repositoryItemComboBox1
			// 
			this.repositoryItemComboBox1.AutoHeight = false;
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Size = new System.Drawing.Size(648, 48);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 390);
			this.barDockControlBottom.Size = new System.Drawing.Size(648, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 48);
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 342);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(648, 48);
			this.barDockControlRight.Size = new System.Drawing.Size(0, 342);
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// gridControl_UserAccount
			// 
			this.gridControl_UserAccount.EmbeddedNavigator.Name = "";
			this.gridControl_UserAccount.Location = new System.Drawing.Point(40, 48);
			this.gridControl_UserAccount.MainView = this.gridView_UserAccount;
			this.gridControl_UserAccount.Name = "gridControl_UserAccount";
			this.gridControl_UserAccount.Size = new System.Drawing.Size(568, 232);
			this.gridControl_UserAccount.TabIndex = 12;
			this.gridControl_UserAccount.Text = "gridControl1";
			// 
			// gridView_UserAccount
			// 
			this.gridView_UserAccount.GridControl = this.gridControl_UserAccount;
			this.gridView_UserAccount.Name = "gridView_UserAccount";
			this.gridView_UserAccount.OptionsView.ShowGroupPanel = false;
			// 
			// simpleButton_Cancel
			// 
			this.simpleButton_Cancel.Location = new System.Drawing.Point(392, 320);
			this.simpleButton_Cancel.Name = "simpleButton_Cancel";
			this.simpleButton_Cancel.Size = new System.Drawing.Size(112, 40);
			this.simpleButton_Cancel.TabIndex = 13;
			this.simpleButton_Cancel.Text = "Cancel";
			this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
			// 
			// UserAccount_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(648, 390);
			this.ControlBox = false;
			this.Controls.Add(this.simpleButton_Cancel);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.gridControl_UserAccount);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "UserAccount_Form";
			this.Text = "UserAccount_Form";
			this.SizeChanged += new System.EventHandler(this.UserAccount_Form_SizeChanged);
			this.Load += new System.EventHandler(this.UserAccount_Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_UserAccount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_UserAccount)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void UserAccount_Form_Load(object sender, System.EventArgs e)
		{
			///////////////////////////////////////////// create securityDB_new.
			securityDB_new = new SecurityDB(null);
			// Reads mainForm here, so mainForm has to be set before Load runs.
			securityDB_new.mainForm_Exernal = mainForm;
			securityDB_new.CopyFrom(securityDB);
			///////////////////////////////////
			userAccountList = securityDB_new.userAccountList;
			// Created before any Add click can pass it to BeginInvoke.
			updateDataSource_Delegate = new UpdateDataSource_Delegate(UpdateDataSource);

			DO_Load_gridControl_UserAccount();

			///////////////////////////
			repositoryItemComboBox_idleTimeToLockApplication = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			// Adds the boxed ints 1 to 25. The EditValueChanged handler checks membership with
			// Contains, so a valid value has to match one of these.
			for( int n = 1; n <= 25; n++ )
			{
				repositoryItemComboBox_idleTimeToLockApplication.Items.Add( n );
			}
			barEditItem_idleTimeToLockApplication.Edit = repositoryItemComboBox_idleTimeToLockApplication;
			barEditItem_idleTimeToLockApplication.EditValue = securityDB_new.idleTimeToLockApplication;

			///////////////////////////////////////////
			UpdatePhrases();

			// Logs that the security editor was opened; it is logged again on save in the OK
			// handler.
			mainForm.AddModiLog( SecurityDB.enum_ModiLog_Type.SecurityDB_Open.ToString(), "" );
		}

		/// <summary>
		/// Sets the form title and menu captions by looking up phraseList with English keys, and
		/// applies mainForm.UsedFont to each bar item.
		/// </summary>
		public void UpdatePhrases()
		{
			///////////////
			this.Text = mainForm.phraseList[ "User Accounts" ];
			///////////////////////
			barSubItem_UserAccounts.UseOwnFont = true;
			barSubItem_UserAccounts.OwnFont = mainForm.UsedFont;
			barSubItem_UserAccounts.Caption = mainForm.phraseList[ "User Accounts" ];
			////////////////////////////
			barButtonItem_Add.UseOwnFont = true;
			barButtonItem_Add.OwnFont = mainForm.UsedFont;
			barButtonItem_Add.Caption = mainForm.phraseList[ "Add" ];
			///////////////////////////
			barButtonItem_Remove.UseOwnFont = true;
			barButtonItem_Remove.OwnFont = mainForm.UsedFont;
			barButtonItem_Remove.Caption = mainForm.phraseList[ "Remove" ];
			///////////////////////////
			barStaticItem_idleTimeToLockApplication.UseOwnFont = true;
			barStaticItem_idleTimeToLockApplication.OwnFont = mainForm.UsedFont;
			barStaticItem_idleTimeToLockApplication.Caption = mainForm.phraseList[ "Idle time to lock Application" ];
		}

		/// <summary>
		/// Binds the list so the grid builds its columns from it. All columns are hidden, then four
		/// named ones are shown in a fixed order. Event handlers are subscribed here and not in
		/// InitializeComponent; Load calls this once.
		/// </summary>
		public void	DO_Load_gridControl_UserAccount()
		{
			///////////////////////////////////// show userAccountList.
			gridView_UserAccount.BeginUpdate();
			gridControl_UserAccount.SuspendLayout();

			gridControl_UserAccount.DataSource = userAccountList;
			// Sorting off keeps each row handle equal to the list index that the handlers below
			// depend on.
			gridView_UserAccount.OptionsCustomization.AllowSort = false;
			gridView_UserAccount.OptionsSelection.MultiSelect = false;
			gridView_UserAccount.OptionsView.ColumnAutoWidth = false;
			gridView_UserAccount.OptionsView.ShowGroupPanel = false;
			// VisibleIndex -1 hides every generated column before the four wanted ones are placed.
			for( int n = 0; n < gridView_UserAccount.Columns.Count; n++ )
			{
				gridView_UserAccount.Columns[ n ].VisibleIndex = -1;
			}
			gridView_UserAccount.Columns[ "IndexInList_1_Based" ].VisibleIndex = 0;
			gridView_UserAccount.Columns[ "IndexInList_1_Based" ].Width = 80;
			gridView_UserAccount.Columns[ "IndexInList_1_Based" ].Caption = mainForm.phraseList[ "#" ];
			// The 1-based index column can be seen but not edited.
			gridView_UserAccount.Columns[ "IndexInList_1_Based" ].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
			gridView_UserAccount.Columns[ "UserID" ].VisibleIndex = 1;
			gridView_UserAccount.Columns[ "UserID" ].Width = 160;
			gridView_UserAccount.Columns[ "UserID" ].Caption = mainForm.phraseList[ "UserID" ];
			gridView_UserAccount.Columns[ "Position" ].VisibleIndex = 2;
			gridView_UserAccount.Columns[ "Position" ].Width = 160;
			gridView_UserAccount.Columns[ "Position" ].Caption = mainForm.phraseList[ "Position" ];

			gridView_UserAccount.Columns[ "AccessesOpened" ].VisibleIndex = 3;
			gridView_UserAccount.Columns[ "AccessesOpened" ].Width = 160;
			gridView_UserAccount.Columns[ "AccessesOpened" ].Caption = mainForm.phraseList[ "Accesses Opened" ];

			// MouseDown, CustomRowCellEdit, ShowingEditor and CustomDrawCell work together to make
			// the AccessesOpened column a clickable blue "Edit" label with no in-place editor.
			gridView_UserAccount.MouseDown += new MouseEventHandler(MouseDown_gridView_UserAccount);
			gridView_UserAccount.CustomRowCellEdit += new CustomRowCellEditEventHandler(On_CustomRowCellEdit_gridView_UserAccount);
			gridView_UserAccount.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(On_ValidatingEditor_gridView_UserAccount);
            gridView_UserAccount.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(gridView_UserAccount_CustomDrawCell);
			gridView_UserAccount.ShowingEditor += new System.ComponentModel.CancelEventHandler(gridView_UserAccount_ShowingEditor);
		
			gridView_UserAccount.EndUpdate();
			gridControl_UserAccount.ResumeLayout(); 
		}

		/// <summary>
		/// Hit-tests the click. Only a hit on a row cell in the AccessesOpened column opens a modal
		/// AccessesOpened_Form for that row's account.
		/// </summary>
		private void MouseDown_gridView_UserAccount(object sender, MouseEventArgs e)
		{
			// Create the hitInfo class and pass it to the CalcHitInfo method of GridView.
			GridHitInfo info = gridView_UserAccount.CalcHitInfo(new Point(e.X, e.Y));

			//////////////////////////////////// check if it's a valid cell we hit.
			if( info.InRowCell == false )
			{
				return;
			}

			if( info.Column.FieldName == "AccessesOpened" )
			{
				// Passes the accessesOpened of the clicked account, found by using the row handle
				// as a list index.
				AccessesOpened_Form formx = new AccessesOpened_Form( userAccountList[ info.RowHandle ].accessesOpened );
				formx.mainForm = mainForm;
				formx.ShowDialog( this );
			}
		}

		/// <summary>
		/// A null RepositoryItem leaves the AccessesOpened cells without an in-place editor.
		/// </summary>
		private void On_CustomRowCellEdit_gridView_UserAccount(object sender, CustomRowCellEditEventArgs e)
		{
			if( e.Column.FieldName == "AccessesOpened" )
			{
				e.RepositoryItem = null;
			}
		}

		/// <summary>
		/// A UserID cell can be edited only while its account still has the placeholder id "New
		/// User"; any other id cancels the editor. An AccessesOpened cell is never edited in place.
		/// </summary>
		private void gridView_UserAccount_ShowingEditor(object sender, CancelEventArgs e)
		{
			GridView grid = (GridView) sender;

			if( grid.FocusedColumn.FieldName == "UserID" )
			{
				UserAccount userAccount = userAccountList[ grid.FocusedRowHandle ];
				if( userAccount.userID != "New User" )
				{
					e.Cancel = true;
				}
			}
			else
			if( grid.FocusedColumn.FieldName == "AccessesOpened" )
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Checks a new UserID against every row, including the row being edited, with a
		/// case-sensitive string compare. For example, with rows "alice" and "New User", typing
		/// "alice" is refused, "Alice" and "bob" pass, and keeping "New User" is refused because it
		/// matches its own row. An accepted id is logged as UserAccount_Add here, before the grid
		/// writes it back.
		/// </summary>
		private void On_ValidatingEditor_gridView_UserAccount(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
		{
			GridView grid = (GridView) sender;

			if( grid.FocusedColumn.FieldName == "UserID" )
			{
				UserAccount userAccount = userAccountList[ grid.FocusedRowHandle ];
				string userID = Convert.ToString( e.Value );

				///////////////////////////// check if have been exist.
				for( int n = 0; n < userAccountList.Count; n++ )
				{
					if( userAccountList[ n ].userID == userID )
					{
						e.ErrorText = mainForm.phraseList[ "The User ID have been exist, use new one instead" ];
						e.Valid = false;
						return;
					}
				}

				mainForm.AddModiLog( UserAccount.enum_ModiLog_Type.UserAccount_Add.ToString(), userID );
			}
		}

        /// <summary>
        /// For AccessesOpened cells, draws the translated word "Edit" in blue with a font from
        /// GraphicRelateds.GetFont and sets Handled so the grid skips its own drawing. Other cells
        /// are drawn normally.
        /// </summary>
        private void gridView_UserAccount_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            GridView grid = (GridView)sender;
			UserAccount userAccount = userAccountList[ e.RowHandle ];

			if( e.Column.FieldName == "AccessesOpened" )
			{
				//////////////////////// get the proper font size that fit in the cell.
				Font font = GraphicRelateds.GetFont( e.Graphics, e.Bounds, mainForm.phraseList[ "Edit" ], 9, mainForm.UsedFont );
				e.Graphics.DrawString( mainForm.phraseList[ "Edit" ], font, new SolidBrush( Color.Blue ), e.Bounds );
				e.Handled = true;
			}
			else
			{
				e.Handled = false;
			}
		}

		/// <summary>
		/// Queued with BeginInvoke by the Add handler, so the grid is rebound only after the click
		/// handler has returned.
		/// </summary>
		public delegate void UpdateDataSource_Delegate();
		public UpdateDataSource_Delegate updateDataSource_Delegate = null;
		/// <summary>
		/// Rebinds the list and focuses the last row, which is the account Add has just appended.
		/// </summary>
		public void UpdateDataSource()
		{
			gridControl_UserAccount.DataSource = userAccountList;
			gridControl_UserAccount.RefreshDataSource();
			gridView_UserAccount.FocusedRowHandle = userAccountList.Count - 1;
		}

		/// <summary>
		/// If a "New User" row already exists it is focused and nothing is added, so this path
		/// never makes a second placeholder. Otherwise, with 3 rows, the grid is unbound, a fourth
		/// UserAccount is appended, and UpdateDataSource later focuses row handle 3.
		/// </summary>
		private void barButtonItem_Add_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{	
			////////////////// check if any "New User" exist, if yes, go to set it to active.
			for( int n = 0; n < userAccountList.Count; n++ )
			{
				if( userAccountList[ n ].userID == "New User" )
				{
					gridView_UserAccount.FocusedRowHandle = n;
					return;
				}
			}

			///////////////////////
			gridControl_UserAccount.DataSource = null;
			gridControl_UserAccount.RefreshDataSource();
			userAccountList.Add( new UserAccount( userAccountList ) );
			BeginInvoke( updateDataSource_Delegate );
		}

		/// <summary>
		/// Refuses when no row is focused (handle -1). Refuses to remove the account whose userID
		/// equals the current Windows user name; the message tells whether other accounts remain.
		/// </summary>
		private void barButtonItem_Remove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if( gridView_UserAccount.FocusedRowHandle == -1 )
			{
				MessageBox.Show( mainForm.phraseList[ "No item selected" ] );
				return;
			}

			///////////////////////////////// get current user id.
			System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
			// Path.GetFileName keeps only the part after the last backslash, so "DOMAIN\name"
			// becomes "name", the form compared with userID.
			string currentUserID = Path.GetFileName( identity.Name );
			////////////////////////////////////////////////////// see if user have remove it self
			if( userAccountList[ gridView_UserAccount.FocusedRowHandle ].userID == currentUserID )
			{
				if( userAccountList.Count > 1 )
				{
					MessageBox.Show( mainForm.phraseList[ "Can not remove current User Account" ] );
				}
				else
				{
					MessageBox.Show( mainForm.phraseList[ "No User Account exist, close to re-execute the application" ] );
				}
				return;
			}

			// Logs before DeleteRow so the id can still be read from the list.
			mainForm.AddModiLog( UserAccount.enum_ModiLog_Type.UserAccount_Remove.ToString(), userAccountList[ gridView_UserAccount.FocusedRowHandle ].userID );
			gridView_UserAccount.DeleteRow( gridView_UserAccount.FocusedRowHandle );
		}

		/// <summary>
		/// Sizes the grid to the full client width and to the height left below the top bar dock.
		/// </summary>
		private void UserAccount_Form_SizeChanged(object sender, System.EventArgs e)
		{
			int dockHeight;

			dockHeight = barDockControlTop.Size.Height;
			// The grid fills this area without taking the OK and Cancel buttons into account.
			gridControl_UserAccount.Size = new Size( ClientSize.Width, ClientSize.Height - dockHeight );
			gridControl_UserAccount.Location = new Point( 0, dockHeight );
		}

		/// <summary>
		/// Deletes the first "New User" placeholder still in the list, then copies securityDB_new
		/// back into the caller's securityDB, has mainForm refresh accesses and save, logs the save
		/// and closes with OK.
		/// </summary>
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			/////////////////////////////////////////////// delete all the new use in the grid.
			for( int n = 0; n < userAccountList.Count; n++ )
			{
				if( userAccountList[ n ].userID == "New User" )
				{
					gridView_UserAccount.DeleteRow( n );
					// Stops after one deletion; the Add handler lets at most one placeholder
					// exist.
					break;
				}
			}

			/////////////////////////////////////// pass up the userAccountList.
			securityDB.CopyFrom( securityDB_new );
			mainForm.Update_accessesOpened();
			mainForm.SaveSecurityDB();
			mainForm.AddModiLog( SecurityDB.enum_ModiLog_Type.SecurityDB_SaveSecurityDB.ToString(), "" );
			///////////////////////////////////
			DialogResult = DialogResult.OK;
		}

		private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
		{
			/////////////////////////////////////////
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// If the chosen value is not one of the 1 to 25 items, puts back the stored value. The
		/// result is then converted to int, stored in securityDB_new and logged, so choosing 10
		/// stores 10 and logs "10".
		/// </summary>
		private void barEditItem_idleTimeToLockApplication_EditValueChanged(object sender, System.EventArgs e)
		{
			if( repositoryItemComboBox_idleTimeToLockApplication.Items.Contains( barEditItem_idleTimeToLockApplication.EditValue ) == false )
			{
				barEditItem_idleTimeToLockApplication.EditValue = securityDB_new.idleTimeToLockApplication;
			}
			securityDB_new.idleTimeToLockApplication = Convert.ToInt32( barEditItem_idleTimeToLockApplication.EditValue );
			mainForm.AddModiLog( SecurityDB.enum_ModiLog_Type.SecurityDB_Change_idleTimeToLockApplication.ToString(), Convert.ToString( securityDB_new.idleTimeToLockApplication ) );
			////////////////////////////////////////////////////////////////////////////////
		}
	}
}
