/*
 * Keeps an ordered, serializable list of PageIndexItem entries that belong to one displayed
 * object, and draws them as one line of text and images. Add, Remove, Insert and Clear all set
 * MemberModified. The insert and remove hooks also set the item's OwnerList and raise ListChanged
 * with ItemAdded or ItemDeleted. Serialize writes the base state, a count and then each item, and
 * DeSerialize reads them back in that same order. Display first measures only the text parts to
 * choose a font, then lays text and images out from left to right.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ChromManager;
using System.Windows.Forms;
using System.Drawing;

namespace ChromManager
{
	/// <summary>
	/// Summary description for PageIndexItemList
	/// </summary>
	[Serializable()]
	public class PageIndexItemList: CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		/// <summary>
		/// The parent goes to the base class. Display later uses Get_ParentObject to reach the
		/// MainForm, Sequence, PrintModule, PrintedPage and DisplayedObject above this list.
		/// </summary>
		public PageIndexItemList(object parent)  : base(parent)
		{
		
		}
		/// <summary>
		/// Replaces the contents with new PageIndexItem objects owned by this list, each filled by
		/// CopyFrom from the matching source item. Clearing first means a list that already has
		/// items is overwritten, not appended to.
		/// </summary>
		public void CopyFrom( PageIndexItemList pageIndexItemList)
		{
			//
			this.Clear();
			for (int i = 0; i < pageIndexItemList.Count; i++)
			{
				PageIndexItem pageIndexItem = new PageIndexItem(this);
				pageIndexItem.CopyFrom(pageIndexItemList[i]);
				//
				this.Add(pageIndexItem);
			}
		}
		/// <summary>
		/// Layout is base state, item count, then each item's own data. DeSerialize depends on this
		/// exact order.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			//
			formatter.Serialize(stream, this.Count);
			for (int i = 0; i < Count; i++)
				this[i].Serialize(stream, formatter);
		}
		//
		public bool DeSerialize(Stream stream, IFormatter formatter)
		{
			// The base state is read first to match Serialize. Clear then drops any items already
			// present before the saved ones are rebuilt.
			base.DeSerialize(stream, formatter);
			this.Clear();
			//
			int fileLoadedCount = (int)formatter.Deserialize(stream);
			for (int i = 0; i < fileLoadedCount; i++)
			{
				// The empty item is added before it reads its data, so that this[i] refers to it
				// and OnInsertComplete has already made this list its owner.
				Add(new PageIndexItem(this));
				this[i].DeSerialize(stream, formatter);
			}
			// Add and Clear set MemberModified while loading, so it is reset here. A freshly
			// loaded list therefore counts as unchanged.
			MemberModified = false;
			return true;
		}

		//
		protected override void OnInsertComplete(int index, object value)
		{
			// Runs for List.Add and List.Insert but not for InnerList.Add. Only items added
			// through List get their OwnerList set and raise an ItemAdded notification.
			base.OnInsertComplete(index, value);
			PageIndexItem PageIndexItem = value as PageIndexItem;
			if (PageIndexItem != null)
			{
				PageIndexItem.OwnerList = this;
			}
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
			this.MemberModified = true;
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
			this.MemberModified = true;
		}
		//
		[field: NonSerialized()]
		private ListChangedEventHandler fListChanged;
		/// <summary>
		/// Raises ListChanged only when at least one handler is attached. PageIndexItem-level
		/// changes can also be reported here with the item's index.
		/// </summary>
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
		public int Add(PageIndexItem pageIndexItem)
		{
			//
			this.MemberModified = true;
			return List.Add(pageIndexItem);
		}
		/// <summary>
		/// Adds straight to InnerList, which skips OnInsertComplete. The item's OwnerList is not
		/// set, no ListChanged is raised, and MemberModified stays as it was.
		/// </summary>
		public int Add_InnerList(PageIndexItem pageIndexItem)
		{
			return InnerList.Add(pageIndexItem);
		}
		public bool Contains(PageIndexItem pageIndexItem)
		{
			//
			return List.Contains(pageIndexItem);
		}
		public void Remove(PageIndexItem pageIndexItem)
		{
			List.Remove(pageIndexItem);
			this.MemberModified = true;
		}
		/// <summary>
		/// List.Clear does not call OnRemoveComplete for each item, so clearing raises no
		/// ItemDeleted notifications.
		/// </summary>
		public void Clear()
		{
			List.Clear();
			this.MemberModified = true;
		}
		public void Insert(int index, PageIndexItem pageIndexItem)
		{
			List.Insert(index, pageIndexItem);
			this.MemberModified = true;
		}
		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}
		/// <summary>
		/// Indexer
		/// </summary>
		public PageIndexItem this[int index]
		{
			get {return (PageIndexItem)(List[index]);}
			// Assigning through the setter goes through CollectionBase's set hooks, not
			// OnInsertComplete. The new item's OwnerList and MemberModified are left untouched.
			set {List[index] = value;}
		}
		//
		//Get Subsequent PageIndexItem
		//
		public PageIndexItem NextPageIndexItem(PageIndexItem pageIndexItem)
		{
			// Returns null when the item is not in the list or is the last one. For example, with
			// Count 3 an item at index 2 gives 3, which is not below 3, so the result is null.
			int index = IndexOf(pageIndexItem);
			if (index >= 0)
			{
				if (index + 1 < Count)
					return this[index + 1];
			}
			return null;
		}
		//
		//Get Previous PageIndexItem
		//
		public PageIndexItem PreviousPageIndexItem(PageIndexItem pageIndexItem)
		{
			// An item that is not found gives index -1, so -2 fails the test and the result is
			// null. The first item, at index 0, also gives null.
			int index = IndexOf(pageIndexItem);
			if (index - 1 >= 0)
			{
				return this[index - 1];
			}
			return null;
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
		public void Display(RectangleF drawedRectangleF, Graphics gf, System.Drawing.Rectangle primaryScreen_Bounds, Printings.enum_DisplaySurface displaySurface)
		{
			// All five objects come from the parent chain. Display needs the DisplayedObject for
			// colours and font, and the others for GetString and image folders.
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");
			PrintModule printModule = (PrintModule)Get_ParentObject("PrintModule");
			PrintedPage printedPage = (PrintedPage)Get_ParentObject("PrintedPage");
			DisplayedObject displayedObject = (DisplayedObject)Get_ParentObject("DisplayedObject");
			//
			gf.FillRectangle(new SolidBrush(displayedObject.BackColor), drawedRectangleF);
			//
			// First get the string without images, so that to calculate the font size
			//
			string strToDisplay = "";
			// Only activated, non-image items go into this string. It is used just to size the
			// font for the space left over after the images.
			for (int i = 0; i < Count; i++)
			{
				if(this[i].Activated && this[i].usage != PageIndexItem.enum_Usage.Image)
					strToDisplay += this[i].GetString(sequence, printModule, printedPage);
			}
			//
			// Check the location and size of images, and calculate the total width of the images
			//
			int imageCount = 0;
			float wImages = 0;
			// Each image is scaled to the rectangle's height with its aspect ratio kept. For
			// example, height 20 and a 100x50 image give a width of 20*2 = 40. An image that
			// cannot be found reserves a square as wide as the height.
			for (int i =0; i < Count; i++)
			{
				if (this[i].Activated && this[i].usage == PageIndexItem.enum_Usage.Image)
				{
					// The sequence's own folder is tried first, then the Images folder under the
					// system directory. The same lookup is repeated when drawing.
					Image image = ChromManager.MainForm.Image_FromFile(sequence.Name + "\\" + this[i].ImageFileName); 
					if (image == null)
						image = ChromManager.MainForm.Image_FromFile(mainForm.systemDirectory + "\\Images\\" + this[i].ImageFileName);
					if (image != null)
						wImages += drawedRectangleF.Height*((float)image.Size.Width/(float)image.Size.Height);
					else
						wImages += drawedRectangleF.Height;
					//
					imageCount ++;
				}
			}
			//
			Rectangle rectangle = new Rectangle((int)(drawedRectangleF.Left), (int)(drawedRectangleF.Top), (int)(drawedRectangleF.Width - wImages), (int)(drawedRectangleF.Height));
		
			//
			Font font = GraphicRelateds.GetFont(gf, rectangle, strToDisplay, 2, displayedObject.font);
			// With no images, the whole string is drawn in one call inside the rectangle, using
			// the chosen font.
			if (imageCount == 0)
			{
				gf.DrawString(strToDisplay, font, new SolidBrush(displayedObject.Color), rectangle);
				return;
			}
			//
			// Now get the string with Images, and with the font 
			// Ordered display without wrap the text string by each object  individually, so that wImages can be correct calculated if one wants
			//
			RectangleF rElement = new RectangleF(drawedRectangleF.Left, drawedRectangleF.Top, 0,  drawedRectangleF.Height);
			// rElement works as a cursor. It starts at the left edge with the full height, and
			// each activated item sets its width and is drawn there.
			for (int i = 0; i < Count; i++)
			{
				if(this[i].Activated)
				{
					if (this[i].usage == PageIndexItem.enum_Usage.Image)
					{
						//
						// Images
						Image image = ChromManager.MainForm.Image_FromFile(sequence.Name + "\\" + this[i].ImageFileName); 
						if (image == null)
							image = ChromManager.MainForm.Image_FromFile(mainForm.systemDirectory + "\\Images\\" + this[i].ImageFileName);
						if (image != null)
							rElement.Width = drawedRectangleF.Height*((float)image.Size.Width/(float)image.Size.Height);
						else
							rElement.Width = drawedRectangleF.Height;
						// Image widths here use the same formula as the measuring pass above, so
						// the space set aside earlier matches what is drawn.
						GraphicRelateds.DisplayImage(this[i], rElement, gf, primaryScreen_Bounds, Printings.enum_DisplaySurface.Reserved);
					}
					else
					{
						//
						// Strings
						//
						string str = this[i].GetString(sequence, printModule, printedPage);
						// Each text part is measured with the shared font and drawn with NoWrap,
						// so it takes exactly its measured width on one line.
						SizeF size = gf.MeasureString(str, font);
						rElement.Width = size.Width;
						gf.DrawString(str, font, new SolidBrush(displayedObject.Color), rElement, new StringFormat(StringFormatFlags.NoWrap));
					}
					// Moves the cursor past the item just drawn. For example, a 40-wide image
					// followed by text 55 wide places the next item at Left + 95.
					rElement.X += rElement.Width;
				}
			}
		}
		//
		// Copy all items from pageIndexItemList
		//
		public void CopyFrom_pageIndexItemList(PageIndexItemList pageIndexItemList)
		{
			//
			Clear();
			// Builds new PageIndexItem copies owned by this list, in the same way as CopyFrom,
			// after clearing the current items.
			for (int i = 0; i < pageIndexItemList.Count; i++)
			{
				PageIndexItem pageIndexItem = new PageIndexItem(this);
				pageIndexItem.CopyFrom(pageIndexItemList[i]);
				Add(pageIndexItem);
			}
		}
		//
	}
}
