/*
 * Describes one print job: a named, serializable set of printed pages with a copy count, a zoom
 * factor and an activation flag, and it drives printing through System.Drawing.Printing. Each
 * property setter ignores unchanged values, then notifies the owning PrintModuleList with
 * ItemChanged and sets MemberModified. ToPrint prints either every activated page for a number of
 * copies or one given page. It builds a PrintDocument from the print dialog's printer settings and
 * the module list's page settings. printDocument_PrintPage then walks the pages using counter
 * fields that ToPrint resets. Many maintenance calls only pass through to printedPageList, which
 * passes them on to each page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Threading;

namespace ChromManager
{
	/// <summary>
	/// Summary description for PrintModule.
	/// </summary>
	[Serializable()]
	public class PrintModule : MBRObj
	{
		/// <summary>
		/// PrintedPageList's constructor already adds one default page, so a new module always
		/// starts with one page.
		/// </summary>
		public PrintModule(object parent)  : base(parent)
		{
			printedPageList = new PrintedPageList(this);
		}
		/// <summary>
		/// Does nothing while the module is not in a PrintModuleList. Otherwise it reports an
		/// ItemChanged at this module's current index.
		/// </summary>
		public void OnRecordChanged()
		{
			if (OwnerList != null)
			{
				OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
			}
		}
		internal PrintModuleList OwnerList
		{
			get
			{
				return ownerList;
			}
			set
			{
				ownerList = value;
			}
		}
		//
		public void CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject()
		{
			 printedPageList.CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject();
		}
		/// <summary>
		/// Finds the list through the parent chain. IndexOf gives -1 when the module is not in it,
		/// so IndexInList_1_Based then gives 0.
		/// </summary>
		public int IndexInList
		{
			get
			{
				PrintModuleList printModuleList = (PrintModuleList)Get_ParentObject("PrintModuleList");
				return printModuleList.IndexOf(this);
			}
		}
		public int IndexInList_1_Based
		{
			get
			{
				PrintModuleList printModuleList = (PrintModuleList)Get_ParentObject("PrintModuleList");
				return printModuleList.IndexOf(this)+1;
			}
		}
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				if(Name == value)
					return;
				this.name = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}
		//
		public int copies = 1;
		public int Copies
		{
			get
			{
				return this.copies;
			}
			set
			{
				if(Copies == value)
					return;
				this.copies = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}
		//
		public PrintedPageList printedPageList = null;
		//
		public int zoomingFactor = 100;
		public int ZoomingFactor
		{
			get
			{
				return this.zoomingFactor;
			}
			set
			{
				if(ZoomingFactor == value)
					return;
				this.zoomingFactor = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}
		//
		public bool Activated
		{
			get
			{
				return this.activated;
			}
			set
			{
				if(Activated == value)
					return;
				this.activated = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}
		/// <summary>
		/// Writes the copy count, the zooming factor and then the pages after the base state.
		/// DeSerialize reads them back in exactly this order.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			formatter.Serialize(stream, copies);
			formatter.Serialize(stream, zoomingFactor);
			printedPageList.Serialize(stream, formatter);
        }
		/// <summary>
		/// printedPageList.DeSerialize clears the default page the constructor made before it loads
		/// the saved pages.
		/// </summary>
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			//
			base.DeSerialize(stream, formatter);
			//
			copies = (int)formatter.Deserialize(stream);
			zoomingFactor = (int)formatter.Deserialize(stream);
			printedPageList.DeSerialize(stream, formatter);
			//
			MemberModified = false;
			return true;
		}
		//
		public void CheckToReleaseLargeArrayForIdle()
		{
			//
			for (int i =0; i < printedPageList.Count; i++)
			{
				printedPageList[i].CheckToReleaseLargeArrayForIdle();
			}
		}
		//
		public void CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(DetectorData detectorData)
		{
			 printedPageList.CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(detectorData);
		}
		//
		public void Refresh_DisplayedObject_enum_Usage_DisplayedCurveList()
		{
			
			printedPageList.Refresh_DisplayedObject_enum_Usage_DisplayedCurveList();
		}
		public void Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage()
		{
			//
			printedPageList.Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage();
		}

		//
		public enum enum_ModiLog_Type { PrintModule_ToPrint /* P= PrintModuleList */}
        //
		public System.Threading.ManualResetEvent notUsingToPrinting = new System.Threading.ManualResetEvent(true);
		/// <summary>
		/// copies of -1 asks the user through the print dialog, and any other value is used as the
		/// number of copies. A null singlePrintedPage prints every activated page, while a given
		/// page is printed once on its own.
		/// </summary>
		public void ToPrint(int copies, ChromManager.PrintedPage singlePrintedPage)
		{
			// The event starts signalled. WaitOne then Reset makes a later call wait until this
			// print run sets it again.
			notUsingToPrinting.WaitOne();
			notUsingToPrinting.Reset();
			try
			{
			//
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			System.Windows.Forms.PrintDialog printDialog = mainForm.PrintDialog;
			//
			if (singlePrintedPage == null)
			{
				//
                totalPageToPrint_Copy = 0;
				// Counts the activated pages, which make up one copy. With none there is nothing
				// to print, so the event is released before returning.
				for (int i =0; i < printedPageList.Count; i++)
				{
					if (printedPageList[i].Activated)
						totalPageToPrint_Copy += 1;
				}
				if (totalPageToPrint_Copy == 0)
				{
					notUsingToPrinting.Set();
					return;
				}
                //
				if (copies != -1)
				{
					copiesToPrint = copies;
				}
				else
				{
					// Cancelling the dialog releases the event and prints nothing.
					if (printDialog.ShowDialog()== System.Windows.Forms.DialogResult.Cancel)
					{
						notUsingToPrinting.Set();
						return;
					}
					copiesToPrint = printDialog.PrinterSettings.Copies;
				}
				//
				PrintDocument printDocument = new PrintDocument();
				printDocument.PrinterSettings = printDialog.PrinterSettings;
				Set_DefaultPageSettings(printDocument);
				//
				printDocument.PrinterSettings.MinimumPage = 1;
				// Copies are produced by the PrintPage loop, not by the printer, so the printer
				// copy count is 1 and the page range covers every copy. For example, 3 activated
				// pages and 2 copies give pages 1 to 6.
				printDocument.PrinterSettings.MaximumPage = totalPageToPrint_Copy*copiesToPrint;
				printDocument.PrinterSettings.Copies = 1;
				printDocument.PrinterSettings.FromPage = printDocument.PrinterSettings.MinimumPage;
				printDocument.PrinterSettings.ToPage = printDocument.PrinterSettings.MaximumPage;
				//
				printDocument.PrintPage	+= new PrintPageEventHandler(printDocument_PrintPage);
				printDocument.EndPrint += new PrintEventHandler(printDocument_EndPrint);
				// The counters and the first activated page must be set before Print, because
				// printDocument_PrintPage reads and advances them.
				currentCopyToPrint = 0;
				currentPageToPrint_Copy = 0;
				currentSelected_PrintedPage = printedPageList.GetNextActivated_PrintedPage(null);
				//
				printDocument.Print();
			}
			else
			{
				// Stored for printDocument_PrintPage and printDocument_EndPrint. EndPrint sets it
				// back to null, so a later call prints the whole module.
				this.singlePrintedPage = singlePrintedPage;
				//
				PrintDocument printDocument = new PrintDocument();
				printDocument.PrinterSettings = printDialog.PrinterSettings;
				Set_DefaultPageSettings(printDocument);
				//
				printDocument.PrinterSettings.MinimumPage = 1;
				printDocument.PrinterSettings.MaximumPage = 1;
				printDocument.PrinterSettings.FromPage = printDocument.PrinterSettings.MinimumPage;
				printDocument.PrinterSettings.ToPage = printDocument.PrinterSettings.MaximumPage;
				//
				printDocument.PrintPage	+= new PrintPageEventHandler(printDocument_PrintPage);
				printDocument.EndPrint += new PrintEventHandler(printDocument_EndPrint);
				//
				printDocument.Print();
			}
			}
			finally
			{
				// The event is set again on every path, including early returns and exceptions.
				notUsingToPrinting.Set();
			}
		
			//
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");
			// Without a DetectorData above the module, the print is logged as a sequence-level
			// entry. Otherwise the entry carries the sample name, the run index and the module
			// index, such as "T:" + sample + "-2-PrintModule:3".
			Sample sample = (Sample)Get_ParentObject("Sample");
			SampleRun sampleRun = (SampleRun)Get_ParentObject("SampleRun");
			DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
			if (detectorData == null)
			{
				sequence.AddModiLog(Sequence.enum_ModiLog_Type.Sequence_ToPrint_SequncePrintModule.ToString(), "P:" + "PrintModule:"+ IndexInList_1_Based.ToString());
				return;
			}
			sequence.AddModiLog(enum_ModiLog_Type.PrintModule_ToPrint.ToString(), "T:" + sample.Name + "-" + sampleRun.IndexInList_1_Based.ToString()+ "-" + "PrintModule:"+IndexInList_1_Based.ToString());
        }
		/// <summary>
		/// These counters are shared between ToPrint, which resets them, and
		/// printDocument_PrintPage, which advances them once per printed page.
		/// </summary>
		public int copiesToPrint = -1;
		public int currentCopyToPrint = -1;
		public int totalPageToPrint_Copy = -1;
		public int currentPageToPrint_Copy = -1;
		public PrintedPage currentSelected_PrintedPage = null;
		/// <summary>
		/// Called once per physical page. Returning with HasMorePages left false ends the print
		/// job.
		/// </summary>
		private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			// When Printings.DrawThroughImage returns true, this call returns without drawing or
			// advancing any counter.
			if (Printings.DrawThroughImage(sender, e, printDocument_PrintPage))
				return;
			if (singlePrintedPage == null)
			{
				// Draws the current page inside the printer's margin bounds, then moves to the
				// next activated page. GetNextActivated_PrintedPage wraps back to the first one
				// after the last.
				currentSelected_PrintedPage.Display(null, e.Graphics, e.MarginBounds, e.MarginBounds, e.MarginBounds, Printings.enum_DisplaySurface.Printer);
				currentSelected_PrintedPage =printedPageList.GetNextActivated_PrintedPage(currentSelected_PrintedPage);
              //
				currentPageToPrint_Copy ++;
				// For example, with 2 pages and 2 copies, the page counter goes 1, then 2 (which
				// resets it and makes copy 1), then 1, then 2 (making copy 2). At copy 2 the
				// handler returns, so exactly 4 pages print.
				if (currentPageToPrint_Copy >= totalPageToPrint_Copy)
				{
					currentPageToPrint_Copy = 0;
					currentCopyToPrint ++;
					if (currentCopyToPrint >= copiesToPrint)
					{
						notUsingToPrinting.Set();
						return;
					}
				}
				//
                e.HasMorePages = true;
			}
			else
			{
				// One page only, so HasMorePages stays false and the job ends after it.
				singlePrintedPage.Display(null, e.Graphics, e.MarginBounds, e.MarginBounds, e.MarginBounds, Printings.enum_DisplaySurface.Printer);
				notUsingToPrinting.Set();
			}
		}
		/// <summary>
		/// Once the job finishes, the on-screen preview of each page that was printed is refreshed
		/// in pictureBox_PrintModule.
		/// </summary>
		private void printDocument_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			//
			if (singlePrintedPage == null)
			{
				for (int i =0; i < printedPageList.Count; i++)
				{
					if (printedPageList[i].Activated)
						printedPageList[i].UpdateDislay(pictureBox_PrintModule);
				}
			}
			else
			{
				singlePrintedPage.UpdateDislay(pictureBox_PrintModule);
				singlePrintedPage = null;
			}
		}
		//
		// Margins, landscape and colour of the print module list's page settings
		//
		private void Set_DefaultPageSettings(PrintDocument printDocument)
		{
			// The module list's shared page settings are copied onto the document, so every module
			// prints with the same paper, margins and orientation, plus the list's colour choice.
			PrintModuleList printModuleList = (PrintModuleList)Get_ParentObject("PrintModuleList");
			GenericPageSettings.Copy_pageSettings(printModuleList.genericPageSettings.pageSettings, printDocument.DefaultPageSettings);
			printDocument.DefaultPageSettings.Color = printModuleList.PrintedInColor;
		}
		public ChromManager.PrintedPage singlePrintedPage = null;
		public  ChromManager.PictureBox_PrintModule  pictureBox_PrintModule = null;
		//
		// Copy all pages to display
		//
		public void CopyFrom_pageIndexItemList(DisplayedObject displayedObject_From)
		{
			//
			for (int i = 0; i < printedPageList.Count; i++)
			{
				// Passes the source object to every page, so each page updates its own displayed
				// objects from it.
				printedPageList[i].CopyFrom_pageIndexItemList(displayedObject_From);
			}
		}
		private ChromManager.PrintModuleList ownerList = null;

	}
}
