using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Imaging;

namespace ChromManager
{
	/// <summary>
	/// Records drawing for the clipboard through metaGraphics, at the resolution of a reference
	/// Graphics.
	/// </summary>
	public class CEO_GraphicsMetafile : MBRObj
	{
		// The rectangle that Edit > Copy draws the chromatogram in (DetectorCurve_UserControl.barButtonItem_Copy_ItemClick)
		public static Size clipboardImageSize = new Size(3366, 1949);

		public CEO_GraphicsMetafile(Graphics referenceGraphics, string newMetafileName) : base(null)
		{
			this.referenceGraphics = referenceGraphics;
			// GDI+ under Mono records nothing into a Metafile, so the drawing goes into an image
			// of the reference's resolution that Windows Forms' clipboard takes.
			image = new Bitmap(clipboardImageSize.Width, clipboardImageSize.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			image.SetResolution(referenceGraphics.DpiX, referenceGraphics.DpiY);
			metaGraphics = Graphics.FromImage(image);
			metaGraphics.Clear(Color.White);
		}

		public Graphics referenceGraphics = null;
		public Bitmap image = null;

		public Graphics metaGraphics = null;

		/// <summary>
		/// Disposes metaGraphics first so that the drawing is finished before the image goes onto
		/// the clipboard. After this call nothing more can be drawn.
		/// </summary>
		public bool PutEnhMetafileOnClipboard()
		{
			metaGraphics.Dispose();
			metaGraphics = null;
			return PutEnhMetafileOnClipboard(image);
		}

		/// <summary>
		/// Puts an image on the clipboard, kept there after the program ends.
		/// </summary>
		public static bool PutEnhMetafileOnClipboard(Image image)
		{
			try
			{
				System.Windows.Forms.Clipboard.SetDataObject(new System.Windows.Forms.DataObject(System.Windows.Forms.DataFormats.Bitmap, image), true);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// The image on the clipboard, or null when it holds none.
		/// </summary>
		public static Image GettEnhMetafileOnClipboard()
		{
			System.Windows.Forms.IDataObject dataObject = System.Windows.Forms.Clipboard.GetDataObject();
			if (dataObject == null)
			{
				return null;
			}
			return dataObject.GetData(System.Windows.Forms.DataFormats.Bitmap) as Image;
		}
	}
}
