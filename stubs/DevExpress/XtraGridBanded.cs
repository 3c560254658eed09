// Stand-in for DevExpress (DevExpress.XtraGrid.Views.BandedGrid), written from this program's calls on plain Windows Forms.
// A banded view shows its bands in order, each over its own columns (band.Columns, by VisibleIndex); a band fixed Left
// stays in place while the others scroll sideways.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
	/// <summary>
	/// A column added to a second band is still in the first band's collection in this stub, and
	/// only OwnerBand moves. In DevExpress a column belongs to one band and moves to the new band.
	/// </summary>
	public class BandedGridColumn : GridColumn
	{
		internal GridBand OwnerBand;
	}

	public class GridBandColumnCollection : Collection<BandedGridColumn>
	{
		readonly GridBand band;
		internal GridBandColumnCollection(GridBand band) { this.band = band; }
		public BandedGridColumn this[string fieldName]
		{
			get { foreach (BandedGridColumn c in this) if (c.FieldName == fieldName) return c; return null; }
		}
		/// <summary>A column already in the band is not added twice.</summary>
		protected override void InsertItem(int index, BandedGridColumn item)
		{
			if (Contains(item)) return;
			base.InsertItem(index, item);
			item.OwnerBand = band;
			if (band.View != null) band.View.Join(item);
		}
	}

	public class GridBand : Component
	{
		string caption = "", name = "";
		int width = 75, minWidth;
		FixedStyle fix;
		readonly GridBandColumnCollection columns;
		internal BandedGridView View;

		public GridBand() { columns = new GridBandColumnCollection(this); }
		public string Caption { get { return caption; } set { caption = value; if (View != null) View.LayoutChanged(); } }
		public string Name { get { return name; } set { name = value; } }
		/// <summary>
		/// Width and MinWidth are only stored in this stub. Layout takes each band's extent from
		/// its columns' bounds, whereas DevExpress sizes the band and its columns by them.
		/// </summary>
		public int Width { get { return width; } set { width = value; } }
		public int MinWidth { get { return minWidth; } set { minWidth = value; } }
		public FixedStyle Fixed { get { return fix; } set { fix = value; if (View != null) View.LayoutChanged(); } }
		public GridBandColumnCollection Columns { get { return columns; } }
	}

	/// <summary>The bands of a view; a removed band takes its columns out of the view.</summary>
	public class GridBandCollection : Collection<GridBand>
	{
		readonly BandedGridView view;
		internal GridBandCollection(BandedGridView view) { this.view = view; }
		public void AddRange(GridBand[] bands) { foreach (GridBand b in bands) Add(b); }
		protected override void InsertItem(int index, GridBand item)
		{
			base.InsertItem(index, item);
			item.View = view;
			foreach (BandedGridColumn c in item.Columns) view.Join(c);
			view.LayoutChanged();
		}
		protected override void RemoveItem(int index) { view.Leave(this[index]); base.RemoveItem(index); view.LayoutChanged(); }
		protected override void ClearItems() { foreach (GridBand b in this) view.Leave(b); base.ClearItems(); view.LayoutChanged(); }
	}

	public class BandedGridView : GridView
	{
		readonly GridBandCollection bands;
		public BandedGridView() { bands = new GridBandCollection(this); }
		public BandedGridView(GridControl gridControl) : this() { GridControl = gridControl; }

		public GridBandCollection Bands { get { return bands; } }

		internal void Join(BandedGridColumn c) { if (!Columns.Contains(c)) Columns.Add(c); }
		internal void Leave(GridBand b)
		{
			b.View = null;
			foreach (BandedGridColumn c in b.Columns) Columns.Remove(c);
		}

		/// <summary>Columns come from the bands, not from the list's properties.</summary>
		protected override void PopulateColumns() { }

		internal override List<GridColumn> VisibleColumns()
		{
			if (bands.Count == 0) return base.VisibleColumns();
			List<GridColumn> all = new List<GridColumn>();
			foreach (GridBand b in bands)
			{
				List<GridColumn> l = new List<GridColumn>();
				foreach (BandedGridColumn c in b.Columns) if (c.VisibleIndex >= 0 && Columns.Contains(c)) l.Add(c);
				SortByVisibleIndex(l);
				all.AddRange(l);
			}
			return all;
		}

		/// <summary>VisibleIndex orders a column inside its band.</summary>
		internal override void SetVisibleIndex(GridColumn column, int index)
		{
			column.SetVisibleIndexRaw(index);
			LayoutChanged();
		}

		internal override bool IsFixed(GridColumn c)
		{
			BandedGridColumn bc = c as BandedGridColumn;
			// Only FixedStyle.Left anchors a band here, so any other band scrolls sideways.
			// DevExpress also keeps a band fixed Right at the grid's right edge.
			return base.IsFixed(c) || (bc != null && bc.OwnerBand != null && bc.OwnerBand.Fixed == FixedStyle.Left);
		}

		internal override int BandPanelHeight { get { return bands.Count > 0 ? RowHeight : 0; } }

		internal override void PaintBands(Graphics g, Dictionary<GridColumn, Rectangle> cb, int fixedWidth)
		{
			int top = OptionsView.ShowGroupPanel ? RowHeight * 3 / 2 : 0;
			foreach (GridBand b in bands)
			{
				int left = int.MaxValue, right = int.MinValue;
				foreach (BandedGridColumn c in b.Columns)
				{
					Rectangle r;
					if (cb.TryGetValue(c, out r)) { left = Math.Min(left, r.Left); right = Math.Max(right, r.Right); }
				}
				if (left >= right) continue;
				if (b.Fixed != FixedStyle.Left) left = Math.Max(left, fixedWidth);
				if (left >= right) continue;
				Rectangle br = new Rectangle(left, top, right - left, RowHeight);
				ControlPaint.DrawButton(g, br, ButtonState.Normal);
				TextRenderer.DrawText(g, b.Caption, GridControl.Font, br, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
			}
		}
	}
}
