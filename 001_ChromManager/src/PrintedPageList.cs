/*
 * Holds the ordered pages of one print module, raising ListChanged on insert and delete and
 * setting MemberModified on each mutation. A new list is never empty, because the constructor adds
 * one page with a default layout. Serialize writes a count and then each page, and DeSerialize
 * clears the list and rebuilds it. GetNextActivated_PrintedPage walks the pages in a cycle and
 * gives the page order used while printing.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ChromManager;

namespace ChromManager
{
	/// <summary>
	/// Summary description for PrintedPageList.
	/// </summary>
	public class PrintedPageList: CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		public PrintedPageList(object parent)  : base(parent)
		{
			// The page is built with this list as its parent, so its defaults can look up MainForm
			// and DetectorData through the list's parents.
			PrintedPage printedPage = new PrintedPage(this);
			printedPage.CreateDefault_displayedObjectList();
			Add(printedPage);
		}
		public void CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject();
			}
		}
		//
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			//
			formatter.Serialize(stream, this.Count);
			for (int i = 0; i < Count; i++)
				this[i].Serialize(stream, formatter);
		}
		//
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			// Removes the default page made by the constructor before the saved pages are rebuilt.
			this.Clear();
			//
			int fileLoadedCount = (int)formatter.Deserialize(stream);
			for (int i = 0; i < fileLoadedCount; i++)
			{
				// The page is added before it reads its data, so this[i] refers to it and
				// OnInsertComplete has already set its owner.
				Add(new PrintedPage(this));
				this[i].DeSerialize(stream, formatter);
			}
			MemberModified = false;
			return true;
		}
		//
		protected override void OnInsertComplete(int index, object value)
		{
			// Runs for List.Add and List.Insert. It makes this list the page's owner so that the
			// page's setters can report changes back here.
			base.OnInsertComplete(index, value);
			PrintedPage printedPage = value as PrintedPage;
			if (printedPage != null)
			{
				printedPage.OwnerList = this;
			}
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
		//
		[field: NonSerialized()]
		private ListChangedEventHandler fListChanged;
		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if (fListChanged != null)
			{
				fListChanged(this, e);
			}
		}
		//
		//
		//
		public int Add(PrintedPage printedPage)
		{
			int res = List.Add(printedPage);
			MemberModified = true;
			return res;
		}
		public bool Contains(PrintedPage printedPage)
		{
			return List.Contains(printedPage);
		}
		/// <summary>
		/// Compares the name field and stops at the first match.
		/// </summary>
		public bool Contains(string name)
		{
			//
			for (int i = 0; i < Count; i++)
			{
				if(this[i].name == name)
					return true;
			}
			return false;
		}
		public void Remove(PrintedPage printedPage)
		{
			List.Remove(printedPage);
			MemberModified = true;
		}
		public void Clear()
		{
			List.Clear();
			MemberModified = true;
		}
		public void Insert(int index, PrintedPage printedPage)
		{
			List.Insert(index, printedPage);
			MemberModified = true;
		}
		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}
		/// <summary>
		/// Indexer
		/// </summary>
		public PrintedPage this[int index]
		{
			get {return (PrintedPage)(List[index]);}
			set {List[index] = value;}
		}
		/// <summary>
		/// The getter returns the first page whose name matches, or null if none does. The setter
		/// does nothing when no page has that name.
		/// </summary>
		public PrintedPage this[string name]
		{
			get
			{
				//
				for (int i = 0; i < Count; i++)
				{
					if(this[i].name == name)
						return (PrintedPage)(List[i]);
				}
				return null;
			}
			set
			{
				//
				for (int i = 0; i < Count; i++)
				{
					if(this[i].name == name)
					{
						List[i] = value;
						return;
					}
				}
			}
		}
		public event ListChangedEventHandler ListChanged
		{
			add
			{
				fListChanged += value;
			}
			remove
			{
				fListChanged -= value;
			}
		}
		//
		// Check _Initial_Ranges and _Ranges
		//
		public void CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(DetectorData detectorData)
		{
			//
			for (int i = 0; i < Count; i++)
			{
				this[i].CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(detectorData);
			}
		}
		//
		public void Refresh_DisplayedObject_enum_Usage_DisplayedCurveList()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].Refresh_DisplayedObject_enum_Usage_DisplayedCurveList();
			}
		}
		//
		public void Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage()
		{
			//
			for (int i = 0; i < Count; i++)
			{
				this[i].Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage();
			}
		}

		

		/// <summary>
		/// A null argument returns the first activated page, or null if there is none. Otherwise
		/// the search starts just after the given page and wraps around. It returns null when the
		/// given page is not in the list.
		/// </summary>
		public PrintedPage GetNextActivated_PrintedPage(PrintedPage currentSelected_PrintedPage)
		{
			//
			int currentSelectedIndex = -1;
			for (int i = 0; i< Count; i++)
			{
				if (currentSelected_PrintedPage != null)
				{
					if (this[i] != currentSelected_PrintedPage)
						continue;
					currentSelectedIndex = i;
					break;
				}
				else
				{
					if (this[i].Activated)
						return this[i];
				}
			}
			if (currentSelectedIndex == -1)
				return null;
			//
			for (int i = currentSelectedIndex + 1; ; i++)
			{
				// Wraps to the start after the last page. For example, with 4 pages where only 0
				// and 2 are activated, starting from 2 checks 3 and then 0, and returns page 0.
				if (i == Count)
					i = 0;
				//
				// Find next Activated
				//
				if (this[i].Activated)
					return this[i];
				//
				// loop ended
				//
				if (i == currentSelectedIndex)
					return null;
			}
		}
		//
	}
}
