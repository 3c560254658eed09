/*
 * Draws the peak table as a grid of hand-painted columns and lets the column headers be dragged.
 * GetSelectedColumns fills the caller's lists with the selected columns, their width ratios and
 * one caption line, which DrawTable then paints. DrawTable also gives each drawn column a header
 * locationRectangle and mouse paths. MoveDisplayedPeakProperty later reads that rectangle,
 * together with point_MouseDown and mouseStatus set elsewhere, to draw a red drag outline. It
 * keeps the last outline in shared fields so the next move can repaint it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ChromManager
{
	public partial class DisplayedPeakPropertyList
	{
		#region MoveDisplayedPeakProperty
		// The header being dragged: its body moves, an edge sizes it; On_MouseUp keeps the last outline
		public void MoveDisplayedPeakProperty(PictureBox_PrintModule pictureBox_PrintModule, Point point)
		{
			// Nothing is being dragged, so no outline is drawn.
			if (displayedPeakProperty_Moving == null)
			{
				return;
			}
			Rectangle original = displayedPeakProperty_Moving.locationRectangle;
			// The offset from the press point is applied to the header rectangle as DrawTable left
			// it, not to the previous outline, so successive moves do not add up.
			int dX = point.X - point_MouseDown.X;
			int left = original.Left, right = original.Right;
			if (mouseStatus == enum_MouseStatus.Move_DisplayedPeakProperty_graphicsPath_Left)
			{
				// Sizing from the left edge moves only the left side and stops 2 pixels short of
				// the right: left 100, right 200 and dX 150 give min(250, 198) = 198.
				left = Math.Min(left + dX, right - 2);
			}
			else if (mouseStatus == enum_MouseStatus.Move_DisplayedPeakProperty_graphicsPath_Right)
			{
				// Right-edge sizing keeps the width at least 2 pixels in the same way: right 200,
				// left 100 and dX -150 give max(50, 102) = 102.
				right = Math.Max(right + dX, left + 2);
			}
			else
			{
				// Any other status moves the whole header and keeps its width, so dX -10 turns
				// 100..200 into 90..190.
				left += dX;
				right += dX;
			}
			// Only the horizontal extent changes; top and bottom stay those of the header.
			RectangleF rectangle = RectangleF.FromLTRB(left, original.Top, right, original.Bottom);
			// An unchanged outline is already on screen, so the method returns before touching the
			// screen.
			if (drawed_locationRectangle_Prev_displayedPeakProperty_Moving && rectangle == locationRectangle_Prev_displayedPeakProperty_Moving)
			{
				return;
			}

			Graphics graphicsHdc = pictureBox_PrintModule.CreateGraphics();
			GraphicsPath graphicsPath = new GraphicsPath();
			// The previous outline goes through the same drawing call before the new one, so each
			// move repaints the old outline first. The path is reset so the two rectangles are not
			// drawn as one.
			if (drawed_locationRectangle_Prev_displayedPeakProperty_Moving)
			{
				graphicsPath.AddRectangle(locationRectangle_Prev_displayedPeakProperty_Moving);
				MainForm.Win32_DrawGraphicsPath(graphicsHdc, graphicsPath, true, "Red", "PS_SOLID", 1);
				graphicsPath.Reset();
			}
			graphicsPath.AddRectangle(rectangle);
			MainForm.Win32_DrawGraphicsPath(graphicsHdc, graphicsPath, true, "Red", "PS_SOLID", 1);

			// These two fields carry the drawn outline to the next call.
			locationRectangle_Prev_displayedPeakProperty_Moving = rectangle;
			drawed_locationRectangle_Prev_displayedPeakProperty_Moving = true;
			graphicsHdc.Dispose();
		}
		#endregion

		#region DrawTable
		// Caption of a column header
		public static string GetCaption(DisplayedPeakProperty displayedPeakProperty)
		{
			// An empty Caption falls back to PropertyName_PhraseList; any other value, null
			// included, is returned as it is.
			if (displayedPeakProperty.Caption == "")
			{
				return displayedPeakProperty.PropertyName_PhraseList;
			}
			return displayedPeakProperty.Caption;
		}

		// Hand-drawn table of the peak-table objects:
		//   columns: the DisplayedPeakProperty of each drawn column, widths: its width as a ratio of the rectangle's width,
		//   headerLines and rows: string[] with one text per column (null: nothing)
		// The header of each column gets its locationRectangle and graphics paths for moving and sizing with the mouse.
		public void DrawTable(Graphics gf, Rectangle rectangle, ArrayList columns, ArrayList widths, ArrayList headerLines, ArrayList rows)
		{
			// Every property's paths are cleared first, so columns not drawn this time keep no
			// stale hit areas; the drawn ones get new paths below.
			for (int i = 0; i < Count; i++)
			{
				this[i].ClearGraphicsPaths();
			}
			PrintedPage printedPage = (PrintedPage)Get_ParentObject("PrintedPage");
			int lineCount = headerLines.Count + rows.Count;
			// Lines share the height evenly, then are capped at a fortieth of the margins' height
			// on a PrintedPage. For example, height 400 with 10 lines gives 40, and margins 800
			// high cap that at 20.
			int cellHeight = rectangle.Height / Math.Max(1, lineCount);
			if (printedPage != null && cellHeight > printedPage.marginsRectangle.Height / 40)
			{
				cellHeight = printedPage.marginsRectangle.Height / 40;
			}
			// Below 2 pixels per line, or with no columns, nothing is painted and no header gets
			// paths.
			if (cellHeight < 2 || columns.Count == 0)
			{
				return;
			}

			// lefts has one more entry than there are columns, the last being the table's right
			// end, and each entry is clamped to the rectangle's right. With Left 10, Width 300 and
			// widths 0.5 and 0.3, lefts are 10, 160 and 250.
			int[] lefts = new int[columns.Count + 1];
			float x = rectangle.Left;
			for (int i = 0; i < columns.Count; i++)
			{
				lefts[i] = Math.Min((int)x, rectangle.Right);
				// Each widths entry must be a boxed float, since unboxing any other type throws.
				x += (float)widths[i] * rectangle.Width;
			}
			lefts[columns.Count] = Math.Min((int)x, rectangle.Right);
			// With the cell height capped, the table can end above the rectangle's bottom; fills,
			// lines and the frame all stop here.
			int bottom = rectangle.Top + cellHeight * lineCount;

			// One font, got from a box three quarters of a cell high and the first column's font,
			// serves every cell.
			Font font = GraphicRelateds.GetFont(gf, new Rectangle(0, 0, rectangle.Width, cellHeight * 3 / 4), "Wg", 4, ((DisplayedPeakProperty)columns[0]).font);
			StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap);
			stringFormat.Trimming = StringTrimming.EllipsisCharacter;
			stringFormat.LineAlignment = StringAlignment.Center;
			Pen pen = new Pen(Color.Black, 1);

			ArrayList headed = new ArrayList();
			for (int i = 0; i < columns.Count; i++)
			{
				DisplayedPeakProperty displayedPeakProperty = (DisplayedPeakProperty)columns[i];
				Rectangle columnRectangle = new Rectangle(lefts[i], rectangle.Top, lefts[i + 1] - lefts[i], bottom - rectangle.Top);
				// A column clamped to zero width at the right edge is skipped entirely, header
				// rectangle included.
				if (columnRectangle.Width <= 0)
				{
					continue;
				}
				gf.FillRectangle(new SolidBrush(displayedPeakProperty.backColor), columnRectangle);
				Brush brush = new SolidBrush(displayedPeakProperty.color);

				int top = rectangle.Top;
				for (int j = 0; j < lineCount; j++)
				{
					// Header lines come first, then rows; every string[] needs an entry for each
					// column index i.
					string[] texts = (string[])(j < headerLines.Count ? headerLines[j] : rows[j - headerLines.Count]);
					if (texts[i] != null)
					{
						gf.DrawString(texts[i], font, brush, new RectangleF(lefts[i] + 1, top, columnRectangle.Width - 1, cellHeight), stringFormat);
					}
					top += cellHeight;
				}
				// The first column gets no left line; the optional frame supplies it.
				if (i > 0)
				{
					gf.DrawLine(pen, lefts[i], rectangle.Top, lefts[i], bottom);
				}

				// When the same property fills several columns, only its first column gets the
				// header rectangle and paths.
				if (!headed.Contains(displayedPeakProperty))
				{
					headed.Add(displayedPeakProperty);
					// The header spans only the header lines, so the rows are not part of the drag
					// area.
					displayedPeakProperty.locationRectangle = new Rectangle(lefts[i], rectangle.Top, columnRectangle.Width, cellHeight * headerLines.Count);
					displayedPeakProperty.CreateGraphicsPaths();
					displayedPeakProperty.graphicsPath.AddRectangle(displayedPeakProperty.locationRectangle);
					displayedPeakProperty.UpdateSizingGraphicsPaths(displayedPeakProperty.locationRectangle);
				}
			}
			// The rule under the header lines runs across the drawn width, not the full rectangle.
			gf.DrawLine(pen, rectangle.Left, rectangle.Top + cellHeight * headerLines.Count, lefts[columns.Count], rectangle.Top + cellHeight * headerLines.Count);
			if (needSurroundingRectangle)
			{
				gf.DrawRectangle(pen, rectangle.Left, rectangle.Top, lefts[columns.Count] - rectangle.Left, bottom - rectangle.Top);
			}
		}
		// The selected columns, their widths and the header line of captions
		public void GetSelectedColumns(ArrayList columns, ArrayList widths, ArrayList headerLines)
		{
			// Selected properties are appended in list order to the caller's lists, which are not
			// cleared first.
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Selected)
				{
					columns.Add(this[i]);
					widths.Add(this[i].locationRatio_Width);
				}
			}
			string[] captions = new string[columns.Count];
			for (int i = 0; i < columns.Count; i++)
			{
				captions[i] = GetCaption((DisplayedPeakProperty)columns[i]);
			}
			headerLines.Add(captions);
		}
		#endregion
	}
}
