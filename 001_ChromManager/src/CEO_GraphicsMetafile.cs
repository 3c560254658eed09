using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using ChromManager.CSharp_Objects;

namespace ChromManager
{
	/// <summary>
	/// Records drawing into an enhanced metafile through metaGraphics, which is tied to the device
	/// context of a reference Graphics.
	/// </summary>
	public class CEO_GraphicsMetafile : MBRObj
	{

		public nint hdc;
		[DllImport("user32.dll")] static extern bool OpenClipboard(nint hWndNewOwner);
		[DllImport("user32.dll")] static extern bool EmptyClipboard();
		[DllImport("user32.dll")] static extern nint SetClipboardData(uint uFormat, nint hMem);
		[DllImport("user32.dll")] static extern bool CloseClipboard();
		[DllImport("gdi32.dll")] static extern nint CopyEnhMetaFile(nint hemfSrc, nint hNULL);
		[DllImport("gdi32.dll")] static extern bool DeleteEnhMetaFile(nint hemf);
		[DllImport("user32.dll")] static extern nint GetClipboardData(uint uFormat) ;

		public CEO_GraphicsMetafile(Graphics referenceGraphics, string newMetafileName) : base(null)
		{
			this.referenceGraphics = referenceGraphics;
			// The reference Graphics keeps its HDC until the finalizer releases it. Until then,
			// drawing on referenceGraphics itself will fail.
			hdc = referenceGraphics.GetHdc();
			// A null name does not match here and is passed on to Metafile as it is.
			if( newMetafileName == "" )newMetafileName = "EMF_ForClipBoard.emf";
			metaFile = new Metafile(newMetafileName, hdc);
			metaGraphics = Graphics.FromImage(metaFile);
		}
		/// <summary>
		/// The finalizer runs on the finalizer thread at a time that cannot be known. Exceptions
		/// are ignored so that a Graphics already disposed does not stop the process.
		/// </summary>
		~CEO_GraphicsMetafile() 
		{
			try
			{
				referenceGraphics.ReleaseHdc(hdc);
				metaFile.Dispose();
			}
			catch 
			{
			}
		}

		public Graphics referenceGraphics = null;
		public Metafile metaFile = null;

		public Graphics metaGraphics = null;

		/// <summary>
		/// Disposes metaGraphics first so that the recording is finished before the handle is
		/// taken. After this call nothing more can be drawn.
		/// </summary>
		public bool PutEnhMetafileOnClipboard()
		{
			metaGraphics.Dispose();
			metaGraphics = null;
			bool bResult = false;
      
			// GetHenhmetafile makes the Metafile object unusable. From then on the native handle
			// is the only copy left.
			HandleRef Href = new HandleRef(metaFile, metaFile.GetHenhmetafile());
			if (!Href.Handle.Equals(new nint(0)))
			{
	/* Use under Enhanced Metafile Format (EMF)*/
				nint hEMF = CopyEnhMetaFile(Href.Handle, new nint(0));
				if (!hEMF.Equals(new nint(0)))
				{
					if (OpenClipboard(new nint(0)))
					{
						if (EmptyClipboard())
						{
							// If the set fails, nothing frees the copy.
							nint hRes = SetClipboardData(14, hEMF); //14 = CF_ENHMETAFILE
							bResult = hRes.Equals(hEMF);
							CloseClipboard();
						}
					}
				}
				else
				{
					bResult = false;
				}
				// Runs whether or not the clipboard step worked, because the original handle
				// belongs to this method from here on.
				DeleteEnhMetaFile(Href.Handle);
			}
			return bResult;
		}

		/// <summary>
		/// The same steps as above for a metafile from outside. The caller's metafile object cannot
		/// be used afterwards.
		/// </summary>
		public static bool PutEnhMetafileOnClipboard(Metafile metaFile)
		{
    
			bool bResult = false;
			HandleRef Href = new HandleRef(metaFile, metaFile.GetHenhmetafile());
			if (!Href.Handle.Equals(new nint(0)))
			{
				/* Use under Enhanced Metafile Format (EMF)*/
				nint hEMF =CopyEnhMetaFile(Href.Handle, new nint(0));
				if (!hEMF.Equals(new nint(0)))
				{
					if (OpenClipboard(new nint(0)))
					{
						if (EmptyClipboard())
						{
							nint hRes = SetClipboardData(14, hEMF); //14 = CF_ENHMETAFILE
							bResult = hRes.Equals(hEMF);
							CloseClipboard();
						}
					}
				}
				else
				{
					bResult = false;
				}
				DeleteEnhMetaFile(Href.Handle);
			}
			return bResult;
		}
   
		/// <summary>
		/// The result is a private copy. Passing true makes the Metafile delete that copy when it
		/// is disposed, and the clipboard keeps its own data.
		/// </summary>
		public static Metafile GettEnhMetafileOnClipboard()
		{
			
			if (OpenClipboard(new nint(0)))
			{
				nint hEMF = GetClipboardData(14);//14 = CF_ENHMETAFILE
				// When the clipboard holds no EMF, the zero handle makes the copy fail as well,
				// and the method returns null.
				nint hEMFcopy = CopyEnhMetaFile(hEMF, new nint(0));
				if (hEMFcopy.Equals(new nint(0)))
				{
					CloseClipboard();
					return null;
				}
				Metafile metaFile = new Metafile(hEMFcopy, true);
				CloseClipboard();
				return metaFile;

			}
			return null;
		}
	}
}
