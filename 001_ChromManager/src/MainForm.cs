/*
 * Builds and maintains the main window's docked layout and the translated captions of its menu.
 * UpdatePhrases reads every menu and dock caption from phraseList, applies UsedFont to the menu
 * items, and copies three settings from localInstrumentServer into check items. StartToLoad must
 * run first: it creates the dock panels, places the user controls inside them, and only then sets
 * finishedLoading. Until that flag is set, MainForm_SizeChanged does nothing. After it is set, the
 * handler locks or unlocks the open sequence and sample-run windows around a user-account password
 * check, then calls Do_Main_Form_SizeChanged to stack the panels again. The two Get_ helpers find
 * the hosted user controls so Refresh_OpenedFormList_UserControl can redraw them.
 */
namespace ChromManager
{
	using System;
	using System.Drawing;
	using System.Threading;
    using System.Windows.Forms;

    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Docking;
    
    public partial class MainForm : Form
	{
        /// <summary>
        /// Reads each caption from phraseList by its key string, so a new menu item needs a
        /// matching key there. It can run again after the language or the used font changes,
        /// because it only overwrites captions, fonts and check states.
        /// </summary>
        public void UpdatePhrases()
        {
            barSubItem_Sequence.Caption = phraseList["Sequence"];
            barButtonItem_Sequence_New.Caption = phraseList["New"];
            barButtonItem_Sequence_Open.Caption = phraseList["Open"];
            barButtonItem_ApplyFrom.Caption = phraseList["Apply from"];
            barButtonItem_OpenDemoExampleSequence.Caption = phraseList["Open Demo Example Sequence"];
            barButtonItem_QC_List_Over_Sequences.Caption = phraseList["QC_List_Over_Sequences"];

            barSubItem_Run.Caption = phraseList["Run"];
            barButtonItem_Run_RunMultiSequences.Caption = phraseList["RunMultiSequences"];
            barButtonItem_Run_StopMultiSequences.Caption = phraseList["StopMultiSequences"];

            barSubItem_System.Caption = phraseList["System"];
            barButtonItem_UserAccount.Caption = phraseList["User Accounts"];
            barButtonItem_InstrumentDatings.Caption = phraseList["Instrument Datings"];
            barSubItem_ChromManager_ReleaseKey_Management.Caption = phraseList["ChromManager Release Key Management"];
            barButtonItem_Add_ChromManager_ReleaseKey_File.Caption = phraseList["Add supported Release Serial Number file"];
            barButtonItem_Remove_ChromManager_ReleaseKey_File.Caption = phraseList["Remove supported Release Serial Number file"];
            barButtonItem_ConfigureLocalInstrumentDevices.Caption = phraseList["Configure Local Instrument Devices"];
            barButtonItem_SystemModificationRecords.Caption = phraseList["System Events records"];
            
            barSubItem_DefaultOptions.Caption = phraseList["Default Options"];
            barButtonItem_DefaultFont.Caption = phraseList["Default Font"];
            barButtonItem_ClearSystemDefaultSequence.Caption = phraseList["Clear System Default Sequence"];
            barButtonItem_ClearSystemDefaultPage.Caption = phraseList["Clear System Default Page"];
            barButtonItem_DefaultSequenceColor.Caption = phraseList["Default Sequence Color"];
            barCheckItem_AutoRawDataExport.Caption = phraseList["Auto RawData Export"];
            
            barSubItem_DisplayedOptions.Caption = phraseList["Displayed Options"];
            barCheckItem_SampleMapDisplayed.Caption = phraseList["Sample Map Displayed"];
            
            barSubItem_BackupOptions.Caption = phraseList["Data Backup Options"];
            barCheckItem_ExternalDuplicatedBackup.Caption = phraseList["External Duplicated Backup"];
            barButtonItem_RemoteDataServerSettings.Caption = phraseList["Remote Data Server Settings"];
            barButtonItem_DefaultSequenceToRunWhileApplicationExecuted.Caption = phraseList["Sequence to Auto-Run"];

            // The auto-run item gets its font here, apart from the two lists below. Any new item
            // must be added to both lists, or it keeps the bar manager's default font.
            barButtonItem_DefaultSequenceToRunWhileApplicationExecuted.UseOwnFont = true;
            barButtonItem_DefaultSequenceToRunWhileApplicationExecuted.OwnFont = this.UsedFont;
            
            barSubItem_Sequence.UseOwnFont = true;
            barButtonItem_Sequence_New.UseOwnFont = true;
            barButtonItem_Sequence_Open.UseOwnFont = true;
            barButtonItem_ApplyFrom.UseOwnFont = true;
            barButtonItem_OpenDemoExampleSequence.UseOwnFont = true;
            barButtonItem_QC_List_Over_Sequences.UseOwnFont = true;
            barSubItem_Run.UseOwnFont = true;
            barButtonItem_Run_RunMultiSequences.UseOwnFont = true;
            barButtonItem_Run_StopMultiSequences.UseOwnFont = true;
            barSubItem_System.UseOwnFont = true;
            barButtonItem_UserAccount.UseOwnFont = true;
            barButtonItem_InstrumentDatings.UseOwnFont = true;
            barSubItem_ChromManager_ReleaseKey_Management.UseOwnFont = true;
            barButtonItem_Add_ChromManager_ReleaseKey_File.UseOwnFont = true;
            barButtonItem_Remove_ChromManager_ReleaseKey_File.UseOwnFont = true;
            barButtonItem_ConfigureLocalInstrumentDevices.UseOwnFont = true;
            barButtonItem_SystemModificationRecords.UseOwnFont = true;
            barSubItem_DefaultOptions.UseOwnFont = true;
            barButtonItem_DefaultFont.UseOwnFont = true;
            barButtonItem_ClearSystemDefaultSequence.UseOwnFont = true;
            barButtonItem_ClearSystemDefaultPage.UseOwnFont = true;
            barButtonItem_DefaultSequenceColor.UseOwnFont = true;
            barCheckItem_AutoRawDataExport.UseOwnFont = true;
            barSubItem_DisplayedOptions.UseOwnFont = true;
            barCheckItem_SampleMapDisplayed.UseOwnFont = true;
            barSubItem_BackupOptions.UseOwnFont = true;
            barCheckItem_ExternalDuplicatedBackup.UseOwnFont = true;
            barButtonItem_RemoteDataServerSettings.UseOwnFont = true;

            barSubItem_Sequence.OwnFont = this.UsedFont;
            barButtonItem_Sequence_New.OwnFont = this.UsedFont;
            barButtonItem_Sequence_Open.OwnFont = this.UsedFont;
            barButtonItem_ApplyFrom.OwnFont = this.UsedFont;
            barButtonItem_OpenDemoExampleSequence.OwnFont = this.UsedFont;
            barButtonItem_QC_List_Over_Sequences.OwnFont = this.UsedFont;
            barSubItem_Run.OwnFont = this.UsedFont;
            barButtonItem_Run_RunMultiSequences.OwnFont = this.UsedFont;
            barButtonItem_Run_StopMultiSequences.OwnFont = this.UsedFont;
            barSubItem_System.OwnFont = this.UsedFont;
            barButtonItem_UserAccount.OwnFont = this.UsedFont;
            barButtonItem_InstrumentDatings.OwnFont = this.UsedFont;
            barSubItem_ChromManager_ReleaseKey_Management.OwnFont = this.UsedFont;
            barButtonItem_Add_ChromManager_ReleaseKey_File.OwnFont = this.UsedFont;
            barButtonItem_Remove_ChromManager_ReleaseKey_File.OwnFont = this.UsedFont;
            barButtonItem_ConfigureLocalInstrumentDevices.OwnFont = this.UsedFont;
            barButtonItem_SystemModificationRecords.OwnFont = this.UsedFont;
            barSubItem_DefaultOptions.OwnFont = this.UsedFont;
            barButtonItem_DefaultFont.OwnFont = this.UsedFont;
            barButtonItem_ClearSystemDefaultSequence.OwnFont = this.UsedFont;
            barButtonItem_ClearSystemDefaultPage.OwnFont = this.UsedFont;
            barButtonItem_DefaultSequenceColor.OwnFont = this.UsedFont;
            barCheckItem_AutoRawDataExport.OwnFont = this.UsedFont;
            barSubItem_DisplayedOptions.OwnFont = this.UsedFont;
            barCheckItem_SampleMapDisplayed.OwnFont = this.UsedFont;
            barSubItem_BackupOptions.OwnFont = this.UsedFont;
            barCheckItem_ExternalDuplicatedBackup.OwnFont = this.UsedFont;
            barButtonItem_RemoteDataServerSettings.OwnFont = this.UsedFont;


            // The two opened-window panels are renamed only inside this block, which runs only
            // when the monitor panel exists.
            if (this.dockPanel_InstrumentServer != null)
            {
                dockPanel_InstrumentServer.TabText = phraseList["Instrument Monitor"];
                dockPanel_InstrumentServer.Text = phraseList["Monitor of the local Instrument(s)"];
                dockPanel_OpenedFormList.Text = phraseList["Opened Windows(List)"];
                dockPanel_OpenedFormList_Plate.Text = phraseList["Opened Windows(Icon)"];
            }
            
            // The three check items mirror the instrument server's settings and are left unchanged
            // when no server exists.
            if( this.localInstrumentServer != null )
            {
                barCheckItem_AutoRawDataExport.Checked = localInstrumentServer.AutoRawDataExport;
                barCheckItem_SampleMapDisplayed.Checked = localInstrumentServer.SampleMapDisplayed;
                barCheckItem_ExternalDuplicatedBackup.Checked = localInstrumentServer.ExternalDuplicatedBackup;
                if( localInstrumentServer.ExternalDuplicatedBackup )
                {
                    // The plain caption from above is replaced here by the same phrase followed by
                    // ": " and the backup path, so the active target is shown in the menu.
                    barCheckItem_ExternalDuplicatedBackup.Caption = phraseList["External Duplicated Backup"] +": " + localInstrumentServer.ExternalDuplicatedBackupPath;
                }
            }

        }
        /// <summary>
        /// Must run after the bar manager and dock manager (dm) exist and before the window is
        /// resized by the user, since MainForm_SizeChanged waits for finishedLoading, which is set
        /// at the end.
        /// </summary>
        public void StartToLoad()
        {
            // barHeight is taken from the top bar dock control and serves as the unit for every
            // vertical offset below.
            System.Drawing.Size size = barDockControlTop.Size;
            barHeight = size.Height;

            // The instrument monitor panel is only created when this form created the local
            // instrument server. Otherwise dockPanel_InstrumentServer stays null, and the later
            // null checks choose the layout without it.
            if (isCreator_localInstrumentServer == true)
            {
                //After dockPanel_InstrumentServer, I can add other dockPanels.
                //dockPanel_InstrumentServer must be the first one because
                //last one warp will cause the following warps not reachable .
                dockPanel_InstrumentServer = this.dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
                dockPanel_InstrumentServer.TabText = "Instrument Monitor";
                dockPanel_InstrumentServer.Text = "Monitor of the local Instrument(s)";
                // Height is half of what remains after three bar heights. For example, a client
                // height of 800 with a barHeight of 24 gives (800 - 72) / 2 = 364, using integer
                // division.
                dockPanel_InstrumentServer.Size = new System.Drawing.Size(this.ClientSize.Width, (this.ClientSize.Height - barHeight * 3) / 2);
                dockPanel_InstrumentServer.Options.ShowAutoHideButton = false;
                dockPanel_InstrumentServer.Options.AllowFloating = false;
                dockPanel_InstrumentServer.Options.AllowDockFill = false;
                dockPanel_InstrumentServer.Options.ShowMaximizeButton = false;
                dockPanel_InstrumentServer.Options.ShowCloseButton = false;
                // Each panel's Tag points back to this form.
                dockPanel_InstrumentServer.Tag = this;
            }
            // The list panel and the icon panel are both always created, whatever the instrument
            // server setting.
            dockPanel_OpenedFormList = this.dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
            dockPanel_OpenedFormList.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Bottom;
            dockPanel_OpenedFormList.Text = "Opened Windows(List)";
            dockPanel_OpenedFormList.Options.ShowAutoHideButton = false;
            dockPanel_OpenedFormList.Options.AllowFloating = false;
            dockPanel_OpenedFormList.Options.AllowDockFill = false;
            dockPanel_OpenedFormList.Options.ShowMaximizeButton = false;
            dockPanel_OpenedFormList.Options.ShowCloseButton = false;
            dockPanel_OpenedFormList.Tag = this;

            dockPanel_OpenedFormList_Plate = this.dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
            dockPanel_OpenedFormList_Plate.Text = "Opened Windows(Icon)";
            dockPanel_OpenedFormList_Plate.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Bottom;
            dockPanel_OpenedFormList_Plate.Options.ShowAutoHideButton = false;
            dockPanel_OpenedFormList_Plate.Options.AllowFloating = false;
            dockPanel_OpenedFormList_Plate.Options.AllowDockFill = false;
            dockPanel_OpenedFormList_Plate.Options.ShowMaximizeButton = false;
            dockPanel_OpenedFormList_Plate.Options.ShowCloseButton = false;
            dockPanel_OpenedFormList_Plate.Tag = this;

            // Docks the icon panel as a tab into the list panel at tab index 0. This makes the two
            // share one parent container, which is read back below.
            dockPanel_OpenedFormList_Plate.DockAsTab(dockPanel_OpenedFormList, 0);

            //TabList and action Plate should put in tab mode to started.
            this.dm.ActivePanel = dockPanel_InstrumentServer;
            //change arrangement of last panel group as tabbed
            dockPanel_Tab = dockPanel_OpenedFormList_Plate.ParentPanel;
            // dockPanel_Tab is the container created by DockAsTab. From here on it, not the two
            // child panels, is the object that gets positioned and sized.
            dockPanel_Tab.Tabbed = true;
            //set its location and size for reference
            dockPanel_Tab.Size = new System.Drawing.Size(this.ClientSize.Width, (this.ClientSize.Height - barHeight * 3) / 2);
            dockPanel_Tab.Options.ShowAutoHideButton = false;
            dockPanel_Tab.Options.AllowFloating = false;
            dockPanel_Tab.Options.ShowMaximizeButton = false;
            dockPanel_Tab.Options.ShowCloseButton = false;

            if (null != this.dockPanel_InstrumentServer)
            {
                // The tab container starts one barHeight below the monitor's bottom edge. For
                // example, a monitor at Y 24 with height 364 and barHeight 24 gives Y = 412, and
                // with a client height of 800 the tab container gets height 388.
                int Y = dockPanel_InstrumentServer.Location.Y + dockPanel_InstrumentServer.Size.Height + barHeight;
                dockPanel_Tab.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height - Y);
                dockPanel_Tab.Location = new System.Drawing.Point(0, Y);
            }
            else
            {
                // Without a monitor panel, the tab container fills everything below the top bar.
                dockPanel_Tab.Location = new System.Drawing.Point(0, barHeight);
                
                dockPanel_Tab.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height - barHeight);
            }

