/*
 * Drives the sequence window the way a user would and checks the Sequence model behind it. Each
 * test builds a MainForm and creates an LC/GC sequence saved to its own temp folder. It opens the
 * window and pumps the message loop, then acts on controls or calls handlers by name through Call.
 * It asserts on the step list, the standards, the dialogs and the window title, and a finally
 * block disposes the window. Dialogs that open while a handler runs are answered from the side by
 * OnFormLater or PressLater, which post their work to that form's thread. The only state the tests
 * share is the binding-flags constant.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ChromManager;
using Xunit;
using static ChromManager.Tests.Handlers;

namespace ChromManager.Tests
{
	/// <summary>
	/// The sequence window: the plate view and its selection, the tooltip, the Functions
	/// tab, the Configures / Default settings / Plate Configure / Summary Report dialogs, Save As and
	/// the CTC sample list. Each test opens a new sequence window as Sequence > New does.
	/// </summary>
	public class SequenceWindowTests
	{
		/// <summary>
		/// Instance members of any visibility, so reflection can reach private designer fields such
		/// as a dialog's OK button.
		/// </summary>
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// Each round empties the window message queue once, then sleeps 10 ms. Pump(30) therefore
		/// waits at least 300 ms in all and lets BeginInvoke callbacks and focus events run before
		/// the next assertion.
		/// </summary>
		static void Pump(int times)
		{
			for (int i = 0; i < times; i++)
			{
				Application.DoEvents();
				// The pause lets other threads and timers queue messages that the next DoEvents
				// round then handles.
				Thread.Sleep(10);
			}
		}

		static string NewFolder()
		{
			// The Guid in "N" form is 32 hex digits without dashes, so every call gets a folder no
			// other test uses.
			string folder = Path.Combine(Path.GetTempPath(), "seqw_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>A new LC/GC sequence saved to a new folder and shown in its window.</summary>
		static Sequence OpenWindow(MainForm mainForm)
		{
			string folder = NewFolder();
			Sequence sequence = new Sequence(mainForm, Standards.enum_Usage.LCGC);
			// The sequence is written first, so the folder already holds its files when the window
			// is opened on it.
			sequence.Serialize(folder, "", true);
			mainForm.Open_Sequence_Form(folder, sequence);
			// Gives the new window's queued messages time to run before the caller touches its
			// controls.
			Pump(30);
			return sequence;
		}

		/// <summary>
		/// Center of the bounding box of a well's drawn path, in the plate's client coordinates.
		/// For example, bounds X=10, Y=20, W=30, H=30 give the point (25, 35); the int casts drop
		/// fractions.
		/// </summary>
		static Point Center(Step step)
		{
			// cEO_GraphicsPath must already be set, or this dereference throws; the tests call
			// this only after the window is shown and pumped.
			RectangleF r = step.cEO_GraphicsPath.graphicsPath.GetBounds();
			return new Point((int)(r.X + r.Width / 2), (int)(r.Y + r.Height / 2));
		}

		/// <summary>From another thread: runs the action on the first open form of the given type name, on its thread, until the test disposes the result.</summary>
		static IDisposable OnFormLater(string typeName, Action<Form> action)
		{
			// The predicate returns true once a matching form has been found and the action
			// posted, and false while none has appeared yet.
			return LookOut(() =>
			{
				// The type name is matched by Contains, not equality, and the form must be visible
				// with a handle, because BeginInvoke needs a handle.
				foreach (Form form in Application.OpenForms)
					if (form.GetType().Name.Contains(typeName) && form.Visible && form.IsHandleCreated)
					{
						Form f = form;
						// BeginInvoke posts the action to the form's own thread, since WinForms
						// controls may only be touched there; the watcher returns at once without
						// waiting for it.
						f.BeginInvoke(new MethodInvoker(() => action(f)));
						return true;
					}
				return false;
			});
		}

		/// <summary>Presses the named button of the dialog once it is shown.</summary>
		static IDisposable PressLater<T>(string button) where T : Form
		{
			// Reads the button field by name through reflection and clicks it on the dialog's
			// thread. If the name matches no field, GetField gives null and the GetValue call
			// throws there.
			return OnFormLater(typeof(T).Name, f => ((Button)typeof(T).GetField(button, Any).GetValue(f)).PerformClick());
		}

		/// <summary>The tool-bar or menu item with this text among the control's strips (the bars as they are shown).</summary>
		static ToolStripItem StripItem(Control owner, string text)
		{
			// Depth-first search over the child controls, returning the first top-level item of
			// any ToolStrip whose Text matches exactly. Items inside drop-downs are not searched,
			// and the result is null when nothing matches.
			foreach (Control c in owner.Controls)
			{
				ToolStrip strip = c as ToolStrip;
				if (strip != null)
					foreach (ToolStripItem item in strip.Items)
						if (item.Text == text) return item;
				// The recursion reaches strips nested in panels and user controls, and it also
				// descends into a strip's own child controls.
				ToolStripItem inner = StripItem(c, text);
				if (inner != null) return inner;
			}
			return null;
		}

		[Fact]
		public void NewSequenceWindow_PlateShowsTwelveWells()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				PictureBox plate = sequence.sequence_Form.sequence_UserControl.pictureBox_SamplePlate;
				// Refresh paints the plate at once, so the well paths the assertions read are
				// current.
				plate.Refresh();

				Assert.Equal(12, sequence.stepList.Count);
				var wells = new HashSet<Point>();
				for (int i = 0; i < 12; i++)
				{
					Assert.NotNull(sequence.stepList[i].cEO_GraphicsPath);
					Point center = Center(sequence.stepList[i]);
					Assert.True(plate.ClientRectangle.Contains(center));
					wells.Add(center);
				}
				// The points go into a HashSet, so a count of 12 proves no two wells share a
				// center.
				Assert.Equal(12, wells.Count);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void ClickAndRubberBandOnThePlate_SelectTheRowsOfTheSampleList()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				Sequence_UserControl window = sequence.sequence_Form.sequence_UserControl;
				PictureBox_SamplePlate_Tag tag = window.pictureBox_SamplePlate_Tag;
				// The selection is cleared first, so rows records only what the following mouse
				// actions do.
				sequence.stepList.UnselectAllSteps();
				var rows = new SortedSet<int>();
				// Mirrors the grid selection from its change events: added row handles are
				// inserted and removed ones dropped. The SortedSet keeps the comparison
				// independent of the order the events arrive in.
				window.samplePlate_StepList_UserControl.stepList_UserControl.gridView_StepList.SelectionChanged += (s, e) => { if (e.Added) rows.Add(e.RowHandle); else rows.Remove(e.RowHandle); };

				Point p = Center(sequence.stepList[1]);
				// The tag's mouse handlers are called directly with the well's center; no real
				// mouse input is involved.
				tag.On_MouseDown(window.pictureBox_SamplePlate, new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
				tag.On_MouseUp(window.pictureBox_SamplePlate, new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
				Assert.Equal(new[] { 1 }, new List<int>(rows).ToArray());
				// The click also makes the clicked well the hovered step.
				Assert.Same(sequence.stepList[1], tag.HoveredStep);

				Point a = Center(sequence.stepList[2]), b = Center(sequence.stepList[3]);
				tag.On_MouseDown(window.pictureBox_SamplePlate, new MouseEventArgs(MouseButtons.Left, 1, a.X, a.Y, 0));
				// Moving with the left button held from well 2 to well 3 between down and up is
				// the rubber band.
				tag.On_MouseMove(window.pictureBox_SamplePlate, new MouseEventArgs(MouseButtons.Left, 0, b.X, b.Y, 0));
				tag.On_MouseUp(window.pictureBox_SamplePlate, new MouseEventArgs(MouseButtons.Left, 1, b.X, b.Y, 0));
				// Row 1 from the earlier click is still there, so the band adds to the selection
				// rather than replacing it.
				Assert.Equal(new[] { 1, 2, 3 }, new List<int>(rows).ToArray());
				// Well 4 lies outside the band and must stay unselected.
				Assert.True(sequence.stepList[2].Selected && sequence.stepList[3].Selected && !sequence.stepList[4].Selected);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void HoveringAWell_ShowsItsTooltip_AndLeavingTheWellsHidesIt()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				Sequence_UserControl window = sequence.sequence_Form.sequence_UserControl;
				ToolTip_Form toolTip = window.pictureBox_SamplePlate_Tag.toolTip_Form;
				Point p = Center(sequence.stepList[4]);

				// OnMouseMove is reached through Call with no button down, which is a plain hover
				// over well 4.
				Call(window.pictureBox_SamplePlate, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
				Assert.True(toolTip.Visible);
				Assert.Same(sequence.stepList[4], toolTip.step);
				// The sample plate panel caption ends with ": " followed by the hovered well's
				// name.
				Assert.EndsWith(": " + sequence.stepList[4].Name, window.samplePlate_StepList_UserControl.samplePlate_UserControl.dockPanel.Text);

				// The point (0, 0) is expected to hit no well, so the tooltip must hide.
				Call(window.pictureBox_SamplePlate, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
				Assert.False(toolTip.Visible);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void FunctionsTab_RenamesAndSetsRunTimeAndRepetitionsOfTheSelectedWell()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				Sequence_UserControl window = sequence.sequence_Form.sequence_UserControl;
				SamplePlate_Configures_UserControl functions = window.samplePlate_Settings_UserControl.samplePlate_Configures_UserControl;
				sequence.stepList.UnselectAllSteps();
				// Exactly one well is selected and the controls are updated, so the Functions tab
				// shows and edits well 0 only.
				sequence.stepList[0].Selected = true;
				window.UpdateControls();

				// typed, then Enter, as a user does
				functions.textEdit_Name.Text = "Blank";
				// Each edit is committed through its KeyUp handler, with the text already set as
				// if typed.
				Call(functions, "textEdit_Name_KeyUp", functions.textEdit_Name, new KeyEventArgs(Keys.Enter));
				functions.comboBoxEdit_RunTime.Text = "12.5";
				Call(functions, "comboBoxEdit_RunTime_KeyUp", functions.comboBoxEdit_RunTime, new KeyEventArgs(Keys.Enter));
				functions.comboBoxEdit_Repetitions.Text = "3";
				// Repetitions is committed on the digit key D3 rather than Enter, and the value is
				// still expected to be taken.
				Call(functions, "comboBoxEdit_Repetitions_KeyUp", functions.comboBoxEdit_Repetitions, new KeyEventArgs(Keys.D3));

				Sample sample = (Sample)sequence.stepList[0];
				Assert.Equal("Blank", sample.Name);
				// "12.5" is read as minutes, which is 12 minutes 30 seconds.
				Assert.Equal(TimeSpan.FromMinutes(12.5), sample.RunTime);
				Assert.Equal(3, sample.Repetitions);
				// Three repetitions give three entries in the well's run list.
				Assert.Equal(3, sample.sampleRunList.Count);
				// Well 1 keeps its default name "S2", so the rename touched only the selected
				// well.
				Assert.Equal("S2", sequence.stepList[1].Name);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void FunctionsTab_FocusPassingThroughTheCombos_KeepsTheDifferingRunTimesAndRepetitionsOfTheSelectedWells()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				Sequence_UserControl window = sequence.sequence_Form.sequence_UserControl;
				SamplePlate_Configures_UserControl functions = window.samplePlate_Settings_UserControl.samplePlate_Configures_UserControl;
				sequence.stepList.UnselectAllSteps();
				// The two selected wells get different values, 10 min with 2 repetitions and 20
				// min with 3, so the combos cannot show both.
				sequence.stepList[0].RunTime_Minutes = 10;
				sequence.stepList[0].Repetitions = 2;
				sequence.stepList[1].RunTime_Minutes = 20;
				sequence.stepList[1].Repetitions = 3;
				sequence.stepList[0].Selected = sequence.stepList[1].Selected = true;
				window.UpdateControls();

				// the user tabs through both combos to the name box, changing nothing
				var shown = new List<Form>();
				// Any form shown while focus moves through the combos ends up in shown, and the
				// list must stay empty.
				using (CloseMessageBoxes(shown))
					foreach (DevExpress.XtraEditors.BaseEdit c in new DevExpress.XtraEditors.BaseEdit[] { functions.comboBoxEdit_RunTime, functions.comboBoxEdit_Repetitions, functions.textEdit_Name })
					{
						c.Focus();
						// Pumping after each Focus lets the enter and leave events of the previous
						// editor run before the next one takes focus.
						Pump(5);
					}

				Assert.Empty(shown);
				// Focus alone must not write one well's shown value into the other.
				Assert.Equal(new[] { 10f, 20f }, new[] { sequence.stepList[0].RunTime_Minutes, sequence.stepList[1].RunTime_Minutes });
				Assert.Equal(new[] { 2, 3 }, new[] { sequence.stepList[0].Repetitions, sequence.stepList[1].Repetitions });

				// Apply still takes the first selected well's run time, as when it was shown
				using (CloseMessageBoxes(shown))
					functions.simpleButton_Apply.PerformClick();
				Assert.Empty(shown);
				// After Apply both wells hold 10, the value of well 0, the first selected well.
				Assert.Equal(new[] { 10f, 10f }, new[] { sequence.stepList[0].RunTime_Minutes, sequence.stepList[1].RunTime_Minutes });
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void SampleListDescriptionsCell_AfterSeveralPlateEdits_OneClickOpensOneDialog()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				Sequence_UserControl window = sequence.sequence_Form.sequence_UserControl;
				SamplePlate_Configures_UserControl functions = window.samplePlate_Settings_UserControl.samplePlate_Configures_UserControl;
				sequence.stepList.UnselectAllSteps();
				sequence.stepList[3].Selected = true;
				window.UpdateControls();
				// Three run-time edits in a row on well 3 come before the cell click.
				foreach (string runTime in new[] { "46", "47", "45" })
				{
					functions.comboBoxEdit_RunTime.Text = runTime;
					Call(functions, "comboBoxEdit_RunTime_KeyUp", functions.comboBoxEdit_RunTime, new KeyEventArgs(Keys.Enter));
					Pump(5);
				}

				// the Descriptions cell of S4 clicked: its editor is shown, then pressed
				var view = window.samplePlate_StepList_UserControl.stepList_UserControl.gridView_StepList;
				view.FocusedRowHandle = 3;
				view.FocusedColumn = view.Columns["Descriptions"];
				// ShowEditor creates the in-place editor of the focused cell, which then becomes
				// ActiveEditor.
				view.ShowEditor();
				var dialogs = new List<Form>();
				// Only forms of type GenericRemarkBoxForm are collected, and a single one must
				// appear for the one mouse-down.
				using (CloseMessageBoxes(dialogs, "GenericRemarkBoxForm"))
					Call(view.ActiveEditor, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
				Assert.Single(dialogs);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void SampleListRunTimeCell_RefusesTextThatIsNoNumberOfMinutes()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				StepList_UserControl list = sequence.sequence_Form.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl;
				var view = list.gridView_StepList;
				view.FocusedRowHandle = 0;
				view.FocusedColumn = view.Columns["RunTime_Minutes"];
				// The args carry the typed text, and the handler reports its verdict in Valid.
				var typed = new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs("abc");
				Call(list, "On_ValidatingEditor_gridView_StepList", view, typed);
				Assert.False(typed.Valid);
				// "0.25" is a number of minutes, a quarter minute or 15 seconds, and must be
				// accepted.
				typed = new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs("0.25");
				Call(list, "On_ValidatingEditor_gridView_StepList", view, typed);
				Assert.True(typed.Valid);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void CalculationsTab_ChoosingStandardForTheHoveredWell_SetsItsUsageAndRebuildsItsRunTabs()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				Sequence_UserControl window = sequence.sequence_Form.sequence_UserControl;
				SamplePlate_Settings_UserControl settings = window.samplePlate_Settings_UserControl;
				Sample sample = (Sample)sequence.stepList[0];
				sequence.stepList.UnselectAllSteps();
				sample.Selected = true;
				// Apply on the single selected well makes it a used well. It is then selected
				// again and the controls updated before the usage is chosen.
				settings.samplePlate_Configures_UserControl.simpleButton_Apply.PerformClick();	// the well is used
				sample.Selected = true;
				window.UpdateControls();
				// The Calculations tab acts on the hovered well, which is set directly here.
				window.pictureBox_SamplePlate_Tag.HoveredStep = sample;
				// The Calculations panel is activated and pumped so its controls exist before the
				// combo is focused.
				settings.dm.ActivePanel = settings.dockPanel_Calculations;
				Pump(10);

				DevExpress.XtraEditors.ComboBoxEdit usage = settings.calculations_UserControl.calculationsUsage_UserControl.comboBoxEdit_Usage;
				usage.Focus();	// the user opens the list and picks "Standard"
				Pump(5);
				((ComboBox)usage.Controls[0]).SelectedIndex = 0;

				// Usage is stored as the localized phrase for Standard from phraseList, not as the
				// enum value.
				Assert.Equal(mainForm.phraseList.GetPhrase_enum_Usage_Calculations(Calculations.enum_Usage.Standard), sample.calculations.Usage);
				HoveredStep_Sample_UserControl hovered = window.hoveredStep_Sample_UserControl;
				// The hovered-well view was rebuilt with its first sample-run tab active and
				// enabled.
				Assert.Same(hovered.dockPanel_SampleRuns[0], hovered.dm.ActivePanel);
				Assert.True(hovered.dm.ActivePanel.Enabled);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void CalculationsTab_HoveringAWellAfterTwoWellsBecameStandards_ShowsItsRunTabs_AndLeavesTheirUsage()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				Sequence_UserControl window = sequence.sequence_Form.sequence_UserControl;
				SamplePlate_Settings_UserControl settings = window.samplePlate_Settings_UserControl;
				PictureBox_SamplePlate_Tag tag = window.pictureBox_SamplePlate_Tag;
				sequence.stepList.UnselectAllSteps();
				// Wells 0 to 3 are selected and applied so they are used; then the selection is
				// cleared again.
				for (int i = 0; i < 4; i++) sequence.stepList[i].Selected = true;
				settings.samplePlate_Configures_UserControl.simpleButton_Apply.PerformClick();	// four wells used
				sequence.stepList.UnselectAllSteps();
				window.UpdateControls();
				settings.dm.ActivePanel = settings.dockPanel_Calculations;
				Pump(10);
				DevExpress.XtraEditors.ComboBoxEdit usage = settings.calculations_UserControl.calculationsUsage_UserControl.comboBoxEdit_Usage;
				for (int i = 0; i < 2; i++)
				{
					// Wells 0 and 1 are each clicked and then given index 0 of the usage list,
					// which the test takes as Standard.
					Point p = Center(sequence.stepList[i]);	// a click on the well, then "Standard" picked
					tag.On_MouseDown(window.pictureBox_SamplePlate, new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
					tag.On_MouseUp(window.pictureBox_SamplePlate, new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
					Pump(5);
					usage.Focus();
					Pump(5);
					((ComboBox)usage.Controls[0]).SelectedIndex = 0;
					Pump(5);
				}
				Point q = Center(sequence.stepList[2]);
				// The hover moves to well 2 while the usage combo still has focus.
				Call(window.pictureBox_SamplePlate, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, q.X, q.Y, 0));
				Pump(5);
				HoveredStep_Sample_UserControl hovered = window.hoveredStep_Sample_UserControl;
				Assert.Same(sequence.stepList[2], tag.HoveredStep);
				Assert.Same(hovered.dockPanel_SampleRuns[0], hovered.dm.ActivePanel);

				// Well 1, the last one set to Standard, must keep that usage after the combo loses
				// focus with well 2 hovered.
				window.pictureBox_SamplePlate.Focus();	// the focus leaves the combo: the hovered well's usage is not applied
				Pump(5);
				string standard = mainForm.phraseList.GetPhrase_enum_Usage_Calculations(Calculations.enum_Usage.Standard);
				Assert.Equal(standard, ((Sample)sequence.stepList[1]).calculations.Usage);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void StandardComponentsGrid_LevelsCellOpensTheLevelsWindowWhereAConcentrationIsChanged_AndTheTimeStays()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				StdComponet applyToAll = new StdComponet(null);
				bool fixedTimeRange = false;
				// Creates a component at time 1.0 named "A", with the ref flags passed in as they
				// stand.
				StdComponet component = sequence.standards.Add_StdComponet(1.0f, "A", -1, -1, 1, ref applyToAll, ref fixedTimeRange);
				sequence.standards.AddOneStdLevel(component.IndexInList, 10, -1);
				StdComponetList_UserControl components = sequence.sequence_Form.sequence_UserControl.stdComponetList_UserControl;
				// The grid is loaded from the standards before row 0 is focused.
				components.DO_Load_gridControl_StdComponetList();
				DevExpress.XtraGrid.Views.Grid.GridView view = components.gridView_StdComponetList;
				view.FocusedRowHandle = 0;

				view.FocusedColumn = view.Columns["Time"];	// read-only: its editor opens, a typed time is not kept
				view.ShowEditor();
				view.ActiveEditor.Text = "3";
				view.CloseEditor();
				// The Time column is read-only, so the typed "3" is dropped and the component
				// keeps 1.0.
				Assert.Equal(1.0f, component.Time);

				// The watcher is in place before the click, so it is already looking when the
				// levels window appears. Its action edits the first level's concentration and
				// presses OK on that window's thread.
				using (OnFormLater("StdLevelList_Form", f =>	// the levels window: concentration 15 typed, then OK
				{
					DevExpress.XtraGrid.Views.Grid.GridView levels = ((StdLevelList_Form)f).gridView_StdLevelList;
					levels.FocusedRowHandle = 0;
					levels.FocusedColumn = levels.Columns["Conc"];
					levels.ShowEditor();
					levels.ActiveEditor.Text = "15";
					levels.CloseEditor();
					((Button)typeof(StdLevelList_Form).GetField("simpleButton_OK", Any).GetValue(f)).PerformClick();
				}))
				{
					view.FocusedColumn = view.Columns["StandardLevels"];
					view.ShowEditor();			// a click on the cell, then one on its editor
					// The click goes to the first child control of the cell's active editor.
					Call(view.ActiveEditor.Controls[0], "OnClick", EventArgs.Empty);
				}
				// The 15 typed in the levels window is stored on the component's first level.
				Assert.Equal(15f, component.stdLevelList[0].Conc);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void StandardComponentsGrid_RenamingAComponent_RenamesItInTheUnknownsCalculations()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				Sample sample = (Sample)sequence.stepList[0];
				sequence.stepList.UnselectAllSteps();
				sample.Selected = true;
				// Applying the selected well makes well 0 a used sample, whose calculations
				// receive the components.
				sequence.sequence_Form.sequence_UserControl.samplePlate_Settings_UserControl.samplePlate_Configures_UserControl.simpleButton_Apply.PerformClick();	// the well is used
				StdComponet applyToAll = new StdComponet(null);
				bool fixedTimeRange = false;
				// Creates a component at time 2.0 named "2".
				StdComponet component = sequence.standards.Add_StdComponet(2.0f, "2", -1, -1, 1, ref applyToAll, ref fixedTimeRange);
				// Passes the new component on to the calculations of the used wells.
				sequence.CheckToUpdate_stdComponetList_Calculations(null, true, null);	// named by its time, as a peak makes it
				StdComponetList_UserControl components = sequence.sequence_Form.sequence_UserControl.stdComponetList_UserControl;
				components.DO_Load_gridControl_StdComponetList();
				DevExpress.XtraGrid.Views.Grid.GridView view = components.gridView_StdComponetList;
				view.FocusedRowHandle = 0;

				view.FocusedColumn = view.Columns["Name"];
				view.ShowEditor();
				view.ActiveEditor.Text = "A";
				view.CloseEditor();
				Pump(10);

				Assert.Equal("A", component.Name);
				// Loads the well's calculations again, keyed by the sequence name, before their
				// component list is read.
				sample.calculations.CheckToDeSerializeFromIdle(sequence.Name);
				Assert.Equal("A", sample.calculations.stdComponetList[0].Name);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void ClosingTheWindowFromTheEmptyNameBox_ShowsNoInvalidItemName()
		{
			// There is no finally here, because the test closes the window itself.
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			SamplePlate_Configures_UserControl functions = sequence.sequence_Form.sequence_UserControl.samplePlate_Settings_UserControl.samplePlate_Configures_UserControl;
			sequence.stepList.UnselectAllSteps();
			sequence.sequence_Form.sequence_UserControl.UpdateControls();
			// With no well selected, the name box is empty when focus enters it.
			Assert.Equal("", functions.textEdit_Name.Text);
			functions.textEdit_Name.Focus();	// the user clicks into the box, then closes the window
			Pump(5);
			// Both modified flags are cleared so closing asks nothing; any form collected in shown
			// could then only come from the empty name box.
			sequence.MemberModified = sequence.MemberModified_InIndependentFiles = false;	// no "To save ?"
			var shown = new List<Form>();
			using (CloseMessageBoxes(shown))
				sequence.sequence_Form.Close();

			// Close must have gone through to disposal, with no dialog stopping it.
			Assert.True(sequence.sequence_Form.IsDisposed);
			Assert.Empty(shown);
		}

		[Fact]
		public void FunctionsTabFill_NamesTheSelectedWellsFromTheFillingDialog()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				SamplePlate_Configures_UserControl functions = sequence.sequence_Form.sequence_UserControl.samplePlate_Settings_UserControl.samplePlate_Configures_UserControl;
				sequence.stepList.UnselectAllSteps();
				// Wells 6, 7 and 8 are the ones the fill names.
				for (int i = 6; i < 9; i++) sequence.stepList[i].Selected = true;

				// PressLater is armed before the handler runs, because the filling dialog opens
				// inside the handler.
				using (PressLater<SamplePlateFillingSettings>("simpleButton_Ok"))   // its defaults: prefix "S", from 1
					Call(functions, "simpleButton_Fill_Click", null, EventArgs.Empty);

				Assert.Equal(new[] { "S1", "S2", "S3" }, new[] { sequence.stepList[6].Name, sequence.stepList[7].Name, sequence.stepList[8].Name });
				// Filling also marks the wells as existing.
				Assert.True(sequence.stepList[6].Exist);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void FillDialog_OkWithALetterAsBeginIndex_ShowsTheMessageAndStaysOpen()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				using (var fill = new SamplePlateFillingSettings(sequence.sequence_Form.sequence_UserControl))
				{
					// Show is used rather than ShowDialog, so the test keeps control and can call
					// the OK handler directly.
					fill.Show();
					var begin = (DevExpress.XtraEditors.ComboBoxEdit)typeof(SamplePlateFillingSettings).GetField("comboBoxEdit_BeginIndex", Any).GetValue(fill);
					begin.Text = "a";	// typed
					var shown = new List<Form>();
					using (CloseMessageBoxes(shown))
						Call(fill, "simpleButton_Ok_Click", null, EventArgs.Empty);

					Assert.NotEmpty(shown);	// "The Begin Index is not supported"
					// A DialogResult other than OK means the dialog does not close after the
					// message.
					Assert.NotEqual(DialogResult.OK, fill.DialogResult);
				}
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void FillDialog_CancelShowsItsCaptionInTheProgramsFont()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				using (var fill = new SamplePlateFillingSettings(sequence.sequence_Form.sequence_UserControl))
				{
					fill.Show();
					Button cancel = (Button)typeof(SamplePlateFillingSettings).GetField("simpleButton_Cancel", Any).GetValue(fill);
					// The font must be taller than the button minus 6 pixels; for a 20-pixel-high
					// button that means over 14 pixels.
					Assert.True(cancel.Font.Height > cancel.Height - 6);	// 114 x 20, the font nearly as tall
					var bitmap = new Bitmap(cancel.Width, cancel.Height);
					cancel.DrawToBitmap(bitmap, cancel.ClientRectangle);
					// The scan starts 4 pixels inside each edge; for a 114 x 20 button that leaves
					// a 106 x 12 area, 1272 pixels.
					int dark = 0;	// caption pixels, the border left out
					for (int x = 4; x < bitmap.Width - 4; x++)
						for (int y = 4; y < bitmap.Height - 4; y++)
							if (bitmap.GetPixel(x, y).GetBrightness() < 0.3f) dark++;
					Assert.True(dark > 20);
				}
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void PlateConfigureOk_ChangesTheWellsTheWindowShows()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				Sequence_UserControl window = sequence.sequence_Form.sequence_UserControl;
				// The dialog gets the window, the sequence, its step list and the current plate.
				var dialog = new SamplePlateConfiguration(window, sequence, sequence.stepList, sequence.stepList.samplePlate);
				dialog.Show();
				Pump(5);
				// A 4 x 4 plate gives 16 wells, replacing the 12 of the new sequence.
				dialog.comboBoxEdit_HorizontalWellCount.EditValue = "4";
				dialog.comboBoxEdit_VerticalWellCount.EditValue = "4";
				Call(dialog, "simpleButton_Ok_Click", null, EventArgs.Empty);
				// Refresh makes the window draw the new wells, so well 15 has a path for the
				// assertion.
				window.pictureBox_SamplePlate.Refresh();

				Assert.Equal(DialogResult.OK, dialog.DialogResult);
				Assert.Equal(16, sequence.stepList.Count);
				Assert.NotNull(sequence.stepList[15].cEO_GraphicsPath);
				Assert.Equal(4, sequence.stepList.samplePlate.HorizontalWellCount);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void PlateConfigure_RefusesCircularRingsThatDoNotMatchTheLayerCount()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				var dialog = new SamplePlateConfiguration(sequence.sequence_Form.sequence_UserControl, sequence, sequence.stepList, sequence.stepList.samplePlate);
				dialog.Show();
				Pump(5);
				dialog.comboBoxEdit_PlateShape.EditValue = mainForm.phraseList["Circular"];
				dialog.comboBoxEdit_NumberOfCirculeLayer.EditValue = "3";
				// Three layers but only two counts, "8,4", so OK must refuse the change.
				dialog.textEdit_WellCountOfCirculeLayers.EditValue = "8,4";
				// Closes the refusal message, so the handler call can return.
				using (CloseMessageBoxes())
					Call(dialog, "simpleButton_Ok_Click", null, EventArgs.Empty);

				// The plate stays rectangular with its 12 wells.
				Assert.Equal("Rectangular", sequence.stepList.samplePlate.PlateShape);
				Assert.Equal(12, sequence.stepList.Count);
				dialog.Dispose();
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void ConfiguresOk_StoresTheChosenStartTypeAndMarksTheWindowModified()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				// Starting from WaitExternalTriger makes the change to AutoStart visible in the
				// assertion.
				sequence.sampleRun_GUI_TimeProgram_StartType = Sequence.enum_sampleRun_GUI_TimeProgram_StartType.WaitExternalTriger;
				var dialog = new SequenceConfigurations_Form(sequence);
				dialog.Show();
				Pump(10);
				var startType = dialog.sequenceStartSettings_UserControl.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType;
				// The combo holds localized phrases, so the text is taken from phraseList.
				startType.Text = mainForm.phraseList["AutoStart"];
				Call(dialog, "simpleButton_Ok_Click", null, EventArgs.Empty);
				Pump(10);

				Assert.Equal(DialogResult.OK, dialog.DialogResult);
				Assert.Equal(Sequence.enum_sampleRun_GUI_TimeProgram_StartType.AutoStart, sequence.sampleRun_GUI_TimeProgram_StartType);
				// A trailing "*" in the window title marks the sequence as modified.
				Assert.EndsWith("*", sequence.sequence_Form.Text);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void DefaultSettingsOk_StoresTheTypedDisplayRange()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				var dialog = new SequenceDefaultSettings_Form(sequence);
				dialog.Show();
				Pump(10);
				// The dialog first shows the stored end value; both sides are compared as strings.
				Assert.Equal(sequence.displayRangeWhileRunning.FloatValue_2.ToString(), Convert.ToString(dialog.sequenceCalcAndView_UserControl.comboBoxEdit_displayedEnd.EditValue));
				dialog.sequenceCalcAndView_UserControl.comboBoxEdit_displayedEnd.Text = "500";
				Call(dialog, "simpleButton_Ok_Click", null, EventArgs.Empty);

				Assert.Equal(DialogResult.OK, dialog.DialogResult);
				Assert.Equal(500f, sequence.displayRangeWhileRunning.FloatValue_2);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void SummaryReportOk_ShowsOneColumnPerCheckedComponentAndProperty()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				// A component named "Caffeine" is added straight to the standards list.
				StdComponet component = new StdComponet(sequence.standards.stdComponetList);
				sequence.standards.stdComponetList.Add(component);
				component.Name = "Caffeine";
				var dialog = new SummaryReport_Form();
				dialog.sequence = sequence;
				dialog.mainForm = mainForm;
				dialog.Show();
				Pump(10);
				// The dialog lists one checkbox per standard component.
				Assert.Equal(1, dialog.checkedListBox_StdComponets.Items.Count);

				for (int i = 0; i < dialog.checkedListBox_DisplayedPeakProperties.Items.Count; i++)
					dialog.checkedListBox_DisplayedPeakProperties.SetItemChecked(i, i < 2);
				dialog.comboBoxEdit_Detector.EditValue = "1";
				Call(dialog, "simpleButton_Ok_Click", null, EventArgs.Empty);

				// Two fixed columns plus 1 component x 2 properties gives 4 columns.
				Assert.Equal(4, dialog.gridView_SummaryReport.Columns.Count);   // #, Name, 1 component x 2 properties
				// The fourth column's FieldName is "SummaryReport_1", and its caption starts with
				// the component's name.
				Assert.Equal("SummaryReport_1", dialog.gridView_SummaryReport.Columns[3].FieldName);
				Assert.StartsWith("Caffeine: ", dialog.gridView_SummaryReport.Columns[3].Caption);
				// Detector "1" in the combo is stored as channel 0.
				Assert.Equal(0, sequence.displayedChannel_SummaryReport_Form);
				dialog.Dispose();
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void SaveAs_WritesTheSequenceToTheNewFolder_AndTheWindowShowsIt()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				// Well 0 is marked existing and renamed, so the saved files hold a value to check
				// after reloading.
				sequence.stepList[0].Exist = true;
				sequence.stepList[0].Name = "Renamed";
				string folder = NewFolder();
				sequence.sequence_Form.Do_SaveAs(folder);

				// Accepts the file under either way of joining the folder and the name.
				Assert.True(File.Exists(folder + "\\sequence_structure.bin") || File.Exists(Path.Combine(folder, "sequence_structure.bin")));
				Assert.Equal(folder, sequence.Name);
				Assert.Equal(folder, sequence.sequence_Form.FolderToSaveTo);
				Assert.Contains(folder, sequence.sequence_Form.Text);

				// A new Sequence reads the folder back; DeSerialize must report success.
				var opened = new Sequence(mainForm, Standards.enum_Usage.LCGC);
				Assert.True(opened.DeSerialize(folder, false));
				Assert.Equal("Renamed", opened.stepList[0].Name);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void OpeningTheExampleSequence_LeavesItUnchangedUntilAChange()
		{
			MainForm mainForm = new MainForm();
			string folder = NewFolder();
			// Copies every file of the example shipped beside the test binaries, so opening and
			// editing never touch the original folder.
			foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Examples", "LCGC_Example")))
				File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));

			// The open handler is called by name and its result is used as the opened Sequence.
			Sequence sequence = (Sequence)Call(mainForm, "Do_Sequence_Open", folder);   // as Sequence > Open does
			try
			{
				Pump(30);
				// Both flags must be clear right after opening, or closing would ask to save.
				Assert.False(sequence.MemberModified || sequence.MemberModified_InIndependentFiles);   // what closing asks "To save ?" on
				Assert.False(sequence.sequence_Form.Text.EndsWith("*"));

				// The first real change must put the "*" in the title.
				sequence.stepList[1].Exist = true;
				Assert.EndsWith("*", sequence.sequence_Form.Text);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void ChangeInIndependentFilesFromAnotherThread_PutsTheAsteriskInTheTitle()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				// The flag and the title are reset first, so the "*" can only come from the other
				// thread's change.
				sequence.MemberModified_InIndependentFiles = false;
				sequence.sequence_Form.MemberModified(false);
				Assert.False(sequence.sequence_Form.Text.EndsWith("*"));
				Exception error = null;
				// The setter runs on a second thread, and any exception it throws is kept so the
				// test thread can assert on it.
				Thread other = new Thread(() => { try { sequence.MemberModified_InIndependentFiles = true; } catch (Exception ex) { error = ex; } });
				other.Start();
				other.Join();
				// Pumping lets a title update posted to the window's thread run.
				Pump(20);

				Assert.Null(error);
				Assert.EndsWith("*", sequence.sequence_Form.Text);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}

		[Fact]
		public void CtcSampleList_OpensFromTheSampleListAndExportsItsTextFile()
		{
			MainForm mainForm = new MainForm();
			Sequence sequence = OpenWindow(mainForm);
			try
			{
				StepList_UserControl sampleList = sequence.sequence_Form.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl;
				CTCSampleList_Form shown = null;
				// The form is captured and closed on its own thread as soon as it appears.
				using (OnFormLater("CTCSampleList_Form", f => { shown = (CTCSampleList_Form)f; f.Close(); }))
					StripItem(sampleList, "CTC Sample List").PerformClick();
				Assert.NotNull(shown);
				Assert.Same(sequence, shown.sequence);

				// what its Text File item writes once a file and the columns are chosen
				sequence.stepList[0].Exist = true;
				sequence.stepList[0].Name = "Vial one";
				// The method text comes from the enum through Step, so it matches what the export
				// writes.
				sequence.stepList[0].Method_CTC = Step.GetString_method_CTC(Step.enum_Method_CTC.SingleStepLCInjection);
				var columns = new DisplayedPeakPropertyList(null);
				columns.mainForm = mainForm;
				// Fills the column list with the defaults for the CTC sample list.
				columns.UpdateDefaultList(PeakList.enum_Usage.CTCSampleList);	// the default columns
				string file = Path.GetTempFileName();
				sequence.Export_SampleList(file, columns, GenericIOs.enum_FileFormats.ASCII);

				string[] lines = File.ReadAllLines(file);
				// One header line plus one line per well: 12 wells give 13 lines.
				Assert.Equal(1 + sequence.stepList.Count, lines.Length);
				Assert.Contains("Vial one", lines[1]);
				Assert.Contains("Single Step LC Injection", lines[1]);
				// Well 1 was left unset, and its line is expected to hold "--".
				Assert.Contains("--", lines[2]);
			}
			finally { sequence.sequence_Form.Dispose(); }
		}
	}
}
