using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using ChromManager;
using Xunit;
using static ChromManager.Tests.Handlers;

namespace ChromManager.Tests
{
	/// <summary>
	/// The main window's start (MainForm_Load) and close in a folder of its own, as a restart of the program finds it:
	/// user accounts, the system events log, the phrase editor, default font and colours, the release check, and the QC list
	/// over sequences that its menu opens.
	/// </summary>
	[Collection("MainForm")]
	public class MainFormTests
	{
		static InstrumentServer server;

		/// <summary>
		/// The local instrument server is created here once, so the windows of the tests join it rather than create
		/// it: the instrument monitor (and its device loading) stays out of these tests.
		/// </summary>
		static MainFormTests()
		{
			Remotings.CheckToCreateLocalInstrumentServer();
			Exception ex = new Exception();
			Remotings.CheckToConnectToInstrumentServer("Local Instrument", ref server, ref ex);
			server.DeviceListPath = NewSystemDirectory();
			server.ExternalDuplicatedBackup = false;	// C:\ChromBackup is no folder here
		}

		static string NewSystemDirectory()
		{
			string folder = Path.Combine(Path.GetTempPath(), "mf_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(folder, "SystemSettings"));
			foreach (string art in new[] { "Images", "Icons" })	// the sequence windows draw the program's images
			{
				Directory.CreateDirectory(Path.Combine(folder, art));
				foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, art)))
					File.Copy(file, Path.Combine(folder, art, Path.GetFileName(file)));
			}
			return folder;
		}

		/// <summary>A main window started (shown, so that MainForm_Load runs) on the given program folder.</summary>
		static MainForm Started(string systemDirectory)
		{
			MainForm mainForm = new MainForm();
			mainForm.systemDirectory = systemDirectory;
			mainForm.Show();
			Application.DoEvents();
			return mainForm;
		}

		static void Closed(MainForm mainForm)
		{
			mainForm.Close();
			mainForm.Dispose();
		}

		/// <summary>Closes every modal dialog (the program's "restart to take changes" messages) while it waits.</summary>
		static Timer AnswerDialogs()
		{
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
					if (form.Modal) form.Close();
			};
			timer.Start();
			return timer;
		}

		/// <summary>Presses the button of each message box that holds the given text (Yes, No) while it waits; counts them.</summary>
		static Timer Answer(string button, Action answered)
		{
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
					if (form.Modal)
						foreach (Control control in form.Controls)
							if (control is Button && control.Visible && control.Text.Contains(button)) { answered(); ((Button)control).PerformClick(); }
			};
			timer.Start();
			return timer;
		}

		/// <summary>A new sequence saved to a new folder and shown in its window, as Sequence > New does.</summary>
		static Sequence OpenedSequence(MainForm mainForm, out string folder)
		{
			folder = Path.Combine(Path.GetTempPath(), "mfseq_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Sequence sequence = new Sequence(mainForm, Standards.enum_Usage.LCGC);
			sequence.Serialize(folder, "", true);
			mainForm.Open_Sequence_Form(folder, sequence);
			Application.DoEvents();
			return sequence;
		}

		/// <summary>
		/// A program folder as a new install lays it down: the settings and examples that the build ships beside the
		/// exe, the instrument server's settings read from there, and the program started from that folder.
		/// </summary>
		static string NewInstall()
		{
			string folder = NewSystemDirectory();
			string shipped = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
			foreach (string data in new[] { "SystemSettings", "Examples" })
				if (Directory.Exists(Path.Combine(shipped, data)))
					foreach (string file in Directory.GetFiles(Path.Combine(shipped, data), "*", SearchOption.AllDirectories))
					{
						string copy = folder + file.Substring(shipped.Length);
						Directory.CreateDirectory(Path.GetDirectoryName(copy));
						File.Copy(file, copy, true);
					}
			server.DeviceListPath = folder;
			Environment.CurrentDirectory = folder;
			return folder;
		}

		[Fact]
		public void UserAccount_AddedUserIsSavedAndFoundAgainAfterRestart()
		{
			string folder = NewSystemDirectory();
			MainForm mainForm = Started(folder);
			UserAccount_Form userAccount_Form = new UserAccount_Form(mainForm.securityDB);
			userAccount_Form.mainForm = mainForm;
			userAccount_Form.Show();
			Call(userAccount_Form, "barButtonItem_Add_ItemClick", null, null);
			userAccount_Form.userAccountList[0].UserID = "operator1";
			// OK is pressed where the dialog shows it, after the SizeChanged that Mono raises at start.
			Control ok = (Control)typeof(UserAccount_Form).GetField("simpleButton_OK", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(userAccount_Form);
			Control pressed = userAccount_Form.GetChildAtPoint(new Point(ok.Left + ok.Width / 2, ok.Top + ok.Height / 2));
			Assert.Same(ok, pressed);
			((Button)pressed).PerformClick();
			userAccount_Form.Dispose();
			Closed(mainForm);

			Assert.True(File.Exists(Path.Combine(folder, "SystemSettings", "SecurityDB.bin")));
			MainForm restarted = Started(folder);
			Assert.Single(restarted.securityDB.userAccountList);
			Assert.Equal("operator1", restarted.securityDB.userAccountList[0].userID);
			// The Windows user running the tests has no account among the accounts: no rights.
			Assert.False(restarted.accessesOpened.sequenceNew);
			Closed(restarted);
		}

		[Fact]
		public void SystemEventsRecords_ListsTheLogInOfThisSession()
		{
			MainForm mainForm = Started(NewSystemDirectory());
			ModiLogList_Form modiLogList_Form = new ModiLogList_Form(mainForm);
			modiLogList_Form.Show();

			DevExpress.XtraGrid.Views.Grid.GridView gridView =
				(DevExpress.XtraGrid.Views.Grid.GridView)modiLogList_Form.modiLogList_UserControl.gridControl_ModiLogList.MainView;
			ModiLog row = (ModiLog)gridView.GetRow(mainForm.modiLogList.Count - 1);
			Assert.Equal(UserAccount.enum_ModiLog_Type.UserAccount_LogIn.ToString(), row.type);
			Assert.True(DateTime.Now - row.modifiedTime < TimeSpan.FromMinutes(1));
			modiLogList_Form.Dispose();
			Closed(mainForm);
		}

		[Fact]
		public void SystemEventsRecords_DraggingTheEdgeOfTheDateTimeHeaderWidensTheColumn()
		{
			MainForm mainForm = Started(NewSystemDirectory());
			ModiLogList_Form modiLogList_Form = new ModiLogList_Form(mainForm);
			modiLogList_Form.Show();
			DevExpress.XtraGrid.GridControl grid = modiLogList_Form.modiLogList_UserControl.gridControl_ModiLogList;
			DevExpress.XtraGrid.Views.Grid.GridView gridView = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
			DevExpress.XtraGrid.Columns.GridColumn dateTime = gridView.Columns["ModifiedTime"];
			int x = 0;	// along the headers to the edge between DateTime and Type
			while (gridView.CalcHitInfo(new Point(x, 5)).Column != gridView.Columns["Type"]) x++;

			Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0));
			Call(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x + 60, 5, 0));
			Call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x + 60, 5, 0));
			Assert.Equal(160, dateTime.Width);
			modiLogList_Form.Dispose();
			Closed(mainForm);
		}

		[Fact]
		public void RemoteDataServerSettings_TypedSampleCountThatIsNoCount_KeepsTheStoredCount()
		{
			MainForm mainForm = Started(NewSystemDirectory());
			RemoteDataServerSettings_Form form = new RemoteDataServerSettings_Form(mainForm);
			form.Show();
			DevExpress.XtraEditors.ComboBoxEdit count = (DevExpress.XtraEditors.ComboBoxEdit)typeof(RemoteDataServerSettings_Form)
				.GetField("comboBoxEdit_HowManySamplesDataInADataFile", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

			count.EditValue = "5";
			count.EditValue = "abc";
			count.EditValue = "0";

			Assert.Equal(5, mainForm.rdss.howManySamplesDataInADataFile);
			form.Dispose();
			Closed(mainForm);
		}

		[Fact]
		public void Language_PhraseSavedInTheEditorIsTheCaptionAfterRestart()
		{
			string folder = NewSystemDirectory();
			MainForm mainForm = Started(folder);
			string fileName = mainForm.LoadPhraseList("German");
			PhraseList_Form phraseList_Form = new PhraseList_Form(mainForm.phraseList, fileName);
			phraseList_Form.Show();
			mainForm.phraseList.Add(new Phrase(mainForm.phraseList, "Sequence", "Sequenz"));
			Timer timer = AnswerDialogs();
			Call(phraseList_Form, "simpleButton_OK_Click", null, EventArgs.Empty);
			timer.Dispose();
			phraseList_Form.Dispose();
			Closed(mainForm);

			MainForm restarted = Started(folder);
			Assert.Equal("German", restarted.CultureInfo_EnglishName_Latest);
			FieldInfo field = typeof(MainForm).GetField("barSubItem_Sequence", BindingFlags.Instance | BindingFlags.NonPublic);
			Assert.Equal("Sequenz", ((DevExpress.XtraBars.BarSubItem)field.GetValue(restarted)).Caption);
			Closed(restarted);
		}

		[Fact]
		public void DefaultFontAndSequenceColours_AreKeptAcrossRestart()
		{
			string folder = NewSystemDirectory();
			MainForm mainForm = Started(folder);
			// Only the size changes, as when the Default Font dialog keeps the family.
			mainForm.UsedFont = new Font(mainForm.UsedFont.FontFamily, 14f);
			mainForm.localInstrumentServer.Set_DefaultSequenceColors(new Color[] { Color.Red, Color.Blue, Color.Yellow, Color.Green });
			Closed(mainForm);

			MainForm restarted = Started(folder);
			Assert.Equal(14f, restarted.UsedFont.Size);
			Assert.Equal(Color.Red.ToArgb(), restarted.localInstrumentServer.Get_DefaultSequenceColors()[0].ToArgb());
			Closed(restarted);
		}

		[Fact]
		public void Closing_WritesTheLogWithTheLogOut()
		{
			string folder = NewSystemDirectory();
			MainForm mainForm = Started(folder);
			Closed(mainForm);

			ModiLogList log = new ModiLogList();
			using (Stream stream = File.OpenRead(Path.Combine(folder, "SystemSettings", "SystemModiLogList.bin")))
				log.DeSerialize(stream, new BinaryFormatter());
			Assert.Equal(UserAccount.enum_ModiLog_Type.UserAccount_LogIn.ToString(), log[0].type);
			Assert.Equal(UserAccount.enum_ModiLog_Type.UserAccount_LogOut.ToString(), log[log.Count - 1].type);
		}

		[Fact]
		public void HelpManuals_WithAManualInItsFolder_LeavesTheProgramRunning()
		{
			string folder = NewSystemDirectory();
			Directory.CreateDirectory(Path.Combine(folder, "Manuals"));
			File.WriteAllText(Path.Combine(folder, "Manuals", "UserManual.txt"), "manual");
			MainForm mainForm = Started(folder);

			Call(mainForm, "barButtonItem_Manuals_ItemClick", null, null);

			Assert.True(mainForm.Visible);
			Closed(mainForm);
		}

		[Fact]
		public void Closing_SavesEachModifiedSequenceOnce_AndItsRenamedSampleIsFoundAgain()
		{
			MainForm mainForm = Started(NewSystemDirectory());
			string[] folders = new string[2];
			Sequence[] sequences = new Sequence[2];
			for (int k = 0; k < 2; k++)
			{
				sequences[k] = OpenedSequence(mainForm, out folders[k]);
				sequences[k].stepList[1].Exist = true;
				sequences[k].stepList[1].Name = "Std" + k;
			}
			int asked = 0;
			Timer timer = Answer("Yes", () => asked++);
			Closed(mainForm);
			Assert.Equal(2, asked);
			// Then each window's own Closing, as Mono's Application.Exit raises it after the main window's: no second question.
			foreach (Sequence sequence in sequences)
				sequence.sequence_Form.Close();
			timer.Dispose();

			Assert.Equal(2, asked);
			for (int k = 0; k < 2; k++)
			{
				Sequence opened = new Sequence(mainForm, Standards.enum_Usage.LCGC);
				Assert.True(opened.DeSerialize(folders[k], false));
				Assert.Equal(12, opened.stepList.Count);
				Assert.Equal("Std" + k, opened.stepList[1].Name);
			}
		}

		[Fact]
		public void CloseAll_InTheOpenedWindowsList_ClosesEverySequenceWindow()
		{
			MainForm mainForm = Started(NewSystemDirectory());
			string folder;
			Sequence first = OpenedSequence(mainForm, out folder), second = OpenedSequence(mainForm, out folder);
			Timer timer = Answer("No", delegate { });
			Call(mainForm.Get_OpenedFormList_UserControl(), "barButtonItem_CloseAll_ItemClick", null, null);
			timer.Dispose();

			Assert.True(first.sequence_Form.IsDisposed);
			Assert.True(second.sequence_Form.IsDisposed);
			Closed(mainForm);
		}

		[Fact]
		public void NewSequence_WithTheShippedSettings_LandsItsBackupCopyInTheProgramsFolder()
		{
			string previous = Environment.CurrentDirectory;
			try
			{
				string folder = NewInstall();
				MainForm mainForm = Started(folder);
				string sequenceFolder = Path.Combine(folder, "Seq1");
				Directory.CreateDirectory(sequenceFolder);

				// Sequence > New (LCGC) once its folder is chosen.
				Sequence sequence = new Sequence(mainForm, Standards.enum_Usage.LCGC);
				sequence.Serialize(sequenceFolder, "", true);
				mainForm.Open_Sequence_Form(sequenceFolder, sequence);

				string user = Path.GetFileName(System.Security.Principal.WindowsIdentity.GetCurrent().Name);
				Assert.True(File.Exists(Path.Combine(folder, "ChromBackup", user, "Seq1", "sequence_structure.bin")));
				Timer timer = AnswerDialogs();
				sequence.sequence_Form.Dispose();
				Closed(mainForm);
				timer.Dispose();
			}
			finally { Environment.CurrentDirectory = previous; }
		}

		[Fact]
		public void OpenDemoExampleSequence_OpensTheShippedExampleWithItsPeaks()
		{
			string previous = Environment.CurrentDirectory;
			try
			{
				string folder = NewInstall();
				MainForm mainForm = Started(folder);
				Timer timer = new Timer();   // picks the first example listed; closes any other dialog
				timer.Interval = 200;
				timer.Tick += delegate
				{
					foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
					{
						GenericListBoxForm list = form as GenericListBoxForm;
						if (list != null && list.Visible && list.listBox_Items.Items.Count > 0)
						{
							list.listBox_Items.SelectedIndex = 0;
							list.simpleButton_OK.PerformClick();
						}
						else if (form.Modal && list == null)
							form.Close();
					}
				};
				timer.Start();

				Call(mainForm, "barButtonItem_OpenDemoExampleSequence_ItemClick", null, null);

				Sequence_Form opened = mainForm.GetOpened_Sequence_Form(folder + "\\Examples\\LCGC_Example");
				Assert.NotNull(opened);
				SampleRun sampleRun = ((Sample)opened.sequence.stepList[0]).sampleRunList[0];
				sampleRun.BringToFront(false);   // its run window, as a double click on the well opens it
				DetectorData detectorData = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0).detectorDataList[0];
				Assert.True(detectorData.detectorPointList_Raw.Count > 0);
				Assert.Equal(2, detectorData.peakList.Count);
				opened.Dispose();
				Closed(mainForm);
				timer.Dispose();
			}
			finally { Environment.CurrentDirectory = previous; }
		}

		[Fact]
		public void ReleaseCheck_AKeyFileWithoutCardDoesNotValidate()
		{
			string folder = NewSystemDirectory();
			File.WriteAllBytes(Path.Combine(folder, "SystemSettings", "ChromManager_ReleaseKey_File_000000.bin"), new byte[] { 1, 2, 3 });
			MainForm mainForm = Started(folder);

			mainForm.Do_RetryToLoad_releaseManager(true);

			Assert.False(mainForm.releaseManager.validated);
			Assert.NotEqual("", mainForm.releaseManager.descriptions);
			Closed(mainForm);
		}

		[Fact]
		public void ReleaseKeyFilesList_ClosesWithItsOkButton()
		{
			MainForm mainForm = Started(NewSystemDirectory());
			ReleaseManagerList releaseManagerList = new ReleaseManagerList(mainForm);
			releaseManagerList.LoadFromFiles();
			ReleaseManagerList_Form releaseManagerList_Form = new ReleaseManagerList_Form(releaseManagerList);
			releaseManagerList_Form.Show();
			// The dialog has no control box: OK, where the dialog shows it, is the way out.
			Control ok = (Control)typeof(ReleaseManagerList_Form).GetField("simpleButton_OK", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(releaseManagerList_Form);
			Assert.NotNull(ok);
			Control pressed = releaseManagerList_Form.GetChildAtPoint(new Point(ok.Left + ok.Width / 2, ok.Top + ok.Height / 2));
			Assert.Same(ok, pressed);
			((Button)pressed).PerformClick();
			Assert.Equal(DialogResult.OK, releaseManagerList_Form.DialogResult);
			releaseManagerList_Form.Dispose();
			Closed(mainForm);
		}

		[Fact]
		public void DefaultFont_WhileAnotherProgramHoldsItsFileUnreadable_StartsWithTheDefaultFont()
		{
			string folder = NewSystemDirectory();
			MainForm mainForm = Started(folder);
			mainForm.UsedFont = new Font(mainForm.UsedFont.FontFamily, 14f);
			string fontFile = Path.Combine(folder, "SystemSettings", mainForm.DefaultFont_FileName);
			Closed(mainForm);

			MainForm restarted;
			// Another program has the file open and lets others write it but not read it.
			using (new FileStream(fontFile, FileMode.Open, FileAccess.Read, FileShare.Write))
				restarted = Started(folder);
			Assert.NotEqual(14f, restarted.UsedFont.Size);
			Closed(restarted);
		}

		[Fact]
		public void DefaultFont_ItsFileCannotBeWritten_TheDefaultFontIsStillGivenAndAChosenFontTaken()
		{
			string folder = NewSystemDirectory();
			Directory.Delete(Path.Combine(folder, "SystemSettings"));
			MainForm mainForm = new MainForm();
			mainForm.systemDirectory = folder;
			Font chosen = null;
			// Off the UI thread (the accessors touch no control), so that a wait that never ends fails the test.
			var task = System.Threading.Tasks.Task.Run(delegate
			{
				mainForm.UsedFont = new Font(mainForm.UsedFont.FontFamily, 14f);
				chosen = mainForm.UsedFont;
			});
			Assert.True(task.Wait(20000));
			Assert.Equal(14f, chosen.Size);
			mainForm.Dispose();
		}

		/// <summary>Sequence folders saved as Sequence > New saves them, in one new folder that holds them.</summary>
		static string SequencesFolder(MainForm mainForm, int count)
		{
			string folder = Path.Combine(Path.GetTempPath(), "mfqc_" + Guid.NewGuid().ToString("N"));
			for (int k = 0; k < count; k++)
			{
				string sequenceFolder = Path.Combine(folder, "Seq" + k);
				Directory.CreateDirectory(sequenceFolder);
				new Sequence(mainForm, Standards.enum_Usage.LCGC).Serialize(sequenceFolder, "", true);
			}
			return folder;
		}

		[Fact]
		public void QCListOverSequences_ASequenceWhoseStructureFileIsLocked_IsStillListed()
		{
			MainForm mainForm = Started(NewSystemDirectory());
			string folder = SequencesFolder(mainForm, 2);
			int listed = -1;
			Timer timer = new Timer();	// chooses the folder, then reads the list of sequences and cancels it
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
				{
					SequenceList_Form sequenceList_Form = form as SequenceList_Form;
					if (sequenceList_Form != null && sequenceList_Form.Visible)
					{
						listed = sequenceList_Form.sequenceList.Count;
						sequenceList_Form.DialogResult = DialogResult.Cancel;
					}
					else if (form.Visible && form.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm")
					{
						object dialog = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
						((FolderBrowserDialog)dialog).SelectedPath = folder;
						form.DialogResult = DialogResult.OK;
					}
				}
			};
			timer.Start();

			using (new FileStream(Path.Combine(folder, "Seq1", "sequence_structure.bin"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				Call(mainForm, "barButtonItem_QC_List_Over_Sequences_ItemClick", null, null);
			timer.Dispose();

			Assert.Equal(2, listed);
			Closed(mainForm);
		}

		/// <summary>
		/// The QC list shown for one new sequence (ticked or not in the list of sequences), as the main window's menu shows
		/// it; leftOpen tells whether it stayed open until closed here.
		/// </summary>
		static DialogResult ShownQCList(MainForm mainForm, bool activated, out bool leftOpen)
		{
			string folder = SequencesFolder(mainForm, 1);
			TimedStringValueList sequenceList = new TimedStringValueList(null);
			TimedStringValue sequence = new TimedStringValue(sequenceList, "Seq0", DateTime.Now, Path.Combine(folder, "Seq0"));
			sequence.Activated = activated;
			sequenceList.Add(sequence);
			QC_List_Form qcList_Form = new QC_List_Form(mainForm, folder, sequenceList);
			bool open = false;
			int ticks = 0;
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				// A message for the dialog on each tick, as a repaint or the mouse brings one: only then does Mono's modal
				// loop see a close made while the dialog loads. One still open ten ticks after it was made is closed here.
				if (!qcList_Form.IsHandleCreated)
					return;
				qcList_Form.BeginInvoke(new MethodInvoker(delegate { }));
				if (++ticks >= 10 && qcList_Form.Visible) { open = true; qcList_Form.Close(); }
			};
			timer.Start();
			try { return qcList_Form.ShowDialog(); }
			finally
			{
				timer.Dispose();
				leftOpen = open;
			}
		}

		[Fact]
		public void QCListOverSequences_WithNoSequenceOrNoStandardComponent_ClosesTheEmptyList()
		{
			// No sequence activated, then an activated sequence without standard components.
			foreach (bool activated in new[] { false, true })
			{
				MainForm mainForm = Started(NewSystemDirectory());
				bool leftOpen;
				Assert.Equal(DialogResult.Cancel, ShownQCList(mainForm, activated, out leftOpen));
				Assert.False(leftOpen);
				Closed(mainForm);
			}
		}

		[Fact]
		public void QCList_SavedAndLoadedBack_KeepsEachRunsTimeAndAssays()
		{
			QC_List_StepList qcList = new QC_List_StepList(null, null, null, 0);
			QC_List_Step step = new QC_List_Step(qcList);
			step.name = "Std1";
			step.runDateTime = "2024/05/01 10:00:00";
			step.assay_ByArea_Averaged = 98.5f;
			step.assay_ByHeight_Averaged = 101.25f;
			qcList.Add(step);
			MemoryStream stream = new MemoryStream();
			qcList.Serialize(stream, new BinaryFormatter());

			stream.Position = 0;
			QC_List_StepList loaded = new QC_List_StepList(null, null, null, 0);
			loaded.DeSerialize(stream, new BinaryFormatter());
			Assert.Equal("Std1", loaded[0].Name);
			Assert.Equal("2024/05/01 10:00:00", loaded[0].RunDateTime);
			Assert.Equal(98.5f, loaded[0].Assay_ByArea_Averaged);
			Assert.Equal(101.25f, loaded[0].Assay_ByHeight_Averaged);
		}
	}
}
