/*
 * Drives the program's dialogs and the sample-list grid through their own controls, then checks
 * what reached the objects behind them. Private controls are reached by name through Field, so a
 * renamed designer field fails at run time rather than at compile time. ShowSampleList builds a
 * fresh LCGC sequence and hosts its StepList_UserControl in a visible form. EditCell then focuses
 * a cell, opens its editor, sets the text and closes it, so every edit passes through the grid's
 * own validation before any assertion reads the step.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ChromManager;
using DevExpress.XtraEditors;
using Xunit;
using static ChromManager.Tests.Handlers;

namespace ChromManager.Tests
{
	/// <summary>
	/// The program's dialogs and grids built on the DevExpress stand-in, used as a user would: values are shown,
	/// typed or chosen values reach the code, and the code's own validating handlers decide what is written.
	/// Forms are shown modeless (never ShowDialog) so that no test waits on a dialog.
	/// </summary>
	public class EditorsGridTests
	{
		/// <summary>
		/// Reads an instance field of any visibility by name and casts it. An unknown name makes
		/// GetField return null, so GetValue throws NullReferenceException. A wrong T throws
		/// InvalidCastException. Private fields declared on a base class are not found, because
		/// GetType() gives the runtime type and these flags leave out inherited private members.
		/// </summary>
		static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
		}

		[Fact]
		public void DefaultSequenceColorDialog_ShowsTheServersColoursAndSavesThePickedOnesOnOk()
		{
			// A unique folder per run, so saved colours never leak between tests; the server
			// writes under it through DeviceListPath.
			string folder = Path.Combine(Path.GetTempPath(), "seqcolor_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(folder, "SystemSettings"));
			var mainForm = new MainForm();
			var server = new InstrumentServer();
			server.DeviceListPath = folder;
			mainForm.localInstrumentServer = server;
			// Set before the form is shown, so that showing the form reads them: swatch two must
			// then be Green.
			server.Set_DefaultSequenceColors(new[] { Color.Red, Color.Green, Color.Blue, Color.Black });

			using (var form = new DefaultSequenceColor_Form())
			{
				form.mainForm = mainForm;
				form.Show();
				var second = Field<PictureBox>(form, "pictureBox_SecondSequenceColor");
				// Compared through ToArgb because Color equality also compares whether a colour is
				// named, so equal RGB values could still fail to match.
				Assert.Equal(Color.Green.ToArgb(), second.BackColor.ToArgb());

				second.BackColor = Color.Orange;	// what a pick in the colour dialog leaves on the swatch
				// The OK handler must both set DialogResult and write the swatches back to the
				// server.
				Field<SimpleButton>(form, "simpleButton_OK").PerformClick();
				Assert.Equal(DialogResult.OK, form.DialogResult);
			}
			Color[] saved = server.Get_DefaultSequenceColors();
			// Only the changed swatch differs: index 1 now holds Orange, while index 0 still holds
			// Red as set above.
			Assert.Equal(Color.Orange.ToArgb(), saved[1].ToArgb());
			Assert.Equal(Color.Red.ToArgb(), saved[0].ToArgb());
		}

		[Fact]
		public void PassWordForm_HandsTheTypedPasswordBackOnOk()
		{
			using (var form = new PassWordForm())
			{
				form.Show();
				// The assertion reads EditValue, so text set on the box must reach the editor's
				// value.
				form.textEdit_PassWord.Text = "abdc";	// typed into the masked box
				Field<SimpleButton>(form, "simpleButton_OK").PerformClick();

				Assert.Equal(DialogResult.OK, form.DialogResult);
				Assert.Equal("abdc", Convert.ToString(form.textEdit_PassWord.EditValue));
			}
		}

		/// <summary>Needs a printer (Mono's PageSettings throws InvalidPrinterException when none is installed).</summary>
		[Fact]
		public void PageMarginsDialog_ShowsTheMarginsAndWritesAChosenOneBackOnOk()
		{
			var settings = new GenericPageSettings(new MainForm());
			using (var form = new PageMarginsSettings_Form(settings))
			{
				form.Show();
				var left = Field<ComboBoxEdit>(form, "comboBoxEdit_Left");
				// The left margin starts at 50, and 100 must be one of the offered items.
				Assert.Equal(50, Convert.ToInt32(left.EditValue));
				Assert.Contains((object)100, left.Properties.Items);

				left.EditValue = 100;	// chosen from the list: SelectedIndexChanged validates it
				// The choice lands only in the form's working copy; the original settings stay at
				// 50 until OK copies it over and marks them modified.
				Assert.Equal(100, form.newPageSettings.Margins.Left);
				Assert.Equal(50, settings.pageSettings.Margins.Left);

				Field<SimpleButton>(form, "simpleButton_OK").PerformClick();
				Assert.Equal(DialogResult.OK, form.DialogResult);
			}
			Assert.Equal(100, settings.pageSettings.Margins.Left);
			Assert.True(settings.MemberModified);
		}

		/// <summary>The "Sample List" grid of a new sequence, loaded as the sequence window loads it.</summary>
		static StepList_UserControl ShowSampleList(Form host, out Sequence sequence)
		{
			var mainForm = new MainForm();
			sequence = new Sequence(mainForm, Standards.enum_Usage.LCGC);
			Assert.NotEmpty(sequence.stepList);
			sequence.stepList[0].Selected = true;
			var control = new StepList_UserControl();
			control.sequence = sequence;
			// The control gets the step list and sample plate as separate fields as well as the
			// sequence, so all three are set.
			control.stepList = sequence.stepList;
			control.samplePlate = sequence.stepList.samplePlate;
			control.mainForm = mainForm;
			host.Controls.Add(control);
			// Shown last, so the control's load, raised when the host shows, finds every field
			// already set.
			host.Show();
			return control;
		}

		static void EditCell(DevExpress.XtraGrid.Views.Grid.GridView view, int row, string fieldName, string typed)
		{
			view.FocusedRowHandle = row;
			view.FocusedColumn = view.Columns[fieldName];
			view.ShowEditor();			// as a click on the focused cell
			// Fails here if the column is read-only or the editor refuses to open, rather than
			// with a null reference on the next line.
			Assert.NotNull(view.ActiveEditor);
			view.ActiveEditor.Text = typed;
			view.CloseEditor();			// as Enter
		}

		[Fact]
		public void SampleListGrid_ShowsOneRowPerWellAndRenamesTheSampleInTheSequence()
		{
			using (var host = new Form())
			{
				Sequence sequence;
				var control = ShowSampleList(host, out sequence);
				var view = control.gridView_StepList;
				// Row handle n gives the very step object at list index n, so the grid is bound to
				// the list itself, in list order.
				Assert.Same(sequence.stepList[sequence.stepList.Count - 1], view.GetRow(sequence.stepList.Count - 1));
				Assert.True(view.Columns["Name"].VisibleIndex >= 0);
				Assert.True(view.Columns["RunTime_Minutes"].VisibleIndex >= 0);

				EditCell(view, 1, "Name", "Renamed_1");
				// The typed name is in the step at once, with no separate save call.
				Assert.Equal("Renamed_1", sequence.stepList[1].Name);
			}
		}

		[Fact]
		public void SampleListGrid_DescriptionsCellOpensTheNotesDialogAndTheStepKeepsTheNote()
		{
			using (var host = new Form())
			{
				Sequence sequence;
				var view = ShowSampleList(host, out sequence).gridView_StepList;
				view.FocusedRowHandle = 1;
				view.FocusedColumn = view.Columns["Descriptions"];
				view.ShowEditor();			// a click on the "Edit" cell
				Assert.NotNull(view.ActiveEditor);

				// Tick runs on this thread, so it fires only while a message loop pumps, such as
				// the notes dialog's once the mouse-down below opens it; it polls every 200 ms for
				// that dialog.
				var answer = new Timer();	// the notes dialog, once shown: a note typed, then OK
				answer.Interval = 200;
				answer.Tick += delegate
				{
					foreach (Form form in Application.OpenForms)
						if (form is GenericRemarkBoxForm && form.Visible)
						{
							// Stopped first, so no later tick acts on the dialog again while OK is
							// closing it.
							answer.Stop();
							Field<RichTextBox>(form, "richTextBox_Remarks").Text = "spiked blank";
							Field<SimpleButton>(form, "simpleButton_OK").PerformClick();
							return;
						}
				};
				answer.Start();
				// OnMouseDown is protected and is reached by reflection; the point (5, 5) lies
				// inside the editor.
				typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(view.ActiveEditor, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
				answer.Dispose();
				// The step must hold exactly one note, the typed text.
				Assert.Equal(new object[] { "spiked blank" }, sequence.stepList[1].descriptions.ToArray());
			}
		}

		[Fact]
		public void SampleListGrid_DoesNotWriteANameThatItsValidatingHandlerRefuses()
		{
			using (var host = new Form())
			{
				Sequence sequence;
				var control = ShowSampleList(host, out sequence);
				string before = sequence.stepList[1].Name;

				// '?' and '/' are refused by the grid's validating handler, so the earlier name
				// must survive.
				EditCell(control.gridView_StepList, 1, "Name", "bad?name/");
				Assert.Equal(before, sequence.stepList[1].Name);
			}
		}

		[Fact]
		public void PeakExportColumnsDialog_HeightTickedAndOkPressedAtOnce_IsSelected()
		{
			var mainForm = new MainForm();
			// Built with a null parent; the reference sequence and main form are set by hand
			// afterwards.
			var list = new DisplayedPeakPropertyList(null);	// as the run window's peak export makes it
			list.sequenceForReference = new Sequence(mainForm, Standards.enum_Usage.LCGC);
			list.mainForm = mainForm;
			list.UpdateDefaultList(PeakList.enum_Usage.Generic_All);
			// The full default list, narrowed to the Generic selection, leaves Height unselected,
			// as the assertion below requires.
			list.Select(PeakList.enum_Usage.Generic);
			int height = 0;
			while (list[height].propertyName != "Height") height++;
			Assert.False(list[height].Selected);
			using (var form = new GenericListForMultiSelectionForm())
			{
				form.mainForm = mainForm;
				form.usage = GenericListForMultiSelectionForm.enum_Usage.SelectedDisplayedPeakProperty;
				form.dataSource = list;
				form.Show();
				var view = Field<DevExpress.XtraGrid.Views.Grid.GridView>(form, "gridView_Selection");
				view.FocusedRowHandle = height;
				view.FocusedColumn = view.Columns["Selected"];
				view.ShowEditor();
				((CheckBox)view.ActiveEditor.Controls[0]).Checked = true;
				// Focus moves to OK while the check editor is still open; the tick must still
				// reach the list.
				form.simpleButton_OK.Focus();		// OK pressed at once
				form.simpleButton_OK.PerformClick();

				Assert.Equal(DialogResult.OK, form.DialogResult);
				Assert.True(list[height].Selected);
			}
		}

		[Fact]
		public void SampleListGrid_EscapeLeavesTheNameAsItWasBeforeTyping()
		{
			using (var host = new Form())
			{
				Sequence sequence;
				var view = ShowSampleList(host, out sequence).gridView_StepList;
				string before = sequence.stepList[2].Name;
				view.FocusedRowHandle = 2;
				view.FocusedColumn = view.Columns["Name"];
				view.ShowEditor();
				Control box = view.ActiveEditor.Controls[0];
				// Each assignment raises the box's text change, so the handlers see the name grow
				// as typed.
				box.Text = "x";			// typed key by key: each one is validated as it comes
				box.Text = "x*y";
				// Escape is sent as a key-down on the inner box, not on the grid.
				Call(box, "OnKeyDown", new KeyEventArgs(Keys.Escape));

				// The editor must close and the name keep its value from before any typing.
				Assert.Null(view.ActiveEditor);
				Assert.Equal(before, sequence.stepList[2].Name);
			}
		}
	}
}
