// Stand-in for DevExpress (DevExpress.XtraGrid.Views: BaseView, ColumnView, GridView, hit info, event args),
// written from this program's calls on plain Windows Forms.
// A GridView shows one row per item of its GridControl's DataSource and one cell per shown column (the item's property
// FieldName). A cell edit opens the cell's repository item editor over the cell; on Enter, on leaving it or on
// ValidateEditor() the view raises ValidatingEditor (Valid = false refuses the value, shows ErrorText and keeps the old
// value), then writes the value to the item's property and raises CellValueChanged. Escape closes the editor and puts
// back the value the cell had when it opened; a ReadOnly column's editor opens but writes nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
	/// <summary>
	/// This stub has only Auto and Always. DevExpress's ScrollVisibility also has Never, which
	/// hides the scroll bar.
	/// </summary>
	public enum ScrollVisibility { Auto, Always }

	public class BaseView : Component, ISupportInitialize
	{
		GridControl gridControl;
		string name = "";
		public GridControl GridControl { get { return gridControl; } set { if (gridControl == value) return; gridControl = value; OnDataSourceChanged(); } }
		public string Name { get { return name; } set { name = value; } }
		/// <summary>
		/// BeginInit and EndInit do nothing in this stub, and property setters lay out at once.
		/// DevExpress holds back layout updates between the two calls.
		/// </summary>
		public void BeginInit() { }
		public void EndInit() { }

		internal virtual void OnDataSourceChanged() { }
		internal virtual void RefreshData() { }
		internal virtual void Paint(Graphics g) { }
		internal virtual void UpdateScrollBars() { }
		internal virtual void OnScroll() { }
		internal virtual void OnMouseDown(MouseEventArgs e) { }
		internal virtual void OnMouseUp(MouseEventArgs e) { }
		internal virtual void OnMouseMove(MouseEventArgs e) { }
		internal virtual void OnMouseWheel(MouseEventArgs e) { }
		internal virtual void OnDoubleClick(EventArgs e) { }
		internal virtual void OnKeyDown(KeyEventArgs e) { }
		internal virtual void OnKeyPress(KeyPressEventArgs e) { }
	}

	public class ColumnView : BaseView
	{
	}

	public class CellValueChangedEventArgs : EventArgs
	{
		public readonly int RowHandle;
		public readonly GridColumn Column;
		public readonly object Value;
		public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
	}
	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

	/// <summary>Raised after a column header was dragged to another place.</summary>
	public class DragObjectDropEventArgs : EventArgs
	{
		public readonly object DragObject;
		public DragObjectDropEventArgs(object dragObject) { DragObject = dragObject; }
	}
	public delegate void DragObjectDropEventHandler(object sender, DragObjectDropEventArgs e);

	public class FocusedRowChangedEventArgs : EventArgs
	{
		public readonly int PrevFocusedRowHandle, FocusedRowHandle;
		public FocusedRowChangedEventArgs(int prev, int focused) { PrevFocusedRowHandle = prev; FocusedRowHandle = focused; }
	}
	public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

	/// <summary>Raised before a cell is painted: a handler may paint it on Graphics within Bounds and set Handled.</summary>
	public class RowCellCustomDrawEventArgs : EventArgs
	{
		public readonly Graphics Graphics;
		public readonly Rectangle Bounds;
		public readonly int RowHandle;
		public readonly GridColumn Column;
		public readonly object CellValue;
		public string DisplayText;
		public bool Handled;
		public RowCellCustomDrawEventArgs(Graphics g, Rectangle bounds, int rowHandle, GridColumn column, object cellValue, string displayText)
		{
			Graphics = g; Bounds = bounds; RowHandle = rowHandle; Column = column; CellValue = cellValue; DisplayText = displayText;
		}
	}
	public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	/// <summary>What lies under a point of the grid (CalcHitInfo).</summary>
	public class GridHitInfo
	{
		public bool InRowCell, InColumn;
		/// <summary>
		/// No row gives -1 here. DevExpress reports GridControl.InvalidRowHandle for a point
		/// outside the rows.
		/// </summary>
		public int RowHandle = -1;
		public GridColumn Column;
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	using DevExpress.XtraGrid.Views.Base;

	public class CustomRowCellEditEventArgs : EventArgs
	{
		public readonly int RowHandle;
		public readonly GridColumn Column;
		public RepositoryItem RepositoryItem;
		public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem item) { RowHandle = rowHandle; Column = column; RepositoryItem = item; }
	}
	public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

	public class GridOptionsView
	{
		internal GridView View;
		bool columnAutoWidth = true, showColumnHeaders = true, showGroupPanel = true, showFilterPanel = true, showGroupedColumns = true;
		public bool ColumnAutoWidth { get { return columnAutoWidth; } set { columnAutoWidth = value; View.LayoutChanged(); } }
		public bool ShowColumnHeaders { get { return showColumnHeaders; } set { showColumnHeaders = value; View.LayoutChanged(); } }
		public bool ShowGroupPanel { get { return showGroupPanel; } set { showGroupPanel = value; View.LayoutChanged(); } }
		/// <summary>
		/// ShowFilterPanel and ShowGroupedColumns are only stored. This stub draws no filter panel
		/// and has no grouping for them to affect.
		/// </summary>
		public bool ShowFilterPanel { get { return showFilterPanel; } set { showFilterPanel = value; } }
		public bool ShowGroupedColumns { get { return showGroupedColumns; } set { showGroupedColumns = value; } }
	}

	public class GridOptionsSelection
	{
		bool multiSelect;
		public bool MultiSelect { get { return multiSelect; } set { multiSelect = value; } }
	}

	public class GridOptionsCustomization
	{
		/// <summary>
		/// AllowSort is never read in this stub, so a header click does not sort. In DevExpress,
		/// when it is true, the user sorts rows by clicking a column header.
		/// </summary>
		bool allowSort = true;
		/// <summary>Rows are always shown in list order (a row handle is the list index).</summary>
		public bool AllowSort { get { return allowSort; } set { allowSort = value; } }
	}

	public class GridView : ColumnView
	{
		readonly GridColumnCollection columns;
		readonly GridOptionsView optionsView = new GridOptionsView();
		readonly GridOptionsSelection optionsSelection = new GridOptionsSelection();
		readonly GridOptionsCustomization optionsCustomization = new GridOptionsCustomization();
		string groupPanelText = "";
		int detailHeight = 350, columnPanelRowHeight = -1, focusedRow = -1, topRow, updateLock, lastCount;
		GridColumn focusedColumn;
		ScrollVisibility horzScrollVisibility = ScrollVisibility.Auto;
		readonly List<int> selected = new List<int>();
		BaseEdit activeEditor;
		int editingRow = -1;
		GridColumn editingColumn;
		object editingStartValue;
		GridColumn dragColumn;
		GridColumn sizeColumn;
		int sizeStartX, sizeStartWidth;
		System.Windows.Forms.ToolTip errorTip;
		readonly Dictionary<Type, RepositoryItem> defaultEdits = new Dictionary<Type, RepositoryItem>();

		public event CustomRowCellEditEventHandler CustomRowCellEdit;
		public event RowCellCustomDrawEventHandler CustomDrawCell;
		public event BaseContainerValidateEditorEventHandler ValidatingEditor;
		public event CellValueChangedEventHandler CellValueChanged;
		public event CancelEventHandler ShowingEditor;
		public event EventHandler ShownEditor;
		public event FocusedRowChangedEventHandler FocusedRowChanged;
		public event SelectionChangedEventHandler SelectionChanged;
		public event DragObjectDropEventHandler DragObjectDrop;
		public event MouseEventHandler MouseDown, MouseUp, MouseMove;
		public event EventHandler DoubleClick;

		public GridView() { columns = new GridColumnCollection(this); optionsView.View = this; }
		public GridView(GridControl gridControl) : this() { GridControl = gridControl; }

		public GridColumnCollection Columns { get { return columns; } }
		public GridOptionsView OptionsView { get { return optionsView; } }
		public GridOptionsSelection OptionsSelection { get { return optionsSelection; } }
		public GridOptionsCustomization OptionsCustomization { get { return optionsCustomization; } }
		public string GroupPanelText { get { return groupPanelText; } set { groupPanelText = value; LayoutChanged(); } }
		/// <summary>
		/// DetailHeight is only stored. This stub shows no detail views, while DevExpress uses it
		/// for the height of an expanded master row's details.
		/// </summary>
		public int DetailHeight { get { return detailHeight; } set { detailHeight = value; } }
		public int ColumnPanelRowHeight { get { return columnPanelRowHeight; } set { columnPanelRowHeight = value; LayoutChanged(); } }
		public ScrollVisibility HorzScrollVisibility { get { return horzScrollVisibility; } set { horzScrollVisibility = value; LayoutChanged(); } }

		// ---- rows and values ----

		IList List { get { return GridControl == null ? null : GridControl.List; } }
		internal int RowCount { get { IList l = List; return l == null ? 0 : l.Count; } }

		/// <summary>The item of a row (a row handle is the index in the list), null if there is none.</summary>
		public object GetRow(int rowHandle)
		{
			IList l = List;
			return l != null && rowHandle >= 0 && rowHandle < l.Count ? l[rowHandle] : null;
		}

		static PropertyDescriptor Property(object row, GridColumn column)
		{
			return row == null || column == null || string.IsNullOrEmpty(column.FieldName) ? null : TypeDescriptor.GetProperties(row)[column.FieldName];
		}

		internal object GetRowCellValue(int rowHandle, GridColumn column)
		{
			object row = GetRow(rowHandle);
			PropertyDescriptor pd = Property(row, column);
			if (pd == null) return null;
			try { return pd.GetValue(row); }
			catch (Exception) { return null; }
		}

		/// <summary>The properties of the list's items (from a typed indexer, or from the first item).</summary>
		static PropertyDescriptorCollection ItemProperties(IList list)
		{
			ITypedList tl = list as ITypedList;
			if (tl != null) return tl.GetItemProperties(null);
			foreach (PropertyInfo pi in list.GetType().GetProperties())
			{
				ParameterInfo[] ps = pi.GetIndexParameters();
				if (ps.Length == 1 && ps[0].ParameterType == typeof(int) && pi.PropertyType != typeof(object))
					return TypeDescriptor.GetProperties(pi.PropertyType);
			}
			return list.Count > 0 && list[0] != null ? TypeDescriptor.GetProperties(list[0]) : null;
		}

		/// <summary>Creates a column for each property of the items when the view has none.</summary>
		protected virtual void PopulateColumns()
		{
			IList l = List;
			if (l == null || columns.Count > 0) return;
			PropertyDescriptorCollection props = ItemProperties(l);
			if (props == null) return;
			int i = 0;
			foreach (PropertyDescriptor pd in props)
			{
				GridColumn c = new GridColumn();
				c.FieldName = pd.Name; c.Name = "col" + pd.Name; c.Caption = pd.DisplayName;
				c.SetVisibleIndexRaw(i++);
				columns.Add(c);
			}
		}

		internal override void OnDataSourceChanged()
		{
			if (GridControl == null || GridControl.MainView != this) return;
			HideEditor();
			PopulateColumns();
			selected.Clear();
			topRow = 0;
			focusedRow = -1;
			RefreshData();
		}

		internal override void RefreshData()
		{
			int n = RowCount;
			selected.RemoveAll(delegate(int r) { return r >= n; });
			if (focusedRow >= n || (focusedRow < 0 && n > 0)) FocusedRowHandle = n - 1 < 0 ? -1 : (focusedRow < 0 ? 0 : n - 1);
			LayoutChanged();
		}

		// ---- columns and layout ----

		/// <summary>The shown columns, left to right.</summary>
		internal virtual List<GridColumn> VisibleColumns()
		{
			List<GridColumn> l = new List<GridColumn>();
			foreach (GridColumn c in columns) if (c.VisibleIndex >= 0) l.Add(c);
			SortByVisibleIndex(l);
			return l;
		}

		internal static void SortByVisibleIndex(List<GridColumn> l)
		{
			List<GridColumn> order = new List<GridColumn>(l);
			l.Sort(delegate(GridColumn a, GridColumn b) { int d = a.VisibleIndex.CompareTo(b.VisibleIndex); return d != 0 ? d : order.IndexOf(a).CompareTo(order.IndexOf(b)); });
		}

		internal virtual void SetVisibleIndex(GridColumn column, int index)
		{
			List<GridColumn> l = VisibleColumns();
			l.Remove(column);
			column.SetVisibleIndexRaw(-1);
			if (index >= 0) l.Insert(Math.Min(index, l.Count), column);
			for (int i = 0; i < l.Count; i++) l[i].SetVisibleIndexRaw(i);
			LayoutChanged();
		}

		internal void LayoutChanged()
		{
			if (updateLock > 0 || GridControl == null) return;
			UpdateScrollBars();
			GridControl.Invalidate();
		}

		public void BeginUpdate() { updateLock++; }
		public void EndUpdate() { if (updateLock > 0) updateLock--; if (updateLock == 0) RefreshData(); }

		internal int RowHeight { get { return (GridControl == null ? Control.DefaultFont : GridControl.Font).Height + 6; } }
		int GroupPanelHeight { get { return optionsView.ShowGroupPanel ? RowHeight * 3 / 2 : 0; } }
		internal virtual int BandPanelHeight { get { return 0; } }
		int HeaderHeight { get { return optionsView.ShowColumnHeaders ? (columnPanelRowHeight > 0 ? columnPanelRowHeight : RowHeight) : 0; } }
		int RowsTop { get { return GroupPanelHeight + BandPanelHeight + HeaderHeight; } }
		Rectangle DataArea
		{
			get
			{
				Rectangle r = GridControl.ClientRectangle;
				if (GridControl.VScroll.Visible) r.Width -= GridControl.VScroll.Width;
				if (GridControl.HScroll.Visible) r.Height -= GridControl.HScroll.Height;
				return r;
			}
		}
		int VisibleRowCount { get { return Math.Max(1, (DataArea.Height - RowsTop) / RowHeight); } }

		/// <summary>
		/// Only FixedStyle.Left anchors a column here, so a column fixed Right scrolls with the
		/// others. DevExpress keeps it at the right edge.
		/// </summary>
		internal virtual bool IsFixed(GridColumn c) { return c.Fixed == FixedStyle.Left; }

		/// <summary>Left edge and width of each shown column in client coordinates (after horizontal scrolling).</summary>
		internal Dictionary<GridColumn, Rectangle> ColumnBounds(out int fixedWidth)
		{
			List<GridColumn> cols = VisibleColumns();
			Dictionary<GridColumn, Rectangle> d = new Dictionary<GridColumn, Rectangle>();
			int total = 0;
			foreach (GridColumn c in cols) total += c.Width;
			int avail = DataArea.Width;
			double scale = optionsView.ColumnAutoWidth && total > 0 ? (double)avail / total : 1.0;
			fixedWidth = 0;
			int x = 0;
			foreach (GridColumn c in cols)
				if (IsFixed(c)) { int w = (int)(c.Width * scale); d[c] = new Rectangle(x, 0, w, 0); x += w; }
			fixedWidth = x;
			int hOff = GridControl.HScroll.Visible ? GridControl.HScroll.Value : 0;
			x = fixedWidth - hOff;
			foreach (GridColumn c in cols)
				if (!IsFixed(c)) { int w = (int)(c.Width * scale); d[c] = new Rectangle(x, 0, w, 0); x += w; }
			return d;
		}

		int TotalColumnWidth()
		{
			int t = 0;
			foreach (GridColumn c in VisibleColumns()) t += c.Width;
			return t;
		}

		internal override void UpdateScrollBars()
		{
			if (GridControl == null) return;
			GridControl gc = GridControl;
			lastCount = RowCount;
			bool h = horzScrollVisibility == ScrollVisibility.Always || (!optionsView.ColumnAutoWidth && TotalColumnWidth() > gc.ClientSize.Width);
			gc.HScroll.Visible = h;
			int n = RowCount, visible = VisibleRowCount;
			gc.VScroll.Visible = n > visible;
			visible = VisibleRowCount;
			gc.VScroll.Minimum = 0;
			gc.VScroll.Maximum = Math.Max(0, n - 1);
			gc.VScroll.LargeChange = Math.Max(1, visible);
			topRow = Math.Max(0, Math.Min(topRow, n - visible));
			if (gc.VScroll.Value != topRow) gc.VScroll.Value = Math.Min(topRow, gc.VScroll.Maximum);
			if (h)
			{
				gc.HScroll.Minimum = 0;
				gc.HScroll.Maximum = Math.Max(0, TotalColumnWidth());
				gc.HScroll.LargeChange = Math.Max(1, DataArea.Width);
			}
		}

		internal override void OnScroll()
		{
			if (GridControl.VScroll.Visible) topRow = GridControl.VScroll.Value;
			PlaceEditor();
			GridControl.Invalidate();
		}

		public int TopRowIndex
		{
			get { return topRow; }
			set { topRow = Math.Max(0, Math.Min(value, RowCount - 1)); LayoutChanged(); PlaceEditor(); }
		}

		void MakeRowVisible(int row)
		{
			if (row < 0 || GridControl == null) return;
			if (row < topRow) TopRowIndex = row;
			else if (row >= topRow + VisibleRowCount) TopRowIndex = row - VisibleRowCount + 1;
		}

		internal Rectangle CellBounds(int row, GridColumn column)
		{
			int fixedWidth;
			Dictionary<GridColumn, Rectangle> cb = ColumnBounds(out fixedWidth);
			Rectangle r;
			if (column == null || !cb.TryGetValue(column, out r)) return Rectangle.Empty;
			return new Rectangle(r.X, RowsTop + (row - topRow) * RowHeight, r.Width, RowHeight);
		}

		// ---- hit test ----

		/// <summary>Tells the row and column under a point of the grid control.</summary>
		public GridHitInfo CalcHitInfo(Point p)
		{
			GridHitInfo hi = new GridHitInfo();
			if (GridControl == null || !DataArea.Contains(p)) return hi;
			int fixedWidth;
			Dictionary<GridColumn, Rectangle> cb = ColumnBounds(out fixedWidth);
			foreach (KeyValuePair<GridColumn, Rectangle> kv in cb)
				if (p.X >= kv.Value.Left && p.X < kv.Value.Right && (IsFixed(kv.Key) || p.X >= fixedWidth)) hi.Column = kv.Key;
			int headerTop = GroupPanelHeight + BandPanelHeight;
			if (p.Y >= headerTop && p.Y < RowsTop) { hi.InColumn = hi.Column != null; return hi; }
			if (p.Y >= RowsTop)
			{
				int row = topRow + (p.Y - RowsTop) / RowHeight;
				if (row < RowCount && hi.Column != null) { hi.RowHandle = row; hi.InRowCell = true; }
			}
			if (!hi.InRowCell) hi.Column = null;
			return hi;
		}

		// ---- focus and selection ----

		public int FocusedRowHandle
		{
			get { return focusedRow; }
			set
			{
				int n = RowCount;
				// An empty list gives -1 here, and any other value is clamped into the list.
				// DevExpress reports GridControl.InvalidRowHandle when there is no row to focus.
				int v = n == 0 ? -1 : Math.Max(0, Math.Min(value, n - 1));
				if (v == focusedRow) return;
				CloseEditor();
				int prev = focusedRow;
				focusedRow = v;
				MakeRowVisible(v);
				if (FocusedRowChanged != null) FocusedRowChanged(this, new FocusedRowChangedEventArgs(prev, v));
				if (GridControl != null) GridControl.Invalidate();
			}
		}

		public GridColumn FocusedColumn
		{
			get
			{
				if (focusedColumn == null || focusedColumn.VisibleIndex < 0 || !columns.Contains(focusedColumn))
				{
					List<GridColumn> v = VisibleColumns();
					focusedColumn = v.Count > 0 ? v[0] : null;
				}
				return focusedColumn;
			}
			set { if (value != focusedColumn) { CloseEditor(); focusedColumn = value; if (GridControl != null) GridControl.Invalidate(); } }
		}

		bool IsSelected(int row) { return optionsSelection.MultiSelect ? selected.Contains(row) : row == focusedRow; }

		void RaiseSelectionChanged(int row, bool added, bool all)
		{
			if (SelectionChanged != null) SelectionChanged(this, new SelectionChangedEventArgs(row, added, all));
			if (GridControl != null) GridControl.Invalidate();
		}

		public void SelectRow(int rowHandle)
		{
			if (!optionsSelection.MultiSelect || rowHandle < 0 || rowHandle >= RowCount || selected.Contains(rowHandle)) return;
			selected.Add(rowHandle);
			RaiseSelectionChanged(rowHandle, true, false);
		}

		public void UnselectRow(int rowHandle)
		{
			if (!selected.Remove(rowHandle)) return;
			RaiseSelectionChanged(rowHandle, false, false);
		}

		/// <summary>
		/// InvalidateRow and InvalidateRowCell ignore their arguments in this stub and repaint the
		/// whole grid control. DevExpress redraws only the given row or cell.
		/// </summary>
		public void InvalidateRow(int rowHandle) { if (GridControl != null) GridControl.Invalidate(); }
		public void InvalidateRowCell(int rowHandle, GridColumn column) { if (GridControl != null) GridControl.Invalidate(); }

		/// <summary>Removes the row's item from the list.</summary>
		public void DeleteRow(int rowHandle)
		{
			IList l = List;
			if (l == null || rowHandle < 0 || rowHandle >= l.Count) return;
			HideEditor();
			l.RemoveAt(rowHandle);
			selected.Remove(rowHandle);
			for (int i = 0; i < selected.Count; i++) if (selected[i] > rowHandle) selected[i]--;
			RefreshData();
		}

		/// <summary>Posts the open editor's value and closes it.</summary>
		public void UpdateCurrentRow() { CloseEditor(); }

		// ---- editing ----

		public BaseEdit ActiveEditor { get { return activeEditor; } }

		/// <summary>The value in the open editor.</summary>
		public object EditingValue
		{
			get { return activeEditor == null ? null : activeEditor.EditValue; }
			set { if (activeEditor != null) activeEditor.EditValue = value; }
		}

		/// <summary>The column's options decide; a read-only property still gets its editor, which writes nothing back.</summary>
		bool CanEdit(GridColumn column)
		{
			return column != null && column.Editable && Property(GetRow(focusedRow), column) != null;
		}

		/// <summary>The repository item that edits and shows a cell: CustomRowCellEdit's choice, else one by the value's type.</summary>
		internal RepositoryItem CellEdit(int row, GridColumn column)
		{
			CustomRowCellEditEventArgs e = new CustomRowCellEditEventArgs(row, column, null);
			if (CustomRowCellEdit != null) CustomRowCellEdit(this, e);
			if (e.RepositoryItem != null) return e.RepositoryItem;
			PropertyDescriptor pd = Property(GetRow(row), column);
			Type t = pd == null ? typeof(string) : pd.PropertyType;
			RepositoryItem item;
			if (!defaultEdits.TryGetValue(t, out item))
			{
				if (t == typeof(bool)) item = new RepositoryItemCheckEdit();
				else if (typeof(Image).IsAssignableFrom(t)) item = new RepositoryItemPictureEdit();
				else if (t.IsEnum) { RepositoryItemComboBox cb = new RepositoryItemComboBox(); cb.Items.AddRange((object[])new ArrayList(Enum.GetValues(t)).ToArray()); item = cb; }
				else item = new RepositoryItemTextEdit();
				defaultEdits[t] = item;
			}
			return item;
		}

		/// <summary>Opens the editor of the focused cell (as a click on the focused cell, Enter or F2 does).</summary>
		public void ShowEditor()
		{
			if (activeEditor != null || GridControl == null || focusedRow < 0 || !CanEdit(FocusedColumn)) return;
			CancelEventArgs ce = new CancelEventArgs();
			if (ShowingEditor != null) ShowingEditor(this, ce);
			if (ce.Cancel) return;
			GridColumn column = FocusedColumn;
			MakeRowVisible(focusedRow);
			BaseEdit ed = CellEdit(focusedRow, column).CreateEditor();
			ed.EditValue = GetRowCellValue(focusedRow, column);
			if ((column.Options & ColumnOptions.ReadOnly) != 0 && ed.InnerControl is TextBoxBase) ((TextBoxBase)ed.InnerControl).ReadOnly = true;
			editingRow = focusedRow; editingColumn = column; editingStartValue = ed.EditValue;
			activeEditor = ed;
			PlaceEditor();
			GridControl.Controls.Add(ed);
			ed.BringToFront();
			ed.InnerControl.KeyDown += EditorKeyDown;
			ed.InnerControl.Leave += EditorLeave;
			ed.Focus();
			if (ShownEditor != null) ShownEditor(this, EventArgs.Empty);
		}

		void PlaceEditor()
		{
			if (activeEditor == null) return;
			Rectangle r = CellBounds(editingRow, editingColumn);
			activeEditor.Bounds = r;
			activeEditor.Visible = r.Y >= RowsTop && r.Bottom <= DataArea.Bottom;
		}

		void EditorKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter && !(sender is TextBox && ((TextBox)sender).Multiline)) { e.Handled = true; CloseEditor(); GridControl.Focus(); }
			else if (e.KeyCode == Keys.Escape) { e.Handled = true; HideEditor(); PostValue(editingRow, editingColumn, editingStartValue); GridControl.Focus(); }
		}

		void EditorLeave(object sender, EventArgs e)
		{
			BaseEdit ed = activeEditor;
			// Focus that leaves the grid (its container names the new control by now) posts the value at once, before
			// that control's Click; a click into the grid closes the editor itself. The editor goes once focus has moved.
			IContainerControl c = GridControl == null ? null : GridControl.GetContainerControl();
			bool left = c != null && c.ActiveControl != GridControl;
			if (left) ValidateEditor();
			if (GridControl != null && GridControl.IsHandleCreated)
				GridControl.BeginInvoke(new MethodInvoker(delegate { if (activeEditor == ed) { if (left) HideEditor(); else CloseEditor(); } }));
		}

		/// <summary>Raises ValidatingEditor for the open editor's value; a valid value is written to the row's property
		/// (CellValueChanged follows), an invalid one is not written and its ErrorText is shown. A value that the property's
		/// type cannot take is refused before ValidatingEditor; a ReadOnly column's editor posts nothing. The editor stays open.</summary>
		public bool ValidateEditor()
		{
			if (activeEditor == null || (editingColumn.Options & ColumnOptions.ReadOnly) != 0) return true;
			PropertyDescriptor pd = Property(GetRow(editingRow), editingColumn);
			if (pd != null && !pd.IsReadOnly)
			{
				try { ConvertTo(activeEditor.EditValue, pd.PropertyType); }
				catch (Exception) { ShowError("Invalid value"); return false; }
			}
			BaseContainerValidateEditorEventArgs e = new BaseContainerValidateEditorEventArgs(activeEditor.EditValue);
			if (ValidatingEditor != null) ValidatingEditor(this, e);
			if (!e.Valid) { ShowError(e.ErrorText); return false; }
			return PostValue(editingRow, editingColumn, e.Value);
		}

		bool PostValue(int row, GridColumn column, object value)
		{
			object item = GetRow(row);
			PropertyDescriptor pd = Property(item, column);
			if (pd == null || pd.IsReadOnly) return true;
			object v;
			try { v = ConvertTo(value, pd.PropertyType); }
			catch (Exception ex) { ShowError(ex.Message); return false; }
			if (Equals(pd.GetValue(item), v)) return true;
			pd.SetValue(item, v);
			if (CellValueChanged != null) CellValueChanged(this, new CellValueChangedEventArgs(row, column, v));
			if (GridControl != null) GridControl.Invalidate();
			return true;
		}

		static object ConvertTo(object value, Type t)
		{
			if (value == null || value == DBNull.Value) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(value)) return value;
			if (t.IsEnum) return value is string ? Enum.Parse(t, (string)value) : Enum.ToObject(t, value);
			if (t == typeof(string)) return value.ToString();
			return Convert.ChangeType(value, t, CultureInfo.CurrentCulture);
		}

		void ShowError(string text)
		{
			if (GridControl == null || !GridControl.IsHandleCreated || string.IsNullOrEmpty(text)) return;
			if (errorTip == null) errorTip = new System.Windows.Forms.ToolTip();
			Rectangle r = CellBounds(editingRow, editingColumn);
			errorTip.Show(text, GridControl, r.Left, r.Bottom, 3000);
		}

		/// <summary>Posts the open editor's value (as ValidateEditor) and closes the editor; a refused value is dropped.</summary>
		public void CloseEditor()
		{
			if (activeEditor == null) return;
			ValidateEditor();
			HideEditor();
		}

		/// <summary>Closes the open editor without posting its value.</summary>
		internal void HideEditor()
		{
			BaseEdit ed = activeEditor;
			if (ed == null) return;
			activeEditor = null;
			ed.InnerControl.Leave -= EditorLeave;
			ed.InnerControl.KeyDown -= EditorKeyDown;
			if (ed.Parent != null) ed.Parent.Controls.Remove(ed);
			ed.Dispose();
			if (GridControl != null) GridControl.Invalidate();
		}

		// ---- painting ----

		internal string DisplayText(int row, GridColumn column, object value, RepositoryItem item)
		{
			RepositoryItemComboBox cb = item as RepositoryItemComboBox;
			if (cb != null)
				foreach (object o in cb.Items) { ImageComboBoxItem ii = o as ImageComboBoxItem; if (ii != null && Equals(ii.Value, value)) return ii.ToString(); }
			return value == null ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
		}

		internal override void Paint(Graphics g)
		{
			GridControl gc = GridControl;
			if (RowCount != lastCount) UpdateScrollBars();	// the list grew or shrank without RefreshDataSource
			Rectangle area = DataArea;
			Font font = gc.Font;
			int rh = RowHeight;
			using (Brush back = new SolidBrush(gc.BackColor)) g.FillRectangle(back, area);
			// The group panel here is only a strip showing GroupPanelText. A header dropped on it
			// does not group rows, unlike DevExpress, which groups by that column.
			if (optionsView.ShowGroupPanel)
			{
				Rectangle gp = new Rectangle(0, 0, area.Width, GroupPanelHeight);
				g.FillRectangle(SystemBrushes.ControlDark, gp);
				TextRenderer.DrawText(g, groupPanelText, font, gp, SystemColors.ControlLightLight, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
			}
			int fixedWidth;
			Dictionary<GridColumn, Rectangle> cb = ColumnBounds(out fixedWidth);
			PaintBands(g, cb, fixedWidth);
			Region oldClip = g.Clip;
			foreach (bool fixedPart in new bool[] { false, true })
			{
				g.SetClip(fixedPart ? new Rectangle(0, 0, fixedWidth, area.Height) : new Rectangle(fixedWidth, 0, Math.Max(0, area.Width - fixedWidth), area.Height));
				foreach (KeyValuePair<GridColumn, Rectangle> kv in cb)
				{
					if (IsFixed(kv.Key) != fixedPart) continue;
					GridColumn col = kv.Key;
					if (HeaderHeight > 0)
					{
						Rectangle h = new Rectangle(kv.Value.X, GroupPanelHeight + BandPanelHeight, kv.Value.Width, HeaderHeight);
						ControlPaint.DrawButton(g, h, ButtonState.Normal);
						TextRenderer.DrawText(g, col.Caption, font, h, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
					}
					int n = RowCount;
					for (int row = topRow; row < n; row++)
					{
						Rectangle r = new Rectangle(kv.Value.X, RowsTop + (row - topRow) * rh, kv.Value.Width, rh);
						if (r.Top >= area.Bottom) break;
						PaintCell(g, r, row, col, font);
					}
				}
			}
			g.Clip = oldClip;
		}

		internal virtual void PaintBands(Graphics g, Dictionary<GridColumn, Rectangle> cb, int fixedWidth) { }

		void PaintCell(Graphics g, Rectangle r, int row, GridColumn col, Font font)
		{
			bool sel = IsSelected(row), focusedCell = row == focusedRow && col == FocusedColumn;
			Color back = focusedCell ? SystemColors.Highlight : sel ? Color.FromArgb(200, 220, 245) : GridControl.BackColor;
			Color fore = focusedCell ? SystemColors.HighlightText : GridControl.ForeColor;
			using (Brush b = new SolidBrush(back)) g.FillRectangle(b, r);
			object value = GetRowCellValue(row, col);
			RepositoryItem item = CellEdit(row, col);
			string text = DisplayText(row, col, value, item);
			RowCellCustomDrawEventArgs e = new RowCellCustomDrawEventArgs(g, r, row, col, value, text);
			// A cell's drawing, the program's own included, stays inside the cell.
			Region areaClip = g.Clip;
			g.SetClip(r, System.Drawing.Drawing2D.CombineMode.Intersect);
			if (CustomDrawCell != null) CustomDrawCell(this, e);
			if (!e.Handled)
			{
				if (item is RepositoryItemCheckEdit)
					ControlPaint.DrawCheckBox(g, r.X + (r.Width - 13) / 2, r.Y + (r.Height - 13) / 2, 13, 13, value is bool && (bool)value ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
				else if (value is Image)
					g.DrawImage((Image)value, r.X + 1, r.Y + 1, Math.Min(r.Width - 2, ((Image)value).Width), Math.Min(r.Height - 2, ((Image)value).Height));
				else
					TextRenderer.DrawText(g, e.DisplayText, font, Rectangle.Inflate(r, -2, 0), fore, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
			}
			g.Clip = areaClip;
			g.DrawRectangle(SystemPens.ControlLight, r.X, r.Y, r.Width - 1, r.Height - 1);
		}

		// ---- mouse and keys ----

		/// <summary>The column whose right edge in the header lies under a point, null if none.</summary>
		GridColumn ColumnEdgeAt(Point p)
		{
			int headerTop = GroupPanelHeight + BandPanelHeight, fixedWidth;
			if (GridControl == null || p.Y < headerTop || p.Y >= RowsTop) return null;
			foreach (KeyValuePair<GridColumn, Rectangle> kv in ColumnBounds(out fixedWidth))
				if (Math.Abs(p.X - kv.Value.Right) <= 3 && (IsFixed(kv.Key) || kv.Value.Right > fixedWidth)) return kv.Key;
			return null;
		}

		internal override void OnMouseDown(MouseEventArgs e)
		{
			CloseEditor();
			if (MouseDown != null) MouseDown(this, e);
			sizeColumn = e.Button == MouseButtons.Left ? ColumnEdgeAt(e.Location) : null;
			if (sizeColumn != null) { sizeStartX = e.X; sizeStartWidth = sizeColumn.Width; return; }
			GridHitInfo hi = CalcHitInfo(e.Location);
			if (hi.InColumn && (hi.Column.Options & ColumnOptions.CanMoving) != 0) dragColumn = hi.Column;
			if (!hi.InRowCell || e.Button != MouseButtons.Left && e.Button != MouseButtons.Right) return;
			bool again = hi.RowHandle == focusedRow && hi.Column == FocusedColumn;
			if (optionsSelection.MultiSelect && e.Button == MouseButtons.Left)
			{
				if ((Control.ModifierKeys & Keys.Control) != 0)
				{
					if (selected.Contains(hi.RowHandle)) UnselectRow(hi.RowHandle); else SelectRow(hi.RowHandle);
				}
				else if (selected.Count != 1 || selected[0] != hi.RowHandle)
				{
					selected.Clear();
					RaiseSelectionChanged(-1, false, true);
					SelectRow(hi.RowHandle);
				}
			}
			FocusedRowHandle = hi.RowHandle;
			if ((hi.Column.Options & ColumnOptions.CanFocused) != 0) FocusedColumn = hi.Column;
			// The editor opens on mouse down; with multiple selection, on a click in the focused cell.
			if (e.Button == MouseButtons.Left && e.Clicks == 1 && Control.ModifierKeys == Keys.None && (again || !optionsSelection.MultiSelect)) ShowEditor();
		}

		internal override void OnMouseUp(MouseEventArgs e)
		{
			if (MouseUp != null) MouseUp(this, e);
			sizeColumn = null;
			GridColumn drag = dragColumn;
			dragColumn = null;
			if (drag == null) return;
			GridHitInfo hi = CalcHitInfo(e.Location);
			if (!hi.InColumn || hi.Column == drag) return;
			drag.VisibleIndex = hi.Column.VisibleIndex;
			if (DragObjectDrop != null) DragObjectDrop(this, new DragObjectDropEventArgs(drag));
		}

		internal override void OnMouseMove(MouseEventArgs e)
		{
			if (MouseMove != null) MouseMove(this, e);
			if (sizeColumn != null) sizeColumn.Width = Math.Max(sizeColumn.MinWidth, sizeStartWidth + e.X - sizeStartX);
			GridControl.Cursor = sizeColumn != null || ColumnEdgeAt(e.Location) != null ? Cursors.VSplit : null;
		}

		internal override void OnDoubleClick(EventArgs e)
		{
			if (DoubleClick != null) DoubleClick(this, e);
			Point p = GridControl.PointToClient(Control.MousePosition);
			if (activeEditor == null && CalcHitInfo(p).InRowCell) ShowEditor();
		}

		internal override void OnMouseWheel(MouseEventArgs e) { TopRowIndex = topRow - Math.Sign(e.Delta) * 3; }

		internal override void OnKeyDown(KeyEventArgs e)
		{
			List<GridColumn> cols = VisibleColumns();
			int ci = cols.IndexOf(FocusedColumn);
			// Only the arrow keys, Enter and F2 are handled in this stub, and every other key
			// passes on. DevExpress also moves focus with Tab, Page Up, Page Down, Home and End.
			switch (e.KeyCode)
			{
				case Keys.Up: FocusedRowHandle = focusedRow - 1; break;
				case Keys.Down: FocusedRowHandle = focusedRow + 1; break;
				case Keys.Left: if (ci > 0) FocusedColumn = cols[ci - 1]; break;
				case Keys.Right: if (ci >= 0 && ci < cols.Count - 1) FocusedColumn = cols[ci + 1]; break;
				case Keys.Enter: case Keys.F2: ShowEditor(); break;
				default: return;
			}
			e.Handled = true;
		}

		internal override void OnKeyPress(KeyPressEventArgs e)
		{
			if (char.IsControl(e.KeyChar) || activeEditor != null) return;
			ShowEditor();
			TextBox tb = activeEditor == null ? null : activeEditor.InnerControl as TextBox;
			if (tb == null || tb.ReadOnly) return;
			tb.Text = e.KeyChar.ToString();
			tb.SelectionStart = tb.Text.Length;
			e.Handled = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) { HideEditor(); if (errorTip != null) errorTip.Dispose(); }
			base.Dispose(disposing);
		}
	}
}