            if (isCreator_localInstrumentServer == true)
            {
                // The monitor control is sized to the panel's client area. It is subscribed to the
                // panel's SizeChanged so it can follow later resizing, and is added to the panel
                // last.
                InstrumentServer_UserControl instrumentServer_UserControl = new InstrumentServer_UserControl();
                instrumentServer_UserControl.mainForm = this;
                instrumentServer_UserControl.Location = new System.Drawing.Point(0, 0);
                instrumentServer_UserControl.Size =
                    new System.Drawing.Size(dockPanel_InstrumentServer.ClientSize.Width, dockPanel_InstrumentServer.ClientSize.Height);
                instrumentServer_UserControl.Name = "InstrumentServer_UserControl";
                instrumentServer_UserControl.dockPanel = dockPanel_InstrumentServer;
                dockPanel_InstrumentServer.SizeChanged +=
                    new EventHandler(instrumentServer_UserControl.On_SizeChanged_DockPanel);
                dockPanel_InstrumentServer.Controls.Add(instrumentServer_UserControl);
            }
            
            
            // The list control and the icon control both receive the same openedFormList object,
            // so a refresh of either shows the same set of windows.
            OpenedFormList_UserControl opUserControl = new OpenedFormList_UserControl();
            opUserControl.mainForm = this;
            opUserControl.openedFormList = openedFormList;
            opUserControl.Location = new System.Drawing.Point(0, 0);
            opUserControl.Size =
                new System.Drawing.Size(dockPanel_OpenedFormList.ClientSize.Width, dockPanel_OpenedFormList.ClientSize.Height);
            opUserControl.Name = "OpenedFormList_UserControl";
            opUserControl.dockPanel = dockPanel_OpenedFormList;
            dockPanel_OpenedFormList.SizeChanged +=
                new EventHandler(opUserControl.On_SizeChanged_DockPanel);
            dockPanel_OpenedFormList.Controls.Add(opUserControl);
            // Each panel is activated right after its control is added. The last activation
            // decides which tab or panel shows first: the monitor when it exists, otherwise the
            // icon panel.
            this.dm.ActivePanel = dockPanel_OpenedFormList;



