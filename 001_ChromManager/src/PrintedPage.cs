/*
 * Models one printable page: a list of displayed objects, flags for a dotted margin frame and a
 * surrounding frame, and an activation flag used when printing. The setters notify the owning
 * PrintedPageList with ItemChanged and set MemberModified. Display works out the page and margin
 * rectangles differently for screen and printer, and keeps them in locationRectangle and
 * marginsRectangle for later repaints. It then has each displayed object draw itself. A new page
 * gets either a copy of a system default page or a generated header and footer. Most other methods
 * pass straight through to displayedObjectList.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ChromManager;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace ChromManager
{
	/// <summary>
	/// Summary description for PrintedPage.
	/// </summary>
	/// 
	[Serializable()]
	public class PrintedPage: MBRObj
	{
		/// <summary>
		/// Every page owns its displayed object list from construction, so it is never null.
		/// </summary>
		public PrintedPage(object parent) : base(parent)
		{
			displayedObjectList = new DisplayedObjectList(this);
		}
		/// <summary>
		/// Does nothing while the page is not in a PrintedPageList. Otherwise it reports
		/// ItemChanged at the page's index.
		/// </summary>
		public void OnRecordChanged()
		{
			if (OwnerList != null)
			{
				OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
			}
		}
		internal PrintedPageList OwnerList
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
		// When opening a file, All the Arrays are assigned 'nulls'
		//   In order to save Memory
		// Before display, all the Arrays should be checked 
		//   and Deserialized from where the serialized objects are saved
		//   if the Arrays are already existed (not null), don't do anything
		//
		public void CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject()
		{
			 displayedObjectList.CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject();
		}
		//
		// Copy first all the properties
		// Then the displayed objects
		//
		public void CopyFrom(PrintedPage printedPage)
		{
			//
			this.needMarginsRectangle = printedPage.needMarginsRectangle;
			// Only the two frame flags and the displayed objects are copied. The activation flag
			// keeps this page's own value.
			this.needSurroundingRectangle = printedPage.needSurroundingRectangle;
			//
			this.displayedObjectList.CopyFrom(printedPage.displayedObjectList);
		}
		//
		// FILE IO   
		//
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			// Order is base state, the margin flag, the surrounding flag, the activation flag,
			// then the displayed objects. DeSerialize reads them back in this order.
			base.Serialize(stream, formatter);
			//
			formatter.Serialize(stream, needMarginsRectangle);
			formatter.Serialize(stream, needSurroundingRectangle);
			formatter.Serialize(stream, activated);
			//
			this.displayedObjectList.Serialize(stream, formatter);
        }
		//
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			//
			base.DeSerialize(stream, formatter);
			//
			needMarginsRectangle = (bool)formatter.Deserialize(stream);
			needSurroundingRectangle = (bool)formatter.Deserialize(stream);
			// The fields are assigned directly, so loading raises no ItemChanged. MemberModified
			// is then reset below.
			activated = (bool)formatter.Deserialize(stream);
			//
			displayedObjectList.DeSerialize(stream, formatter);
			//
			MemberModified = false;
			return true;
		}
		//
		public void CheckToDeSerializeFromIdle()
		{
			displayedObjectList.CheckToDeSerializeFromIdle();
		}
		//
		public void CheckToReleaseLargeArrayForIdle()
		{
			displayedObjectList.CheckToReleaseLargeArrayForIdle();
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
		/// Requires the page to be in a PrintedPageList, because ownerList is used without a null
		/// check.
		/// </summary>
		public int IndexInList_1_Based
		{
			get
			{
				return ownerList.IndexOf(this)+1;
			}
		}

		public int IndexInList
		{
			get
			{
				return ownerList.IndexOf(this);
			}
		}
		//
		public bool NeedMarginsRectangle
		{
			get
			{
				return this.needMarginsRectangle;
			}
			set
			{
				if(NeedMarginsRectangle == value)
					return;
				this.needMarginsRectangle = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}
		//
		public bool NeedSurroundingRectangle
		{
			get
			{
				return this.needSurroundingRectangle;
			}
			set
			{
				if(NeedSurroundingRectangle == value)
					return;
				this.needSurroundingRectangle = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}
		//
		// Check _Initial_Ranges and _Ranges
		//
		public void CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(DetectorData detectorData)
		{
			 displayedObjectList.CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(detectorData);
		}
		//
		public void Refresh_DisplayedObject_enum_Usage_DisplayedCurveList()
		{
			displayedObjectList.Refresh_DisplayedObject_enum_Usage_DisplayedCurveList();
		}
		//
		public void Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage()
		{
			//
			displayedObjectList.Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage();
		}
		//
		public void UpdateDislay(PictureBox_PrintModule pictureBox_PrintModule)
		{
			//
			displayedObjectList.Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage();
			// Marks the layout for rearranging, then repaints only the page area from the last
			// Display call. Update forces that repaint to happen straight away.
			if (pictureBox_PrintModule != null)
			{
				pictureBox_PrintModule.Invalidate(locationRectangle);
				pictureBox_PrintModule.Update();
			}
		}

		//
		// Draws the page and its displayed objects
		//   Screen: location is the whole page, margins are scaled from the page settings (1/100 inch)
		//   Printer: location is the printer's margin bounds (1/100 inch), the page lies around it
		//
		public void Display(PictureBox pictureBox, Graphics gf, Rectangle location, Rectangle clipRectangle, Rectangle primaryScreen_Bounds, Printings.enum_DisplaySurface displaySurface)
		{
			// Margins come from the module list's shared page settings, in hundredths of an inch.
			PrintModuleList printModuleList = (PrintModuleList)Get_ParentObject("PrintModuleList");
			PageSettings pageSettings = printModuleList.genericPageSettings.pageSettings;
			Margins margins = pageSettings.Margins;
			// On the printer, location is the margin bounds. The full page is rebuilt by adding
			// the margins back on. For example, bounds of 100,100 to 750,1000 with 100 margins
			// give a page of 0,0 to 850,1100.
			if (displaySurface == Printings.enum_DisplaySurface.Printer)
			{
				marginsRectangle = location;
				locationRectangle = Rectangle.FromLTRB(location.Left - margins.Left, location.Top - margins.Top, location.Right + margins.Right, location.Bottom + margins.Bottom);
				// The clip is widened to the whole page so that objects placed in the margins are
				// still drawn.
				clipRectangle = locationRectangle;	// the header and footer lie outside the margins
			}
			else
			{
				// On screen, location is the whole page, and the margins are scaled by location
				// size over paper size. For example, a page shown 425 wide for 850 paper has scale
				// 0.5, so a 100 margin becomes 50 pixels.
				locationRectangle = location;
				Size paperSize = GetPaperSize(pageSettings);
				float scaleX = (float)location.Width / paperSize.Width;
				float scaleY = (float)location.Height / paperSize.Height;
				marginsRectangle = Rectangle.FromLTRB(location.Left + (int)Math.Round(margins.Left * scaleX), location.Top + (int)Math.Round(margins.Top * scaleY),
					location.Right - (int)Math.Round(margins.Right * scaleX), location.Bottom - (int)Math.Round(margins.Bottom * scaleY));
				//
				gf.FillRectangle(Brushes.White, location);
				// Width and height are reduced by 1 so the border stays inside the page area.
				gf.DrawRectangle(Pens.Gray, location.Left, location.Top, location.Width - 1, location.Height - 1);
			}
			//
			if (needMarginsRectangle)
			{
				Pen pen = new Pen(Color.Black, 1);
				pen.DashStyle = DashStyle.Dot;
				gf.DrawRectangle(pen, marginsRectangle);
			}
			if (needSurroundingRectangle)
			{
				// Expands the margin rectangle by a quarter of the total margin width and height.
				// For example, with a page 850 wide and margins of 650, the difference is 200,
				// 200/4 is 50, and the frame sits halfway into each 100 side margin.
				gf.DrawRectangle(new Pen(Color.Black, 1), Rectangle.Inflate(marginsRectangle, (locationRectangle.Width - marginsRectangle.Width) / 4, (locationRectangle.Height - marginsRectangle.Height) / 4));
			}
			//
			for (int i = 0; i < displayedObjectList.Count; i++)
			{
				// Objects draw in list order, so later objects paint over earlier ones.
				displayedObjectList[i].Display(pictureBox, gf, clipRectangle, primaryScreen_Bounds, displaySurface);
			}
		}
		//
		// The first page of a new print module: a copy of the system's default page when there is one,
		//   otherwise the header (sequence and sample names) and the footer (page index and total pages)
		//
		public void CreateDefault_displayedObjectList()
		{
			// Which default page is used depends on whether a DetectorData is above this page.
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			bool ofDetectorData = Get_ParentObject("DetectorData") != null;
			PrintedPage printedPage_Default = ofDetectorData ? mainForm.Default_PrintedPage_Sample : mainForm.Default_PrintedPage_Sequence;
			// The default page is copied only when it holds more than one displayed object.
			// Otherwise the header and footer below are built.
			if (printedPage_Default != null && printedPage_Default.displayedObjectList.Count > 1)
			{
				CopyFrom(printedPage_Default);
				return;
			}
			// Both header and footer start inactive. The header shows the sequence name, followed
			// by " : " and the sample name when under a DetectorData.
			DisplayedObject header = new DisplayedObject(displayedObjectList, DisplayedObject.enum_Usage.PageIndex);
			header.Activated = false;
			header.pageIndexItemList.Add(new PageIndexItem(header.pageIndexItemList, PageIndexItem.enum_Usage.SequenceName));
			if (ofDetectorData)
			{
				PageIndexItem text = new PageIndexItem(header.pageIndexItemList, PageIndexItem.enum_Usage.Text);
				text.text = " : ";
				header.pageIndexItemList.Add(text);
				header.pageIndexItemList.Add(new PageIndexItem(header.pageIndexItemList, PageIndexItem.enum_Usage.SampleName));
			}
			header.rectangleF_LocationRatio = new RectangleF(0.1f, 0.0f, 0.9f, 0.05f);
			displayedObjectList.Add(header);

			DisplayedObject footer = new DisplayedObject(displayedObjectList, DisplayedObject.enum_Usage.PageIndex);
			footer.Activated = false;
			PageIndexItem page = new PageIndexItem(footer.pageIndexItemList, PageIndexItem.enum_Usage.Text);
			// The footer reads as the phrase stored under "Page", then the page index, " / " and
			// the total page count.
			page.text = mainForm.phraseList["Page"] + " ";
			footer.pageIndexItemList.Add(page);
			footer.pageIndexItemList.Add(new PageIndexItem(footer.pageIndexItemList, PageIndexItem.enum_Usage.PageIndex));
			PageIndexItem slash = new PageIndexItem(footer.pageIndexItemList, PageIndexItem.enum_Usage.Text);
			slash.text = " / ";
			footer.pageIndexItemList.Add(slash);
			footer.pageIndexItemList.Add(new PageIndexItem(footer.pageIndexItemList, PageIndexItem.enum_Usage.TotalPage));
			footer.rectangleF_LocationRatio = new RectangleF(0.4f, 0.95f, 0.6f, 1.0f);
			displayedObjectList.Add(footer);
		}
		//
		// Paper size in 1/100 inch as the page is laid: width and height swap for landscape
		//
		public static Size GetPaperSize(PageSettings pageSettings)
		{
			// PaperSize is portrait and in hundredths of an inch. For example, 850x1100 becomes
			// 1100x850 when the page is landscape.
			PaperSize paperSize = pageSettings.PaperSize;
			if (pageSettings.Landscape)
			{
				return new Size(paperSize.Height, paperSize.Width);
			}
			return new Size(paperSize.Width, paperSize.Height);
		}
		//
		public GraphicsPath graphicsPath;
		public bool selected;
		/// <summary>
		/// Both rectangles are set by Display and reused by UpdateDislay to repaint only this page.
		/// </summary>
		public System.Drawing.Rectangle marginsRectangle;
		public System.Drawing.Rectangle locationRectangle;
		//
		public DisplayedObjectList displayedObjectList;
		//
		// Copy all pages to display
		//
		public void CopyFrom_pageIndexItemList(DisplayedObject displayedObject_From)
		{
			//
			displayedObjectList.CopyFrom_pageIndexItemList(displayedObject_From);
		}
		//
		private ChromManager.PrintedPageList ownerList = null;
		/// <summary>
		/// Set by CopyFrom and DeSerialize as well as by the setters. Display reads them to decide
		/// which frames to draw.
		/// </summary>
		public bool needMarginsRectangle;
		public bool needSurroundingRectangle;
	}
}
