/*
 * Shows a sequence's steps in a DevExpress banded grid under a one-button toolbar, and keeps the
 * grid's row selection matched to each step's Selected flag. On the first Load,
 * DO_Load_gridControl_StepList binds stepList and rebuilds two bands of columns.
 * UpdateMultiSelection then copies the step flags into the grid, and the first step is selected if
 * none is. UpdateControls repeats the rebuild later. The owner must set the public fields
 * sequence, stepList, samplePlate, pictureBox_SamplePlate_Tag and sequence_Form before Load,
 * because the load and the grid event handlers read them directly. Grid events draw the index and
 * description cells, validate edited names and run times, open a remark dialog for descriptions
 * and write selection changes back to the steps.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ChromManager
{
    public class StepList_UserControl : UserControl
    {
        /// <summary>
        /// Source of mainForm through Get_ParentObject. While its stepsScheduler is not null,
        /// clicks in the Activated_any_repetitions and Exist cells are refused and reverted.
        /// </summary>
        public Sequence sequence = null;
        /// <summary>
        /// Bound as the grid's data source. Row handles are used directly as indices into this list
        /// by the draw, edit and selection handlers.
        /// </summary>
        public StepList stepList = null;
        /// <summary>
        /// Only Index_currentBeginStep is read from it, to choose the grid's top row on each load.
        /// </summary>
        public SamplePlate samplePlate = null;
        /// <summary>
        /// Asked to recheck its hover step after each single-row selection change.
        /// </summary>
        public PictureBox_SamplePlate_Tag pictureBox_SamplePlate_Tag = null;
        /// <summary>
        /// Reassigned from sequence on every load. It supplies the phrase list for all captions and
        /// messages and the font for the cells drawn here.
        /// </summary>
        public MainForm mainForm = null;
        public Sequence_UserControl sequence_UserControl = null;
        /// <summary>
        /// Checked for Disposing before a double-click opens sample run forms.
        /// </summary>
        public Sequence_Form sequence_Form = null;

        public DevExpress.XtraGrid.GridControl gridControl_StepList;
        public DateTime dateTime_prevMouseDown_gridView;
        public DevExpress.XtraGrid.Views.BandedGrid.BandedGridView gridView_StepList;

        /// <summary>
        /// Host panel for this control. On_SizeChanged_DockPanel copies this panel's client size
        /// onto the control, so the field must be set before that handler is attached to the panel.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;

        public DevExpress.XtraBars.BarManager barManager = new DevExpress.XtraBars.BarManager();
        public DevExpress.XtraBars.PopupMenu popupMenu = null;

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        /// <summary>
        /// The toolbar's only button; a click opens the CTC sample list dialog.
        /// </summary>
        private BarButtonItem barButtonItem_CTCSampleList;
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Builds the designer controls, then wraps UpdateFocusedRow in a delegate that other code
        /// can pass to Invoke or BeginInvoke.
        /// </summary>
        public StepList_UserControl()
        {
            // 此為 Windows.Forms Form 設計工具的呼叫項
            InitializeComponent();

            dateTime_prevMouseDown_gridView = DateTime.Now;

            updateFocusedRow_Delegate = new UpdateFocusedRow_Delegate(UpdateFocusedRow);
        }

        /// <summary>
        /// Matches the dock panel's client area. The resulting SizeChanged then lays out the grid
        /// below the toolbar.
        /// </summary>
        public void On_SizeChanged_DockPanel(object sender, EventArgs e)
        {
            this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
        }

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該
        /// 處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 程式碼產生器產生的元件設計工具程式碼
        /// <summary> 
        /// 此為設計工具支援的必要方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl_StepList = new DevExpress.XtraGrid.GridControl();
            this.gridView_StepList = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonItem_CTCSampleList = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_StepList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_StepList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl_StepList
            // 
            this.gridControl_StepList.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gridControl_StepList.EmbeddedNavigator.Name = "";
            this.gridControl_StepList.Location = new System.Drawing.Point(0, 22);
            this.gridControl_StepList.MainView = this.gridView_StepList;
            this.gridControl_StepList.Name = "gridControl_StepList";
            this.gridControl_StepList.Size = new System.Drawing.Size(560, 300);
            this.gridControl_StepList.TabIndex = 0;
            this.gridControl_StepList.Text = "gridControl1";
            // 
            // gridView_StepList
            // 
            this.gridView_StepList.GridControl = this.gridControl_StepList;
            this.gridView_StepList.Name = "gridView_StepList";
            this.gridView_StepList.OptionsView.ShowGroupedColumns = false;
            this.gridView_StepList.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView_StepList_FocusedRowChanged);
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
            this.barButtonItem_CTCSampleList});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 1;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_CTCSampleList)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // barButtonItem_CTCSampleList
            // 
            this.barButtonItem_CTCSampleList.Caption = "CTC Sample List";
            this.barButtonItem_CTCSampleList.Id = 0;
            this.barButtonItem_CTCSampleList.Name = "barButtonItem_CTCSampleList";
            this.barButtonItem_CTCSampleList.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            this.barButtonItem_CTCSampleList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_CTCSampleList_ItemClick);
            // 
            // StepList_UserControl
            // 
            this.Controls.Add(this.gridControl_StepList);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "StepList_UserControl";
            this.Size = new System.Drawing.Size(560, 368);
            this.Load += new System.EventHandler(this.StepList_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.StepList_UserControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_StepList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_StepList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        public delegate void UpdateControls_Delegate();
        public UpdateControls_Delegate updateControls_Delegate = null;

        public delegate void UpdateFocusedRow_Delegate(int focusedRowHandle);
        public UpdateFocusedRow_Delegate updateFocusedRow_Delegate = null;

        /// <summary>
        /// Row handles equal stepList indices here, so passing a step's list index focuses that
        /// step's row.
        /// </summary>
        public void UpdateFocusedRow(int focusedRowHandle)
        {
            gridView_StepList.FocusedRowHandle = focusedRowHandle;
        }

        /// <summary>
        /// Set on the first Load; any later Load returns at once, so the default selection below is
        /// applied only once.
        /// </summary>
        public bool loaded = false;

        private void StepList_UserControl_Load(object sender, EventArgs e)
        {
            if (loaded)
                return;
            loaded = true;

            // The rebind must come before UpdateMultiSelection, which selects grid rows by index
            // and needs those rows to exist.
            DO_Load_gridControl_StepList();

            UpdateMultiSelection();

            // Counts the steps already flagged as selected. If none are and the list has at least
            // one step, the first step becomes selected in both the list and the grid; an empty
            // list selects nothing.
            int sum= 0;
            for( int i=0; i<stepList.Count; i++ )
            {
                if (stepList[i].Selected)
                    sum++;
            }
            if( sum==0 && stepList.Count > 0 )
            {
                stepList[0].Selected = true;
                // This runs outside UpdateMultiSelection's guard and after the selection handler
                // is attached. If the grid reports it through SelectionChanged, that handler also
                // notifies pictureBox_SamplePlate_Tag.
                gridView_StepList.SelectRow(0);
            }

            // This delegate is only created here, so the remark dialog's BeginInvoke of it depends
            // on Load having run.
            refreshDataSource_Delegate = new RefreshDataSource_Delegate(RefreshDataSource);
        }

        public delegate void RefreshDataSource_Delegate();
        public RefreshDataSource_Delegate refreshDataSource_Delegate = null;

        /// <summary>
        /// Saves and restores the focused row handle around the refresh, so re-reading stepList
        /// keeps focus in place; for example, focus on handle 3 is set back to 3.
        /// </summary>
        public void RefreshDataSource()
        {
            int currFocusedRowHandle = gridView_StepList.FocusedRowHandle;
            gridControl_StepList.RefreshDataSource();
            gridView_StepList.FocusedRowHandle = currFocusedRowHandle;
        }

        /// <summary>
        /// When false, UpdateControls returns without rebuilding. Nothing in this class changes it.
        /// </summary>
        public bool process_UpdateControls = true;

        /// <summary>
        /// Repeats Load's rebuild and selection sync, but without the once-only guard and without
        /// the default first-row selection.
        /// </summary>
        public void UpdateControls()
        {
            if (!process_UpdateControls)
                return;

            DO_Load_gridControl_StepList();

            UpdateMultiSelection();
        }


        /// <summary>
        /// Rebinds stepList and rebuilds every band and column between BeginUpdate and EndUpdate,
        /// so the grid repaints once at the end. mainForm is fetched first because each caption is
        /// looked up in its phraseList by an English key. Needs sequence, stepList and samplePlate
        /// to be set.
        /// </summary>
        public void DO_Load_gridControl_StepList()
        {
            mainForm = (MainForm)sequence.Get_ParentObject("MainForm");

            gridControl_StepList.DataSource = stepList;
            this.gridView_StepList.BeginUpdate();
            this.gridControl_StepList.SuspendLayout();

            // Sorting stays off so that row handles keep matching stepList indices, which the
            // draw, edit and selection handlers depend on.
            this.gridView_StepList.OptionsCustomization.AllowSort = false;

            // Lets several steps be selected at once; each change is mirrored into the steps
            // through SelectionChanged.
            this.gridView_StepList.OptionsSelection.MultiSelect = true;
            this.gridView_StepList.GroupPanelText = "";
            this.gridView_StepList.OptionsView.ColumnAutoWidth = false;
            this.gridView_StepList.OptionsView.ShowGroupPanel = false;

            this.gridView_StepList.ColumnPanelRowHeight = 20;
            // Clearing the bands first means repeat calls do not stack duplicate bands.
            this.gridView_StepList.Bands.Clear();

            int gridColIndex = 0;

            GridBand gridBand;
            GridBand gridBand_others;
            BandedGridColumn gridColumn;
            BandedGridColumn gridColumn_others;

            // The left band is fixed, so it stays in view during horizontal scrolling. Its
            // MinWidth grows by each column's width: 30 + 120 + 90 + 40 = 280 pixels.
            gridBand = new GridBand();
            gridBand.Fixed = FixedStyle.Left;
            gridBand.MinWidth = 0;
            gridBand.Caption = mainForm.phraseList["Common"];
            gridView_StepList.Bands.Add(gridBand);

            // gridColIndex is incremented before the first column, so VisibleIndex runs from 1 to
            // 4 for the index, name, run time and repetitions columns.
            gridColIndex++;
            gridColumn = new BandedGridColumn();
            gridColumn.FieldName = "IndexInList_1_Based";
            gridColumn.VisibleIndex = gridColIndex;
            gridColumn.MinWidth = 10;
            gridColumn.Width = 30;
            gridColumn.Caption = mainForm.phraseList["#"];
            // Read-only. Its cell is painted by gridView_StepList_CustomDrawCell, which also shows
            // the sample run state as a colour.
            gridColumn.Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
            gridBand.Columns.Add(gridColumn);
            gridBand.MinWidth += gridColumn.Width;
            gridColIndex++;

            gridColumn = new BandedGridColumn();
            gridColumn.FieldName = "Name";
            gridColumn.VisibleIndex = gridColIndex;
            gridColumn.MinWidth = 10;
            gridColumn.Width = 120;
            gridColumn.Caption = mainForm.phraseList["Name"];
            gridBand.Columns.Add(gridColumn);
            gridBand.MinWidth += gridColumn.Width;
            gridColIndex++;

            gridColumn = new BandedGridColumn();
            // Editable. On_ValidatingEditor_gridView_StepList accepts only text that float.Parse
            // can read.
            gridColumn.FieldName = "RunTime_Minutes";
            gridColumn.VisibleIndex = gridColIndex;
            gridColumn.MinWidth = 10;
            gridColumn.Width = 90;
            gridColumn.Caption = mainForm.phraseList["Run Time"];
            gridBand.Columns.Add(gridColumn);
            gridBand.MinWidth += gridColumn.Width;
            gridColIndex++;

            gridColumn = new BandedGridColumn();
            gridColumn.FieldName = "Repetitions";
            gridColumn.VisibleIndex = gridColIndex;
            gridColumn.MinWidth = 10;
            gridColumn.Width = 40;
            gridColumn.Caption = mainForm.phraseList["Repetitions"];
            // Read-only in the grid.
            gridColumn.Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
            gridBand.Columns.Add(gridColumn);
            gridBand.MinWidth += gridColumn.Width;

            // The second band is not fixed and scrolls with the grid; its column index restarts
            // from 1.
            gridBand_others = new GridBand();
            gridBand_others.MinWidth = 0;
            gridBand_others.Caption = mainForm.phraseList["Others"];
            gridView_StepList.Bands.Add(gridBand_others);

            gridColIndex = 0;
            gridColIndex++;
            gridColumn_others = new BandedGridColumn();
            gridColumn_others.FieldName = "RunDateTime_String";
            gridColumn_others.VisibleIndex = gridColIndex;
            gridColumn_others.MinWidth = 10;
            gridColumn_others.Width = 90;
            gridColumn_others.Caption = mainForm.phraseList["Run Date Time"];
            gridColumn_others.Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
            gridBand_others.Columns.Add(gridColumn_others);
            gridBand_others.MinWidth += gridColumn_others.Width;
            gridBand_others.Columns.Add(gridColumn_others);
            gridBand_others.MinWidth += gridColumn_others.Width;
            gridBand_others.Columns.Add(gridColumn_others);
            gridBand_others.MinWidth += gridColumn_others.Width;
            gridColIndex++;

            gridColumn_others = new BandedGridColumn();
            // Painted by CustomDrawCell. Clicking or typing in this cell opens the remark dialog
            // instead of editing text.
            gridColumn_others.FieldName = "Descriptions";
            gridColumn_others.VisibleIndex = gridColIndex;
            gridColumn_others.MinWidth = 10;
            gridColumn_others.Width = 80;
            gridColumn_others.Caption = mainForm.phraseList["Descriptions"];
            gridBand_others.Columns.Add(gridColumn_others);
            gridBand_others.MinWidth += gridColumn_others.Width;

            // This method runs again on every reload, so each handler is removed before it is
            // added: each event reaches its handler once.
            this.gridView_StepList.ShownEditor -= new EventHandler(this.On_ShownEditor_gridView_StepList);
            this.gridView_StepList.ShownEditor += new EventHandler(this.On_ShownEditor_gridView_StepList);
            this.gridView_StepList.CustomRowCellEdit -= new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.On_CustomRowCellEdit_gridView_StepList);
            this.gridView_StepList.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.On_CustomRowCellEdit_gridView_StepList);
            this.gridView_StepList.ValidatingEditor -= new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_StepList);
            this.gridView_StepList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_StepList);

            this.gridView_StepList.CustomDrawCell -= new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_StepList_CustomDrawCell);
            this.gridView_StepList.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_StepList_CustomDrawCell);

            this.gridView_StepList.SelectionChanged -= new SelectionChangedEventHandler(gridView_StepList_SelectionChanged);
            this.gridView_StepList.SelectionChanged += new SelectionChangedEventHandler(gridView_StepList_SelectionChanged);

            // Scrolls so the sample plate's current begin step is the top row. It is set before
            // EndUpdate, so the rebuilt layout appears already scrolled there.
            this.gridView_StepList.TopRowIndex = samplePlate.Index_currentBeginStep;

            this.gridView_StepList.EndUpdate();
            this.gridControl_StepList.ResumeLayout();
        }

        /// <summary>
        /// True only while UpdateMultiSelection runs. The SelectionChanged handler returns at once
        /// while it is set, so flags copied into the grid are not written back into the steps.
        /// </summary>
        public bool in_UpdateMultiSelection = false;

        /// <summary>
        /// Copies each step's Selected flag onto the row with the same index, selecting or
        /// unselecting it to match.
        /// </summary>
        public void UpdateMultiSelection()
        {
            in_UpdateMultiSelection = true;
            for (int i = 0; i < stepList.Count; i++)
            {
                if (stepList[i].Selected)
                {
                    gridView_StepList.SelectRow(i);
                }
                else
                {
                    gridView_StepList.UnselectRow(i);
                }
            }
            in_UpdateMultiSelection = false;
        }

        /// <summary>
        /// Paints the Descriptions and index cells itself and marks them Handled; every other
        /// column keeps the grid's default drawing.
        /// </summary>
        private void gridView_StepList_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            GridView gridView = (GridView)sender;

            // The row handle is used as a stepList index, which holds because sorting is off.
            Step step = stepList[e.RowHandle];

            if (e.Column.FieldName == "Descriptions")
            {
                // Descriptions are joined, each with a leading space, so ["a", "b"] gives " a b".
                // A step with no descriptions shows the word Edit.
                string descripStr = "";
                if (step.descriptions.Count > 0)
                {
                    descripStr = "";
                    for (int i = 0; i < step.descriptions.Count; i++)
                    {
                        descripStr += " " + step.descriptions[i];
                    }
                }
                else
                {
                    descripStr = "Edit";
                }

                Font font = GraphicRelateds.GetFont(e.Graphics, e.Bounds, descripStr, 10, mainForm.UsedFont);
                e.Graphics.DrawString(descripStr, font, new System.Drawing.SolidBrush(Color.Black), e.Bounds);
                e.Handled = true;
            }
            else if (e.Column.FieldName == "IndexInList_1_Based")
            {
                string identifyStr = step.IndexInList_1_Based.ToString();

                // Sample steps get a background by run state: light blue while waiting, light pink
                // while collecting the chromatogram. Other steps and states get no fill here. The
                // number is drawn after the fill, so it stays on top.
                if (step.function == Step.enum_SupportedFunctions.Sample)
                {
                    Sample sample = (Sample)step;

                    if (sample.controlStatus == Step.enum_ControlStatus.SampleRun_isInWaitingState)
                        e.Graphics.FillRectangle(new System.Drawing.SolidBrush(Color.LightBlue), e.Bounds);
                    else if (sample.controlStatus == Step.enum_ControlStatus.SampleRun_isCollectiingChromatogram)
                        e.Graphics.FillRectangle(new System.Drawing.SolidBrush(Color.LightPink), e.Bounds);
                }
                
                Font font = GraphicRelateds.GetFont(e.Graphics, e.Bounds, identifyStr, 2, mainForm.UsedFont);
                e.Graphics.DrawString(identifyStr, font, new System.Drawing.SolidBrush(Color.Black), e.Bounds);
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Repaints the step's row, using step.IndexInList as the row handle, so CustomDrawCell
        /// redraws the index cell with the current status colour.
        /// </summary>
        public void StepRunningStatus_Fill_samplePlate(Step step, bool isRunning)
        {
            gridView_StepList.InvalidateRow(step.IndexInList);
        }

        /// <summary>
        /// The same repaint, for callers that pass no running flag.
        /// </summary>
        public void StepRunningStatus_Fill_samplePlate(Step step)
        {
            gridView_StepList.InvalidateRow(step.IndexInList);
        }


        #region simple example of using eventhandler within eventhandler --> with significant advantage that it can prevent multiple hooks
        /// <summary>
        /// Created on the first shown editor and reused afterwards, so the same delegate instance
        /// can be removed before it is added again to whichever editor is active.
        /// </summary>
        public System.EventHandler eventHandler_Editor_DoubleClick = null;
        public System.EventHandler eventHandler_Editor_TextChanged = null;

        /// <summary>
        /// Runs each time a cell editor opens. It tags the editor with the focused row's step for
        /// the double-click handler and hooks the double-click and text-change handlers. For the
        /// Descriptions, Activated_any_repetitions and Exist columns, it also hooks mouse and key
        /// handlers that take over editing.
        /// </summary>
        private void On_ShownEditor_gridView_StepList(object sender, EventArgs e)
        {
            // I suggest using the ActiveEditor property of BaseView instead of the GridView.Focused... in cell editing scenarios.
            // GridView and CardView doesn't own its's own custom editor, the view just passes the control references from it's GridControl that we see in the windows area, so the reference count will be larger than 1 if textBox is within editor box
            DevExpress.XtraEditors.BaseEdit textBox = gridView_StepList.ActiveEditor;
            // The double-click handler reads the step from this Tag rather than from the focused
            // row.
            textBox.Tag = gridView_StepList.GetRow(gridView_StepList.FocusedRowHandle);
            if (eventHandler_Editor_DoubleClick != null)
            {
                textBox.DoubleClick -= eventHandler_Editor_DoubleClick;
            }
            else
            {
                eventHandler_Editor_DoubleClick = new EventHandler(this.On_EditorDoubleClick_gridView_StepList);
            }
            textBox.DoubleClick += eventHandler_Editor_DoubleClick;
			if (eventHandler_Editor_TextChanged != null)
			{
                textBox.TextChanged -= eventHandler_Editor_TextChanged;
			}
			else
			{
                eventHandler_Editor_TextChanged = new EventHandler(gridView_StepList_editor_TextChanged);
			}
            // With TextChanged hooked, every keystroke runs ValidateEditor, so an unreadable run
            // time or a bad name is flagged while the user types.
            textBox.TextChanged += eventHandler_Editor_TextChanged;

            if( gridView_StepList.FocusedColumn.FieldName == "Descriptions" ||
                gridView_StepList.FocusedColumn.FieldName == "Activated_any_repetitions" ||
                gridView_StepList.FocusedColumn.FieldName == "Exist"
                )
            {
                // The editor control is shared, so each handler is removed before it is added
                // again: each click or key reaches it once.
                textBox.MouseDown -= new MouseEventHandler(this.editor_MouseDown);
                textBox.MouseDown += new MouseEventHandler(this.editor_MouseDown);
                textBox.KeyDown -= new KeyEventHandler(this.editor_KeyDown);
                textBox.KeyDown += new KeyEventHandler(this.editor_KeyDown);
            }
        }

        /// <summary>
        /// Non-null only while the remark dialog is open. The mouse and key handlers check it so
        /// that a second event cannot open another dialog.
        /// </summary>
        public GenericRemarkBoxForm genericRemarkBoxForm = null;

        /// <summary>
        /// For Descriptions, opens a modal remark dialog on the focused step's descriptions. For
        /// the two check columns, a click while sequence.stepsScheduler is set shows a message and
        /// reverts the value. Otherwise the click is committed at once through ValidateEditor.
        /// </summary>
        private void editor_MouseDown(object sender, MouseEventArgs e)
        {
            if( gridView_StepList.FocusedColumn.FieldName == "Descriptions" )
            {
                if (this.genericRemarkBoxForm == null )
                {
                    genericRemarkBoxForm = new GenericRemarkBoxForm(stepList[gridView_StepList.FocusedRowHandle].descriptions);
                    genericRemarkBoxForm.Text = mainForm.phraseList["Instrument Descriptions"];
                    if (genericRemarkBoxForm.ShowDialog() == DialogResult.OK)
                    {
                        stepList[gridView_StepList.FocusedRowHandle].MemberModified = true;
                        // Queued with BeginInvoke so the refresh runs after this mouse handler
                        // returns rather than inside the editor's own event.
                        BeginInvoke(this.refreshDataSource_Delegate);
                    }
                    // The dialog is disposed and the field cleared even after Cancel, so the next
                    // click can open a new dialog.
                    genericRemarkBoxForm.Dispose();
                    genericRemarkBoxForm = null;
                }
                
            }
            else if (gridView_StepList.FocusedColumn.FieldName == "Activated_any_repetitions")
            {
                if( sequence.stepsScheduler!=null )
                {
                    System.Windows.Forms.MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
                    Step step = stepList[gridView_StepList.FocusedRowHandle];
                    // Writes back only when the values differ; for example, a click that toggled
                    // false to true is set back to false while the sequence runs.
                    if( (bool)gridView_StepList.EditingValue!=step.Activated_any_repetitions )
                    {
                        gridView_StepList.EditingValue = step.Activated_any_repetitions;
                    }
                }
                else
                {
                    this.gridView_StepList.ValidateEditor();
                }
            }
            else if (gridView_StepList.FocusedColumn.FieldName == "Exist")
            {
                if (sequence.stepsScheduler != null)
                {
                    System.Windows.Forms.MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
                    Step step = stepList[gridView_StepList.FocusedRowHandle];
                    if ((bool)gridView_StepList.EditingValue != step.Exist)
                    {
                        gridView_StepList.EditingValue = step.Exist;
                    }
                }
                else
                {
                    this.gridView_StepList.ValidateEditor();
                }
            }
        }

        /// <summary>
        /// The same dialog flow as the Descriptions branch of editor_MouseDown, started by any key
        /// in that cell.
        /// </summary>
        private void editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (gridView_StepList.FocusedColumn.FieldName == "Descriptions")
            {
                if( this.genericRemarkBoxForm == null )
                {
                    genericRemarkBoxForm = new GenericRemarkBoxForm(stepList[gridView_StepList.FocusedRowHandle].descriptions);
                    genericRemarkBoxForm.Text = mainForm.phraseList["Instrument Descriptions"];
                    if (genericRemarkBoxForm.ShowDialog() == DialogResult.OK)
                    {
                        stepList[gridView_StepList.FocusedRowHandle].MemberModified = true;
                        BeginInvoke(this.refreshDataSource_Delegate);
                    }
                    genericRemarkBoxForm.Dispose();
                    genericRemarkBoxForm = null;
                }
            }
        }

        /// <summary>
        /// Opens the selected sample run forms of the step tagged on the editor, and only if that
        /// step's Exist flag is set. Does nothing once sequence_Form is disposing.
        /// </summary>
        private void On_EditorDoubleClick_gridView_StepList(object sender, EventArgs e)
        {
            if (sequence_Form.Disposing)
                return;

            Step step = (Step)((DevExpress.XtraEditors.BaseEdit)sender).Tag;
            if( step.Exist )
            {
                step.OpenSelected_SampleRun_Form_s();
            }
            
        }

        private void gridView_StepList_editor_TextChanged(object sender, EventArgs e)
        {
            this.gridView_StepList.ValidateEditor();
        }

        /// <summary>
        /// Sets RepositoryItem to null for the Descriptions and index columns; other columns keep
        /// the editor the grid chooses.
        /// </summary>
        private void On_CustomRowCellEdit_gridView_StepList(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            if (e.Column.FieldName == "Descriptions")
            {
                e.RepositoryItem = null;
            }
            else if (e.Column.FieldName == "IndexInList_1_Based")
            {
                e.RepositoryItem = null;
            }
        }

        /// <summary>
        /// Only the run time and name columns are checked; edits in other columns pass with the
        /// event's default result.
        /// </summary>
        private void On_ValidatingEditor_gridView_StepList(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            GridView gridView = (GridView)sender;
            
            // The run time column holds minutes as a number, such as "0.25"; any text float.Parse
            // rejects marks the cell invalid with a localised message.
            if (gridView.FocusedColumn.FieldName == "RunTime_Minutes")
            {
                // A null value becomes an empty string, which float.Parse rejects, so an empty
                // cell is invalid. float.Parse uses the current culture, so the accepted decimal
                // separator follows the user's regional settings.
                string str = Convert.ToString(e.Value);

                try
                {
                    // The parsed number only checks the format and is not kept.
                    float runTime_Minutes = float.Parse(str);
                    e.Valid = true;
                    e.ErrorText = "";
                }
                catch (Exception exe)
                {
                    e.ErrorText = mainForm.phraseList["The Format is not supported"];
                    e.Valid = false;
                }
            }
            else if (gridView.FocusedColumn.FieldName == "Name")
            {
                string str = Convert.ToString(e.Value);
                
                // The uniqueness check runs first and returns on failure, so a name that is both
                // taken and an invalid file name shows only the uniqueness message.
                if( stepList.CheckExistStepName(stepList[gridView_StepList.FocusedRowHandle], str, true ) )
                {
                    e.ErrorText = mainForm.phraseList["Item names have to be unique"];
                    e.Valid = false;
                    return;
                }

                if( ! MainForm.ValidFileName(str) )
                {
                    e.ErrorText = mainForm.phraseList["Invalid item name"];
                    e.Valid = false;
                }
            }
        }

        #endregion

        

        /// <summary>
        /// Fills the area below the top toolbar. For example, a 560×368 client area with a 22-pixel
        /// toolbar gives a 560×346 grid placed at (0, 22).
        /// </summary>
        private void StepList_UserControl_SizeChanged(object sender, EventArgs e)
        {
            int toolStripHeight;
            Size size;
            
            size = barDockControlTop.Size;
            toolStripHeight = size.Height;
            
            gridControl_StepList.Size = new Size(base.ClientSize.Width, base.ClientSize.Height - toolStripHeight);
            gridControl_StepList.Location = new Point(0, toolStripHeight);
        }

        /// <summary>
        /// Set when the grid reports a whole-selection change. The next single-row change then
        /// clears every step's flag before applying its own row.
        /// </summary>
        public bool allSelectionChanged = false;

        private void gridView_StepList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (in_UpdateMultiSelection)
                return;

            // For example, a plain click that clears the old selection and then adds row 4 leaves
            // only step 4 flagged.
            if( e.AllSelectionChanged )
            {
                allSelectionChanged = true;
                return;
            }

            if( allSelectionChanged )
            {
                stepList.UnselectAllSteps();
                allSelectionChanged = false;
            }

            // The row handle serves as the stepList index; e.Added is true for a newly selected
            // row and false for one that was deselected.
            stepList[e.RowHandle].Selected = e.Added;

            pictureBox_SamplePlate_Tag.CheckToSetHoverStep(this);
        }


        /// <summary>
        /// Opens the CTC sample list as a modal dialog, passing the main form, sequence and step
        /// list this control shows.
        /// </summary>
        private void barButtonItem_CTCSampleList_ItemClick(object sender, ItemClickEventArgs e)
        {
            CTCSampleList_Form cTCSampleList_Form = new CTCSampleList_Form();

            cTCSampleList_Form.mainForm = mainForm;
            cTCSampleList_Form.sequence = sequence;
            cTCSampleList_Form.stepList = stepList;
            cTCSampleList_Form.ShowDialog();
        }

        private void gridView_StepList_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {

        }
    }
}