            OpenedFormList_Plate_UserControl opUserControl_Plate = new OpenedFormList_Plate_UserControl();
            opUserControl_Plate.mainForm = this;
            opUserControl_Plate.openedFormList = openedFormList;
            opUserControl_Plate.Location = new System.Drawing.Point(0, 0);
            opUserControl_Plate.Size =
                new System.Drawing.Size(dockPanel_OpenedFormList_Plate.ClientSize.Width, dockPanel_OpenedFormList_Plate.ClientSize.Height);
            opUserControl_Plate.Name = "OpenedFormList_Plate_UserControl";
            opUserControl_Plate.dockPanel = dockPanel_OpenedFormList_Plate;
            dockPanel_OpenedFormList_Plate.SizeChanged +=
                new EventHandler(opUserControl_Plate.On_SizeChanged_DockPanel);
            dockPanel_OpenedFormList_Plate.Controls.Add(opUserControl_Plate);
            this.dm.ActivePanel = dockPanel_OpenedFormList_Plate;
            if (isCreator_localInstrumentServer == true)
            {
                this.dm.ActivePanel = dockPanel_InstrumentServer;
            }
            // From here on MainForm_SizeChanged stops returning early.
            finishedLoading = true;
        }
        /// <summary>
        /// Either control may be missing, so each is refreshed only when found. The list is
        /// refreshed through its grid's data source, and the icons by repainting the picture box.
        /// </summary>
        public void Refresh_OpenedFormList_UserControl()
        {
            OpenedFormList_UserControl opUserControl = Get_OpenedFormList_UserControl();
            if (opUserControl != null)
            {
                opUserControl.gridControl_OpenedFormList.RefreshDataSource();
            }
            OpenedFormList_Plate_UserControl opUserControl_Plate = Get_OpenedFormList_Plate_UserControl();
            if (opUserControl_Plate != null)
            {
                opUserControl_Plate.pictureBox_OpenedFormList_Plate.Refresh();
            }
        }
        /// <summary>
        /// The dock panel holds its content inside a ControlContainer. The search matches the
        /// container by its short type name, then matches the user control among the container's
        /// children by type name. Only the first container found is searched, because of the break.
        /// The result is null when nothing matches.
        /// </summary>
        public OpenedFormList_UserControl Get_OpenedFormList_UserControl()
        {
            int i;
            for (i = 0; i < dockPanel_OpenedFormList.Controls.Count; i++)
            {
                if (dockPanel_OpenedFormList.Controls[i].GetType().Name ==
                    "ControlContainer")
                {
                    DevExpress.XtraBars.Docking.ControlContainer
                        controlContainer = (DevExpress.XtraBars.Docking.ControlContainer)
                        dockPanel_OpenedFormList.Controls[i];

                    int j;
                    for (j = 0; j < controlContainer.Controls.Count; j++)
                    {
                        if (controlContainer.Controls[j].GetType().Name ==
                            "OpenedFormList_UserControl")
                        {
                            return (OpenedFormList_UserControl)
                                controlContainer.Controls[j];
                        }
                    }
                    break;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as Get_OpenedFormList_UserControl, run on the icon panel and matching the
        /// plate control's type name.
        /// </summary>
        public OpenedFormList_Plate_UserControl Get_OpenedFormList_Plate_UserControl()
        {
            int i;
            for (i = 0; i < dockPanel_OpenedFormList_Plate.Controls.Count; i++)
            {
                if (dockPanel_OpenedFormList_Plate.Controls[i].GetType().Name ==
                    "ControlContainer")
                {
                    DevExpress.XtraBars.Docking.ControlContainer
                        controlContainer = (DevExpress.XtraBars.Docking.ControlContainer)
                        dockPanel_OpenedFormList_Plate.Controls[i];

                    int j;
                    for (j = 0; j < controlContainer.Controls.Count; j++)
                    {
                        if (controlContainer.Controls[j].GetType().Name ==
                            "OpenedFormList_Plate_UserControl")
                        {
                            return (OpenedFormList_Plate_UserControl)
                                controlContainer.Controls[j];
                        }
                    }
                    break;
                }
            }
            return null;
        }

        /// <summary>
        /// Wired as the form's SizeChanged handler. It acts as a lock on the open windows:
        /// minimizing can hide them, and restoring the main form shows them again only after the
        /// password check. The relayout at the end runs in every case once loading has finished.
        /// </summary>
        public void MainForm_SizeChanged(object sender, System.EventArgs e)
        { 
            if (finishedLoading == false)
            {
                return;
            }
 
            // If the user of the program is buisy on something else during the developement of a method for
            // of a sequence, and a UserAccount has been set, 
            // then the program will minimize all opened forms.
            // The removal of this minimization can only be done by authentification with UserAccount.
            bool bExecutingDevice = false;
            
            // bExecutingDevice becomes true when any open Sequence is running as the auto-run
            // sequence. The comparison is on the exact type name, so objects of derived types are
            // not matched.
            for( int i=0; i<openedFormList.Count; i++ )
            {
                OpenedForm openedForm = openedFormList[i];

                if (openedForm.obj.GetType().Name == "Sequence")
                {
                    Sequence sequence = (Sequence)openedForm.obj;
                    if( sequence.isRunningFor_DefaultSequenceToRunWhileApplicationExecutedPath == true )
                    {
                        bExecutingDevice = true;
                        break;
                    }
                }                        
            }

            // Nothing is locked or unlocked when no user account is set. The form is only relaid
            // out.
            if( userAccount != null)
            { 
                // ask_UserAccountPassWord_FromMinimizedState records whether the windows are
                // currently locked. While it is false, each minimize of the main form is checked
                // for a lock.
                if( ask_UserAccountPassWord_FromMinimizedState == false )
                {
                    // Because of the short-circuit OR, no question is shown while an auto-run
                    // sequence is executing, and the lock is applied at once. Otherwise the user
                    // is asked again on every minimize, for as long as they answer No.
                    if ( (this.WindowState == System.Windows.Forms.FormWindowState.Minimized ) && 
                            ( (bExecutingDevice == true) || 
                              (System.Windows.Forms.MessageBox.Show(this, this.phraseList["Will You Minimized all windows to protect from change ?"],
                               this.phraseList["Will You Minimized all windows to protect from change ?"],
                                System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes )))
                    {
                        // Only Sequence and SampleRun entries have their linked forms minimized.
                        // Other kinds of entries in openedFormList are left as they are.
                        for( int i=0; i<openedFormList.Count; i++ )
                        {
                            OpenedForm openedForm = openedFormList[i];

                            if (openedForm.obj.GetType().Name == "Sequence")
                            {
                                Sequence_Form mform; 
                                // A Sequence's LinkedForm is cast to Sequence_Form before its
                                // state is changed.
                                mform =(Sequence_Form)((Sequence)openedForm.obj).LinkedForm;
                                mform.WindowState = System.Windows.Forms.FormWindowState.Minimized;
                            }
                            else if( openedForm.obj.GetType().Name == "SampleRun" )
                            {
                                ((SampleRun)openedForm.obj).LinkedForm.WindowState =
                                    System.Windows.Forms.FormWindowState.Minimized;
                            }
                        } 
                        // Set only after all windows are minimized, so that the next non-minimized
                        // size change asks for the password.
                        ask_UserAccountPassWord_FromMinimizedState = true;
                    }
                }
                else if(
                    ( ask_UserAccountPassWord_FromMinimizedState == true ) &&
                    ( this.WindowState != System.Windows.Forms.FormWindowState.Minimized ) )
                {
                    // Unlocking happens only when the main form is no longer minimized and the
                    // password check passes.
                    if (Check_UserAccountPassWord() == true)
                    {
                        // The flag is cleared first, so the lock can be applied again on the next
                        // minimize.
                        ask_UserAccountPassWord_FromMinimizedState = false;
                        
                        // Unlocked windows are set to Maximized, whatever state they had before
                        // the lock.
                        for (int i = 0; i < openedFormList.Count; i++)
                        {
                            OpenedForm openedForm = openedFormList[i];
                            if (openedForm.obj.GetType().Name == "Sequence")
                            {
                                Sequence_Form mform;
                                mform = (Sequence_Form)((Sequence)openedForm.obj).LinkedForm;
                                mform.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                            }
                            else if (openedForm.obj.GetType().Name == "SampleRun")
                            {
                                ((SampleRun)openedForm.obj).LinkedForm.WindowState =
                                    System.Windows.Forms.FormWindowState.Maximized;
                            }
                        }
                    }
                    else
                    {
                        // A failed check minimizes the main form again and leaves the flag set, so
                        // the password is asked for on the next restore.
                        this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
                    }
                }  
            }
            // The relayout runs after the lock handling, including when the lock branch has just
            // changed the window state.
            Do_Main_Form_SizeChanged();
        }
        /// <summary>
        /// Re-stacks the monitor panel and the tab container for the current client size, using the
        /// same formulas as StartToLoad.
        /// </summary>
        private void Do_Main_Form_SizeChanged()
        { 
            // Nothing is resized while minimized, so the panels keep their sizes from the last
            // visible state.
            if (this.WindowState == System.Windows.Forms.FormWindowState.Minimized)
            {
                return;
            }
            if (null != this.dockPanel_InstrumentServer)
            {
                // The monitor again takes half of the client height minus three bar heights. The
                // tab container then fills the rest below it, offset by one barHeight.
                this.dockPanel_InstrumentServer.Size =
                        new System.Drawing.Size(this.ClientSize.Width, (this.ClientSize.Height - barHeight * 3) / 2);
                    int Y = dockPanel_InstrumentServer.Location.Y + dockPanel_InstrumentServer.Size.Height + barHeight;
                    dockPanel_Tab.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height - Y);
                    dockPanel_Tab.Location = new System.Drawing.Point(0, Y);
            }
            else
            {
                // With no monitor, the tab container starts below the top bar and takes the
                // remaining height.
                dockPanel_Tab.Location = new System.Drawing.Point(0, barHeight);
                dockPanel_Tab.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height - barHeight);
            } 
        }
 
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer's components container is only disposed on an explicit Dispose call,
			// not from a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base Form disposal always runs, whether disposing is true or false.
			base.Dispose( disposing );
		}
    }
}
