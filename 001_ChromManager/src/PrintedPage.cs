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
		public PrintedPage(object parent) : base(parent)
		{
			displayedObjectList = new DisplayedObjectList(this);
		}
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
			this.needSurroundingRectangle = printedPage.needSurroundingRectangle;
			//
			this.displayedObjectList.CopyFrom(printedPage.displayedObjectList);
		}
		//
		// FILE IO   
		//
		public override void Serialize(Stream stream, IFormatter formatter)
		{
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
			if (pictureBox_PrintModule != null)
			{
				pictureBox_PrintModule.Invalidate(locationRectangle);
				pictureBox_PrintModule.Update();
			}
		}

		//
		public GraphicsPath graphicsPath;
		public bool selected;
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
		public bool needMarginsRectangle;
		public bool needSurroundingRectangle;
	}
}
