using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using ChromManager;
using Xunit;

namespace ChromManager.Tests
{
	/// <summary>
	/// The main window's start (MainForm_Load) and close in a folder of its own, as a restart of the program finds it:
	/// user accounts, the system events log, the phrase editor, default font and colours, and the release check.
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
		}

		static string NewSystemDirectory()
		{
			string folder = Path.Combine(Path.GetTempPath(), "mf_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(folder, "SystemSettings"));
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

		static object Call(object owner, string method, params object[] args)
		{
			return owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(owner, args);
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
			Call(userAccount_Form, "simpleButton_OK_Click", null, EventArgs.Empty);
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
	}
}
