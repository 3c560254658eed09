using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace ChromManager
{
	/// <summary>
	/// Where a printed page is drawn: the designer's canvas on screen or a printer page.
	/// </summary>
	public class Printings
	{
		public enum enum_DisplaySurface { Screen, Printer, Reserved }

		[ThreadStatic]
		private static bool drawingThroughImage;

		/// <summary>
		/// GDI+ under Mono clips a printer page's text in another scale than it draws it, so text drawn
		/// into a rectangle does not show. There the page is drawn by printPage onto an image whose
		/// pixels are the page's units (1/100 inch), and the image is printed. (The drawing code sets
		/// gf.Transform itself, so the image cannot be drawn at a finer scale.) Returns false (nothing
		/// done) elsewhere and while printPage draws on the image.
		/// </summary>
		public static bool DrawThroughImage(object sender, PrintPageEventArgs e, PrintPageEventHandler printPage)
		{
			if (drawingThroughImage || Type.GetType("Mono.Runtime") == null)
			{
				return false;
			}
			Size pageSize = e.PageBounds.Size;
			if (e.PageSettings.Landscape && pageSize.Width < pageSize.Height)
			{
				pageSize = new Size(pageSize.Height, pageSize.Width);
			}
			using (Bitmap image = new Bitmap(pageSize.Width, pageSize.Height, PixelFormat.Format24bppRgb))
			{
				image.SetResolution(100, 100);
				using (Graphics gf = Graphics.FromImage(image))
				{
					gf.Clear(Color.White);
					gf.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
					PrintPageEventArgs imageEventArgs = new PrintPageEventArgs(gf, e.MarginBounds, new Rectangle(Point.Empty, pageSize), e.PageSettings);
					drawingThroughImage = true;
					try
					{
						printPage(sender, imageEventArgs);
					}
					finally
					{
						drawingThroughImage = false;
					}
					e.HasMorePages = imageEventArgs.HasMorePages;
					e.Cancel = imageEventArgs.Cancel;
				}
				e.Graphics.DrawImage(image, new Rectangle(Point.Empty, pageSize));
			}
			return true;
		}
	}
}
