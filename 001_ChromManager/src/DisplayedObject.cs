/*
 * Places one item on a printed page or print preview and draws it. The item can be text, an image,
 * a chromatogram, a calibration curve or its data, a peak table, a page index or a composed
 * caption; `usage` chooses which. Its pixel rectangle always comes from ratios of the parent page
 * rectangle, so the item follows the page when the page is rescaled. At paint time Display
 * resolves what to show. A `randomID_*` of -1 means the nearest parent of the needed type; any
 * other value is looked up through the parent Sequence. Idle sample-run data is loaded on demand,
 * and a red "No object referenced" line is drawn when the target is gone. Serialize and
 * DeSerialize share one field order with a usage-dependent middle section, so they must change
 * together. Display also rebuilds the hover paths and flips
 * `haveToReArrangeLayOut_DisplayedObject`, which forces a full curve redraw.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

using CaliCurve;





namespace ChromManager
{
  /// <summary>
  /// Every method reaches its PrintedPage, Sequence, SampleRun, Sample, DetectorData or MainForm
  /// with Get_ParentObject and a type name, and casts the result to that type. Saved state is
  /// exactly what Serialize writes. The picture box, graphics paths, hover state, selection and the
  /// rearrange event are never written, so they start fresh after loading.
  /// </summary>
  [Serializable]
  public class DisplayedObject: MBRObj
  {
    /// <summary>
    /// Has one member for each graphics path below: the whole rectangle, four edge bands and four
    /// corner spots. A hit test can record in hoveredPortion which part the pointer is over.
    /// </summary>
    public enum enum_HoveredPortion {DisplayedObject_graphicsPath, DisplayedObject_graphicsPath_Left , DisplayedObject_graphicsPath_Top, DisplayedObject_graphicsPath_Right, DisplayedObject_graphicsPath_Bottom
      , DisplayedObject_graphicsPath_LeftTop, DisplayedObject_graphicsPath_RightTop, DisplayedObject_graphicsPath_LeftBottom, DisplayedObject_graphicsPath_RightBottom}

    // This type is for general use by this program - creating list of displayable objects needed for each page to be printed:
    public enum enum_Usage {UserName=0, MultiLineRemark=1, Image=2, DisplayedCurveList_PrintedPage=3, DetectorPeak_PrintedPage=4
      , SequenceName=5, SequenceDescriptions=6, InstrumentDescriptions=7, OperationDescriptions=8, SampleRunInformations=9
      , DisplayedCurveList_CaliCurve_PrintedPage=10, DisplayedCurveList_CaliData_PrintedPage=11
      , DetectorPeak_SelectedSamples_PrintedPage=12, SummaryReport_PrintedPage=13
      // Those below should not be stored for printing purposes:
      , SampleIndex=20, SampleName=21, SampleDescriptions=22, SampleRun_runDateTime=23, SampleRunIndex=24
      , PageIndex=30, TotalPage=31
      , CurrentDate=32, CurrentDateTime=33, CombinedDisplayedObject=34 };
    /// <summary>
    /// Maps a usage name back to its value by exact, case-sensitive string comparison against each
    /// member's ToString. "SampleName" returns SampleName. Any unmatched text, including null or a
    /// name with different casing, falls through to MultiLineRemark. New members of enum_Usage need
    /// their own line here, or they silently come back as MultiLineRemark.
    /// </summary>
    public static enum_Usage Get_enum_Usage(string enum_UsageString)
    {
      if (enum_UsageString == enum_Usage.UserName.ToString()) return enum_Usage.UserName;
      else if (enum_UsageString == enum_Usage.MultiLineRemark.ToString()) return enum_Usage.MultiLineRemark;
      else if (enum_UsageString == enum_Usage.Image.ToString()) return enum_Usage.Image;
      else if (enum_UsageString == enum_Usage.DisplayedCurveList_PrintedPage.ToString()) return enum_Usage.DisplayedCurveList_PrintedPage;
      else if (enum_UsageString == enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage.ToString()) return enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage;
      else if (enum_UsageString == enum_Usage.DisplayedCurveList_CaliData_PrintedPage.ToString()) return enum_Usage.DisplayedCurveList_CaliData_PrintedPage;
      else if (enum_UsageString == enum_Usage.DetectorPeak_PrintedPage.ToString()) return enum_Usage.DetectorPeak_PrintedPage;
      else if (enum_UsageString == enum_Usage.DetectorPeak_SelectedSamples_PrintedPage.ToString()) return enum_Usage.DetectorPeak_SelectedSamples_PrintedPage;
      else if (enum_UsageString == enum_Usage.SummaryReport_PrintedPage.ToString()) return enum_Usage.SummaryReport_PrintedPage;
      else if (enum_UsageString == enum_Usage.SequenceName.ToString()) return enum_Usage.SequenceName;
      else if (enum_UsageString == enum_Usage.SequenceDescriptions.ToString()) return enum_Usage.SequenceDescriptions;
      else if (enum_UsageString == enum_Usage.InstrumentDescriptions.ToString()) return enum_Usage.InstrumentDescriptions;
      else if (enum_UsageString == enum_Usage.OperationDescriptions.ToString()) return enum_Usage.OperationDescriptions;
      else if (enum_UsageString == enum_Usage.SampleRunInformations.ToString()) return enum_Usage.SampleRunInformations;

      else if (enum_UsageString == enum_Usage.SampleIndex.ToString()) return enum_Usage.SampleIndex;
      else if (enum_UsageString == enum_Usage.SampleName.ToString()) return enum_Usage.SampleName;
      else if (enum_UsageString == enum_Usage.SampleDescriptions.ToString()) return enum_Usage.SampleDescriptions;
      else if (enum_UsageString == enum_Usage.SampleRun_runDateTime.ToString()) return enum_Usage.SampleRun_runDateTime;
      else if (enum_UsageString == enum_Usage.SampleRunIndex.ToString()) return enum_Usage.SampleRunIndex;

      else if (enum_UsageString == enum_Usage.PageIndex.ToString()) return enum_Usage.PageIndex;
      else if (enum_UsageString == enum_Usage.TotalPage.ToString()) return enum_Usage.TotalPage;

      else if (enum_UsageString == enum_Usage.CurrentDate.ToString()) return enum_Usage.CurrentDate;
      else if (enum_UsageString == enum_Usage.CurrentDateTime.ToString()) return enum_Usage.CurrentDateTime;

      else if (enum_UsageString == enum_Usage.CombinedDisplayedObject.ToString()) return enum_Usage.CombinedDisplayedObject;

      else return enum_Usage.MultiLineRemark;
    }
    public enum enum_Usage_DetectorPeak_PrintedPage {Generic, AveragedData}    // To specify whether it is a chromatogram printed page or peak data printed page

    /// <summary>
    /// The Begin/End pairs feed the Width and Height properties as End minus Begin, which is
    /// negative when End is smaller. CopyFrom and Serialize carry them, but nothing else here reads
    /// them.
    /// </summary>
    public float time_Begin;
    public float response_Begin;
    public float time_End;
    public float response_End;

    /// <summary>
    /// Drives almost every branch in this class. It decides what Display draws, which sub-list
    /// CopyFrom, Serialize and DeSerialize handle, and which dialog ShowPropertiesDialog opens.
    /// Change it only together with filling the list that the new usage expects.
    /// </summary>
    public enum_Usage usage;
    /// <summary>
    /// Written and read right after usage. Only the DetectorPeak_PrintedPage branch of Display
    /// looks at it. Generic draws the referenced detector's filtered peak list; AveragedData draws
    /// a sample's standard components.
    /// </summary>
    public enum_Usage_DetectorPeak_PrintedPage usage_DetectorPeak_PrintedPage;
    /// <summary>
    /// Saved and copied for every usage. The Image branch of Display hands the whole object to
    /// GraphicRelateds.DisplayImage rather than reading this field itself.
    /// </summary>
    public string imageFileName;
    /// <summary>
    /// Holds the text lines, and every entry must be a string, because Serialize and
    /// DisplayMultiLineRemark cast each one. Only for MultiLineRemark is it the user's own text.
    /// The other text usages clear and refill it on each Display, so Serialize writes whatever the
    /// last paint left.
    /// </summary>
    public ArrayList remarks;
    /// <summary>
    /// Only family and style matter for drawn text, because DisplayMultiLineRemark chooses its own
    /// point size. DeSerialize passes it to MainForm.CheckToAdjustToSystemFont, which may replace
    /// it.
    /// </summary>
    public Font font;
    public Color color;
    public Color backColor;
    /// <summary>
    /// When true, Display draws a one-pixel black frame around the item and DisplayMultiLineRemark
    /// frames the text block.
    /// </summary>
    public bool needSurroundingRectangle;
    /// <summary>
    /// Holds this page's own copies of a detector's or calibration curve's display settings, so
    /// zooming on the page works on the copy. Only the list that matches usage is copied, saved or
    /// loaded.
    /// </summary>
    public DisplayedCurveList displayedCurveList;
    public CaliCurve.DisplayedCurveList displayedCurveList_CaliCurve;

    /// <summary>
    /// Selects the standard component whose calibration data the LCGC CaliData branch prints. It is
    /// -1 from the constructor until something assigns it.
    /// </summary>
    public int randomID_StdComponet_Sequence;

    /// <summary>
    /// Holds boxed int sample-run ids for the SelectedSamples and SummaryReport usages. CopyFrom
    /// and DeSerialize cast each entry to int, so entries of any other type throw
    /// InvalidCastException.
    /// </summary>
    public ArrayList selectedSamples;

    /// <summary>
    /// Column set for the peak-table usages. The Generic DetectorPeak branch of Display fills it
    /// with defaults when it is empty.
    /// </summary>
    public DisplayedPeakPropertyList displayedPeakPropertyList;
    /// <summary>
    /// Used only when usage is PageIndex; it draws itself into the item's rectangle.
    /// </summary>
    public PageIndexItemList pageIndexItemList;
    /// <summary>
    /// Template of text pieces and data fields for the CombinedDisplayedObject and
    /// SampleRunInformations usages; CreateDefault_combinedDisplayedObjectItemList builds the
    /// standard one.
    /// </summary>
    public CombinedDisplayedObjectItemList combinedDisplayedObjectItemList;

    /// <summary>
    /// Set once CheckToDeSerializeFromIdle has asked the owning SampleRun to load. It is cleared by
    /// CheckToReleaseLargeArrayForIdle, so load and release stay paired.
    /// </summary>
    public bool haveBeen_CheckToDeSerializeFromIdle; // To control the de-serialization process from idle

    /// <summary>
    /// Filled from ratios by GetLocationRectangle and turned back into ratios by SetLocationRatio.
    /// X and Y hold the left and top ratios; Width and Height hold the right and bottom ratios,
    /// measured from the reference rectangle's left and top edges.
    /// </summary>
    public RectangleF rectangleF_LocationRatio; // Relative ratios towards PrintedPage.marginsRectangle

    /// <summary>
    /// -1 here means "use the nearest parent object" for chromatograms, samples and sample runs.
    /// For calibration-curve usages it means no target, and Display then shows the missing-object
    /// text.
    /// </summary>
    public int randomID_DisplayedObject; // This is to refere to a DisplayObject data for displaying
    public int randomID_Sample; // This is to refere to a Sample ineach aucoSampler for displaying


    public CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight byArea_ByHeight_CaliCurve;
    public int displayedChannel_CaliCurve; // this could be the selected detector, Height, Area, etc.

    public int randomID_DisplayedObject_Sample_CaliCurve; // This is to refere to aPace curve data for displaying
    /// <summary>
    /// Display sets it to false whenever it cannot find the target. Nothing in this class sets it
    /// back to true.
    /// </summary>
    public bool referenced_randomID_DisplayedObject;

    /// <summary>
    /// A manual-reset event used as a flag that stays raised until cleared.
    /// CheckTo_InitialDisplayedRanges_* and Set_haveToReArrangeLayOut_* raise it. Display polls it
    /// without blocking, redraws the full curve rectangle, then resets it.
    /// </summary>
    public ManualResetEvent haveToReArrangeLayOut_DisplayedObject = new ManualResetEvent(false);




    // Following data members are not to be saved in hard disk:
    public GraphicsPath graphicsPath;
    /// <summary>
    /// Edge bands and corner spots around the drawn rectangle, filled by UpdateSizingGraphicsPaths;
    /// graphicsPath itself holds the whole rectangle. All nine are rebuilt in each Display that
    /// reaches the drawing code, and they are never saved.
    /// </summary>
    public GraphicsPath graphicsPath_Left;
    public GraphicsPath graphicsPath_Top;
    public GraphicsPath graphicsPath_Right;
    public GraphicsPath graphicsPath_Bottom;
    public GraphicsPath graphicsPath_LeftTop;
    public GraphicsPath graphicsPath_RightTop;
    public GraphicsPath graphicsPath_LeftBottom;
    public GraphicsPath graphicsPath_RightBottom;

    public bool graphicsPath_Drawed;
    public enum_HoveredPortion hoveredPortion;

    public DetectorData detectorData; // This is to be used to control the chromatogram created by eILessT2(Detector) routine for display

    /// <summary>
    /// The owning list assigns this through OwnerList. OnRecordChanged checks it for null, but
    /// IndexInList and IndexInList_1_Based dereference it directly, so those need the item to be in
    /// a list.
    /// </summary>
    private DisplayedObjectList ownerList;
    /// <summary>
    /// Display records this each time it paints. The zoom, expand, dialog and repaint methods read
    /// it, so they expect at least one Display call first.
    /// </summary>
    public PictureBox pictureBox_ToDisplay;
    /// <summary>
    /// Pixel rectangle of the item, recomputed from the ratios by GetLocationRectangle before each
    /// paint, zoom or dialog.
    /// </summary>
    public Rectangle locationRectangle;
    internal virtual DisplayedObjectList OwnerList
    {
      get{ return ownerList;}
      set{ ownerList = value;}
    }

    /// <summary>
    /// A new object refers to no other object (ids -1) and owns empty lists for every usage, so
    /// DeSerialize and CopyFrom can fill whichever its usage needs.
    /// </summary>
    public DisplayedObject(object parent) : base(parent)
    {
      // Starts unselected; the Activated setter later changes this through the same field.
      activated = false;  // not selected
      usage = enum_Usage.MultiLineRemark;
      imageFileName = "";
      remarks = new ArrayList();
      selectedSamples = new ArrayList();
      // Default text font. Its size is irrelevant for drawn remarks, because
      // DisplayMultiLineRemark refits the size.
      font = new Font("Arial", 10);
      color = Color.Black;
      backColor = Color.White;
      // Every sub-list exists from construction whatever the usage, so CopyFrom, DeSerialize and
      // Display can clear or fill any of them without a null check.
      displayedCurveList = new DisplayedCurveList(this);
      displayedCurveList_CaliCurve = new CaliCurve.DisplayedCurveList(this);
      displayedPeakPropertyList = new DisplayedPeakPropertyList(this);
      pageIndexItemList = new PageIndexItemList(this);
      combinedDisplayedObjectItemList = new CombinedDisplayedObjectItemList(this);
      // -1 in each reference id means no explicit target. Display then uses the parent object of
      // the needed type, or the missing-object text for calibration usages.
      randomID_StdComponet_Sequence = -1;
      randomID_DisplayedObject = -1;
      randomID_Sample = -1;
      randomID_DisplayedObject_Sample_CaliCurve = -1;
      // Default placement ratios for a new item, relative to the page's reference rectangle.
      rectangleF_LocationRatio = new RectangleF(0.1f, 0.1f, 0.3f, 0.1f);
    }

    /// <summary>
    /// Sets usage after the base constructor so the right defaults follow. Only
    /// CombinedDisplayedObject gets its item template here. A SampleRunInformations object needs an
    /// explicit call to CreateDefault_combinedDisplayedObjectItemList for the same template.
    /// </summary>
    public DisplayedObject(DisplayedObjectList displayedObjectList, enum_Usage usage) : this((object)displayedObjectList)
    {
      this.usage = usage;
      if (usage == enum_Usage.CombinedDisplayedObject)
        CreateDefault_combinedDisplayedObjectItemList();
    }

    /// <summary>
    /// Raises an ItemChanged notification on the owning list at this item's current index, so bound
    /// views refresh that one row. An item not yet in a list raises nothing.
    /// </summary>
    public virtual void OnRecordChanged() 
    {
      if (OwnerList != null)
        OwnerList.OnRecordChanged(new ListChangedEventArgs
         (ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
    }
    /// <summary>
    /// Rebuilds the caption template from scratch. It produces "(" SampleIndex "," SampleRunIndex
    /// ")" SampleName on the first line, "Run Date: " plus the run time on the second, and "User: "
    /// plus the user name on the third. For sample 3, run 2, this shows as "(3,2)" followed by the
    /// sample name. Any other usage leaves the list untouched.
    /// </summary>
    public void CreateDefault_combinedDisplayedObjectItemList()
    {
      if (usage == enum_Usage.CombinedDisplayedObject)
      {
        // Clearing first makes repeated calls idempotent instead of appending a second template.
        combinedDisplayedObjectItemList.Clear();

        CombinedDisplayedObjectItem combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.Text);
        // The first item never sets NewLine, so it keeps whatever the item constructor gives it.
        // Every later item states NewLine explicitly.
        combinedDisplayedObjectItem.Text = "(";
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.SampleIndex);
        combinedDisplayedObjectItem.NewLine = false;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.Text);
        combinedDisplayedObjectItem.Text = ",";
        combinedDisplayedObjectItem.NewLine = false;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.SampleRunIndex);
        combinedDisplayedObjectItem.NewLine = false;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.Text);
        combinedDisplayedObjectItem.Text = ")";
        combinedDisplayedObjectItem.NewLine = false;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.SampleName);
        combinedDisplayedObjectItem.NewLine = false;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.Text);
        // NewLine true starts a new line before the item, which is what splits the caption into
        // its three lines.
        combinedDisplayedObjectItem.Text = "Run Date: ";
        combinedDisplayedObjectItem.NewLine = true;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.SampleRun_runDateTime);
        combinedDisplayedObjectItem.NewLine = false;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.Text);
        combinedDisplayedObjectItem.Text = "User: ";
        combinedDisplayedObjectItem.NewLine = true;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.UserName);
        combinedDisplayedObjectItem.NewLine = false;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);
      }
      else if (usage == enum_Usage.SampleRunInformations)
      {
        // Same template as the CombinedDisplayedObject branch, so both usages start from identical
        // content.
        combinedDisplayedObjectItemList.Clear();

        CombinedDisplayedObjectItem combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.Text);
        combinedDisplayedObjectItem.Text = "(";
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.SampleIndex);
        combinedDisplayedObjectItem.NewLine = false;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.Text);
        combinedDisplayedObjectItem.Text = ",";
        combinedDisplayedObjectItem.NewLine = false;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.SampleRunIndex);
        combinedDisplayedObjectItem.NewLine = false;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.Text);
        combinedDisplayedObjectItem.Text = ")";
        combinedDisplayedObjectItem.NewLine = false;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.SampleName);
        combinedDisplayedObjectItem.NewLine = false;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.Text);
        combinedDisplayedObjectItem.Text = "Run Date: ";
        combinedDisplayedObjectItem.NewLine = true;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.SampleRun_runDateTime);
        combinedDisplayedObjectItem.NewLine = false;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.Text);
        combinedDisplayedObjectItem.Text = "User: ";
        combinedDisplayedObjectItem.NewLine = true;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);

        combinedDisplayedObjectItem = new CombinedDisplayedObjectItem(combinedDisplayedObjectItemList, CombinedDisplayedObjectItem.enum_Usage.UserName);
        combinedDisplayedObjectItem.NewLine = false;
        combinedDisplayedObjectItemList.Add(combinedDisplayedObjectItem);
      }
    }

    /// <summary>
    /// Refreshes this page's curve settings from the source detector and resets its displayed
    /// ranges. It is a no-op for usages without a curve. Copying must come before
    /// InitialDisplayedRanges, because the ranges are computed on the freshly copied list and would
    /// otherwise be overwritten by the copy.
    /// </summary>
    public void CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject()
    {
      if(usage == enum_Usage.DisplayedCurveList_PrintedPage)
      {
        DetectorData changingDetectorData = null;
        // With no explicit id, the chromatogram comes from the DetectorData this item sits under.
        // Otherwise the Sequence looks it up by this object.
        if(randomID_DisplayedObject == -1) changingDetectorData = (DetectorData)Get_ParentObject("DetectorData");
        else
        {
          Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
          changingDetectorData = parentSequence.Get_DetectorData(this);
        }
        if (changingDetectorData != null)
        {
          // The Generic purpose copies the detector's curve list as a whole, before both the
          // response and time-axis ranges are reinitialised.
          displayedCurveList.CopyFrom(changingDetectorData.displayedCurveList, DisplayedCurveList.enum_Purposes_CopyFrom.Generic);
          changingDetectorData.InitialDisplayedRanges(displayedCurveList);
          changingDetectorData.InitialDisplayedRanges_displayedTimeAxis(displayedCurveList);
        }
      }
      else if(usage == enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
      {
        // Calibration curves have no parent fallback. An id of -1 leaves changingDetectorData null
        // and nothing is copied.
        Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
        CaliCurve.DetectorData changingDetectorData = null;
        if (randomID_DisplayedObject != -1)    
          changingDetectorData = parentSequence.Get_DetectorData_CaliCurve(randomID_DisplayedObject);

        if (changingDetectorData != null)
        {
          displayedCurveList_CaliCurve.CopyFrom(changingDetectorData.displayedCurveList, CaliCurve.DisplayedCurveList.enum_Purposes_CopyFrom.Generic);
          changingDetectorData.InitialDisplayedRanges(displayedCurveList_CaliCurve);
          changingDetectorData.InitialDisplayedRanges_displayedTimeAxis(displayedCurveList_CaliCurve);
        }
      }
    }

    /// <summary>
    /// Copies settings from another item of any usage; usage is taken from the source first. Only
    /// the sub-list that matches the new usage is copied. Name, selection, owner list, picture box
    /// and graphics paths are not copied, and nothing from the base class is copied here.
    /// </summary>
    public void CopyFrom(DisplayedObject displayedObject)
    {
      usage = displayedObject.usage;
      usage_DetectorPeak_PrintedPage = displayedObject.usage_DetectorPeak_PrintedPage;

      imageFileName = displayedObject.imageFileName;

      time_Begin = displayedObject.time_Begin;
      response_Begin = displayedObject.response_Begin;
      time_End = displayedObject.time_End;
      response_End = displayedObject.response_End;

      // Remarks are copied entry by entry into this object's own list. The lists stay separate,
      // while the string entries themselves are shared.
      remarks.Clear();
      for (int i=0; i<displayedObject.remarks.Count; i++)
      {
        remarks.Add(displayedObject.remarks[i]);
      }

      // Builds a new Font from the source's family, size and style, so this object never holds the
      // source's Font instance.
      font = new Font(displayedObject.font.FontFamily, displayedObject.font.SizeInPoints, displayedObject.font.Style);

      color = displayedObject.color;
      backColor = displayedObject.backColor;
      needSurroundingRectangle = displayedObject.needSurroundingRectangle;
      // This branch runs after usage is overwritten, so it follows the source's usage, not the
      // previous one of this object.
      if(usage == enum_Usage.DisplayedCurveList_PrintedPage)
      {
        displayedCurveList.CopyFrom(displayedObject.displayedCurveList);
      }
      else if(usage == enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
      {
        displayedCurveList_CaliCurve.CopyFrom(displayedObject.displayedCurveList_CaliCurve);
      }
      else if(usage == enum_Usage.DetectorPeak_PrintedPage)
      {
        displayedPeakPropertyList.CopyFrom(displayedObject.displayedPeakPropertyList);
        randomID_StdComponet_Sequence = displayedObject.randomID_StdComponet_Sequence;
      }
      else if(usage == enum_Usage.DetectorPeak_SelectedSamples_PrintedPage
        || usage == enum_Usage.SummaryReport_PrintedPage)
      {
        displayedPeakPropertyList.CopyFrom(displayedObject.displayedPeakPropertyList);
        randomID_StdComponet_Sequence = displayedObject.randomID_StdComponet_Sequence;

        selectedSamples.Clear();
        for (int i=0; i<displayedObject.selectedSamples.Count; i++)
        {
          // The cast makes the copy fail fast on any non-int entry instead of storing a foreign
          // type.
          selectedSamples.Add((int)displayedObject.selectedSamples[i]);
        }
      }
      else if(usage == enum_Usage.PageIndex)
      {
        pageIndexItemList.CopyFrom(displayedObject.pageIndexItemList);
      }
      else if(usage == enum_Usage.CombinedDisplayedObject || usage == enum_Usage.SampleRunInformations)
      {
        combinedDisplayedObjectItemList.CopyFrom(displayedObject.combinedDisplayedObjectItemList);
      }

      // Copies the ratio rectangle member by member. Left and Top are read because on RectangleF
      // they equal X and Y.
      RectangleF temp_RectangleF = displayedObject.rectangleF_LocationRatio;
      rectangleF_LocationRatio.X = temp_RectangleF.Left;
      rectangleF_LocationRatio.Y = temp_RectangleF.Top;
      rectangleF_LocationRatio.Width = temp_RectangleF.Width;
      rectangleF_LocationRatio.Height = temp_RectangleF.Height;

      // References and calibration choices are copied for every usage, whether or not the current
      // usage reads them.
      randomID_DisplayedObject = displayedObject.randomID_DisplayedObject;
      randomID_Sample = displayedObject.randomID_Sample;
      byArea_ByHeight_CaliCurve = displayedObject.byArea_ByHeight_CaliCurve;
      displayedChannel_CaliCurve = displayedObject.displayedChannel_CaliCurve;
      randomID_StdComponet_Sequence = displayedObject.randomID_StdComponet_Sequence;
      randomID_DisplayedObject_Sample_CaliCurve = displayedObject.randomID_DisplayedObject_Sample_CaliCurve;
    }
    /// <summary>
    /// Writes the object's persistent state in a fixed order after the base class's fields, and
    /// DeSerialize reads back in exactly this order. The middle section depends on usage, so the
    /// reader must know usage before reaching it, which is why usage is written first.
    /// </summary>
    public override void Serialize(Stream stream, IFormatter formatter)
    {
      base.Serialize(stream, formatter);

      formatter.Serialize(stream, usage);
      formatter.Serialize(stream, usage_DetectorPeak_PrintedPage);
      formatter.Serialize(stream, imageFileName);

      formatter.Serialize(stream, time_Begin);
      formatter.Serialize(stream, response_Begin);
      formatter.Serialize(stream, time_End);
      formatter.Serialize(stream, response_End);

      // The count goes first so the reader knows how many strings follow. Each entry is cast to
      // string, so a non-string remark throws.
      formatter.Serialize(stream, remarks.Count);
      for (int i=0; i<remarks.Count; i++)
      {
        formatter.Serialize(stream, (string)remarks[i]);
      }

      formatter.Serialize(stream, font);
      formatter.Serialize(stream, color);
      formatter.Serialize(stream, backColor);
      formatter.Serialize(stream, needSurroundingRectangle);
      // Only the sub-list belonging to the current usage is written, and lists of other usages are
      // dropped from the stream. SummaryReport shares the selected-samples layout.
      if(usage == enum_Usage.DisplayedCurveList_PrintedPage)
      {
        displayedCurveList.Serialize(stream, formatter);
      }
      else if(usage == enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
      {
        displayedCurveList_CaliCurve.Serialize(stream, formatter);
      }
      else if(usage == enum_Usage.DetectorPeak_PrintedPage)
      {
        displayedPeakPropertyList.Serialize(stream, formatter);
      }
      else if(usage == enum_Usage.DetectorPeak_SelectedSamples_PrintedPage
        || usage == enum_Usage.SummaryReport_PrintedPage)
      {
        displayedPeakPropertyList.Serialize(stream, formatter);

        formatter.Serialize(stream, selectedSamples.Count);
        for (int i=0; i<selectedSamples.Count; i++)
        {
          formatter.Serialize(stream, selectedSamples[i]);
        }
      }
      else if(usage == enum_Usage.PageIndex)
      {
        pageIndexItemList.Serialize(stream, formatter);
      }
      else if(usage == enum_Usage.CombinedDisplayedObject || usage == enum_Usage.SampleRunInformations)
      {
        combinedDisplayedObjectItemList.Serialize(stream, formatter);
      }

      // Writes the four ratio values as plain floats. DeSerialize assigns them to X, Y, Width and
      // Height in the same order.
      formatter.Serialize(stream, rectangleF_LocationRatio.Left);
      formatter.Serialize(stream, rectangleF_LocationRatio.Top);
      formatter.Serialize(stream, rectangleF_LocationRatio.Width);
      formatter.Serialize(stream, rectangleF_LocationRatio.Height);

      // Every reference id is written for every usage. DeSerialize gates randomID_Sample on the
      // stream version, so older streams simply lack it.
      formatter.Serialize(stream, randomID_DisplayedObject);
      formatter.Serialize(stream, randomID_Sample);
      formatter.Serialize(stream, byArea_ByHeight_CaliCurve);
      formatter.Serialize(stream, displayedChannel_CaliCurve);
      formatter.Serialize(stream, randomID_StdComponet_Sequence);
      formatter.Serialize(stream, randomID_DisplayedObject_Sample_CaliCurve);
    }
    /// <summary>
    /// Reads fields in the order Serialize writes them, after the base class's own section. Each
    /// usage-dependent list is cleared before loading, so it ends up with only the stored items. It
    /// returns true on completion; formatter exceptions propagate to the caller. The load is marked
    /// unmodified at the end because it now matches what was stored.
    /// </summary>
    public override bool DeSerialize(Stream stream, IFormatter formatter)
    {
      base.DeSerialize(stream, formatter);

      // MainForm is fetched before reading so it is on hand for the font adjustment at the end.
      MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

      // Usage must be read first; it selects which sub-list section follows in the stream.
      usage = (enum_Usage)formatter.Deserialize(stream);
      usage_DetectorPeak_PrintedPage = (enum_Usage_DetectorPeak_PrintedPage)formatter.Deserialize(stream);
      imageFileName = (string)formatter.Deserialize(stream);

      time_Begin = (float)formatter.Deserialize(stream);
      response_Begin = (float)formatter.Deserialize(stream);
      time_End = (float)formatter.Deserialize(stream);
      response_End = (float)formatter.Deserialize(stream);

      // Clearing first keeps remarks from the constructor or an earlier load from mixing with the
      // stored lines.
      remarks.Clear();
      int remarksCount = (int)formatter.Deserialize(stream);
      for (int i=0; i<remarksCount; i++)
      {
        string remark = (string)formatter.Deserialize(stream);
        remarks.Add(remark);
      }

      font = (Font)formatter.Deserialize(stream);
      color = (Color)formatter.Deserialize(stream);
      backColor = (Color)formatter.Deserialize(stream);
      needSurroundingRectangle = (bool)formatter.Deserialize(stream);
      // Each branch must stay in step with the same branch in Serialize. A mismatch misreads every
      // later field.
      if(usage == enum_Usage.DisplayedCurveList_PrintedPage)
      {
        displayedCurveList.Clear();
        displayedCurveList.DeSerialize(stream, formatter);
      }
      else if(usage == enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
      {
        displayedCurveList_CaliCurve.Clear();
        displayedCurveList_CaliCurve.DeSerialize(stream, formatter);
      }
      else if(usage == enum_Usage.DetectorPeak_PrintedPage)
      {
        displayedPeakPropertyList.Clear();
        displayedPeakPropertyList.DeSerialize(stream, formatter);
      }
      else if(usage == enum_Usage.DetectorPeak_SelectedSamples_PrintedPage
        || usage == enum_Usage.SummaryReport_PrintedPage)
      {
        displayedPeakPropertyList.Clear();
        displayedPeakPropertyList.DeSerialize(stream, formatter);

        int selectedSamplesCount = (int)formatter.Deserialize(stream);
        selectedSamples.Clear();
        for (int i=0; i<selectedSamplesCount; i++)
        {
          int sampleRunRandomNumber = (int)formatter.Deserialize(stream);
          selectedSamples.Add(sampleRunRandomNumber);
        }
      }
      else if(usage == enum_Usage.PageIndex)
      {
        pageIndexItemList.Clear();
        pageIndexItemList.DeSerialize(stream, formatter);
      }
      else if(usage == enum_Usage.CombinedDisplayedObject || usage == enum_Usage.SampleRunInformations)
      {
        combinedDisplayedObjectItemList.Clear();
        combinedDisplayedObjectItemList.DeSerialize(stream, formatter);
      }

      // The ratios arrive in Left, Top, Width, Height order, which on RectangleF is the same as X,
      // Y, Width, Height.
      rectangleF_LocationRatio.X = (float)formatter.Deserialize(stream);
      rectangleF_LocationRatio.Y = (float)formatter.Deserialize(stream);
      rectangleF_LocationRatio.Width = (float)formatter.Deserialize(stream);
      rectangleF_LocationRatio.Height = (float)formatter.Deserialize(stream);

      randomID_DisplayedObject = (int)formatter.Deserialize(stream);
      // Only streams whose version_DeSerialize is 693 or more contain randomID_Sample. For older
      // ones the field keeps the constructor's -1.
      if (version_DeSerialize >= 693)
        randomID_Sample = (int)formatter.Deserialize(stream);
      byArea_ByHeight_CaliCurve = (CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight)formatter.Deserialize(stream);
      displayedChannel_CaliCurve = (int)formatter.Deserialize(stream);
      randomID_StdComponet_Sequence = (int)formatter.Deserialize(stream);
      randomID_DisplayedObject_Sample_CaliCurve = (int)formatter.Deserialize(stream);

      // Passes the loaded font by reference so MainForm can swap in a font this system can use.
      mainForm.CheckToAdjustToSystemFont(ref font);

      // Cleared so that loading alone does not make the item look changed.
      MemberModified = false;
      return true;
    }

    /// <summary>
    /// The setter returns early when the value is unchanged, so no list notification fires and the
    /// modified flag stays untouched. A real change notifies the owning list and marks the object
    /// modified.
    /// </summary>
    public virtual string Name
    {
      set
      {
        if (Name == value)
          return;
        name = value;
        OnRecordChanged();

        MemberModified = true;
      }
      get{ return name; }
    }
    /// <summary>
    /// Selection notifies the owning list so the view repaints the check mark. It does not set
    /// MemberModified, because Serialize never writes it.
    /// </summary>
    public bool Activated
    {
      set
      {
        if (Activated == value)
          return;

        activated = value;
        OnRecordChanged();
      }
      get { return activated; }
    }

    /// <summary>
    /// End minus Begin of the time pair; for example Begin 1.5 and End 4.0 give 2.5.
    /// </summary>
    public float Width
    {
      get { return time_End - time_Begin; }
    }
    public float Height
    {
      get { return response_End - response_Begin; }
    }
    /// <summary>
    /// Each ratio setter skips equal values, otherwise updates one member of
    /// rectangleF_LocationRatio, notifies the owning list and marks the object modified.
    /// SetLocationRatio therefore raises up to four separate notifications.
    /// </summary>
    public float LocationRatio_Left
    {
      set
      {
        if (LocationRatio_Left == value)
          return;

        rectangleF_LocationRatio.X = value;
        OnRecordChanged();

        MemberModified = true;
      }
      get { return rectangleF_LocationRatio.Left; }
    }
    public float LocationRatio_Top
    {
      set
      {
        if (LocationRatio_Top == value)
          return;

        rectangleF_LocationRatio.Y = value;
        OnRecordChanged();

        MemberModified = true;
      }
      get { return rectangleF_LocationRatio.Top; }
    }
    /// <summary>
    /// The right-edge ratio lives in the Width member. For example, margins Left 100, Width 600 and
    /// a right edge at 460 give 0.6.
    /// </summary>
    public float LocationRatio_Right
    {
      set
      {
        if (LocationRatio_Right == value)
          return;

        rectangleF_LocationRatio.Width = value;
        OnRecordChanged();

        MemberModified = true;
      }
      get { return rectangleF_LocationRatio.Width; }
    }
    /// <summary>
    /// The bottom-edge ratio lives in the Height member, measured from the reference rectangle's
    /// top.
    /// </summary>
    public float LocationRatio_Bottom
    {
      set
      {
        if (LocationRatio_Bottom == value)
          return;

        rectangleF_LocationRatio.Height = value;
        OnRecordChanged();

        MemberModified = true;
      }
      get { return rectangleF_LocationRatio.Height; }
    }

    /// <summary>
    /// Like the other setters, this skips unchanged values, then notifies and marks the object
    /// modified.
    /// </summary>
    public bool NeedSurroundingRectangle
    {
      set
      {
        if (NeedSurroundingRectangle == value)
          return;

        needSurroundingRectangle = value;
        OnRecordChanged();

        MemberModified = true;
      }
      get { return needSurroundingRectangle; }
    }

    /// <summary>
    /// Text colour for remarks. DisplayMultiLineRemark still draws the missing-object phrase in red
    /// whatever this holds.
    /// </summary>
    public Color Color
    {
      set
      {
        if (Color == value)
          return;

        color = value;
        OnRecordChanged();

        MemberModified = true;
      }
      get { return color; }
    }
    /// <summary>
    /// Fill colour painted under remark text before any lines are drawn.
    /// </summary>
    public Color BackColor
    {
      set
      {
        if (BackColor == value)
          return;

        backColor = value;
        OnRecordChanged();

        MemberModified = true;
      }
      get { return backColor; }
    }

    /// <summary>
    /// Position in the owning list counted from 1, so the first item gives 1. It throws if the item
    /// has no owner list.
    /// </summary>
    public int IndexInList_1_Based
    {
      get { return ownerList.IndexOf(this) + 1;}
    }
    
    /// <summary>
    /// Zero-based position. The PageIndex branch of Display uses 0 and 1 to tell its two positioned
    /// items apart.
    /// </summary>
    public int IndexInList
    {
      get { return ownerList.IndexOf(this);}
    }

    /// <summary>
    /// Chooses area-based or height-based calibration data. Update_detectorData_CaliCurve and the
    /// CaliData display pass it on.
    /// </summary>
    public CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight ByArea_ByHeight_CaliCurve
    {
      set
      {
        if (ByArea_ByHeight_CaliCurve == value)
          return;

        byArea_ByHeight_CaliCurve = value;
        OnRecordChanged();

        MemberModified = true;
      }
      get { return byArea_ByHeight_CaliCurve; }
    }
    /// <summary>
    /// Channel number handed to the calibration-data lookups in Display.
    /// </summary>
    public int DisplayedChannel_CaliCurve
    {
      set
      {
        if (DisplayedChannel_CaliCurve == value)
          return;

        displayedChannel_CaliCurve = value;
        OnRecordChanged();

        MemberModified = true;
      }
      get { return displayedChannel_CaliCurve; }
    }

    /// <summary>
    /// Adds the hover shapes around drawedRectangleF to the eight edge and corner paths.
    /// CreateGraphicsPaths must run first so they exist and are empty. If any step throws, it
    /// retries with a fixed 2-pixel band built from widened lines. A failure of that second attempt
    /// is swallowed, leaving the paths as they stand.
    /// </summary>
    public void UpdateSizingGraphicsPaths(RectangleF drawedRectangleF)
    {
      try
      {
        // The band width is twice the baseline-edge radius. For example, a radius of 3 gives
        // thickness 6 on a rectangle (100,50,200,80). The left band is then x 97..103, y 56..124,
        // and the top band is x 106..294, y 47..53, so edges stop short of the corners.
        float thickness = Peak.graphicsPath_BaselineEdgesRadious;
        thickness *= 2;

        // each edge is the band that widening its line by thickness gives (GDI+ under Mono does not widen)
        graphicsPath_Left.AddRectangle(new RectangleF(drawedRectangleF.Left-thickness/2, drawedRectangleF.Top+thickness, thickness, drawedRectangleF.Height-thickness*2));
        graphicsPath_Top.AddRectangle(new RectangleF(drawedRectangleF.Left+thickness, drawedRectangleF.Top-thickness/2, drawedRectangleF.Width-thickness*2, thickness));
        graphicsPath_Right.AddRectangle(new RectangleF(drawedRectangleF.Right-thickness/2, drawedRectangleF.Top+thickness, thickness, drawedRectangleF.Height-thickness*2));
        graphicsPath_Bottom.AddRectangle(new RectangleF(drawedRectangleF.Left+thickness, drawedRectangleF.Bottom-thickness/2, drawedRectangleF.Width-thickness*2, thickness));
        // Each corner spot is a circle one thickness across, whose bounding box starts one
        // thickness left of and above the corner x or y. With thickness 6 at corner (100,50) that
        // box is (94,44,6,6). Widening its outline with a pen of that thickness enlarges the hit
        // area.
        graphicsPath_LeftTop.AddEllipse(new RectangleF(drawedRectangleF.Left - thickness, drawedRectangleF.Top - thickness
          , thickness*1, thickness*1));
        graphicsPath_LeftTop.Widen(new Pen(Color.Black, thickness));
        graphicsPath_RightTop.AddEllipse(new RectangleF(drawedRectangleF.Right - thickness, drawedRectangleF.Top - thickness
          , thickness*1, thickness*1));
        graphicsPath_RightTop.Widen(new Pen(Color.Black, thickness));
        graphicsPath_LeftBottom.AddEllipse(new RectangleF(drawedRectangleF.Left - thickness, drawedRectangleF.Bottom - thickness
          , thickness*1, thickness*1));
        graphicsPath_LeftBottom.Widen(new Pen(Color.Black, thickness));
        graphicsPath_RightBottom.AddEllipse(new RectangleF(drawedRectangleF.Right - thickness, drawedRectangleF.Bottom - thickness
          , thickness*1, thickness*1));
        graphicsPath_RightBottom.Widen(new Pen(Color.Black, thickness));
      }
      catch
      {
        try
        {
          // In the retry, each edge is a line inset by 2 at both ends, widened by a 2-pixel pen
          // into a thin band, with the same corner scheme at size 2.
          float thickness = 2;

          graphicsPath_Left.AddLine(drawedRectangleF.Left, drawedRectangleF.Top+thickness, drawedRectangleF.Left, drawedRectangleF.Bottom-thickness);
          graphicsPath_Left.Widen(new Pen(Color.Black, thickness));
          graphicsPath_Top.AddLine(drawedRectangleF.Left+thickness, drawedRectangleF.Top, drawedRectangleF.Right-thickness, drawedRectangleF.Top);
          graphicsPath_Top.Widen(new Pen(Color.Black, thickness));
          graphicsPath_Right.AddLine(drawedRectangleF.Right, drawedRectangleF.Top+thickness, drawedRectangleF.Right, drawedRectangleF.Bottom-thickness);
          graphicsPath_Right.Widen(new Pen(Color.Black, thickness));
          graphicsPath_Bottom.AddLine(drawedRectangleF.Left+thickness, drawedRectangleF.Bottom, drawedRectangleF.Right-thickness, drawedRectangleF.Bottom);
          graphicsPath_Bottom.Widen(new Pen(Color.Black, thickness));
          graphicsPath_LeftTop.AddEllipse(new RectangleF(drawedRectangleF.Left - thickness, drawedRectangleF.Top - thickness
            , thickness*1, thickness*1));
          graphicsPath_LeftTop.Widen(new Pen(Color.Black, thickness));
          graphicsPath_RightTop.AddEllipse(new RectangleF(drawedRectangleF.Right - thickness, drawedRectangleF.Top - thickness
            , thickness*1, thickness*1));
          graphicsPath_RightTop.Widen(new Pen(Color.Black, thickness));
          graphicsPath_LeftBottom.AddEllipse(new RectangleF(drawedRectangleF.Left - thickness, drawedRectangleF.Bottom - thickness
            , thickness*1, thickness*1));
          graphicsPath_LeftBottom.Widen(new Pen(Color.Black, thickness));
          graphicsPath_RightBottom.AddEllipse(new RectangleF(drawedRectangleF.Right - thickness, drawedRectangleF.Bottom - thickness
            , thickness*1, thickness*1));
          graphicsPath_RightBottom.Widen(new Pen(Color.Black, thickness));
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Reuses existing path objects by resetting them, and allocates only those that are null, for
    /// example after ClearGraphicsPaths. Display calls this on every paint before adding the new
    /// shapes.
    /// </summary>
    public void CreateGraphicsPaths()
    {
      if (graphicsPath == null) graphicsPath = new GraphicsPath();
      else graphicsPath.Reset();
      if (graphicsPath_Left == null) graphicsPath_Left = new GraphicsPath();
      else graphicsPath_Left.Reset();
      if (graphicsPath_Top == null) graphicsPath_Top = new GraphicsPath();
      else graphicsPath_Top.Reset();
      if (graphicsPath_Right == null) graphicsPath_Right = new GraphicsPath();
      else graphicsPath_Right.Reset();
      if (graphicsPath_Bottom == null) graphicsPath_Bottom = new GraphicsPath();
      else graphicsPath_Bottom.Reset();
      if (graphicsPath_LeftTop == null) graphicsPath_LeftTop = new GraphicsPath();
      else graphicsPath_LeftTop.Reset();
      if (graphicsPath_RightTop == null) graphicsPath_RightTop = new GraphicsPath();
      else graphicsPath_RightTop.Reset();
      if (graphicsPath_LeftBottom == null) graphicsPath_LeftBottom = new GraphicsPath();
      else graphicsPath_LeftBottom.Reset();
      if (graphicsPath_RightBottom == null) graphicsPath_RightBottom = new GraphicsPath();
      else graphicsPath_RightBottom.Reset();
    }
    /// <summary>
    /// Disposes every path and sets it to null, so the next CreateGraphicsPaths allocates fresh
    /// ones. Until then hit tests against these fields see null.
    /// </summary>
    public void ClearGraphicsPaths()
    {
      if (graphicsPath != null) {graphicsPath.Dispose(); graphicsPath = null;}
      if (graphicsPath_Left != null) {graphicsPath_Left.Dispose(); graphicsPath_Left = null;}
      if (graphicsPath_Top != null) {graphicsPath_Top.Dispose(); graphicsPath_Top = null;}
      if (graphicsPath_Right != null) {graphicsPath_Right.Dispose(); graphicsPath_Right = null;}
      if (graphicsPath_Bottom != null) {graphicsPath_Bottom.Dispose(); graphicsPath_Bottom = null;}
      if (graphicsPath_LeftTop != null) {graphicsPath_LeftTop.Dispose(); graphicsPath_LeftTop = null;}
      if (graphicsPath_RightTop != null) {graphicsPath_RightTop.Dispose(); graphicsPath_RightTop = null;}
      if (graphicsPath_LeftBottom != null) {graphicsPath_LeftBottom.Dispose(); graphicsPath_LeftBottom = null;}
      if (graphicsPath_RightBottom != null) {graphicsPath_RightBottom.Dispose(); graphicsPath_RightBottom = null;}
    }
    /// <summary>
    /// Turns the stored ratios into a pixel rectangle through GraphicRelateds.GetLocationRectangle.
    /// PageIndex items are placed against the whole page rectangle, because they sit in the margin
    /// area. All other items are placed against the margins rectangle. SetLocationRatio uses the
    /// same choice of reference.
    /// </summary>
    public void GetLocationRectangle()
    {
      PrintedPage parentPrintedPage = (PrintedPage)Get_ParentObject("PrintedPage");

      Rectangle temp_RectangleToCalculateRatio;
      if (usage == enum_Usage.PageIndex)
      {
        temp_RectangleToCalculateRatio = parentPrintedPage.locationRectangle;
      }
      else
      {
        temp_RectangleToCalculateRatio = parentPrintedPage.marginsRectangle;
      }
      locationRectangle = GraphicRelateds.GetLocationRectangle(temp_RectangleToCalculateRatio, rectangleF_LocationRatio);
    }
    /// <summary>
    /// Inverse of GetLocationRectangle: stores the given pixel rectangle as ratios of the same
    /// reference rectangle, through the notifying setters. For example, margins (100,100,600,800)
    /// and a rectangle from (160,180) to (460,580) give Left 0.1, Top 0.1, Right 0.6 and Bottom
    /// 0.6.
    /// </summary>
    public void SetLocationRatio(RectangleF newLocationRectangle)
    {
      PrintedPage parentPrintedPage = (PrintedPage)Get_ParentObject("PrintedPage");

      Rectangle temp_RectangleToCalculateRatio;
      if (usage == enum_Usage.PageIndex)
      {
        temp_RectangleToCalculateRatio = parentPrintedPage.locationRectangle;
      }
      else
      {
        temp_RectangleToCalculateRatio = parentPrintedPage.marginsRectangle;
      }
      // Float division means a zero-width or zero-height reference gives infinite or NaN ratios
      // rather than an exception.
      LocationRatio_Left = (float)(newLocationRectangle.Left-temp_RectangleToCalculateRatio.Left) / temp_RectangleToCalculateRatio.Width;
      LocationRatio_Top = (float)(newLocationRectangle.Top-temp_RectangleToCalculateRatio.Top) / temp_RectangleToCalculateRatio.Height;
      LocationRatio_Right = (float)(newLocationRectangle.Right-temp_RectangleToCalculateRatio.Left) / temp_RectangleToCalculateRatio.Width;
      LocationRatio_Bottom = (float)(newLocationRectangle.Bottom-temp_RectangleToCalculateRatio.Top) / temp_RectangleToCalculateRatio.Height;
    }
    /// <summary>
    /// Makes sure the data behind this item is loaded before drawing. For chromatogram and peak
    /// usages, it asks the owning SampleRun to load, passing the sequence name, once until the
    /// matching release. Calibration-curve usages ask the sample's calculations on every call.
    /// Items with no target do nothing.
    /// </summary>
    public void CheckToDeSerializeFromIdle()
    {
      Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");

      if(usage == enum_Usage.DisplayedCurveList_PrintedPage || usage == enum_Usage.DetectorPeak_PrintedPage)
      {
        DetectorData changingDetectorData = null;
        if(randomID_DisplayedObject == -1) changingDetectorData = (DetectorData)Get_ParentObject("DetectorData");
        else
        {
          changingDetectorData = parentSequence.Get_DetectorData(this);
        }
        if (changingDetectorData != null)
        {
          // The flag keeps repeated paints from asking the SampleRun to load again until
          // CheckToReleaseLargeArrayForIdle clears it.
          if(!haveBeen_CheckToDeSerializeFromIdle)
          {
            SampleRun parentSampleRun = (SampleRun)changingDetectorData.Get_ParentObject("SampleRun");
            parentSampleRun.CheckToDeSerializeFromIdle(parentSequence.Name);
            haveBeen_CheckToDeSerializeFromIdle = true;
          }
        }
      }
      else if(usage == enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
      {
        // Here the calibration sample comes from randomID_DisplayedObject_Sample_CaliCurve, or
        // from the parent Sample when that is -1.
        Sample parentSample = null;
        if(randomID_DisplayedObject_Sample_CaliCurve == -1) parentSample = (Sample)Get_ParentObject("Sample");
        else parentSample = parentSequence.Get_Sample(randomID_DisplayedObject_Sample_CaliCurve);
          
        if(parentSample != null) parentSample.calculations.CheckToDeSerializeFromIdle(parentSequence.Name);
      }
    }
    /// <summary>
    /// Counterpart of CheckToDeSerializeFromIdle. It releases the SampleRun's large arrays only if
    /// this item loaded them, then clears the flag so the next paint loads again. The calibration
    /// branch has no flag and calls the release every time.
    /// </summary>
    public void CheckToReleaseLargeArrayForIdle()
    {
      Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");

      if(usage == enum_Usage.DisplayedCurveList_PrintedPage || usage == enum_Usage.DetectorPeak_PrintedPage)
      {
        DetectorData changingDetectorData = null;
        if(randomID_DisplayedObject == -1) changingDetectorData = (DetectorData)Get_ParentObject("DetectorData");
        else
        {
          changingDetectorData = parentSequence.Get_DetectorData(this);
        }
        if (changingDetectorData != null)
        {
          if(haveBeen_CheckToDeSerializeFromIdle)
          {
            SampleRun parentSampleRun = (SampleRun)changingDetectorData.Get_ParentObject("SampleRun");
            parentSampleRun.CheckToReleaseLargeArrayForIdle();
            haveBeen_CheckToDeSerializeFromIdle = false;
          }
        }
      }
      else if(usage == enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
      {
        Sample parentSample = null;
        if(randomID_DisplayedObject_Sample_CaliCurve == -1) parentSample = (Sample)Get_ParentObject("Sample");
        else parentSample = parentSequence.Get_Sample(randomID_DisplayedObject_Sample_CaliCurve);
          
        if(parentSample != null) parentSample.calculations.CheckToReleaseLargeArrayForIdle();
      }
    }
    /// <summary>
    /// Paints the item into gf if its rectangle meets clipRectangle; otherwise it returns without
    /// drawing or touching the hover paths. It resolves the target for the current usage and draws
    /// curves, peak tables, image or text. A missing target gives the red missing-object line. It
    /// then rebuilds the hover paths and draws the optional frame and the selection check mark.
    /// pictureBox_ToDisplay may be null, which the curve branches treat as a full redraw.
    /// </summary>
    public void Display(PictureBox pictureBox_ToDisplay, Graphics gf, Rectangle clipRectangle, Rectangle primaryScreen_Bounds, Printings.enum_DisplaySurface displaySurface)
    {
      MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
      // The rectangle is recomputed first so ratio changes since the last paint take effect
      // immediately.
      GetLocationRectangle();

      this.pictureBox_ToDisplay = pictureBox_ToDisplay;

      if(locationRectangle.IntersectsWith(clipRectangle))
      {
        Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
        RectangleF temp_RectangleF = new RectangleF((float)locationRectangle.Left, (float)locationRectangle.Top
          , (float)locationRectangle.Width, (float)locationRectangle.Height);
        
        // Loads idle sample-run data before any branch reads it, whichever usage follows.
        CheckToDeSerializeFromIdle();
        if(usage == enum_Usage.DisplayedCurveList_PrintedPage)
        {
          DetectorData changingDetectorData = null;
          if(randomID_DisplayedObject == -1) changingDetectorData = (DetectorData)Get_ParentObject("DetectorData");
          else
          {
            changingDetectorData = parentSequence.Get_DetectorData(this);
          }
          if (changingDetectorData != null)
          {
            // A zero timeout only reads the flag. Because the event is manual-reset, it stays
            // raised until the Reset below.
            bool haveToReArrangeLayOut = haveToReArrangeLayOut_DisplayedObject.WaitOne(0, true);
            Rectangle temp_locationRectangle;
            temp_locationRectangle = locationRectangle;

            Rectangle adjustedClipRectangle;
            // adjustedClipRectangle is the part of the item that actually needs repainting;
            // Intersect leaves it empty when nothing overlaps.
            adjustedClipRectangle = new Rectangle(locationRectangle.Left, locationRectangle.Top
              , locationRectangle.Width, locationRectangle.Height);
            adjustedClipRectangle.Intersect(clipRectangle);
              
            // A pending rearrangement, or no picture box (as when printing), forces a full redraw
            // of the item rectangle. Otherwise only the clipped part is redrawn, and nothing is
            // drawn when that part is empty.
            if (haveToReArrangeLayOut || pictureBox_ToDisplay == null)
              changingDetectorData.Draw_DisplayedCurveList(displayedCurveList, pictureBox_ToDisplay, this, temp_locationRectangle, gf, temp_locationRectangle, true, true, System.Windows.Forms.Screen.PrimaryScreen.Bounds);
            else if (!adjustedClipRectangle.IsEmpty)
              changingDetectorData.Draw_DisplayedCurveList(displayedCurveList, pictureBox_ToDisplay, this, temp_locationRectangle, gf, adjustedClipRectangle, haveToReArrangeLayOut, true, System.Windows.Forms.Screen.PrimaryScreen.Bounds);

            // Reset only after the full redraw has been issued, so a flag raised meanwhile is not
            // lost before it is used.
            if (haveToReArrangeLayOut)
              haveToReArrangeLayOut_DisplayedObject.Reset();
          }
          else
          {
            // The item's remarks are replaced by the phrase, which DisplayMultiLineRemark draws in
            // red.
            remarks.Clear();
            remarks.Add(mainForm.phraseList["No object referenced"]);
            DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
            referenced_randomID_DisplayedObject = false;
          }

        }
        else if(usage == enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
        {
          // Calibration curves are looked up only by id; there is no parent fallback as for
          // chromatograms.
          Sequence parentSeuqence = (Sequence)Get_ParentObject("Sequence");
          CaliCurve.DetectorData changingDetectorData = null;
          if (randomID_DisplayedObject != -1)    
            changingDetectorData = parentSeuqence.Get_DetectorData_CaliCurve(randomID_DisplayedObject);
          if (changingDetectorData != null)
          {
            bool haveToReArrangeLayOut = haveToReArrangeLayOut_DisplayedObject.WaitOne(0, true);
            Rectangle temp_locationRectangle;
            temp_locationRectangle = locationRectangle;
        
            Rectangle adjustedClipRectangle;
            adjustedClipRectangle = new Rectangle(locationRectangle.Left, locationRectangle.Top
              , locationRectangle.Width, locationRectangle.Height);
            adjustedClipRectangle.Intersect(clipRectangle);

            if (haveToReArrangeLayOut || pictureBox_ToDisplay == null)
              changingDetectorData.Draw_DisplayedCurveList(displayedCurveList_CaliCurve, pictureBox_ToDisplay, this, temp_locationRectangle, gf, temp_locationRectangle, true, true, System.Windows.Forms.Screen.PrimaryScreen.Bounds);
            else if (!adjustedClipRectangle.IsEmpty)
              changingDetectorData.Draw_DisplayedCurveList(displayedCurveList_CaliCurve, pictureBox_ToDisplay, this, temp_locationRectangle, gf, adjustedClipRectangle, haveToReArrangeLayOut, true, System.Windows.Forms.Screen.PrimaryScreen.Bounds);

            if (haveToReArrangeLayOut)
              haveToReArrangeLayOut_DisplayedObject.Reset();
          }
          else
          {
            remarks.Clear();
            remarks.Add(mainForm.phraseList["No object referenced"]);
            DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
            referenced_randomID_DisplayedObject = false;
          }
        }
        else if(usage == enum_Usage.DisplayedCurveList_CaliData_PrintedPage)
        {
          // LCGC data comes from the chosen standard component, GPC data from the standards' first
          // by-area curve. Any other standards usage draws nothing here.
          if (parentSequence.standards.usage == Standards.enum_Usage.LCGC)
          {
            CaliCurve.DetectorData changingDetectorData = null;
            if (randomID_DisplayedObject != -1)
            {
              changingDetectorData = parentSequence.Get_DetectorData_CaliCurve(randomID_DisplayedObject);
            }
            if (changingDetectorData != null)
            {
              StdComponet temp_StdComponet = parentSequence.standards.Get_StdComponet_randomID_StdComponet(randomID_StdComponet_Sequence);

              Sample parentSeample = null;
              if (randomID_DisplayedObject_Sample_CaliCurve == -1)
              { 
                parentSeample = (Sample)Get_ParentObject("Sample");
              }
              else
              {
                parentSeample = parentSequence.Get_Sample(randomID_DisplayedObject_Sample_CaliCurve);
              }
              // The cali-data rows arrive as a string list; each row's Name becomes one remark
              // line, so one row draws as one line.
              ChromManager.STRINGList temp_CaliDataList = temp_StdComponet.GetCaliData(byArea_ByHeight_CaliCurve, parentSeample, displayedChannel_CaliCurve);
              
              remarks.Clear();
              for (int i=0; i<temp_CaliDataList.Count; i++) remarks.Add(temp_CaliDataList[i].Name);
              DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
            }
            else
            {
              remarks.Clear();
              remarks.Add(mainForm.phraseList["No object referenced"]);
              DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
              referenced_randomID_DisplayedObject = false;
            }
          }
          else if (parentSequence.standards.usage == Standards.enum_Usage.GPC)
          {
            CaliCurve.DetectorData changingDetectorData;
            // GPC always uses the first by-area calibration curve, whatever
            // randomID_DisplayedObject holds.
            changingDetectorData = parentSequence.standards.caliCurveList_ByArea[0];
            if (changingDetectorData != null)
            {
              Sample temp_Sample = null;
              if (randomID_DisplayedObject_Sample_CaliCurve == -1)
              { 
                temp_Sample = (Sample)Get_ParentObject("Sample");
              }
              else
              {
                temp_Sample = parentSequence.Get_Sample(randomID_DisplayedObject_Sample_CaliCurve);
              }
              ChromManager.STRINGList temp_CaliDataList = parentSequence.standards.GetCaliData_GPC(byArea_ByHeight_CaliCurve, temp_Sample, displayedChannel_CaliCurve);

              remarks.Clear();
              for (int i=0; i<temp_CaliDataList.Count; i++) remarks.Add(temp_CaliDataList[i].Name);

              DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
            }
          }
        }
        else if(usage == enum_Usage.DetectorPeak_PrintedPage)
        {
          DetectorData changingDetectorData = null;

          // Generic draws the referenced detector's filtered peak list; AveragedData draws a
          // sample's standard components.
          if (usage_DetectorPeak_PrintedPage == enum_Usage_DetectorPeak_PrintedPage.Generic)
          {
            if (randomID_DisplayedObject == -1) changingDetectorData = (DetectorData)Get_ParentObject("DetectorData");
            else
            {
              changingDetectorData = parentSequence.Get_DetectorData(this);
            }
            if (changingDetectorData != null)
            {
              // An empty column list is filled with defaults on first display: Generic for LCGC,
              // and for GPC the standard or unknown set according to the parent sample's
              // calculations usage.
              if (displayedPeakPropertyList.Count == 0)
              {
                if (parentSequence.standards.usage == Standards.enum_Usage.LCGC)
                  displayedPeakPropertyList.UpdateDefaultList(ChromManager.PeakList.enum_Usage.Generic);
                else if (parentSequence.standards.usage == Standards.enum_Usage.GPC)
                {
                  Sample theSample = (Sample)Get_ParentObject("Sample");
                  if (theSample.calculations_usage == Calculations.enum_Usage.Standard)
                    displayedPeakPropertyList.UpdateDefaultList(ChromManager.PeakList.enum_Usage.Generic_GPC_Standard);
                  else if (theSample.calculations_usage == Calculations.enum_Usage.Unknown)
                    displayedPeakPropertyList.UpdateDefaultList(ChromManager.PeakList.enum_Usage.Generic_GPC_Unknown);
                }
              }
              // Draws with the detector's own peakListViewFilters, so a filter change on the
              // detector also changes the printed table.
              changingDetectorData.DrawPeakList_Filtered(displayedPeakPropertyList, pictureBox_ToDisplay, this, locationRectangle, gf, changingDetectorData.peakListViewFilters);
            }
            else
            {
              remarks.Clear();
              remarks.Add(mainForm.phraseList["No object referenced"]);
              DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
              referenced_randomID_DisplayedObject = false;
            }
          }
          else if (usage_DetectorPeak_PrintedPage == enum_Usage_DetectorPeak_PrintedPage.AveragedData)
          {
            // AveragedData has no parent fallback, and an id of -1 reaches Get_Sample directly.
            Sample theSample = parentSequence.Get_Sample(randomID_DisplayedObject_Sample_CaliCurve);
            if (theSample != null)
            {
              theSample.Draw_StdComponetList(displayedPeakPropertyList, pictureBox_ToDisplay, this, locationRectangle, gf);
            }
            else
            {
              remarks.Clear();
              remarks.Add(mainForm.phraseList["No object referenced"]);
              DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
              referenced_randomID_DisplayedObject = false;
            }
          }
        }
        else if(usage == enum_Usage.DetectorPeak_SelectedSamples_PrintedPage)
        {
          // Both multi-sample tables hand drawing to the Sequence, which uses this object's column
          // list and the selected samples.
          parentSequence.Draw_DetectorPeak_SelectedSamples_PrintedPage(displayedPeakPropertyList, pictureBox_ToDisplay, this, locationRectangle, gf);
        }
        else if(usage == enum_Usage.SummaryReport_PrintedPage)
        {
          parentSequence.Draw_SummaryReport_PrintedPage(displayedPeakPropertyList, pictureBox_ToDisplay, this, locationRectangle, gf);
        }
        else if(usage == enum_Usage.SampleName || usage == enum_Usage.SampleDescriptions || usage == enum_Usage.SampleIndex)
        {
          Sample theSample = null;
          // Samples resolve like chromatograms: the parent Sample when the id is -1, otherwise the
          // Sequence lookup.
          if(randomID_DisplayedObject == -1) theSample = (Sample)Get_ParentObject("Sample");
          else
          {
            theSample = parentSequence.Get_Sample(randomID_DisplayedObject);
          }
          if (theSample != null)
          {
            remarks.Clear();
            if(usage == enum_Usage.SampleName) remarks.Add(theSample.Name);
            else if(usage == enum_Usage.SampleDescriptions)
            {
              // Each sample description becomes its own line.
              for (int i=0; i<theSample.descriptions.Count; i++) remarks.Add(theSample.descriptions[i].ToString());
            }
            else if(usage == enum_Usage.SampleIndex) remarks.Add(theSample.IndexInList_1_Based.ToString());
            DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
          }
          else
          {
            remarks.Clear();
            remarks.Add(mainForm.phraseList["No object referenced"]);
            DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
            referenced_randomID_DisplayedObject = false;
          }
        }
        else if(usage == enum_Usage.SampleRunIndex || usage == enum_Usage.SampleRun_runDateTime)
        {
          SampleRun sampleRun = null;

          if(randomID_DisplayedObject == -1) sampleRun = (SampleRun)Get_ParentObject("SampleRun");
          else
          {
            sampleRun = parentSequence.Get_SampleRun(randomID_DisplayedObject);
          }
          if (sampleRun != null)
          {
            remarks.Clear();
            if(usage == enum_Usage.SampleRunIndex) remarks.Add(sampleRun.IndexInList_1_Based.ToString());
            else if(usage == enum_Usage.SampleRun_runDateTime) 
            {
              DateTime runDateTime = sampleRun.runDateTime;
              // DateTime.ToString uses the current culture's general format, so the printed run
              // time follows the machine's regional settings.
              remarks.Add(runDateTime.ToString());
            }
            DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
          }
          else
          {
            remarks.Clear();
            remarks.Add(mainForm.phraseList["No object referenced"]);
            DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
            referenced_randomID_DisplayedObject = false;
          }
        }
        else if(usage == enum_Usage.SequenceName || usage == enum_Usage.SequenceDescriptions || usage == enum_Usage.InstrumentDescriptions || usage == enum_Usage.OperationDescriptions)
        {
          remarks.Clear();
          if(usage == enum_Usage.SequenceName) 
          {
            // The sequence name holds a file path; only the file-name part is printed.
            remarks.Add(Path.GetFileName(parentSequence.Name));
          }
          else if(usage == enum_Usage.SequenceDescriptions)
          {
            for (int i=0; i<parentSequence.descriptions.Count; i++) remarks.Add(parentSequence.descriptions[i].ToString());
          }
          else if(usage == enum_Usage.InstrumentDescriptions)
          {
            for (int i=0; i<parentSequence.instrumentDescriptions.Count; i++) remarks.Add(parentSequence.instrumentDescriptions[i].ToString());
          }
          else if(usage == enum_Usage.OperationDescriptions)
          {
            for (int i=0; i<parentSequence.operationDescriptions.Count; i++) remarks.Add(parentSequence.operationDescriptions[i].ToString());
          }
          DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
        }
        else if(usage == enum_Usage.Image)
        {
          // Drawing of images is left to GraphicRelateds, which receives this whole object.
          GraphicRelateds.DisplayImage(this, temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
        }
        else if(usage == enum_Usage.MultiLineRemark)
        {
          DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
        }
        else if(usage == enum_Usage.UserName)
        {
          remarks.Clear();

          // The identity name has the form "MACHINE\operator"; Path.GetFileName keeps the part
          // after the backslash, here "operator".
          WindowsIdentity identity = WindowsIdentity.GetCurrent();
          remarks.Add(Path.GetFileName(identity.Name));
          DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
        }
        else if(usage == enum_Usage.CurrentDate)
        {
          remarks.Clear();

          DateTime currentDateTime = DateTime.Now;
          // Builds year:month:day with no zero padding, so a single-digit month or day prints as
          // one digit.
          remarks.Add(currentDateTime.Year.ToString() + ":" + currentDateTime.Month.ToString() + ":" + currentDateTime.Day.ToString());

          DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
        }
        else if(usage == enum_Usage.CurrentDateTime)
        {
          remarks.Clear();

          DateTime currentDateTime = DateTime.Now;
          remarks.Add(currentDateTime.ToString());

          DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
        }
        else if(usage == enum_Usage.PageIndex)
        {
          PrintedPage parentPrintedPage = (PrintedPage)Get_ParentObject("PrintedPage");
          Rectangle marginRectangle = parentPrintedPage.marginsRectangle;
          // This local holds the page rectangle, not the item's field of the same name.
          Rectangle locationRectangle = parentPrintedPage.locationRectangle;

          // Item 0 belongs in the top margin. If its bottom reaches below the margins' top, it is
          // resized to half of the gap between page top and margin top, ending at the margin top.
          // For example, page top 0 and margin top 100 give Y 50 and height 50.
          if (IndexInList == 0)
          {
            if (temp_RectangleF.Bottom > marginRectangle.Top)
            {
              // Adjust its airthmatic:
              int temp_Height = (int)((marginRectangle.Top - locationRectangle.Top) / 2);
              temp_RectangleF.Y = marginRectangle.Top - temp_Height;
              temp_RectangleF.Height = temp_Height;
              // The corrected rectangle is stored back as ratios and reread, so the next paint
              // starts from the fixed position.
              SetLocationRatio(temp_RectangleF);
              GetLocationRectangle();
            }
          }
          else if (IndexInList == 1)
          {
            // Item 1 belongs in the bottom margin. If its top lies above the margins' bottom, it
            // is placed at the margin bottom with half the bottom gap as its height. For example,
            // margin bottom 1000 and page bottom 1100 give Y 1000 and height 50.
            if (temp_RectangleF.Top < marginRectangle.Bottom)
            {
              temp_RectangleF.Y = marginRectangle.Bottom;
              if (temp_RectangleF.Y + temp_RectangleF.Height > locationRectangle.Bottom)
                temp_RectangleF.Height = locationRectangle.Bottom - marginRectangle.Bottom;

              // Adjust its airthmatic:
              int temp_Height = (int)((locationRectangle.Bottom - marginRectangle.Bottom) / 2);
              // These assignments set the final position and height used below.
              temp_RectangleF.Y = marginRectangle.Bottom;
              temp_RectangleF.Height = temp_Height;
              
              SetLocationRatio(temp_RectangleF);
              GetLocationRectangle();
            }
          }
          // Draws into temp_RectangleF, which holds the corrected rectangle whenever an adjustment
          // happened above.
          pageIndexItemList.Display(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
        }
        else if(usage == enum_Usage.CombinedDisplayedObject
          || usage == enum_Usage.SampleRunInformations)
        {
          PrintedPage parentPrintedPage = (PrintedPage)Get_ParentObject("PrintedPage");
          Rectangle marginRectangle = parentPrintedPage.marginsRectangle;
          Rectangle locationRectangle = parentPrintedPage.locationRectangle;

          // The item list draws its text pieces and data fields into the item's rectangle.
          combinedDisplayedObjectItemList.Display(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
        }
        else if(usage == enum_Usage.TotalPage)
        {
          PrintedPageList parentPrintedPageList = (PrintedPageList)Get_ParentObject("PrintedPageList");

          remarks.Clear();
          // Prints the number of pages in the parent printed page list.
          remarks.Add(parentPrintedPageList.Count.ToString());
          DisplayMultiLineRemark(temp_RectangleF, gf, primaryScreen_Bounds, displaySurface);
        }
        // Hover shapes are rebuilt after drawing, from the field locationRectangle: the whole
        // rectangle plus the edge and corner bands.
        CreateGraphicsPaths();
        graphicsPath.AddRectangle(locationRectangle);
        UpdateSizingGraphicsPaths(locationRectangle);

        Pen redPen = new Pen(new SolidBrush(Color.Black), 1);
        // The frame is drawn on top of whatever the usage drew.
        if(NeedSurroundingRectangle)
        {
          gf.DrawRectangle(redPen, locationRectangle);
        }
        // A selected item shows a check mark image centred in its rectangle. The image is read
        // from the Images folder under the system directory on every paint.
        if(Activated)
        {
          int centerX = locationRectangle.Left + locationRectangle.Width/2;
          int centerY = locationRectangle.Top + locationRectangle.Height/2;

          Image tempImage = MainForm.Image_FromFile(mainForm.systemDirectory + "\\Images\\CheckMark" + ".bmp");

          Rectangle tempRectangle = new Rectangle(centerX - tempImage.Size.Width/2, centerY - tempImage.Size.Height/2, tempImage.Size.Width, tempImage.Size.Height);
          gf.DrawImage(tempImage, tempRectangle);
        }
      }
    }
    /// <summary>
    /// Draws remarks as equal-height lines filling drawedRectangleF, with one font size chosen so
    /// the longest line fits. With no remarks it shows the "New Remark" phrase in red inside a red
    /// frame. The background is filled first, so text from earlier paints does not show through.
    /// </summary>
    public void DisplayMultiLineRemark(RectangleF drawedRectangleF, Graphics gf, Rectangle primaryScreen_Bounds, Printings.enum_DisplaySurface displaySurface)
    {
      gf.FillRectangle(new SolidBrush(BackColor), drawedRectangleF);

      // "Longest" is measured in characters, not rendered width, and the first line wins ties. The
      // placeholder phrase is used only when the list is empty.
      string theLongestRemark = "";
      MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
      theLongestRemark = mainForm.phraseList["New Remark"];
      if(remarks.Count > 0) theLongestRemark = (string)remarks[0];
      for (int i=1; i<remarks.Count; i++)
      {
        if( ((string)remarks[i]).Length > theLongestRemark.Length ) theLongestRemark = (string)remarks[i];
      }

      SizeF tempSizeF;
      // Tries sizes from 72 points down, one point per step. For example, three remarks in a
      // 300x90 rectangle stop at the first size whose longest line measures under 300 wide and
      // under 30 tall.
      int fontSize = 72;
      Font currentFont = null;

      while(true)
      {
        currentFont = new Font(font.FontFamily, fontSize, font.Style);
        // Size 1 is accepted without measuring, so the loop always ends even if nothing fits.
        if(fontSize == 1) break;
        tempSizeF = gf.MeasureString(theLongestRemark, currentFont);
        if(remarks.Count <= 0)
        {
          if(tempSizeF.Width < drawedRectangleF.Width && tempSizeF.Height < drawedRectangleF.Height)
          {
            break;
          }
        }
        else
        {
          // With lines present, each line gets its share of the height, so more lines force
          // smaller text.
          if(tempSizeF.Width < drawedRectangleF.Width && tempSizeF.Height < drawedRectangleF.Height / remarks.Count) break;
        }
        fontSize--;
      }

      Font adjustedFont = new Font(font.FontFamily, fontSize, font.Style);
      if(remarks.Count > 0)
      {
        // The slice height is truncated to whole pixels: 100 pixels for 3 lines gives 33 each,
        // leaving 1 pixel unused at the bottom.
        int height_EachRemark = (int)(drawedRectangleF.Height / remarks.Count);
        for (int i=0; i<remarks.Count; i++)
        {
          RectangleF remarkRectangleF = new RectangleF(drawedRectangleF.Left, drawedRectangleF.Top + height_EachRemark * i, drawedRectangleF.Width, (float)(height_EachRemark));
          // Lines equal to the translated missing-object phrase are drawn in red so a broken
          // reference stands out; others use Color.
          if((string)remarks[i] == mainForm.phraseList["No object referenced"])
          {
            gf.DrawString((string)remarks[i], adjustedFont, new SolidBrush(Color.Red), remarkRectangleF);
          }
          else
          {
            gf.DrawString((string)remarks[i], adjustedFont, new SolidBrush(Color), remarkRectangleF);
          }
        }
        if(NeedSurroundingRectangle)
        {
          Pen redPen = new Pen(new SolidBrush(Color.Black), 1);
          gf.DrawRectangle(redPen, drawedRectangleF.Left, drawedRectangleF.Top, drawedRectangleF.Width, drawedRectangleF.Height);
        }
      }
      else
      {
        // The placeholder and its red frame show an empty remark item while editing.
        gf.DrawString(theLongestRemark, adjustedFont, new SolidBrush(Color.Red), drawedRectangleF);
        Pen redPen = new Pen(new SolidBrush(Color.Red), 1);
        gf.DrawRectangle(redPen, drawedRectangleF.Left, drawedRectangleF.Top, drawedRectangleF.Width, drawedRectangleF.Height);
      }
    }


    // This function is called by the owner-form when the selectedRectangle in zooming:
    public void UpdateDisplayedDataRanges(Rectangle selectedRectangle)
    {
      // Applies a zoom rectangle to every curve that shows both its curve and its axis, and to the
      // time axis. It then repaints the item on the print module picture box. pictureBox_ToDisplay
      // must have been set by an earlier Display, since its type is read without a null check.
      GetLocationRectangle();

      if(usage == enum_Usage.DisplayedCurveList_PrintedPage)
      {
        DetectorData changingDetectorData = null;
        Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
        if(randomID_DisplayedObject == -1) changingDetectorData = (DetectorData)Get_ParentObject("DetectorData");
        else
        {
          changingDetectorData = parentSequence.Get_DetectorData(this);
        }
        if (changingDetectorData != null)
        {
          for (int i = 0; i < displayedCurveList.Count; i++)
          {
            DisplayedCurve displayedCurveTemp = (DisplayedCurve)displayedCurveList[i];
            // Hidden curves, or curves without a shown axis, keep their ranges, so zooming changes
            // only what is visible.
            if (displayedCurveTemp.CurveDisplayed && displayedCurveTemp.AxisDisplayed)
			        displayedCurveTemp.UpdateDisplayedDataRange(selectedRectangle);
          }
          // The time axis is zoomed for every chromatogram item, whatever the per-curve flags say.
          displayedCurveList.displayedTimeAxis.UpdateDisplayedDataRange(selectedRectangle);

          // The picture box is recognised by its type name, so a renamed or derived print module
          // class is not repainted here.
          if(pictureBox_ToDisplay.GetType().Name == "PictureBox_PrintModule")
          {
            PictureBox_PrintModule pictureBox_PrintModule = (PictureBox_PrintModule)pictureBox_ToDisplay;
            // Invalidates 2 pixels beyond the left and top and 1 beyond the right and bottom so
            // the frame is repainted too. For example, (100,50,200,80) becomes (98,48,203,83).
            pictureBox_PrintModule.Invalidate(new Rectangle(locationRectangle.Left-2, locationRectangle.Top-2, locationRectangle.Width+3, locationRectangle.Height+3));
            pictureBox_PrintModule.Update();
          }
        }
      }
      else if(usage == enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
      {
        Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
        CaliCurve.DetectorData changingDetectorData = null;
        if (randomID_DisplayedObject != -1)
          changingDetectorData = parentSequence.Get_DetectorData_CaliCurve(randomID_DisplayedObject);

        if (changingDetectorData != null)
        {
          // The curve list's mutex is held only while its curves change; the time axis is updated
          // after it is released.
          displayedCurveList_CaliCurve.tobeExclusivelyUsed.WaitOne();
          for (int i = 0; i < displayedCurveList_CaliCurve.Count; i++)
          {
            CaliCurve.DisplayedCurve displayedCurveTemp = displayedCurveList_CaliCurve[i];
            if (displayedCurveTemp.CurveDisplayed && displayedCurveTemp.AxisDisplayed)
              displayedCurveTemp.UpdateDisplayedDataRange(selectedRectangle);
          }
          displayedCurveList_CaliCurve.tobeExclusivelyUsed.ReleaseMutex();
          displayedCurveList_CaliCurve.displayedTimeAxis.UpdateDisplayedDataRange(selectedRectangle);
          
          if(pictureBox_ToDisplay.GetType().Name == "PictureBox_PrintModule")
          {
            PictureBox_PrintModule pictureBox_PrintModule = (PictureBox_PrintModule)pictureBox_ToDisplay;
            pictureBox_PrintModule.Invalidate(new Rectangle(locationRectangle.Left-2, locationRectangle.Top-2, locationRectangle.Width+3, locationRectangle.Height+3));
            pictureBox_PrintModule.Update();
          }
        }
      }
    }
    // This function is called by the owner-form when the selectedRectangle in zooming:
    public void ExpandDisplayedDataRanges(float factor)
    {
      // Same walk as UpdateDisplayedDataRanges, but each displayed range and the time axis are
      // scaled by factor instead of set from a rectangle. It has the same need for an earlier
      // Display.
      GetLocationRectangle();

      if (usage == enum_Usage.DisplayedCurveList_PrintedPage)
      {
        DetectorData changingDetectorData = null;
        Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
        if (randomID_DisplayedObject == -1) changingDetectorData = (DetectorData)Get_ParentObject("DetectorData");
        else
        {
          changingDetectorData = parentSequence.Get_DetectorData(this);
        }
        if (changingDetectorData != null)
        {
          for (int i = 0; i < displayedCurveList.Count; i++)
          {
            DisplayedCurve displayedCurveTemp = (DisplayedCurve)displayedCurveList[i];
            if (displayedCurveTemp.CurveDisplayed && displayedCurveTemp.AxisDisplayed)
              displayedCurveTemp.ExpandDisplayedDataRange(factor);
          }
          displayedCurveList.displayedTimeAxis.ExpandDisplayedDataRange(factor);

          if (pictureBox_ToDisplay.GetType().Name == "PictureBox_PrintModule")
          {
            PictureBox_PrintModule pictureBox_PrintModule = (PictureBox_PrintModule)pictureBox_ToDisplay;
            pictureBox_PrintModule.Invalidate(new Rectangle(locationRectangle.Left - 2, locationRectangle.Top - 2, locationRectangle.Width + 3, locationRectangle.Height + 3));
            pictureBox_PrintModule.Update();
          }
        }
      }
      else if (usage == enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
      {
        Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
        CaliCurve.DetectorData changingDetectorData = null;
        if (randomID_DisplayedObject != -1)
          changingDetectorData = parentSequence.Get_DetectorData_CaliCurve(randomID_DisplayedObject);

        if (changingDetectorData != null)
        {
          displayedCurveList_CaliCurve.tobeExclusivelyUsed.WaitOne();
          for (int i = 0; i < displayedCurveList_CaliCurve.Count; i++)
          {
            CaliCurve.DisplayedCurve displayedCurveTemp = displayedCurveList_CaliCurve[i];
            if (displayedCurveTemp.CurveDisplayed && displayedCurveTemp.AxisDisplayed)
              displayedCurveTemp.ExpandDisplayedDataRange(factor);
          }
          displayedCurveList_CaliCurve.tobeExclusivelyUsed.ReleaseMutex();
          displayedCurveList_CaliCurve.displayedTimeAxis.ExpandDisplayedDataRange(factor);
          
          if (pictureBox_ToDisplay.GetType().Name == "PictureBox_PrintModule")
          {
            PictureBox_PrintModule pictureBox_PrintModule = (PictureBox_PrintModule)pictureBox_ToDisplay;
            pictureBox_PrintModule.Invalidate(new Rectangle(locationRectangle.Left - 2, locationRectangle.Top - 2, locationRectangle.Width + 3, locationRectangle.Height + 3));
            pictureBox_PrintModule.Update();
          }
        }
      }
    }
    /// <summary>
    /// Opens the settings dialog that fits the usage, owned by the picture box. Curve and
    /// calibration dialogs open only when their target exists. DetectorPeak, SelectedSamples and
    /// SummaryReport items open no dialog here. Each dialog is disposed as soon as it closes.
    /// </summary>
    public void ShowPropertiesDialog()
    {
      GetLocationRectangle();

      MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
      if(usage == enum_Usage.DisplayedCurveList_PrintedPage)
      {
        DetectorData changingDetectorData = null;
        Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
        if(randomID_DisplayedObject == -1) changingDetectorData = (DetectorData)Get_ParentObject("DetectorData");
        else
        {
          changingDetectorData = parentSequence.Get_DetectorData(this);
        }
        if (changingDetectorData != null)
        {
          ChromManager.DisplayedCurveList_Form displayedCurveList_Form = new DisplayedCurveList_Form(displayedCurveList, mainForm);
          // The curve dialog edits displayedCurveList in place; the OK result triggers no extra
          // action here.
          if(displayedCurveList_Form.ShowDialog(pictureBox_ToDisplay) == DialogResult.OK)
          {
            if(pictureBox_ToDisplay.GetType().Name == "PictureBox_PrintModule")
            {
              PictureBox_PrintModule pictureBox_PrintModule = (PictureBox_PrintModule)pictureBox_ToDisplay;
            }
          }
          displayedCurveList_Form.Dispose();
        }
      }
      else if(usage == enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
      {
        Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
        CaliCurve.DetectorData changingDetectorData = null;
        if(randomID_DisplayedObject != -1) changingDetectorData = parentSequence.Get_DetectorData_CaliCurve(randomID_DisplayedObject);

        if (changingDetectorData != null)
        {
          CaliCurve.DisplayedCurveList_Form displayedCurveList_Form = new CaliCurve.DisplayedCurveList_Form(displayedCurveList_CaliCurve, mainForm);
          displayedCurveList_Form.ShowDialog(pictureBox_ToDisplay);
          displayedCurveList_Form.Dispose();
        }
      }
      else if(usage == enum_Usage.DisplayedCurveList_CaliData_PrintedPage)
      {
        Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
        CaliCurve.DetectorData changingDetectorData = null;
        if(randomID_DisplayedObject != -1) changingDetectorData = parentSequence.Get_DetectorData_CaliCurve(randomID_DisplayedObject);

        if (changingDetectorData != null)
        {
          CaliData_Form caliData_Form = new CaliData_Form(this, mainForm);
          caliData_Form.ShowDialog(pictureBox_ToDisplay);
          caliData_Form.Dispose();
        }
      }
      else if(usage == enum_Usage.PageIndex)
      {
        PageIndex_Form pageIndex_Form = new PageIndex_Form(this, mainForm);
        // OK hands this item to the print module's CopyFrom_pageIndexItemList, so page-index edits
        // reach that code.
        if(pageIndex_Form.ShowDialog(pictureBox_ToDisplay) == DialogResult.OK)
        {
          PrintModule parentPrintModule = (PrintModule)Get_ParentObject("PrintModule");
          parentPrintModule.CopyFrom_pageIndexItemList(this);
        }
        pageIndex_Form.Dispose();
      }
      else if(usage == enum_Usage.CombinedDisplayedObject || usage == enum_Usage.SampleRunInformations)
      {
        CombinedDisplayedObject_Form combinedDisplayedObject_Form = new CombinedDisplayedObject_Form(this, mainForm);
        // OK fetches the print module and does nothing further here.
        if(combinedDisplayedObject_Form.ShowDialog(pictureBox_ToDisplay) == DialogResult.OK)
        {
          PrintModule parentPrintModule = (PrintModule)Get_ParentObject("PrintModule");
        }
        combinedDisplayedObject_Form.Dispose();
      }
      else if(usage == enum_Usage.CurrentDate
        || usage == enum_Usage.CurrentDateTime
        || usage == enum_Usage.Image
        || usage == enum_Usage.MultiLineRemark
        || usage == enum_Usage.PageIndex
        || usage == enum_Usage.SampleDescriptions
        || usage == enum_Usage.SampleIndex
        || usage == enum_Usage.SampleName
        || usage == enum_Usage.SampleRun_runDateTime
        || usage == enum_Usage.SampleRunIndex
        || usage == enum_Usage.SequenceDescriptions
        || usage == enum_Usage.InstrumentDescriptions
        || usage == enum_Usage.OperationDescriptions
        || usage == enum_Usage.SequenceName
        || usage == enum_Usage.TotalPage
        || usage == enum_Usage.UserName)
      {
        // All plain text, date and image usages share one generic property form.
        DisplayedObjectForm displayedObject_PrintModule_Form = new DisplayedObjectForm(this);
        displayedObject_PrintModule_Form.ShowDialog(pictureBox_ToDisplay);
        displayedObject_PrintModule_Form.Dispose();
      }
    }
    /// <summary>
    /// Clears the print module's hovered item and repaints this item's area with the same 2-pixel
    /// margin as the zoom methods. It needs pictureBox_ToDisplay from an earlier Display.
    /// </summary>
    public void UpdateDislay()
    {
      // Update background if graph size and location are updated:
      if(pictureBox_ToDisplay.GetType().Name == "PictureBox_PrintModule")
      {
        PictureBox_PrintModule pictureBox_PrintModule = (PictureBox_PrintModule)pictureBox_ToDisplay;
        // Dropping the hovered reference makes the picture box stop treating this item as hovered.
        pictureBox_PrintModule.displayedObject_Hovered = null;
        pictureBox_PrintModule.Invalidate(new Rectangle(locationRectangle.Left-2, locationRectangle.Top-2, locationRectangle.Width+3, locationRectangle.Height+3));
        pictureBox_PrintModule.Update();
      }
    }
    /// <summary>
    /// Called with a chromatogram whose ranges were reset; acts only if this page item shows that
    /// detector. The match is by the parent DetectorData's randomID when the id is -1, and by
    /// randomID_DisplayedObject otherwise.
    /// </summary>
    public void CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(DetectorData changingDetectorData)
    {
      if(usage == enum_Usage.DisplayedCurveList_PrintedPage)
      {
        bool changed = false;
        if(randomID_DisplayedObject == -1)
        {
          DetectorData parentDetectorData = (DetectorData)Get_ParentObject("DetectorData");
          if(parentDetectorData != null && parentDetectorData.randomID == changingDetectorData.randomID) changed = true;
        }
        else if(randomID_DisplayedObject == changingDetectorData.randomID) changed = true;

        if(changed)
        {
          // The InitialDisplayedRanges copy purpose is passed before the ranges are reset, and the
          // time axis is not reinitialised here.
          displayedCurveList.CopyFrom(changingDetectorData.displayedCurveList
            , DisplayedCurveList.enum_Purposes_CopyFrom.InitialDisplayedRanges);
          changingDetectorData.InitialDisplayedRanges(displayedCurveList);

          MemberModified = true;
          // Marks the object modified and raises the rearrange flag, so the next Display redraws
          // the whole rectangle instead of only the clip.
          haveToReArrangeLayOut_DisplayedObject.Set();
        }
      }
    }
    /// <summary>
    /// Calibration-curve version of the method above, matched by the same randomID rule.
    /// </summary>
    public void CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage_CaliCurve(CaliCurve.DetectorData changingDetectorData)
    {
      if(usage == enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
      {
        bool changed = false;
        if(randomID_DisplayedObject == -1)
        {
          CaliCurve.DetectorData parentDetectorData = (CaliCurve.DetectorData)Get_ParentObject("DetectorData");
          if(parentDetectorData != null && parentDetectorData.randomID == changingDetectorData.randomID) changed = true;
        }
        else if(randomID_DisplayedObject == changingDetectorData.randomID) changed = true;

        if(changed)
        {
          displayedCurveList_CaliCurve.CopyFrom(changingDetectorData.displayedCurveList
            , CaliCurve.DisplayedCurveList.enum_Purposes_CopyFrom.InitialDisplayedRanges);
          changingDetectorData.InitialDisplayedRanges(displayedCurveList_CaliCurve);

          MemberModified = true;
          haveToReArrangeLayOut_DisplayedObject.Set();
        }
      }
    }
    /// <summary>
    /// Takes a fresh copy of the parent DetectorData's curve settings and marks the ranges as
    /// saved. It also stores the detector's randomID, so later lookups go through the Sequence
    /// instead of the parent fallback.
    /// </summary>
    public void Refresh_DisplayedObject_enum_Usage_DisplayedCurveList()
    {
      if(usage == enum_Usage.DisplayedCurveList_PrintedPage)
      {
        DetectorData temp_detectorData = (DetectorData)Get_ParentObject("DetectorData");
        if(temp_detectorData != null)
        {
          displayedCurveList.CopyFrom(temp_detectorData.displayedCurveList, DisplayedCurveList.enum_Purposes_CopyFrom.Generic);
          displayedCurveList.displayedRangeSaved = true;
          randomID_DisplayedObject = temp_detectorData.randomID;
        }
      }
    }
    /// <summary>
    /// Same refresh for calibration curves. It needs an existing id, because calibration targets
    /// are never found through the parent.
    /// </summary>
    public void Refresh_DisplayedObject_enum_Usage_DisplayedCurveList_CaliCurve()
    {
      if(usage == enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
      {
        Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
        CaliCurve.DetectorData changingDetectorData = null;
        if(randomID_DisplayedObject != -1) changingDetectorData = parentSequence.Get_DetectorData_CaliCurve(randomID_DisplayedObject);

        if (changingDetectorData != null)
        {
          displayedCurveList_CaliCurve.CopyFrom(changingDetectorData.displayedCurveList, CaliCurve.DisplayedCurveList.enum_Purposes_CopyFrom.Generic);
          displayedCurveList_CaliCurve.displayedRangeSaved = true;
          randomID_DisplayedObject = changingDetectorData.randomID;
        }
      }
    }
    /// <summary>
    /// Prepares a full re-layout: hover paths are disposed, and for curve usages the rearrange flag
    /// is raised and the list's zooming and scrolling controls are disposed. Until the next
    /// Display, the paths are null.
    /// </summary>
    public void Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage()
    {
      ClearGraphicsPaths();
      if(usage == enum_Usage.DisplayedCurveList_PrintedPage)
      {
        haveToReArrangeLayOut_DisplayedObject.Set();
        displayedCurveList.DisposeZommingAndScrollingControls();
      }
      else if(usage == enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
      {
        haveToReArrangeLayOut_DisplayedObject.Set();
        displayedCurveList_CaliCurve.DisposeZommingAndScrollingControls();
      }
    }
    /// <summary>
    /// Copies placement, page-index items and colours through the notifying setters, so only
    /// differing values fire notifications and set MemberModified. The font is replaced directly
    /// from the source's family, size and style, without notification.
    /// </summary>
    public void CopyFrom_pageIndexItemList(DisplayedObject displayedObject_From)
    {
      LocationRatio_Left = displayedObject_From.LocationRatio_Left;
      LocationRatio_Top = displayedObject_From.LocationRatio_Top;
      LocationRatio_Right = displayedObject_From.LocationRatio_Right;
      LocationRatio_Bottom = displayedObject_From.LocationRatio_Bottom;
      pageIndexItemList.CopyFrom_pageIndexItemList(displayedObject_From.pageIndexItemList);
      Color = displayedObject_From.Color;
      BackColor = displayedObject_From.BackColor;
      font = new Font(displayedObject_From.font.FontFamily, displayedObject_From.font.SizeInPoints, displayedObject_From.font.Style);
    }
    /// <summary>
    /// Binds the item to the calibration curve that the Sequence finds for this by-area/by-height
    /// choice and component. It copies that curve's settings, records its id and resets both
    /// ranges. It returns false and changes nothing when no curve is found.
    /// </summary>
    public bool Update_detectorData_CaliCurve(StdComponet stdComponet_Sequence)
    {
      Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
      CaliCurve.DetectorData temp_DetectorData = parentSequence.Get_DetectorData_CaliCurve(byArea_ByHeight_CaliCurve, stdComponet_Sequence);
      if (temp_DetectorData != null)
      {
        displayedCurveList_CaliCurve.CopyFrom(temp_DetectorData.displayedCurveList
          , CaliCurve.DisplayedCurveList.enum_Purposes_CopyFrom.Generic);
        randomID_DisplayedObject = temp_DetectorData.randomID;

        temp_DetectorData.InitialDisplayedRanges(displayedCurveList_CaliCurve);
        temp_DetectorData.InitialDisplayedRanges_displayedTimeAxis(displayedCurveList_CaliCurve);
        return true;
      }
      return false;
    }
    /// <summary>
    /// GPC version: binds to the standards' first by-area calibration curve, copies its settings,
    /// records its id and resets the ranges. It returns false only when that entry is null.
    /// </summary>
    public bool Update_detectorData_CaliCurve_GPC()
    {
      Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
      CaliCurve.DetectorData changingDetectorData = parentSequence.standards.caliCurveList_ByArea[0];
      if (changingDetectorData != null)
      {
        displayedCurveList_CaliCurve.CopyFrom(changingDetectorData.displayedCurveList
            , CaliCurve.DisplayedCurveList.enum_Purposes_CopyFrom.Generic);
        randomID_DisplayedObject = changingDetectorData.randomID;
  
        changingDetectorData.InitialDisplayedRanges(displayedCurveList_CaliCurve);
        changingDetectorData.InitialDisplayedRanges_displayedTimeAxis(displayedCurveList_CaliCurve);
        return true;
      }
      return false;
    }

  }
}
