/*
 * Holds two kinds of configurable print item and a list that owns and draws one kind. Each item
 * turns its chosen usage (user name, fixed text, image, sequence or sample details, page numbers,
 * current date) into a display string through GetString. Items report edits through
 * OnRecordChanged, which the owning list re-raises as a ListChanged event carrying the item's
 * index, and setters mark the object through MemberModified. Persistence writes fields one by one
 * through an IFormatter, so each Serialize and its DeSerialize must keep the same field order, and
 * the list writes its count before its items. CombinedDisplayedObjectItemList.Display first
 * measures every activated item to choose the line count and a single font size, then draws text
 * runs and square images line by line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace ChromManager
{
	/// <summary>
	/// One configurable part of a printed page label. usage picks which value GetString produces,
	/// text and imageFileName hold the fixed content for the Text and Image usages, and
	/// randomID_DisplayedObject chooses where sample data comes from.
	/// </summary>
	[Serializable]
	public class PageIndexItem : MBRObj
	{
        // userName,
        // text,
        // image,
        // sequenceName,
        // sampleIndex,
        // sampleName,
        // runDateTime,
        // sample.sampleRun.Index,
        // pageIndex,
        // totalPage,
        // date,
        // dateTime

        public enum_Usage usage = enum_Usage.PageIndex;
        /// <summary>
        /// Default label. It is inert until usage becomes Text, because the Text property only
        /// returns this field under that usage.
        /// </summary>
        public string text = "Page:";
        public string imageFileName = "";

        /// <summary>
        /// -1 means GetString takes the Sample or SampleRun from this object's parent chain. Any
        /// other value is passed to sequence.Get_Sample or Get_SampleRun as the identifier to look
        /// up.
        /// </summary>
        public int randomID_DisplayedObject = -1;

        /// <summary>
        /// Back reference used by OnRecordChanged and the index properties. OnRecordChanged skips
        /// its notice while this is still null.
        /// </summary>
        private PageIndexItemList ownerList = null;

        /// <summary>
        /// Serialize writes this enum through the formatter, so the explicit PageIndex = 10 and the
        /// order of the other members fix the values that stored streams hold. Renumbering would
        /// change what those streams read back as. The values 8 and 9 are not assigned.
        /// </summary>
        public enum enum_Usage
        {
            UserName,
            Text,
            Image,
            SequenceName,
            SampleIndex,
            SampleName,
            SampleRun_runDateTime,
            SampleRunIndex,

            PageIndex = 10,
            TotalPage,
            CurrentDate,
            CurrentDateTime
        }

        /// <summary>
        /// Raises an ItemChanged notice on the owning list, carrying this item's current position
        /// as found by the list's IndexOf.
        /// </summary>
        public void OnRecordChanged()
        {
            if (OwnerList != null) OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }

        public
        PageIndexItem
        (
    	    object parent
        ) : base(parent)
        {
        }

        public
        PageIndexItem
        (
    	    object parent,
    	    enum_Usage usage
        ) : base(parent)
        {
    	    this.usage = usage;
        }

        /// <summary>
        /// Called by print module to get the displayed text of the item.
        /// </summary>
        //----------------------------------------------------------------------------
        public string
            GetString
            (
                Sequence sequence,
                PrintModule printModule,
                PrintedPage printedPage
            )
        {
            // Stays empty for Image usage, which has no branch here, and when the sample or sample
            // run cannot be found, so callers get "" rather than null.
            string returnString = "";

            if (usage == enum_Usage.UserName)
            {
                System.Security.Principal.WindowsIdentity winID;
                winID = System.Security.Principal.WindowsIdentity.GetCurrent();
                // Path.GetFileName keeps only the part after the last backslash, so an account
                // name of the form DOMAIN\someone becomes someone.
                returnString = System.IO.Path.GetFileName(winID.Name);
            }
            else if (usage == enum_Usage.Text)
            {
                // Goes through the Text property, which returns the text field here because usage
                // is Text.
                returnString = Text;
            }
            else if (usage == enum_Usage.SequenceName)
            {
                // sequence.Name is treated as a path (Serialize also uses it as a folder), so only
                // its last segment is shown. sequence must not be null for this usage.
                returnString = System.IO.Path.GetFileName(sequence.Name);
            }
            else if (usage == enum_Usage.SampleIndex || usage == enum_Usage.SampleName)
            {
                Sample displayedSample = null;
                // With the default -1 the sample is found by walking the parent chain. Otherwise
                // the stored identifier selects a sample of the whole sequence.
                if (randomID_DisplayedObject == -1)
                {
                    displayedSample = (Sample)Get_ParentObject("Sample");
                }
                else
                {
                    displayedSample = sequence.Get_Sample(randomID_DisplayedObject);
                }
			
                // A missing sample, from either lookup, leaves the result empty instead of
                // throwing.
                if (displayedSample != null)
                {
                    // SampleIndex is 1-based, so the first sample prints as 1.
                    if (usage == enum_Usage.SampleName) returnString = displayedSample.Name;
                    else if (usage == enum_Usage.SampleIndex) returnString = displayedSample.IndexInList_1_Based.ToString();
                }
            }
            else if (usage == enum_Usage.SampleRun_runDateTime || usage == enum_Usage.SampleRunIndex)
            {
                SampleRun displayedSampleRun = null;
                // Same two-way lookup as for samples, but for a SampleRun.
                if (randomID_DisplayedObject == -1)
                {
                    displayedSampleRun = (SampleRun)Get_ParentObject("SampleRun");
                }
                else
                {
                    displayedSampleRun = sequence.Get_SampleRun(randomID_DisplayedObject);
                }
			
                if (displayedSampleRun != null)
                {
                    if (usage == enum_Usage.SampleRun_runDateTime)
                    {
                        // DateTime.ToString() with no format uses the current culture's general
                        // date and time pattern.
                        DateTime st = (DateTime)displayedSampleRun.runDateTime;
                        returnString = st.ToString();
                    }
                    else if (usage == enum_Usage.SampleRunIndex) returnString = displayedSampleRun.IndexInList_1_Based.ToString();
                }
            }
            else if (usage == enum_Usage.PageIndex)
            {
                // Page numbers are 1-based from the printed page's position in its list, so
                // printedPage must be supplied for this usage.
                returnString = printedPage.IndexInList_1_Based.ToString();
            }
            else if (usage == enum_Usage.TotalPage)
            {
                // Counts printedPageList at the time of the call, so on page 2 of 5, PageIndex
                // gives 2 and TotalPage gives 5.
                returnString = printModule.printedPageList.Count.ToString();
            }
            else if (usage == enum_Usage.CurrentDate)
            {
                DateTime dt = DateTime.Now;
                // Parts are joined with colons and not zero-padded, so the fifth day of the third
                // month ends in :3:5.
                returnString = dt.Year.ToString() + ":" + dt.Month.ToString() + ":" + dt.Day.ToString();
            }
            else if (usage == enum_Usage.CurrentDateTime)
            {
                DateTime dt = DateTime.Now;
                // Full local date and time in the current culture's default format.
                returnString = dt.ToString();
            }			

            return returnString;
        }

        public void
        CopyFrom(PageIndexItem pageIndexItem)
        {
            // Copies the settings fields only. ownerList and the parent given to the constructor
            // stay those of this object, so the copy keeps its own place.
            usage = pageIndexItem.usage;
            text = pageIndexItem.text;
            imageFileName = pageIndexItem.imageFileName;
            activated = pageIndexItem.activated;
            randomID_DisplayedObject = pageIndexItem.randomID_DisplayedObject;
        }

        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            // Writes the base part first, then five fields in a fixed order that DeSerialize reads
            // back one for one. A new field must be added at the same place in both methods.
            base.Serialize(stream, formatter);

            formatter.Serialize(stream, usage);
            formatter.Serialize(stream, text);			
            formatter.Serialize(stream, imageFileName);
            formatter.Serialize(stream, activated);
            formatter.Serialize(stream, randomID_DisplayedObject);

            // For Image usage, saving also copies the image from the Images folder under
            // mainForm.systemDirectory into the folder named by sequence.Name. The copy happens
            // only when that folder does not already hold a file of that name. An unnamed or
            // missing sequence skips the copy.
            if (usage == enum_Usage.Image)
            {
                MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                if (sequence != null && sequence.Name != "")
                {
                    // copy the image file in systemDirectory to sequence file folder if it is not there.
                    if (System.IO.File.Exists(sequence.Name + "\\" + ImageFileName) == false)
                    {
                        // If the source image is also missing, nothing is copied and no error is
                        // raised.
                        if (System.IO.File.Exists(mainForm.systemDirectory + "\\Images\\" + ImageFileName) == true)
                        {
                            System.IO.File.Copy(mainForm.systemDirectory + "\\Images\\" + ImageFileName, sequence.Name + "\\" + ImageFileName, true);
                        }
                    }
                }
            }
        }

        public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            // Reads the same five fields in the order Serialize wrote them, then clears
            // MemberModified because the loaded state matches what was stored.
            base.DeSerialize(stream, formatter);

            usage = (enum_Usage)formatter.Deserialize(stream);
            text = (string)formatter.Deserialize(stream);			
            imageFileName = (string)formatter.Deserialize(stream);
            activated = (bool)formatter.Deserialize(stream);
            randomID_DisplayedObject = (int)formatter.Deserialize(stream);            

            MemberModified = false;

            return true;
        }

        #region
        /// <summary>
        /// Assigned by the owning list. OnRecordChanged, IndexInList and IndexInList_1_Based depend
        /// on it.
        /// </summary>
        internal PageIndexItemList OwnerList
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
        #endregion

        #region DataSource
        //----------------------------------------------------------------------------
        public string
            Usage
        {
            get
            {
                // The getter exposes usage as its localized phrase rather than the enum value.
                MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

                return mainForm.phraseList.GetPhrase_PageIndexItem(usage);
            }
            set
            {
                // Maps a localized phrase back to its enum by comparing it with the phrase of each
                // usage in turn. If two usages shared a phrase, the first one tested would win.
                MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

                // PageIndex is the fallback when value matches no phrase.
                enum_Usage tempUsage = enum_Usage.PageIndex;
                if (value == mainForm.phraseList.GetPhrase_PageIndexItem(enum_Usage.UserName))
                {
                    tempUsage = enum_Usage.UserName;
                }
                else if (value == mainForm.phraseList.GetPhrase_PageIndexItem(enum_Usage.Text))
                {
                    tempUsage = enum_Usage.Text;
                }
                else if (value == mainForm.phraseList.GetPhrase_PageIndexItem(enum_Usage.Image))
                {
                    tempUsage = enum_Usage.Image;
                }
                else if (value == mainForm.phraseList.GetPhrase_PageIndexItem(enum_Usage.SequenceName))
                {
                    tempUsage = enum_Usage.SequenceName;
                }
                else if (value == mainForm.phraseList.GetPhrase_PageIndexItem(enum_Usage.SampleIndex))
                {
                    tempUsage = enum_Usage.SampleIndex;
                }
                else if (value == mainForm.phraseList.GetPhrase_PageIndexItem(enum_Usage.SampleName))
                {
                    tempUsage = enum_Usage.SampleName;
                }
                else if (value == mainForm.phraseList.GetPhrase_PageIndexItem(enum_Usage.SampleRun_runDateTime))
                {
                    tempUsage = enum_Usage.SampleRun_runDateTime;
                }
                else if (value == mainForm.phraseList.GetPhrase_PageIndexItem(enum_Usage.SampleRunIndex))
                {
                    tempUsage = enum_Usage.SampleRunIndex;
                }
                else if (value == mainForm.phraseList.GetPhrase_PageIndexItem(enum_Usage.PageIndex))
                {
                    tempUsage = enum_Usage.PageIndex;
                }
                else if (value == mainForm.phraseList.GetPhrase_PageIndexItem(enum_Usage.TotalPage))
                {
                    tempUsage = enum_Usage.TotalPage;
                }
                else if (value == mainForm.phraseList.GetPhrase_PageIndexItem(enum_Usage.CurrentDate))
                {
                    tempUsage = enum_Usage.CurrentDate;
                }
                else if (value == mainForm.phraseList.GetPhrase_PageIndexItem(enum_Usage.CurrentDateTime))
                {
                    tempUsage = enum_Usage.CurrentDateTime;
                }

                // Assigning the usage already set returns early, so no change notice is raised and
                // MemberModified is left alone.
                if (tempUsage == usage) return;
                usage = tempUsage;

                OnRecordChanged();

                MemberModified = true;
            }
        }

        public string
        Text
        {
            get
            {
                // For any usage other than Text, the getter returns the localized Not used phrase.
                // The raw text field is hidden but kept.
                if (usage == enum_Usage.Text) return text;

                MainForm mainForm = (MainForm) Get_ParentObject("MainForm");
                return mainForm.phraseList["Not used"];
            }
            set
            {
                // Edits are ignored unless usage is Text, so the stored text cannot be changed
                // through this property while it is hidden.
                if (usage != enum_Usage.Text)
                    return;

                // Compared with the getter, which returns the text field here, so assigning the
                // current value raises no notice.
                if (Text == value) return;

                text = value;

                OnRecordChanged();

                MemberModified = true;
            }
        }

        public string
        ImageFileName
        {
            get
            {
                // Hidden the same way as Text: only Image usage exposes the stored name.
                if (usage == enum_Usage.Image) return imageFileName;

                MainForm mainForm = (MainForm) Get_ParentObject("MainForm");
                return mainForm.phraseList["Not used"];
            }
            set
            {
                // Unlike Text, this setter has no usage check, so the stored name can change under
                // any usage. The comparison is with the getter's value, which for non-Image usage
                // is the Not used phrase.
                if (ImageFileName == value) return;

                imageFileName = value;

                OnRecordChanged();

                MemberModified = true;
            }
        }

        public bool
        Activated
        {
            get
            {
                return activated;
            }
            set
            {
                // Raises a change notice but, unlike the other setters here, does not set
                // MemberModified.
                if (Activated == value) return;

                activated = value;

                OnRecordChanged();
            }
        }

        public int
            IndexInList
        {
            get
            {
                // Zero-based position in the owning list. ownerList must be set before this is
                // read.
                return ownerList.IndexOf(this);
            }
        }

        public int
            IndexInList_1_Based
        {
            get
            {
                // One-based form for display, so the first item reports 1.
                return ownerList.IndexOf(this) + 1;
            }
        }

        #endregion
	}

    /// <summary>
    /// Ordered collection of CombinedDisplayedObjectItem. It records itself as each item's owner on
    /// insert, re-raises item edits as ListChanged events, and draws its activated items through
    /// Display.
    /// </summary>
    [Serializable]
    public class CombinedDisplayedObjectItemList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
    {
        //----------------------------------------------------------------------------
        public CombinedDisplayedObjectItemList(object parent) : base(parent)
        {		
            // A new list starts with one Text item. Its label is the localized Combined Displayed
            // Object phrase, or those English words when no MainForm is found in the parent chain.
            CombinedDisplayedObjectItem printingCombinedDisplayedObjectItem = new CombinedDisplayedObjectItem(this);
            printingCombinedDisplayedObjectItem.usage = CombinedDisplayedObjectItem.enum_Usage.Text;
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
            if(mainForm != null) {
                printingCombinedDisplayedObjectItem.text = mainForm.phraseList["Combined Displayed Object"];
            } else {
                printingCombinedDisplayedObjectItem.text = "Combined Displayed Object";
            }
            Add(printingCombinedDisplayedObjectItem);
        }

        //----------------------------------------------------------------------------
        public void CopyFrom(CombinedDisplayedObjectItemList combinedDisplayedObjectItemList)
        {
            // Clear also removes the default item the constructor added. The result holds exactly
            // the source's items in order, each a new item parented to this list.
            Clear();

            for (int i = 0; i < combinedDisplayedObjectItemList.Count; i++)
            {
                CombinedDisplayedObjectItem combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(this);
                combinedDisplayedObjectItem.CopyFrom(combinedDisplayedObjectItemList[i]);
                Add(combinedDisplayedObjectItem);
            }
        }

    //----------------------------------------------------------------------------
    public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
    {
        base.Serialize(stream, formatter);

        // The count goes first so DeSerialize knows how many items follow. Each item then writes
        // its own fields.
        formatter.Serialize(stream, Count);

        for (int i = 0; i < Count; i++)
        {
            this[i].Serialize(stream, formatter);
        }		
    }

    //----------------------------------------------------------------------------
    public bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
    {
        base.DeSerialize(stream, formatter);

        // Clear removes the constructor's default item, so after loading the list holds exactly
        // the stored items and this[i] is the item just added.
        Clear();

        int count = (int)formatter.Deserialize(stream);

        for (int i = 0; i < count; i++)
        {
            // Each blank item is added before it is filled, so OnInsertComplete sets its owner
            // before its fields are read.
            Add(new CombinedDisplayedObjectItem(this));
            this[i].DeSerialize(stream, formatter);
        }		

        // Reset last because Clear and Add set MemberModified while the list is rebuilt.
        MemberModified = false;

        return true;
    }

    //----------------------------------------------------------------------------
    protected override void
    OnInsertComplete(int index, object value)
    {
        // Runs after an item is inserted. It makes this list the item's owner, which the item
        // needs for OnRecordChanged and its index properties, then raises ItemAdded with the new
        // position and marks the list modified.
        base.OnInsertComplete(index, value);

        CombinedDisplayedObjectItem combinedDisplayedObjectItem = value as CombinedDisplayedObjectItem;
        if (combinedDisplayedObjectItem != null) combinedDisplayedObjectItem.OwnerList = this;

        OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, index));
        MemberModified = true;
    }

    //----------------------------------------------------------------------------
    protected override void
    OnRemoveComplete(int index, object value)
    {
        base.OnRemoveComplete(index, value);

        // Raises ItemDeleted with the index the item had. The removed item's OwnerList is not
        // cleared here.
        OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, index));
        MemberModified = true;
    }		

    //----------------------------------------------------------------------------
    protected internal new void OnRecordChanged(System.ComponentModel.ListChangedEventArgs e)
    {
        // Hides the base OnRecordChanged and raises this class's ListChanged event, doing nothing
        // when there are no subscribers. Items call it directly for their ItemChanged notices.
        if (ListChanged != null) ListChanged(this, e);
    }

    //----------------------------------------------------------------------------
    public int
    Add
    (
    	CombinedDisplayedObjectItem combinedDisplayedObjectItem
    )
    {
        // Returns the new index from List.Add. The insertion hook then sets the owner and raises
        // ItemAdded.
        MemberModified = true;
        return List.Add(combinedDisplayedObjectItem);
    }

    //----------------------------------------------------------------------------
    public bool
    Contains
    (
    	CombinedDisplayedObjectItem combinedDisplayedObjectItem
    )
    {
    	return List.Contains(combinedDisplayedObjectItem);
    }

    //----------------------------------------------------------------------------
    public void
    Remove
    (
    	CombinedDisplayedObjectItem combinedDisplayedObjectItem
    )
    {
    	// Goes through List, so OnRemoveComplete raises ItemDeleted before MemberModified is set
    	// here.
    	List.Remove(combinedDisplayedObjectItem);
			
        MemberModified = true;
    }

    //----------------------------------------------------------------------------
    public void
    Clear
    (
    )
    {
    	List.Clear();
			
        MemberModified = true;
    }

    //----------------------------------------------------------------------------
    public void
    Insert
    (
    	int index,
    	CombinedDisplayedObjectItem combinedDisplayedObjectItem
    )
    {
    	List.Insert(index,combinedDisplayedObjectItem);
			
        MemberModified = true;
    }

    //----------------------------------------------------------------------------
    public int
        IndexOf
        (
            object value
        )
    {
        // Takes object so items can pass themselves from OnRecordChanged. It returns -1 when the
        // value is not in the list.
        return List.IndexOf(value);
    }

    //----------------------------------------------------------------------------
    public CombinedDisplayedObjectItem this[int index]
    {
        get
        {
    	    return (CombinedDisplayedObjectItem)List[index];
        }
        set
        {
    	    List[index] = value;
        }
    }

    //----------------------------------------------------------------------------
    public
    CombinedDisplayedObjectItem
    NextCombinedDisplayedObjectItem
    (
        CombinedDisplayedObjectItem combinedDisplayedObjectItem
    )
    {
        int index = IndexOf(combinedDisplayedObjectItem);

        // Returns null for the last item and for an item not in the list, whose index -1 fails the
        // first test.
        if (index >= 0 && index + 1 < Count) return this[index + 1];
        else return null;
    }

    //----------------------------------------------------------------------------
    public
    CombinedDisplayedObjectItem
    PreviousCombinedDisplayedObjectItem
    (
        CombinedDisplayedObjectItem combinedDisplayedObjectItem
    )
    {
        int index = IndexOf(combinedDisplayedObjectItem);

        // An item not in the list gives index -1, so index - 1 is -2 and null is returned, as it
        // is for the first item.
        if (index - 1 >= 0) return this[index - 1];
        else return null;
    }

    #region
    /// <summary>
    /// Raised through OnRecordChanged for inserts, removals and item edits.
    /// </summary>
    public event System.ComponentModel.ListChangedEventHandler ListChanged;
    #endregion

    //----------------------------------------------------------------------------
    public void
    Display
    (
        RectangleF drawedRectangleF,
        Graphics gf,
        Rectangle primaryScreen_Bounds,
        Printings.enum_DisplaySurface displaySurface
    )
    {
        // Draws the activated items into drawedRectangleF in two passes over the same items. The
        // first pass counts lines and finds the longest text line and the largest number of images
        // on one line, which fix the line height and one font size. The second pass draws text
        // runs and square images left to right on each line. An empty list draws nothing, not even
        // the background.
        if (Count == 0)
        {
             return;
        }
        // Parent lookups supply the data GetString needs plus the colors and font. displayedObject
        // is used without a null test, so this list must sit under a DisplayedObject.
        MainForm mainForm = (MainForm) Get_ParentObject("MainForm");
        Sequence sequence = (Sequence)Get_ParentObject("Sequence");
        PrintModule printModule = (PrintModule)Get_ParentObject("PrintModule");
        PrintedPage printedPage = (PrintedPage)Get_ParentObject("PrintedPage");
        DisplayedObject displayedObject = (DisplayedObject)Get_ParentObject("DisplayedObject");

        // The whole rectangle is filled with the background color before any line is drawn.
        gf.FillRectangle(new SolidBrush(displayedObject.BackColor), drawedRectangleF);

        // decide new line and make lines		
        int totalLine = 0;
        // Longest concatenated text of any one line. It alone decides the font size, so every
        // shorter line also fits.
        string maxString = "";
        string displayingString = "";
        // width counts images on the current line, and height keeps the largest such count over
        // all lines. Font sizing later reserves one line-height square per image of that count.
        int width = 0;
        int height = 0;
        for(int i = 0; i < Count; i++)
            if(this[i].Activated)
            {
                // The first activated item always starts a line, even if its NewLine is false.
                // Inactive items are skipped and do not break a line on their own.
                if (this[i].NewLine || totalLine == 0)
                {
                    displayingString = "";
                    width = 0;
                    totalLine++;
                }

                if(this[i].usage != CombinedDisplayedObjectItem.enum_Usage.Image)
                {
                    string displayString = this[i].GetString(sequence, printModule, printedPage);
                    displayingString += displayString;
                }
                else
                {
                    width ++;
                    if(width > height)
                        height = width;
                }

                // A line's text is compared with maxString only when the run ends: at the last
                // item, before an item that starts a new line, or before an inactive item. For
                // example, activated Text "Page:" and PageIndex on page 3 give "Page:3".
                if (i == Count - 1 || this[i+1].NewLine == true || this[i+1].Activated == false)
                {
                    if(maxString == "")
                        maxString = displayingString;
                    else if(displayingString.Length > maxString.Length)
                        maxString = displayingString;
                }
            }
        // No activated item was found. The first item is forced to start a line and one line is
        // assumed, so the division below never divides by zero.
        if(totalLine == 0)
        {
            this[0].NewLine = true;
            totalLine = 1;
        }

        int heightOfEachLine = (int)(drawedRectangleF.Height / totalLine);
        Font fontDisplaying = null;
        if(maxString == "")
        {
            // With no text at all, the localized phrase is measured instead, so the font sizing
            // still has a string to fit.
            maxString = mainForm.phraseList["Combined Displayed Object"];
        }

        int textFontSize = 72;
        Font tempFont = null;

        // Steps the size down from 72 points one at a time until the longest line fits. Its width
        // must be under the rectangle width minus one line-height square per image, and its height
        // under one line height. For example, a 300-wide, 100-high rectangle with 2 lines gives
        // 50-high lines. With one image on a line, text must measure under 250 wide and 50 high.
        // Size 1 is taken without measuring, so the loop always ends.
        while(true)
        {
            tempFont = new Font(displayedObject.font.FontFamily, textFontSize, displayedObject.font.Style);
            if(textFontSize == 1) break;
            SizeF sf = gf.MeasureString(maxString, tempFont);

            if(sf.Width < drawedRectangleF.Width - height*(heightOfEachLine) && sf.Height < heightOfEachLine)
            {
                break;
            }
            textFontSize --;
        }

        // The chosen size is rebuilt into the one font used for every line.
        fontDisplaying = new Font(displayedObject.font.FontFamily, textFontSize, displayedObject.font.Style);

        // lineIndex -1 means no line has started yet. left is the x position where the next run or
        // image goes.
        int lineIndex = -1;
        float left = 0;
        for(int i = 0; i < Count; i++)
            if(this[i].Activated)
            {
                // Same line-start rule as the first pass, so line numbering matches totalLine and
                // each line's top is lineIndex times the line height.
                if (this[i].NewLine || lineIndex == -1)
                {
                    displayingString = "";
                    left = drawedRectangleF.Left;
                    lineIndex ++;
                }

                if(this[i].usage != CombinedDisplayedObjectItem.enum_Usage.Image)
                {
                    string displayString = this[i].GetString(sequence, printModule, printedPage);

                    displayingString += displayString;
                    // Text is drawn as one run whenever the run ends: at the last item, or before
                    // a new line, an inactive item or an image. The text is measured and placed as
                    // a whole string rather than item by item.
                    if(i == Count - 1 || this[i+1].NewLine == true || this[i+1].Activated == false || this[i+1].usage == CombinedDisplayedObjectItem.enum_Usage.Image)
                    {
                        SizeF sf = gf.MeasureString(displayingString, fontDisplaying);

                        // The rectangle is exactly the measured width, and NoWrap keeps the run on
                        // its line. left then advances by that width so the next run or image
                        // starts where this one ended.
                        RectangleF textDisplayRectangle = 
                            new RectangleF(left, drawedRectangleF.Top + (heightOfEachLine)*lineIndex, sf.Width, heightOfEachLine);
                        gf.DrawString(displayingString, fontDisplaying, new SolidBrush(displayedObject.Color), textDisplayRectangle, 
                            new StringFormat(StringFormatFlags.NoWrap));

                        displayingString = "";
                        left += sf.Width;
                    }
                }
                else
                {
                    // Images go in a square whose side is the line height, matching the room the
                    // font sizing reserved per image. left moves on by that side.
                    RectangleF imageRectangleF = 
                        new RectangleF(left, drawedRectangleF.Top + (heightOfEachLine)*lineIndex, heightOfEachLine, heightOfEachLine);
                    GraphicRelateds.DisplayImage(this[i], imageRectangleF, gf, primaryScreen_Bounds, Printings.enum_DisplaySurface.Reserved);
                    displayingString = "";
                    left += heightOfEachLine;
                }
            }
    }

        public void CopyFrom_combinedDisplayedObjectItemList(CombinedDisplayedObjectItemList combinedDisplayedObjectItemList)
        {
            // Does the same as CopyFrom: clears this list, default item included, and adds a new
            // copy of every source item in order.
            Clear();

            for (int i = 0; i < combinedDisplayedObjectItemList.Count; i++)
            {
                CombinedDisplayedObjectItem combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(this);
                combinedDisplayedObjectItem.CopyFrom(combinedDisplayedObjectItemList[i]);
                Add(combinedDisplayedObjectItem);
            }
        }
    }

    /// <summary>
    /// One element of a combined label. It chooses its value the same way PageIndexItem does and
    /// adds newLine, which makes Display start a new line at this item.
    /// </summary>
    [Serializable]
    public class CombinedDisplayedObjectItem : MBRObj
    {
        // userName,
        // text,
        // image,

        // sequenceName,
        // sampleIndex,
        // sampleName,
        // runDateTime,
        // sample.sampleRun.Index,

        // pageIndex,
        // totalPage,
        // date,
        // dateTime

        public enum_Usage usage = enum_Usage.PageIndex;
        public string text = "Page:";
        public string imageFileName = "";
        /// <summary>
        /// Defaults to true, so each newly created item starts its own line until NewLine is turned
        /// off.
        /// </summary>
        public bool newLine = true;

        /// <summary>
        /// -1 takes the Sample or SampleRun from the parent chain in GetString. Other values are
        /// looked up in the sequence.
        /// </summary>
        public int randomID_DisplayedObject = -1;

        /// <summary>
        /// Set by CombinedDisplayedObjectItemList.OnInsertComplete when the item is inserted.
        /// OnRecordChanged skips its notice while this is null.
        /// </summary>
        private CombinedDisplayedObjectItemList ownerList = null;

        /// <summary>
        /// Stored through the formatter, so the explicit values, PageIndex = 10 included, must stay
        /// as they are for saved data to read back the same.
        /// </summary>
        public enum enum_Usage
        {
            UserName,
            Text,
            Image,
            SequenceName,

            SampleIndex,
            SampleName,
            SampleRun_runDateTime,
            SampleRunIndex,

            PageIndex = 10,
            TotalPage,
            CurrentDate,
            CurrentDateTime
        }

        public void OnRecordChanged()
        {
            // Reports an ItemChanged notice for this item's current index through the owner's
            // OnRecordChanged.
            if (OwnerList != null) OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }

        public
        CombinedDisplayedObjectItem
        (
    	    object parent
        ) : base(parent)
        {
        }

        public
        CombinedDisplayedObjectItem
        (
    	    object parent,
    	    enum_Usage usage
        ) : base(parent)
        {
    	    this.usage = usage;
        }

        /// <summary>
        /// Called by print module to get the displayed text of the item.
        /// </summary>
        //----------------------------------------------------------------------------
        public string
            GetString
            (
                Sequence sequence,
                PrintModule printModule,
                PrintedPage printedPage
            )
        {
            // Missing samples or runs give an empty string, which adds nothing to the line Display
            // builds.
            string returnString = "";

            if (usage == enum_Usage.UserName)
            {
                System.Security.Principal.WindowsIdentity winID;
                winID = System.Security.Principal.WindowsIdentity.GetCurrent();
                returnString = System.IO.Path.GetFileName(winID.Name);
            }
            else if (usage == enum_Usage.Text)
            {
                returnString = Text;
            }
            else if (usage == enum_Usage.SequenceName)
            {
                returnString = System.IO.Path.GetFileName(sequence.Name);
            }
            else if (usage == enum_Usage.SampleIndex || usage == enum_Usage.SampleName)
            {
                Sample displayedSample = null;
                // Default -1 walks the parent chain. Otherwise the identifier selects a sample
                // from the whole sequence.
                if (randomID_DisplayedObject == -1)
                {
                    displayedSample = (Sample)Get_ParentObject("Sample");
                }
                else
                {
                    displayedSample = sequence.Get_Sample(randomID_DisplayedObject);
                }
			
                if (displayedSample != null)
                {
                    if (usage == enum_Usage.SampleName) returnString = displayedSample.Name;
                    else if (usage == enum_Usage.SampleIndex) returnString = displayedSample.IndexInList_1_Based.ToString();
                }
            }
            else if (usage == enum_Usage.SampleRun_runDateTime || usage == enum_Usage.SampleRunIndex)
            {
                SampleRun displayedSampleRun = null;
                if (randomID_DisplayedObject == -1)
                {
                    displayedSampleRun = (SampleRun)Get_ParentObject("SampleRun");
                }
                else
                {
                    displayedSampleRun = sequence.Get_SampleRun(randomID_DisplayedObject);
                }			
                
                if (displayedSampleRun != null)
                {
                    if (usage == enum_Usage.SampleRun_runDateTime)
                    {
                        DateTime st = (DateTime)displayedSampleRun.runDateTime;
                        returnString = st.ToString();
                    }
                    else if (usage == enum_Usage.SampleRunIndex) returnString = displayedSampleRun.IndexInList_1_Based.ToString();
                }
            }
            else if (usage == enum_Usage.PageIndex)
            {
                // printedPage and printModule are only read for PageIndex and TotalPage, so other
                // usages do not touch them.
                returnString = printedPage.IndexInList_1_Based.ToString();
            }
            else if (usage == enum_Usage.TotalPage)
            {
                returnString = printModule.printedPageList.Count.ToString();
            }
            else if (usage == enum_Usage.CurrentDate)
            {
                DateTime dt = DateTime.Now;
                // Unpadded, colon-separated year, month and day.
                returnString = dt.Year.ToString() + ":" + dt.Month.ToString() + ":" + dt.Day.ToString();
            }
            else if (usage == enum_Usage.CurrentDateTime)
            {
                DateTime dt = DateTime.Now;
                returnString = dt.ToString();
            }

            return returnString;
        }

        public void
        CopyFrom(CombinedDisplayedObjectItem combinedDisplayedObjectItem)
        {
            // Copies every settings field, newLine included. Ownership comes from the list the
            // copy is added to.
            usage = combinedDisplayedObjectItem.usage;
            text = combinedDisplayedObjectItem.text;
            imageFileName = combinedDisplayedObjectItem.imageFileName;
            newLine = combinedDisplayedObjectItem.newLine;
            activated = combinedDisplayedObjectItem.activated;
            randomID_DisplayedObject = combinedDisplayedObjectItem.randomID_DisplayedObject;
        }

        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            // Writes base data, then six fields. newLine sits between imageFileName and activated,
            // and DeSerialize must read in this same order. No image file is copied here, unlike
            // PageIndexItem.
            base.Serialize(stream, formatter);

            formatter.Serialize(stream, usage);
            formatter.Serialize(stream, text);			
            formatter.Serialize(stream, imageFileName);
            formatter.Serialize(stream, newLine);
            formatter.Serialize(stream, activated);
            formatter.Serialize(stream, randomID_DisplayedObject);
        }

        public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            // Mirrors Serialize's order and clears MemberModified afterwards.
            base.DeSerialize(stream, formatter);

            usage = (enum_Usage)formatter.Deserialize(stream);
            text = (string)formatter.Deserialize(stream);			
            imageFileName = (string)formatter.Deserialize(stream);
            newLine = (bool)formatter.Deserialize(stream);
            activated = (bool)formatter.Deserialize(stream);
            randomID_DisplayedObject = (int)formatter.Deserialize(stream);

            MemberModified = false;

            return true;
        }

        #region
        internal CombinedDisplayedObjectItemList OwnerList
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
        #endregion

        #region DataSource
        //----------------------------------------------------------------------------
        public string
            Usage
        {
            get
            {
                MainForm mainForm = (MainForm) Get_ParentObject("MainForm");

                // The display name comes from GetPhrase_CombinedDisplayedObjectItem, the phrase
                // set for this item type.
                return mainForm.phraseList.GetPhrase_CombinedDisplayedObjectItem(usage);
            }
            set
            {
                // Reverse lookup over the same phrases. Unmatched text falls back to PageIndex,
                // and an unchanged usage returns without a notice.
                MainForm mainForm = (MainForm) Get_ParentObject("MainForm");

                enum_Usage tempUsage = enum_Usage.PageIndex;
                if (value == mainForm.phraseList.GetPhrase_CombinedDisplayedObjectItem(enum_Usage.UserName))
                {
                    tempUsage = enum_Usage.UserName;
                }
                else if (value == mainForm.phraseList.GetPhrase_CombinedDisplayedObjectItem(enum_Usage.Text))
                {
                    tempUsage = enum_Usage.Text;
                }
                else if (value == mainForm.phraseList.GetPhrase_CombinedDisplayedObjectItem(enum_Usage.Image))
                {
                    tempUsage = enum_Usage.Image;
                }
                else if (value == mainForm.phraseList.GetPhrase_CombinedDisplayedObjectItem(enum_Usage.SequenceName))
                {
                    tempUsage = enum_Usage.SequenceName;
                }
                else if (value == mainForm.phraseList.GetPhrase_CombinedDisplayedObjectItem(enum_Usage.SampleIndex))
                {
                    tempUsage = enum_Usage.SampleIndex;
                }
                else if (value == mainForm.phraseList.GetPhrase_CombinedDisplayedObjectItem(enum_Usage.SampleName))
                {
                    tempUsage = enum_Usage.SampleName;
                }
                else if (value == mainForm.phraseList.GetPhrase_CombinedDisplayedObjectItem(enum_Usage.SampleRun_runDateTime))
                {
                    tempUsage = enum_Usage.SampleRun_runDateTime;
                }
                else if (value == mainForm.phraseList.GetPhrase_CombinedDisplayedObjectItem(enum_Usage.SampleRunIndex))
                {
                    tempUsage = enum_Usage.SampleRunIndex;
                }
                else if (value == mainForm.phraseList.GetPhrase_CombinedDisplayedObjectItem(enum_Usage.PageIndex))
                {
                    tempUsage = enum_Usage.PageIndex;
                }
                else if (value == mainForm.phraseList.GetPhrase_CombinedDisplayedObjectItem(enum_Usage.TotalPage))
                {
                    tempUsage = enum_Usage.TotalPage;
                }
                else if (value == mainForm.phraseList.GetPhrase_CombinedDisplayedObjectItem(enum_Usage.CurrentDate))
                {
                    tempUsage = enum_Usage.CurrentDate;
                }
                else if (value == mainForm.phraseList.GetPhrase_CombinedDisplayedObjectItem(enum_Usage.CurrentDateTime))
                {
                    tempUsage = enum_Usage.CurrentDateTime;
                }

                if (tempUsage == usage) return;
                usage = tempUsage;

                OnRecordChanged();

                MemberModified = true;
            }
        }

        public string
        Text
        {
            get
            {
                // Non-Text usage shows the Not used phrase while keeping the stored text.
                if (usage == enum_Usage.Text) return text;

                MainForm mainForm = (MainForm) Get_ParentObject("MainForm");
                return mainForm.phraseList["Not used"];
            }
            set
            {
                // Only Text usage accepts edits.
                if (usage != enum_Usage.Text)
                    return;

                if (Text == value) return;

                text = value;

                OnRecordChanged();

                MemberModified = true;
            }
        }

        public string
        ImageFileName
        {
            get
            {
                if (usage == enum_Usage.Image) return imageFileName;

                MainForm mainForm = (MainForm) Get_ParentObject("MainForm");
                return mainForm.phraseList["Not used"];
            }
            set
            {
                // No usage check: the stored name can change under any usage, and the comparison
                // uses the getter's value.
                if (ImageFileName == value) return;

                imageFileName = value;

                OnRecordChanged();

                MemberModified = true;
            }
        }

        public bool
        NewLine
        {
            get
            {
                return newLine;
            }
            set
            {
                // Changing NewLine regroups the lines Display draws, so the setter notifies the
                // owner and marks the item modified.
                if (NewLine == value) return;

                newLine = value;

                OnRecordChanged();

                MemberModified = true;
            }
        }

        public bool
        Activated
        {
            get
            {
                return activated;
            }
            set
            {
                // Notifies the owner but leaves MemberModified as it is.
                if (Activated == value) return;

                activated = value;

                OnRecordChanged();
            }
        }

        public int
            IndexInList
        {
            get
            {
                // ownerList must be set, which happens on insert into a
                // CombinedDisplayedObjectItemList. List.IndexOf gives -1 if the item has since
                // been removed.
                return ownerList.IndexOf(this);
            }
        }

        public int
            IndexInList_1_Based
        {
            get
            {
                // One-based, so the first item reports 1 and an item no longer in the list reports
                // 0.
                return ownerList.IndexOf(this) + 1;
            }
        }

        #endregion
    }
}
