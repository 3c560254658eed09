using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ChromManager;
using DevExpress.XtraBars.Docking;
using Xunit;

namespace ChromManager.Tests
{
	/// <summary>
	/// The main window's menus and docked panels, built by its designer code and StartToLoad on the XtraBars / Docking
	/// stand-in, used as a user would: the menu bar shows what is not hidden, a menu item runs its handler, a translated
	/// caption shows at once, and the two "Opened Windows" views sit tabbed below the menu.
	/// </summary>
	public class BarsDockingTests
	{
		static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
		}

		static List<string> Shown(ToolStripItemCollection items)
		{
			List<string> texts = new List<string>();
			foreach (ToolStripItem i in items)
				if (i.Available) texts.Add(i.Text);
			return texts;
		}

		static ToolStripMenuItem Menu(ToolStripItemCollection items, string text)
		{
			foreach (ToolStripItem i in items)
				if (i.Text == text) return (ToolStripMenuItem)i;
			throw new Xunit.Sdk.XunitException("no menu item " + text);
		}

		[Fact]
		public void MainWindow_MenuBarShowsItsFiveMenusWithoutTheHiddenItems()
		{
			using (MainForm mainForm = new MainForm())
			{
				MenuStrip menu = mainForm.MainMenuStrip;
				Assert.NotNull(menu);
				Assert.Equal(new[] { "Sequence", "Run", "System", "LANGUAGE", "Help" }, Shown(menu.Items));
				// Instrument Datings, the release key management and the old Languages menu are hidden by the designer.
				Assert.Equal(new[] { "User Account", "Configure Local Instrument Devices", "System Events Records",
					"Default Options", "Backup Options", "Displayed Options" }, Shown(Menu(menu.Items, "System").DropDownItems));
				Assert.Equal(new[] { "New", "Open", "Apply from", "Open Demo Example Sequence" },
					Shown(Menu(menu.Items, "Sequence").DropDownItems));
			}
		}

		[Fact]
		public void MainWindow_AutoRawDataExportMenuItem_TogglesTheServerSettingAndItsCheck()
		{
			using (MainForm mainForm = new MainForm())
			{
				string folder = Path.Combine(Path.GetTempPath(), "bars_" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(Path.Combine(folder, "SystemSettings"));
				InstrumentServer server = new InstrumentServer();
				server.DeviceListPath = folder;	// where the server keeps its settings
				mainForm.localInstrumentServer = server;
				bool before = server.AutoRawDataExport;

				ToolStripMenuItem item = Menu(Menu(Menu(mainForm.MainMenuStrip.Items, "System").DropDownItems, "Backup Options").DropDownItems, "Auto RawData Export");
				item.PerformClick();

				Assert.Equal(!before, server.AutoRawDataExport);
				Assert.Equal(server.AutoRawDataExport, item.Checked);
				Assert.Equal(server.AutoRawDataExport, Field<DevExpress.XtraBars.BarCheckItem>(mainForm, "barCheckItem_AutoRawDataExport").Checked);
			}
		}

		[Fact]
		public void MainWindow_UpdatePhrases_ShowsTheTranslatedMenuCaptionAtOnce()
		{
			using (MainForm mainForm = new MainForm())
			{
				mainForm.phraseList.Add(new Phrase(mainForm.phraseList, "Sequence", "Sequenz"));
				mainForm.UpdatePhrases();
				Assert.Equal("Sequenz", mainForm.MainMenuStrip.Items[0].Text);
			}
		}

		static T Find<T>(Control parent) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				if (c is T) return (T)c;
				T inner = Find<T>(c);
				if (inner != null) return inner;
			}
			return null;
		}

		[Fact]
		public void UserAccounts_LockTimeChosenInTheToolbarCombo_ReachesTheEditedSecurityDB()
		{
			using (MainForm mainForm = new MainForm())
			using (UserAccount_Form form = new UserAccount_Form(mainForm.securityDB))
			{
				form.mainForm = mainForm;
				form.Show();
				// The bar's edit item shows the repository combo (minutes 1 to 25) that Load put on it.
				ComboBox combo = Find<ComboBox>(Find<DevExpress.XtraEditors.ComboBoxEdit>(form));
				combo.SelectedIndex = 6;

				Assert.Equal(7, form.securityDB_new.idleTimeToLockApplication);
			}
		}

		[Fact]
		public void MainWindow_StartToLoad_TabsTheListAndIconViewsBelowTheMenu()
		{
			using (MainForm mainForm = new MainForm())
			{
				mainForm.StartToLoad();

				DockPanel list = Field<DockPanel>(mainForm, "dockPanel_OpenedFormList");
				DockPanel plate = Field<DockPanel>(mainForm, "dockPanel_OpenedFormList_Plate");
				DockPanel tab = Field<DockPanel>(mainForm, "dockPanel_Tab");
				Assert.Same(tab, list.ParentPanel);
				Assert.Same(tab, plate.ParentPanel);
				Assert.True(tab.Tabbed);
				Assert.Equal(2, tab.Count);
				Assert.Same(mainForm, tab.Parent);
				// Docked inside the menu bar: it starts where the top bar ends.
				mainForm.PerformLayout();
				Assert.Equal(Field<DevExpress.XtraBars.BarDockControl>(mainForm, "barDockControlTop").Bottom, tab.Top);
				Assert.Same(plate, Field<DockManager>(mainForm, "dm").ActivePanel);
				// The user controls reach the panels' ControlContainers, where the program looks them up.
				Assert.NotNull(mainForm.Get_OpenedFormList_UserControl());
				Assert.NotNull(mainForm.Get_OpenedFormList_Plate_UserControl());
			}
		}
	}
}
