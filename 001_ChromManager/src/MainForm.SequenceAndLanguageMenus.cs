/*
 * Runs the program and handles the Sequence menu, closing, language and printed-page commands. New
 * and Apply From pick an empty target folder through GetNewSequenceFolder. New serializes the
 * fresh sequence and opens it with Open_Sequence_Form. Open and Apply From load through
 * Do_Sequence_Open, which first checks openedFormList and the local instrument server's list of
 * opened paths. Closing is guarded by the toUse_MainForm_Closing mutex and walks openedFormList
 * from the end. openedFormList, phraseList, accessesOpened and localInstrumentServer are the
 * shared state these methods read and change.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;
using System.ServiceProcess;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using Microsoft.Win32;
using System.Threading;

#endregion

namespace ChromManager
{
    public partial class MainForm : Form
    {
        #region Declarations

        #region formValue

        /// <summary>
        /// Setting the property rewrites the window title only when the value really changes; both
        /// branches build the same title from the phrase list entry.
        /// </summary>
        public bool MemberModified
        {
            get { return memberModified; }
            set
            {
                if (MemberModified != value)
                {
                    memberModified = value;

                    if (memberModified)
                    {
                        this.Text = "ChromManager " + phraseList["System window"];
                    }
                    else
                    {
                        this.Text = "ChromManager " + phraseList["System window"];
                    }
                }
            }
        }

        /// <summary>
        /// A stored flag with a change guard, so assigning the current value does nothing.
        /// </summary>
        public bool SaveToNewFolder
        {
            get { return saveToNewFolder; }
            set
            {
                if (SaveToNewFolder != value)
                {
                    saveToNewFolder = value;
                }
            }
        }

        /// <summary>
        /// The same change-guarded storage as SaveToNewFolder, for a folder path string.
        /// </summary>
        public string NewFolderToSaveTo
        {
            get { return newFolderToSaveTo; }
            set
            {
                if (NewFolderToSaveTo != value)
                {
                    newFolderToSaveTo = value;
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// WinForms needs a single-threaded apartment for COM-based dialogs such as
        /// FolderBrowserDialog. The message filter and the exception handler are installed before
        /// Application.Run, so both cover the first form.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // Mono lays the text of a button, check box or label out in whole lines only, so one whose font is about as tall
            // as the control shows no text; .NET draws it clipped. Before each paints, that layout flag is dropped, and text
            // in a control lower than two lines stays on one line, as .NET shows it, rather than wrapping out of sight.
            Application.AddMessageFilter(new ButtonCaptions());
            // With this off, creating controls does not install a
            // WindowsFormsSynchronizationContext automatically on the UI thread.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            // An error in a handler shows the exception dialog, as .NET does: the user goes on (Ignore) or quits (Abort);
            // Mono without this handler prints the error and exits.
            Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e)
            {
                // The using block disposes the dialog whatever the user picks; any result other
                // than Abort returns and the message loop keeps running.
                using (ThreadExceptionDialog dialog = new ThreadExceptionDialog(e.Exception))
                {
                    if (dialog.ShowDialog() == DialogResult.Abort)
                        Application.Exit();
                }
            };
            // Blocks until the main form closes; MainForm_Closing runs first and can cancel that.
            Application.Run(new MainForm());
        }

        /// <summary>
        /// Application.AddMessageFilter in Main registers this filter, so it sees every queued
        /// message before dispatch. It only touches ButtonBase and Label controls receiving
        /// WM_PAINT, and it always returns false, so the paint is still delivered.
        /// </summary>
        class ButtonCaptions : IMessageFilter
        {
            /// <summary>
            /// Looked up once when the class is first used. Where the field does not exist this is
            /// null, and the check in PreFilterMessage turns the whole filter off.
            /// </summary>
            static readonly System.Reflection.FieldInfo flags = typeof(ButtonBase).GetField("text_format_flags",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);   // Mono's, absent on .NET
            /// <summary>
            /// Only flags is tested for null before use, so on a runtime where flags is found this
            /// field is taken to exist as well.
            /// </summary>
            static readonly System.Reflection.FieldInfo format = typeof(Label).GetField("string_format",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);   // Mono's, absent on .NET

            public bool PreFilterMessage(ref Message m)
            {
                // Control.FromHandle gives null for a handle that belongs to no managed control;
                // null then fails both type tests below and the message passes untouched.
                Control control = m.Msg == 0x000F && flags != null ? Control.FromHandle(m.HWnd) : null;   // WM_PAINT
                if (!(control is ButtonBase || control is Label))
                    return false;
                // Example: with a font 13 pixels high, a control 25 high gives 25 < 26, so it is
                // one line; at 26 high, wrapping is allowed.
                bool oneLine = control.Height < 2 * control.Font.Height;
                // Both flags are cleared, and SingleLine is put back only for a one-line control.
                // The flags are read and written through reflection because the field is not
                // public.
                if (control is ButtonBase)
                    flags.SetValue(control, (TextFormatFlags)flags.GetValue(control) & ~(TextFormatFlags.TextBoxControl | TextFormatFlags.SingleLine)
                        | (oneLine ? TextFormatFlags.SingleLine : 0));
                else if (control is Label)
                {
                    // StringFormat is a reference type, so changing FormatFlags on the returned
                    // object alters the label's own format without a SetValue call. Clearing
                    // LineLimit lets a partly visible last line draw, and NoWrap is set only for
                    // one-line labels.
                    StringFormat labelFormat = (StringFormat)format.GetValue(control);
                    labelFormat.FormatFlags = labelFormat.FormatFlags & ~(StringFormatFlags.LineLimit | StringFormatFlags.NoWrap) | (oneLine ? StringFormatFlags.NoWrap : 0);
                }
                return false;
            }
        }

        #region NewOlds

        /// <summary>
        /// obj must be a Sequence, or the cast throws. Called from New after Serialize and from
        /// Do_Sequence_Open after DeSerialize. The form name is built from createdDockPanelCount,
        /// which this method does not change.
        /// </summary>
        public void Open_Sequence_Form(string folderToSaveTo, object obj)
        {
            Sequence_Form sequence_Form1 = new Sequence_Form();
            #region regions

            sequence_Form1.Name = "createdDockPanelCount" + createdDockPanelCount.ToString();

            sequence_Form1.Tag = obj;

            Sequence sequence;
            obj.GetType();
            sequence = (Sequence)obj;

            // Default members are created before the form receives the sequence, so the form
            // always sees a full step list.
            sequence.stepList.CheckToCreateDefaultMembers_AllSample();

            sequence_Form1.Text = folderToSaveTo;
            sequence_Form1.FolderToSaveTo = folderToSaveTo;

            sequence_Form1.sequence = sequence;
            // The back link lets code holding only the sequence reach its form.
            sequence.sequence_Form = sequence_Form1;
            #endregion
            sequence_Form1.Show();

            // The log type is the enum member's name as text.
            AddModiLog(Sequence.enum_ModiLog_Type.Open_Sequence.ToString(), sequence.Name);
        }

        /// <summary>
        /// Runs while a dock panel is closing. For the panel being closed, if its Tag is a Sequence
        /// (matched by exact type name, so a derived class would not match), both the sequence's
        /// LinkedDockPanel and the panel's Tag are cleared, leaving no reference either way.
        /// </summary>
        public void On_ClosingPanel(object sender, DockPanelCancelEventArgs e)
        {
            DockPanel dkPanel = null;
            for (int i = 0; i < dm.Panels.Count; i++)
            {
                dkPanel = dm.Panels[i];
                if (dkPanel == e.Panel && dkPanel.Tag != null && dkPanel.Tag.GetType().Name == "Sequence")
                {
                    ((Sequence)dkPanel.Tag).LinkedDockPanel = null;
                    dkPanel.Tag = null;
                }
            }
        }

        public void On_ClosedPanel(object sender, DockPanelEventArgs e)
        {
        }

        #endregion

        public void Do_EMF_Test()
        {
        }

        /// <summary>
        /// Connects to the instrument server whose address is read from the
        /// "Test0_InstrumentServerAddress" application setting. A failed connection shows a message
        /// and stops; a null server after a reported success also stops, without a message.
        /// </summary>
        private void barButtonItem_Test0_ItemClick(object sender, ItemClickEventArgs e)
        {
            InstrumentServer remoteInstrumentServer = null;
            Exception ex = new Exception();
            if (!Remotings.CheckToConnectToInstrumentServer(System.Configuration.ConfigurationManager.AppSettings["Test0_InstrumentServerAddress"], ref remoteInstrumentServer, ref ex))
            {
                MessageBox.Show("Can not be connected");
                return;
            }

            if (remoteInstrumentServer == null)
            {
                return;
            }

            string path = remoteInstrumentServer.DeviceListPath;
            // A beep before the remote write and another after it brackets the operation audibly.
            Beep(200, 100);

            string x = "serverbkTest content serverbkTest content ";
            // The seed is 42 characters, and each eight-way concatenation multiplies the length by
            // 8: 42, then 336, then 2688 characters.
            x = x + x +
                 x + x +
                 x + x +
                 x + x;
            x = x + x +
                 x + x +
                 x + x +
                 x + x;

            WindowsIdentity currentUser = WindowsIdentity.GetCurrent();
            string userNameLogon = Path.GetFileName(currentUser.Name);
            // The server writes the text under this user name; FileMode.Create replaces any
            // existing file of that name.
            remoteInstrumentServer.WriteOneTextStringToOneFile("C:\\ChromDataServer", userNameLogon, "C:\\C#\\CMR63_ALL_Validation_2008_12_15\\ChromManager60\\ChromManager60\\bin\\Debug\\Examples\\New-Example", "serverbkTest_1.txt", FileMode.Create, x);

            Remotings.CheckToDisConnectToInstrumentServer(ref remoteInstrumentServer);

            Beep(1000, 100);
        }

        /// <summary>
        /// The progress form is shown modelessly and no reference is kept.
        /// </summary>
        public void barButtonItem_Test1_ItemClick(object sender, ItemClickEventArgs e)
        {
            ProgressingForm progressingForm = new ProgressingForm();
            progressingForm.Show();
        }

        private void barButtonItem_Test2_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void barButtonItem_Test3_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Creates a new sequence: checks access first, then gets an unused target folder.
        /// GetNewSequenceFolder returns an empty string when the user cancels or the folder already
        /// holds a sequence.
        /// </summary>
        private void barButtonItem_Sequence_New_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (accessesOpened.sequenceNew == false)
            {
                MessageBox.Show(phraseList["Sequence New"] + ", " + phraseList["Access have to be Opened"]);
                return;
            }

            string folderToSaveTo = GetNewSequenceFolder();
            if (folderToSaveTo != "")
            {
                //** to inform and prevent user to saving in backup path		
                if (Sequence.IsLocatedIn_ExternalDuplicatedBackupPath(this, folderToSaveTo))
                {
                    return;
                }

                Threadings.TryTo_GCCollect();
                Sequence sequence = null;
                // If this folder exists, the user may seed the new sequence from it; otherwise, or
                // if seeding fails, the usage picker below runs.
                string systemDefaultSequenceBackupPath = UserDirectory_SystemSettings + "\\SystemDefaultSequence";
                if (Directory.Exists(systemDefaultSequenceBackupPath))
                {
                    if (MessageBox.Show(null, phraseList["Apply From System Default Sequence"], phraseList["Apply From System Default Sequence"], MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // The whole default folder is copied into the target before loading. After
                        // a failed load, the copied files stay in the target while the code falls
                        // through to the picker.
                        GenericIOs.CopyDirectory(systemDefaultSequenceBackupPath, folderToSaveTo);
                        sequence = new Sequence(this, Standards.enum_Usage.LCGC);
                        if (!sequence.DeSerialize(folderToSaveTo, false))
                        {
                            sequence = null;
                            MessageBox.Show(this, phraseList["One or more objects can not be correctly loaded"], phraseList["File loading error(s)"]);
                        }
                        else
                        {
                            // A freshly seeded sequence has its sample run dates and times reset,
                            // so it does not carry the stored ones.
                            sequence.InitialAll_RunDateTime_SampleRun(true);
                        }
                    }
                }
                // Only LCGC and GPC are offered, and nothing is preselected. Pressing OK with no
                // choice is handled like Cancel and returns without creating anything.
                if (sequence == null)
                {
                    GenericListBoxForm selectStandardUsage = new GenericListBoxForm();
                    selectStandardUsage.mainForm = this;
                    selectStandardUsage.Text = phraseList["Please select a Standard Usage"];
                    selectStandardUsage.listBox_Items.Items.Add(phraseList.GetPhrase_enum_Usage_Standards(Standards.enum_Usage.LCGC));
                    selectStandardUsage.listBox_Items.Items.Add(phraseList.GetPhrase_enum_Usage_Standards(Standards.enum_Usage.GPC));
                    selectStandardUsage.listBox_Items.SelectedIndex = -1;
                    if (selectStandardUsage.ShowDialog(this) == DialogResult.OK && selectStandardUsage.listBox_Items.SelectedIndex != -1)
                    {
                        // The choice is matched by its displayed phrase text, not by its index.
                        if (selectStandardUsage.listBox_Items.Items[selectStandardUsage.listBox_Items.SelectedIndex].ToString() == phraseList.GetPhrase_enum_Usage_Standards(Standards.enum_Usage.LCGC))
                        {
                            sequence = new Sequence(this, Standards.enum_Usage.LCGC);
                        }
                        else if (selectStandardUsage.listBox_Items.Items[selectStandardUsage.listBox_Items.SelectedIndex].ToString() == phraseList.GetPhrase_enum_Usage_Standards(Standards.enum_Usage.GPC))
                        {
                            sequence = new Sequence(this, Standards.enum_Usage.GPC);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                // Serialize writes the sequence into the folder before the form opens on it, so a
                // later New into the same folder meets the existing-data check.
                if (sequence != null)
                {
                    AddModiLog(Sequence.enum_ModiLog_Type.New_Sequence.ToString(), sequence.Name);
                    sequence.Serialize(folderToSaveTo, "", true);
                    Open_Sequence_Form(folderToSaveTo, sequence);
                }
            }
        }

        /// <summary>
        /// Lets the user pick or create a folder. Returns an empty string on cancel, or when the
        /// folder already contains sequence_structure.bin; only the main structure file is checked
        /// here. Callers test for the empty string.
        /// </summary>
        private string GetNewSequenceFolder()
        {
            FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog();
            folderBrowserDlg.Description = phraseList["Please create a new folder and select it to save all files of current Sequence"];
            folderBrowserDlg.ShowNewFolderButton = true;

            if (folderBrowserDlg.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(folderBrowserDlg.SelectedPath + "\\sequence_structure.bin"))
                {
                    MessageBox.Show(this, phraseList["One Sequence have been stored in the folder, please save to other folder"], phraseList["Data already exist"]);
                    return "";
                }
                else
                {
                    return folderBrowserDlg.SelectedPath;
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Recursively deletes the default sequence folder that New offers to copy from; a folder
        /// that does not exist is skipped.
        /// </summary>
        private void barButtonItem_ClearSystemDefaultSequence_ItemClick(object sender, ItemClickEventArgs e)
        {
            string systemDefaultSequenceBackupPath = UserDirectory_SystemSettings + "\\SystemDefaultSequence";
            if (Directory.Exists(systemDefaultSequenceBackupPath))
            {
                Directory.Delete(systemDefaultSequenceBackupPath, true);
            }
        }

        /// <summary>
        /// Deletes both default printed-page files from the user settings folder. The defaults
        /// already loaded in memory are left as they are; the next Load_Default_PrintedPage finds
        /// no files and leaves its fields unchanged.
        /// </summary>
        private void barButtonItem_ClearSystemDefaultPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            string pathToFile;
            pathToFile = UserDirectory_SystemSettings + "\\Default_PrintedPage_Sample.bin";
            if (File.Exists(pathToFile))
            {
                File.Delete(pathToFile);
            }

            pathToFile = UserDirectory_SystemSettings + "\\Default_PrintedPage_Sequence.bin";
            if (File.Exists(pathToFile))
            {
                File.Delete(pathToFile);
            }
        }

        /// <summary>
        /// The dialog hides the new-folder button because an existing sequence must be chosen.
        /// Every path through the method disposes the dialog.
        /// </summary>
        private void barButtonItem_Sequence_Open_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (accessesOpened.sequenceOpen == false)
            {
                MessageBox.Show(phraseList["Sequence Open"] + ", " + phraseList["Access have to be Opened"]);
                return;
            }
            FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog();
            folderBrowserDlg.Description = phraseList["Please select a Sequence folder to be opened"];
            folderBrowserDlg.ShowNewFolderButton = false;

            if (folderBrowserDlg.ShowDialog() == DialogResult.OK)
            {
                //** to inform and prevent user to saving in backup path			
                if (Sequence.IsLocatedIn_ExternalDuplicatedBackupPath(this, folderBrowserDlg.SelectedPath))
                {
                    folderBrowserDlg.Dispose();
                    return;
                }

                // Do_Sequence_Open reports its own failures, so its result is not needed here.
                Do_Sequence_Open(folderBrowserDlg.SelectedPath);
            }
            folderBrowserDlg.Dispose();
        }

        /// <summary>
        /// Copies an existing sequence into a new folder and readies it for a fresh run. This uses
        /// the same access right as New.
        /// </summary>
        private void barButtonItem_ApplyFrom_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (accessesOpened.sequenceNew == false)
            {
                MessageBox.Show(phraseList["Sequence New"] + ", " + phraseList["Access have to be Opened"]);
                return;
            }

            FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog();
            folderBrowserDlg.Description = phraseList["Please select a Sequence folder to be applied from"];
            folderBrowserDlg.ShowNewFolderButton = false;

            if (folderBrowserDlg.ShowDialog() == DialogResult.OK)
            {
                // The source is accepted if either the main structure file or its backup file is
                // present.
                if (File.Exists(folderBrowserDlg.SelectedPath + "\\sequence_structure.bin") == false &&
                    File.Exists(folderBrowserDlg.SelectedPath + "\\sequence_structure_Backup.bin") == false)
                {
                    MessageBox.Show("No Sequence Data exist");
                    folderBrowserDlg.Dispose();
                    return;
                }

                //** This section is nearly equal to Sequence_New
                string saveTo = GetNewSequenceFolder();
                //** to inform and prevent user to saving in backup path		
                if (Sequence.IsLocatedIn_ExternalDuplicatedBackupPath(this, saveTo))
                {
                    folderBrowserDlg.Dispose();
                    return;
                }

                if (saveTo == "")
                {
                    folderBrowserDlg.Dispose();
                    return;
                }
                // Yes (start from Standard) keeps the default true, No starts from Sample, and
                // Cancel returns before anything is copied.
                DialogResult dialogResult = MessageBox.Show(phraseList["to Start from Standard or Sample"], phraseList["to Start from Standard or Sample"], MessageBoxButtons.YesNoCancel);
                bool startFromStandard = true;
                if (dialogResult == DialogResult.No)
                {
                    startFromStandard = false;
                }
                else if (dialogResult == DialogResult.Cancel)
                {
                    folderBrowserDlg.Dispose();
                    return;
                }

                // The source folder is copied whole and only the copy is opened, so the source
                // sequence is never changed.
                GenericIOs.CopyDirectory(folderBrowserDlg.SelectedPath, saveTo);
                // Null here covers a load failure and the in-use refusal; the target is new, so in
                // practice the "already open" case is not expected.
                Sequence sequence = Do_Sequence_Open(saveTo);
                if (sequence == null)
                {
                    folderBrowserDlg.Dispose();
                    return;
                }
                //* Clear_AllDetectorData_ForNewDataAcquistion must before ReIndex_SampleRunList
                sequence.Clear_AllDetectorData_ForNewDataAcquistion(startFromStandard);
                sequence.CheckToSetSampleRunnable_toCreateToRunNextSameSequence(startFromStandard);
                // Run dates are reset only when starting from Standard; when starting from Sample,
                // the copied dates are kept.
                if (startFromStandard)
                {
                    sequence.InitialAll_RunDateTime_SampleRun(startFromStandard);
                }

                // Both the source path and the new sequence's name are logged.
                AddModiLog(Sequence.enum_ModiLog_Type.ApplyFrom_Sequence.ToString(), "From: " + folderBrowserDlg.SelectedPath + ", To: " + sequence.Name);
            }
            folderBrowserDlg.Dispose();
        }

        /// <summary>
        /// Returns null in three cases: the path is already open in this application (its form is
        /// brought to the front), the local instrument server lists the path as open, or
        /// deserialization fails. The path is registered with the server before loading and removed
        /// again on failure, so a failed open leaves no registration behind. Paths are compared as
        /// exact strings, so the same folder typed with different case or a trailing backslash
        /// counts as a different path.
        /// </summary>
        private Sequence Do_Sequence_Open(string specifiedPath)
        {
            Sequence sequence = null;
            Sequence_Form sequence_Form1 = GetOpened_Sequence_Form(specifiedPath);
            if (sequence_Form1 != null)
            {
                sequence_Form1.BringToFront();
                return null;
            }

            if (localInstrumentServer != null)
            {
                if (localInstrumentServer.isExist_OpenedSequence(specifiedPath))
                {
                    MessageBox.Show(this, phraseList["The Sequence is in use by another application"], phraseList["The Sequence is in use by another application"]);
                    return null;
                }
                else
                {
                    localInstrumentServer.Add_OpenedSequence(specifiedPath);
                }
            }

            // The sequence is built as LCGC before DeSerialize loads its stored contents.
            sequence = new Sequence(this, Standards.enum_Usage.LCGC);

            if (sequence.DeSerialize(specifiedPath, false))
            {
                Open_Sequence_Form(specifiedPath, sequence);
            }
            else
            {
                MessageBox.Show(this, phraseList["One or more objects can not be correctly loaded"], phraseList["File loading error(s)"]);
                if (localInstrumentServer != null) localInstrumentServer.Remove_OpenedSequence(specifiedPath);
                return null;
            }

            return sequence;
        }

        /// <summary>
        /// Returns the first open Sequence form whose FolderToSaveTo equals the argument exactly (a
        /// case-sensitive, ordinal comparison), or null. Entries are matched by type name, and only
        /// sequences with a linked form are checked.
        /// </summary>
        public Sequence_Form GetOpened_Sequence_Form(string folderToSaveTo)
        {
            for (int i = 0; i < openedFormList.Count; i++)
            {
                if (openedFormList[i].obj.GetType().Name == "Sequence")
                {
                    Sequence sequence = (Sequence)openedFormList[i].obj;
                    if (sequence.LinkedForm != null)
                    {
                        Sequence_Form sequence_Form1 = (Sequence_Form)sequence.LinkedForm;
                        if (sequence_Form1.FolderToSaveTo == folderToSaveTo)
                        {
                            return sequence_Form1;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// On any change of active child, finds the first Sequence-tagged panel that sits inside a
        /// parent panel, sizes that parent to the form's client area and stops. Panels without a
        /// parent are skipped.
        /// </summary>
        private void dockManager1_ActiveChildChanged(object sender, DockPanelEventArgs e)
        {
            DockPanel dkPanel = null;

            for (int i = 0; i < dm.Panels.Count; i++)
            {
                dkPanel = dm.Panels[i];
                if (dkPanel.Tag != null && dkPanel.Tag.GetType().Name == "Sequence")
                {
                    if (dkPanel.ParentPanel != null)
                    {
                        dkPanel.ParentPanel.Size = new Size(ClientSize.Width, ClientSize.Height);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// WaitOne(0) tries to take the mutex without waiting. If that fails, the handler returns
        /// and does not cancel. Every early exit that cancels releases the mutex, and the normal
        /// path releases it last.
        /// </summary>
        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            //Should Prevent Multiple MainFormClosing Call Criss Cross, use a mutex here instead use loaded variable
            if (toUse_MainForm_Closing.WaitOne(0, true) == false)
            {
                return;
            }

            // When this flag is set, the user must pass the account password check before closing.
            // A failed check cancels; a passed one clears the flag so the check is not asked
            // again.
            if (ask_UserAccountPassWord_FromMinimizedState)
            {
                if (Check_UserAccountPassWord() == false)
                {
                    e.Cancel = true;
                    toUse_MainForm_Closing.ReleaseMutex();
                    return;
                }
                else
                {
                    ask_UserAccountPassWord_FromMinimizedState = false;
                }
            }

            // The close is refused while any sequence's scheduler thread is alive; the message
            // names the first one found.
            string sequenceName = HaveSequenceRunning();

            if (sequenceName != "")
            {
                MessageBox.Show(phraseList["Some Sequence is running"] + ": " + sequenceName);
                e.Cancel = true;
                toUse_MainForm_Closing.ReleaseMutex();
                return;
            }

            int i;
            OpenedForm openedForm1;
            Sequence_Form sequence_Form1;
            // Walking from the end means removing an entry during the loop does not skip the next
            // one.
            for (i = openedFormList.Count - 1; i >= 0; i--)
            {
                openedForm1 = openedFormList[i];
                if (openedForm1.obj.GetType().Name == "Sequence")
                {
                    sequence_Form1 = (Sequence_Form)((Sequence)openedForm1.obj).LinkedForm;
                    // A refusal from any Sequence form cancels the whole close, but forms already
                    // handled at higher indexes stay closed.
                    if (!sequence_Form1.Do_Sequence_Form_Closing())
                    {
                        e.Cancel = true;
                        toUse_MainForm_Closing.ReleaseMutex();
                        return;
                    }
                }
                else if (openedForm1.obj.GetType().Name == "SampleRun")
                {
                    ((SampleRun)openedForm1.obj).LinkedForm.Close();
                }
            }

            // devicesLoaded is tested without blocking; devices are unloaded only if it is
            // signaled, and the server is disconnected either way.
            if (localInstrumentServer != null)
            {
                if (localInstrumentServer.devicesLoaded.WaitOne(0, true))
                {
                    localInstrumentServer.UnLoadDevice();
                }

                Remotings.CheckToDisConnectToInstrumentServer(ref localInstrumentServer);
            }

            // SystemEvents is static, so the handler must be removed to stop it referring to this
            // form after closing.
            SystemEvents.PowerModeChanged -= powerModeChangedEventHandler;

            ChromSys.Do_SysClearChromTower();

            // Failures are swallowed so that a missing service or lacking rights never block exit.
            try
            {
                ServiceController controller = new ServiceController();
                controller.ServiceName = "CEO_Generic_Service_1";
                controller.ExecuteCommand((int)(MainForm.enum_CustomCommand_CEO_Generic_Service_1.Decrease_runningCEO_Count));
            }
            catch
            {
            }

            // The logout is logged under the application user ID if one is signed in, else under
            // the Windows account name, trimmed as in the test handler.
            UserAccount userAccount = (UserAccount)accessesOpened.Get_ParentObject("UserAccount");
            if (userAccount != null)
            {
                AddModiLog(UserAccount.enum_ModiLog_Type.UserAccount_LogOut.ToString(), userAccount.userID);
            }
            else
            {
                WindowsIdentity currentUser = WindowsIdentity.GetCurrent();
                string userNameLogon = Path.GetFileName(currentUser.Name);
                AddModiLog(UserAccount.enum_ModiLog_Type.UserAccount_LogOut.ToString(), userNameLogon);
            }
            // The log is saved after the logout entry is added, so that entry is written too.
            SaveModiLogList();
            Threadings.TryTo_GCCollect();
            toUse_MainForm_Closing.ReleaseMutex();
        }

        /// <summary>
        /// Returns the name of the first open sequence whose stepsScheduler thread is alive, or an
        /// empty string if none is. Closing and system suspend both rely on this.
        /// </summary>
        public string HaveSequenceRunning()
        {
            for (int i = 0; i < openedFormList.Count; i++)
            {
                if (openedFormList[i].obj.GetType().Name == "Sequence")
                {
                    Sequence sequence = (Sequence)openedFormList[i].obj;
                    if (sequence.stepsScheduler != null && sequence.stepsScheduler.IsAlive)
                    {
                        return sequence.Name;
                    }
                }
            }
            return "";
        }

        private void MainForm_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Finds the open entry that is this same sequence object (reference equality) and calls
        /// MemberModified(false) on its form and on the form of every SampleRun under each Sample
        /// step. Steps are matched by type name, so other step kinds are skipped. The opened-form
        /// list display is then refreshed, even when no entry matched.
        /// </summary>
        public void UpdateOpenedFormText_MemberModified(Sequence sequence)
        {
            for (int i = 0; i < openedFormList.Count; i++)
            {
                if (openedFormList[i].obj.GetType().Name == "Sequence")
                {
                    Sequence sequence_ = (Sequence)openedFormList[i].obj;

                    if (sequence_ == sequence)
                    {
                        if (sequence.LinkedForm != null)
                        {
                            Sequence_Form sequence_FormTemp = (Sequence_Form)sequence.LinkedForm;
                            sequence_FormTemp.MemberModified(false);
                        }

                        for (int j = 0; j < sequence.stepList.Count; j++)
                        {
                            if (sequence.stepList[j].GetType().Name == "Sample")
                            {
                                Sample sampleTemp = (Sample)sequence.stepList[j];
                                for (int k = 0; k < sampleTemp.sampleRunList.Count; k++)
                                {
                                    SampleRun sampleRun = sampleTemp.sampleRunList[k];
                                    if (sampleRun.LinkedForm != null)
                                    {
                                        SampleRun_Form sampleRunFormTemp = (SampleRun_Form)sampleRun.LinkedForm;
                                        sampleRunFormTemp.MemberModified(false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            Refresh_OpenedFormList_UserControl();
        }

        private void barButtonItem_ConfigureLocalInstrumentDevices_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (accessesOpened.instrumentConfigurings == false)
            {
                MessageBox.Show(phraseList["Instrument Configurings"] + ", " + phraseList["Access have to be Opened"]);
                return;
            }
            //** to show/modify some parameters of current Devices, Monitor Device On/Off state
            AddModiLog(InstrumentServer.enum_ModiLog_Type.ConfigureLocalInstrumentDevices.ToString(), "");
            // The saved configuration is the one the local instrument server loads at its next start.
            Remotings.Configure_LocalInstrumentDevices(this);
        }

        /// <summary>
        /// Every language handler follows this pattern: LoadPhraseList takes an English culture
        /// name and returns a language name, and the phrase editor opens modally on the current
        /// phrase list for that language.
        /// </summary>
        private void barButtonItem_English_ItemClick(object sender, ItemClickEventArgs e)
        {
            string languageName = LoadPhraseList("English");

            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }

        private void barButtonItem_TraditionalChinese_ItemClick(object sender, ItemClickEventArgs e)
        {
            // These culture names match the ones DefaultFont_FileName tests for.
            string languageName = LoadPhraseList("Chinese (Taiwan)");
            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }

        private void barButtonItem_SimplifiedChinese_ItemClick(object sender, ItemClickEventArgs e)
        {
            string languageName = LoadPhraseList("Chinese (Simplified)");
            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }

        private void barButtonItem_Languages_Japanese_ItemClick(object sender, ItemClickEventArgs e)
        {
            string languageName = LoadPhraseList("Japanese");
            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }
        private void barButtonItem_Languages_Hindi_ItemClick(object sender, ItemClickEventArgs e)
        {
            string languageName = LoadPhraseList("Hindi");
            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }

        private void barButtonItem_Languages_German_ItemClick(object sender, ItemClickEventArgs e)
        {
            string languageName = LoadPhraseList("German");
            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }

        private void barButtonItem_Languages_Korean_ItemClick(object sender, ItemClickEventArgs e)
        {
            string languageName = LoadPhraseList("Korean");
            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }

        private void barButtonItem_Languages_Thai_ItemClick(object sender, ItemClickEventArgs e)
        {
            string languageName = LoadPhraseList("Thai");
            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }

        private void barButtonItem_Languages_Vietnamese_ItemClick(object sender, ItemClickEventArgs e)
        {
            string languageName = LoadPhraseList("Vietnamese");
            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }

        private void barButtonItem_Languages_Latin_ItemClick(object sender, ItemClickEventArgs e)
        {
            string languageName = LoadPhraseList("Latin");
            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }

        private void barButtonItem_Languages_French_ItemClick(object sender, ItemClickEventArgs e)
        {
            string languageName = LoadPhraseList("French");
            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }

        private void barButtonItem_Languages_Greek_ItemClick(object sender, ItemClickEventArgs e)
        {
            string languageName = LoadPhraseList("Greek");
            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }

        private void barButtonItem_Languages_Italian_ItemClick(object sender, ItemClickEventArgs e)
        {
            string languageName = LoadPhraseList("Italian");
            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }

        private void barButtonItem_Languages_Spanish_ItemClick(object sender, ItemClickEventArgs e)
        {
            string languageName = LoadPhraseList("Spanish");
            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }

        private void barButtonItem_Languages_Portuguese_ItemClick(object sender, ItemClickEventArgs e)
        {
            string languageName = LoadPhraseList("Portuguese");
            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }

        private void barButtonItem_Languages_Russian_ItemClick(object sender, ItemClickEventArgs e)
        {
            string languageName = LoadPhraseList("Russian");
            PhraseList_Form phraseList_Form1 = new PhraseList_Form(phraseList, languageName);
            phraseList_Form1.ShowDialog(this);
        }

        /// <summary>
        /// Each click flips the stored flag.
        /// </summary>
        private void barButtonItem_BeepEnabled_ItemClick(object sender, ItemClickEventArgs e)
        {
            beepEnabled = !beepEnabled;
        }

        /// <summary>
        /// Reacts only to Suspend: if a sequence is running, it beeps and warns, naming that
        /// sequence. Resume and other power-mode changes are ignored.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Suspend)
            {
                string sequenceName = HaveSequenceRunning();
                if (sequenceName != "")
                {
                    Beep(3000, 3000);
                    MessageBox.Show(phraseList["The Sequence will be stoped by the Suspending of your PC"] + ": " + sequenceName);
                }
            }
        }

        /// <summary>
        /// Created on first use with new printer settings and then reused, so a printer chosen once
        /// stays selected for later prints.
        /// </summary>
        public PrintDialog PrintDialog
        {
            get
            {
                if (printDialog == null)
                {
                    printDialog = new PrintDialog();
                    printDialog.PrinterSettings = new System.Drawing.Printing.PrinterSettings();
                }
                return printDialog;
            }
        }

        /// <summary>
        /// Maps three culture names to their own font files; any other culture, including an empty
        /// one, falls back to the English file.
        /// </summary>
        public string DefaultFont_FileName
        {
            get
            {
                if (CultureInfo_EnglishName_Latest == "English")
                {
                    return "DefaultFont_English.bin";
                }

                if (CultureInfo_EnglishName_Latest == "Chinese (Taiwan)")
                {
                    return "DefaultFont_Chinese_Traditional.bin";
                }

                if (CultureInfo_EnglishName_Latest == "Chinese (Simplified)")
                {
                    return "DefaultFont_Chinese_Simplified.bin";
                }

                return "DefaultFont_English.bin";
            }
        }

        /// <summary>
        /// The setter builds a new PrintedPage, copies the given page into it with CopyFrom, writes
        /// it under systemDirectory's SystemSettings folder, and then keeps that new object as the
        /// default.
        /// </summary>
        public PrintedPage Default_PrintedPage_Sample
        {
            get { return default_PrintedPage_Sample; }
            set
            {
                PrintedPage printedPage_ = new PrintedPage(this);
                printedPage_.CopyFrom(value);

                string binaryFileName = systemDirectory + "\\SystemSettings\\" + "Default_PrintedPage_Sample.bin";
                BinaryFormatter formatter = new BinaryFormatter();

                Stream stream = new FileStream( binaryFileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                printedPage_.Serialize(stream, formatter);
                default_PrintedPage_Sample = printedPage_;
                stream.Close();
            }
        }

        /// <summary>
        /// Each file is loaded only if it exists; a missing file leaves its field unchanged, so on
        /// a first run the field keeps its initial value. One formatter serves both reads.
        /// </summary>
        public void Load_Default_PrintedPage()
        {
            string binaryFileName = UserDirectory_SystemSettings + "\\Default_PrintedPage_Sample.bin";
            BinaryFormatter formatter = new BinaryFormatter();

            if (File.Exists(binaryFileName))
            {
                PrintedPage sample = new PrintedPage(this);
                Stream stream = new FileStream(binaryFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                sample.DeSerialize(stream, formatter);
                default_PrintedPage_Sample = sample;
                stream.Close();
            }

            binaryFileName = UserDirectory_SystemSettings + "\\Default_PrintedPage_Sequence.bin";
            if (File.Exists(binaryFileName))
            {
                PrintedPage sequence = new PrintedPage(this);
                Stream stream = new FileStream(@binaryFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                sequence.DeSerialize(stream, formatter);
                default_PrintedPage_Sequence = sequence;
                stream.Close();
            }
        }

        /// <summary>
        /// Writes each default that is not null; FileMode.Create replaces the old file, and a null
        /// default leaves its file untouched.
        /// </summary>
        public void Save_Default_PrintedPage()
        {
            BinaryFormatter formatter = new BinaryFormatter();

            if (default_PrintedPage_Sample != null)
            {
                string binaryFileName = UserDirectory_SystemSettings + "\\Default_PrintedPage_Sample.bin";
                Stream stream = new FileStream(binaryFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                default_PrintedPage_Sample.Serialize(stream, formatter);
                stream.Close();
            }

            if (default_PrintedPage_Sequence != null)
            {
                string fileName = "Default_PrintedPage_Sequence.bin";
                string binaryFileName = UserDirectory_SystemSettings + "\\" + fileName;
                Stream stream = new FileStream(binaryFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                default_PrintedPage_Sequence.Serialize(stream, formatter);
                stream.Close();
            }
        }

        /// <summary>
        /// Works like Default_PrintedPage_Sample's setter, for the Sequence page file.
        /// </summary>
        public PrintedPage Default_PrintedPage_Sequence
        {
            get { return default_PrintedPage_Sequence; }
            set
            {
                PrintedPage printedPage_ = new PrintedPage(this);
                printedPage_.CopyFrom(value);

                string binaryFileName = systemDirectory + "\\SystemSettings\\" + "Default_PrintedPage_Sequence.bin";
                BinaryFormatter formatter = new BinaryFormatter();

                Stream stream = new FileStream(binaryFileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                printedPage_.Serialize(stream, formatter);
                default_PrintedPage_Sequence = printedPage_;
                stream.Close();
            }
        }
    }
}
