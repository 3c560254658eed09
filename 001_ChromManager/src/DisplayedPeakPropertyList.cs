/*
 * Holds the ordered columns of a peak table drawn on a printed page, each with a width stored as a
 * fraction of the owning DisplayedObject's width. UpdateDefaultList rebuilds the columns for a
 * peak-list usage, Select marks a default subset as selected, and the static GetPeakPropertyNames
 * gives the names available for a displayed object. Every insertion or removal through List
 * notifies ListChanged subscribers and sets MemberModified. Serialize and DeSerialize write and
 * read the settings and entries in one fixed order. The mouse handlers share hover and drag state:
 * On_MouseMove hit-tests headers and follows a drag, and On_MouseUp commits it by moving the
 * column in the list or by changing its width and then renormalising all widths.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using DevExpress.Utils;

namespace ChromManager
{
    [Serializable]
	public partial class DisplayedPeakPropertyList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
        /// <summary>
        /// Starts false. With the three fields below it, this makes up the list-level settings that
        /// CopyFrom copies and that Serialize writes right after the base data, in field order.
        /// DeSerialize reads them back in that same order, so reordering them in one method and not
        /// the other shifts every later value read from the stream.
        /// </summary>
        public bool		displayAllPeaks = false;
        /// <summary>
        /// Starts true. Like displayAllPeaks, it is carried over by CopyFrom and round-tripped by
        /// Serialize and DeSerialize.
        /// </summary>
        public bool		needSurroundingRectangle = true;
        /// <summary>
        /// Two plain ints that default to 0 until assigned. They are copied by CopyFrom and
        /// serialized third and fourth among the list settings.
        /// </summary>
        public int		begin_IndexInList_Filtered_FromAll_1_Based;
        public int      end_IndexInList_Filtered_FromAll_1_Based;

        // During Designing
        public MainForm mainForm;
        /// <summary>
        /// Fallback for Select and UpdateDefaultList when Get_ParentObject("Sequence") returns
        /// null. If both are null, the summary and averaged branches of those methods fall into
        /// their LCGC column sets.
        /// </summary>
        public Sequence sequenceForReference;   // For default reference (MainForm.sequence may be null)

        /// <summary>
        /// Backing delegate for the ListChanged event. The event's add and remove accessors combine
        /// handlers into it, OnRecordChanged invokes it, and it stays null while there are no
        /// subscribers.
        /// </summary>
        private ListChangedEventHandler bc;
     
		// Mouse Events For "DisplayedPeakPropert Header Moving & Sizing" only
		public DisplayedPeakProperty displayedPeakProperty_Hovered;
		public  Point			   point_MouseDown;
		public  Point			   point_MouseMove_Pre;
        

        // Mouse Status
		public enum enum_MouseStatus
		{
			/// <summary>
			/// Idle state. On_MouseMove only hit-tests the headers and picks a cursor, and
			/// On_MouseUp puts the list back into this state after every release.
			/// </summary>
			Pointer,
			/// <summary>
			/// Dragging a header's body. On release, On_MouseUp moves the entry to a new position
			/// in the list and leaves its width alone.
			/// </summary>
			Move_DisplayedPeakProperty_graphicsPath,
			/// <summary>
			/// Dragging the left or right edge of a header. On_MouseMove and On_MouseUp treat the
			/// two edge states the same way: the same cursor, and on release a recomputed width
			/// ratio.
			/// </summary>
			Move_DisplayedPeakProperty_graphicsPath_Left,
			Move_DisplayedPeakProperty_graphicsPath_Right,
		};

		/// <summary>
		/// Current drag mode. The constructor and On_MouseUp set it to Pointer, and On_MouseMove
		/// branches on it.
		/// </summary>
		public  enum_MouseStatus		mouseStatus;

		/// <summary>
		/// Entry being dragged. On_MouseUp commits a move or resize only while this is non-null,
		/// and then clears it.
		/// </summary>
		public  DisplayedPeakProperty   displayedPeakProperty_Moving;

        /// <summary>
        /// The main form is taken from the parent chain, so captions can be looked up.
        /// </summary>
        public DisplayedPeakPropertyList(object parent) : base(parent)
        {
            // The cast throws InvalidCastException if the parent returned is of some other type. A
            // null result just leaves mainForm null.
            mainForm = (MainForm)Get_ParentObject("MainForm");
            // A new list starts idle, so the first mouse move over it only does hover detection.
            mouseStatus = enum_MouseStatus.Pointer;
        }
		/// <summary>
		/// Bounds of the outline last drawn for the dragged entry. On_MouseUp takes its Left as the
		/// drop position for a move and its Width as the new width for an edge resize.
		/// </summary>
		public  RectangleF			    locationRectangle_Prev_displayedPeakProperty_Moving;
		/// <summary>
		/// Set once that outline has been drawn. On_MouseUp changes order or widths only when this
		/// is true, so a release before any outline was drawn leaves the list as it was. Release
		/// always resets it to false.
		/// </summary>
		public  bool				    drawed_locationRectangle_Prev_displayedPeakProperty_Moving = false;

        #region Static
        /// <summary>
        /// Returns, as strings in display order, the peak property names offered for a displayed
        /// object. It first maps the object's usage to a PeakList usage. For a detector-peak
        /// printed page, that mapping also depends on the sequence's standards type and on the
        /// sample's calculation usage. It then fills a list for that usage. A combination that
        /// matches no mapping branch keeps the Generic default and so gets the single-run names.
        /// </summary>
        public static ArrayList GetPeakPropertyNames(Sequence sequence, DisplayedObject displayedObject)
        {
            // Must keep the sequence here because Sequence maybe NULL
            PeakList.enum_Usage usage = PeakList.enum_Usage.Generic;
            // Only the detector-peak printed page reads sequence.standards, so callers that reach
            // this path must pass a non-null sequence. The other two page usages map straight to
            // the averaged-summary names.
            if (displayedObject.usage == DisplayedObject.enum_Usage.DetectorPeak_PrintedPage)
            {
                if (sequence.standards.usage == Standards.enum_Usage.LCGC)
                {
                    // For an LCGC standard, the page's own sub-usage chooses between single-run
                    // values and averaged values. Any sub-usage other than Generic or AveragedData
                    // keeps Generic.
                    if (displayedObject.usage_DetectorPeak_PrintedPage == DisplayedObject.enum_Usage_DetectorPeak_PrintedPage.Generic)
                    {
                        usage = PeakList.enum_Usage.Generic;
                    }
                    else if (displayedObject.usage_DetectorPeak_PrintedPage == DisplayedObject.enum_Usage_DetectorPeak_PrintedPage.AveragedData)
                    {
                        usage = PeakList.enum_Usage.Generic_Averaged;
                    }
                }
                else if (sequence.standards.usage == Standards.enum_Usage.GPC)
                {
                    // To find the sample, an object whose randomID_DisplayedObject is -1 is asked
                    // for its Sample ancestor directly. Any other object goes through the detector
                    // data that the sequence associates with it, and the sample is that data's
                    // Sample ancestor.
                    Sample sample = null;
                    if (displayedObject != null && displayedObject.randomID_DisplayedObject == -1)
                    {
                        sample = (Sample)displayedObject.Get_ParentObject("Sample");
                    }
                    else
                    {
                        DetectorData detectorData = sequence.Get_DetectorData(displayedObject);
                        sample = (Sample)detectorData.Get_ParentObject("Sample");
                    }

                    // The sample's calculation usage splits GPC pages into standard and unknown
                    // name sets. Any other value leaves usage at Generic, so such a sample gets
                    // the single-run generic names.
                    if (sample.calculations_usage == Calculations.enum_Usage.Standard)
                    {
                        usage = PeakList.enum_Usage.Generic_GPC_Standard;
                    }
                    else if (sample.calculations_usage == Calculations.enum_Usage.Unknown)
                    {
                        usage = PeakList.enum_Usage.Generic_GPC_Unknown;
                    }
                }
            }
            else if (displayedObject.usage == DisplayedObject.enum_Usage.DetectorPeak_SelectedSamples_PrintedPage)
            {
                // Both multi-sample page kinds, selected samples and the summary report, share the
                // averaged-summary names. These add SampleName and RunDateTime ahead of the peak
                // name.
                usage = PeakList.enum_Usage.Generic_Averaged_Summary;
            }
            else if (displayedObject.usage == DisplayedObject.enum_Usage.SummaryReport_PrintedPage)
            {
                usage = PeakList.enum_Usage.Generic_Averaged_Summary;
            }

            // These strings are compared with propertyName by exact, case-sensitive equality in
            // the name indexer. A spelling change here therefore has to be repeated wherever
            // entries are named, such as in UpdateDefaultList and Select.
            ArrayList strs = new ArrayList();

            // Single-run set: the index and name columns, then time, area, height and width
            // measures, the quality figures and a free-text Descriptions column, 18 names in all.
            if (usage == PeakList.enum_Usage.Generic)
            {
                strs.Add("IndexInList_Filtered_FromAll_1_Based");
                strs.Add("Name");
                strs.Add("Time");
                strs.Add("Area");
                strs.Add("PercentArea");
                strs.Add("Assay_ByArea");
                strs.Add("Height");
                strs.Add("PercentHeight");
                strs.Add("Assay_ByHeight");
                strs.Add("TweentyHeightWidth");
                strs.Add("TenthHeightWidth");
                strs.Add("HalfHeightWidth");
                strs.Add("Asysmentry");
                strs.Add("PlateNumbers");
                strs.Add("Resolution");
                strs.Add("CapacityFactor");
                strs.Add("SignalToNoiseRatio");
                strs.Add("Descriptions");
            }
            else if (usage == PeakList.enum_Usage.Generic_Averaged)
            {
                // Averaged set: after index and name, each of 15 measures appears as an _Averaged,
                // _SD and _RSD triple, giving 47 names.
                strs.Add("IndexInList_Filtered_FromAll_1_Based");
                strs.Add("Name");
                strs.Add("Time_Averaged");
                strs.Add("Time_SD");
                strs.Add("Time_RSD");
                strs.Add("Area_Averaged");
                strs.Add("Area_SD");
                strs.Add("Area_RSD");
                strs.Add("Assay_ByArea_Averaged");
                strs.Add("Assay_ByArea_SD");
                strs.Add("Assay_ByArea_RSD");
                strs.Add("Height_Averaged");
                strs.Add("Height_SD");
                strs.Add("Height_RSD");
                strs.Add("PercentArea_Averaged");
                strs.Add("PercentArea_SD");
                strs.Add("PercentArea_RSD");
                strs.Add("PercentHeight_Averaged");
                strs.Add("PercentHeight_SD");
                strs.Add("PercentHeight_RSD");
                strs.Add("Assay_ByHeight_Averaged");
                strs.Add("Assay_ByHeight_SD");
                strs.Add("Assay_ByHeight_RSD");
                strs.Add("TweentyHeightWidth_Averaged");
                strs.Add("TweentyHeightWidth_SD");
                strs.Add("TweentyHeightWidth_RSD");
                strs.Add("TenthHeightWidth_Averaged");
                strs.Add("TenthHeightWidth_SD");
                strs.Add("TenthHeightWidth_RSD");
                strs.Add("HalfHeightWidth_Averaged");
                strs.Add("HalfHeightWidth_SD");
                strs.Add("HalfHeightWidth_RSD");
                strs.Add("Asysmentry_Averaged");
                strs.Add("Asysmentry_SD");
                strs.Add("Asysmentry_RSD");
                strs.Add("PlateNumbers_Averaged");
                strs.Add("PlateNumbers_SD");
                strs.Add("PlateNumbers_RSD");
                strs.Add("Resolution_Averaged");
                strs.Add("Resolution_SD");
                strs.Add("Resolution_RSD");
                strs.Add("CapacityFactor_Averaged");
                strs.Add("CapacityFactor_SD");
                strs.Add("CapacityFactor_RSD");
                strs.Add("SignalToNoiseRatio_Averaged");
                strs.Add("SignalToNoiseRatio_SD");
                strs.Add("SignalToNoiseRatio_RSD");
            }
            else if (usage == PeakList.enum_Usage.Generic_Averaged_Summary)
            {
                // Same 15 triples as the averaged set, preceded by SampleName and RunDateTime.
                // Here the assay-by-height triple sits before the percent triples, for 49 names in
                // total.
                strs.Add("IndexInList_Filtered_FromAll_1_Based");
                strs.Add("SampleName");
                strs.Add("RunDateTime");
                strs.Add("Name");
                strs.Add("Time_Averaged");
                strs.Add("Time_SD");
                strs.Add("Time_RSD");
                strs.Add("Area_Averaged");
                strs.Add("Area_SD");
                strs.Add("Area_RSD");
                strs.Add("Assay_ByArea_Averaged");
                strs.Add("Assay_ByArea_SD");
                strs.Add("Assay_ByArea_RSD");
                strs.Add("Height_Averaged");
                strs.Add("Height_SD");
                strs.Add("Height_RSD");
                strs.Add("Assay_ByHeight_Averaged");
                strs.Add("Assay_ByHeight_SD");
                strs.Add("Assay_ByHeight_RSD");
                strs.Add("PercentArea_Averaged");
                strs.Add("PercentArea_SD");
                strs.Add("PercentArea_RSD");
                strs.Add("PercentHeight_Averaged");
                strs.Add("PercentHeight_SD");
                strs.Add("PercentHeight_RSD");
                strs.Add("TweentyHeightWidth_Averaged");
                strs.Add("TweentyHeightWidth_SD");
                strs.Add("TweentyHeightWidth_RSD");
                strs.Add("TenthHeightWidth_Averaged");
                strs.Add("TenthHeightWidth_SD");
                strs.Add("TenthHeightWidth_RSD");
                strs.Add("HalfHeightWidth_Averaged");
                strs.Add("HalfHeightWidth_SD");
                strs.Add("HalfHeightWidth_RSD");
                strs.Add("Asysmentry_Averaged");
                strs.Add("Asysmentry_SD");
                strs.Add("Asysmentry_RSD");
                strs.Add("PlateNumbers_Averaged");
                strs.Add("PlateNumbers_SD");
                strs.Add("PlateNumbers_RSD");
                strs.Add("Resolution_Averaged");
                strs.Add("Resolution_SD");
                strs.Add("Resolution_RSD");
                strs.Add("CapacityFactor_Averaged");
                strs.Add("CapacityFactor_SD");
                strs.Add("CapacityFactor_RSD");
                strs.Add("SignalToNoiseRatio_Averaged");
                strs.Add("SignalToNoiseRatio_SD");
                strs.Add("SignalToNoiseRatio_RSD");
            }
            else if (usage == PeakList.enum_Usage.Generic_GPC_Standard)
            {
                // GPC standard set: the single-run peak columns with GPC_Mp inserted after Time,
                // without the assay and Descriptions columns, and with the three width columns
                // listed from half height down.
                strs.Add("IndexInList_Filtered_FromAll_1_Based");
                strs.Add("Name");
                strs.Add("Time");
                strs.Add("GPC_Mp");
                strs.Add("Area");
                strs.Add("PercentArea");
                strs.Add("Height");
                strs.Add("PercentHeight");
                strs.Add("HalfHeightWidth");
                strs.Add("TenthHeightWidth");
                strs.Add("TweentyHeightWidth");
                strs.Add("Asysmentry");
                strs.Add("PlateNumbers");
                strs.Add("Resolution");
                strs.Add("CapacityFactor");
                strs.Add("SignalToNoiseRatio");
            }
            else if (usage == PeakList.enum_Usage.Generic_GPC_Unknown)
            {
                // GPC unknown set: index, name and time are always present, and the
                // molecular-weight names that follow depend on the sequence's calibration type.
                strs.Add("IndexInList_Filtered_FromAll_1_Based");
                strs.Add("Name");
                strs.Add("Time");
                // Only the universal calibration type adds the Mv-based names and the GPC_IV,
                // GPC_aCnst and GPC_KCnst columns. A type other than peak position or universal
                // returns just the three leading names.
                if (sequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_PeakPosition)
                {
                    strs.Add("GPC_Mp");
                    strs.Add("GPC_Mw");
                    strs.Add("GPC_Mn");
                    strs.Add("GPC_Mz");
                    strs.Add("GPC_Mz");
                    strs.Add("GPC_Mz1");
                    strs.Add("GPC_MwDvdMn");
                    strs.Add("GPC_MzDvdMn");
                    strs.Add("GPC_Mz1DvdMn");
                }
                else if (sequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_Universal)
                {
                    strs.Add("GPC_Mp");
                    strs.Add("GPC_Mw");
                    strs.Add("GPC_Mn");
                    strs.Add("GPC_Mv");
                    strs.Add("GPC_Mz");
                    strs.Add("GPC_Mz1");
                    strs.Add("GPC_MwDvdMn");
                    strs.Add("GPC_MvDvdMn");
                    strs.Add("GPC_MzDvdMn");
                    strs.Add("GPC_Mz1DvdMn");
                    strs.Add("GPC_IV");
                    strs.Add("GPC_aCnst");
                    strs.Add("GPC_KCnst");
                }
            }

            // A new ArrayList is built on every call, so each caller gets its own list.
            return strs;
        }
        #endregion // Static

        #region SelectPeakProperties
        /// <summary>
        /// Marks the default columns for a usage. Every entry is first deselected. Then each
        /// default name is looked up with the string indexer and selected if present. Names missing
        /// from the list are skipped. Usages without a branch here, such as Generic_Averaged,
        /// Generic_All or CTCSampleList, end with nothing selected. Only the selected flags change;
        /// order and widths stay as they were.
        /// </summary>
        public void Select(PeakList.enum_Usage usage)
		{
            for (int i = 0; i < this.Count; i++)
            {
                this[i].selected = false;
            }

            // Reused for every lookup. The assignment inside each condition keeps the found entry,
            // so the null test and the selection act on the same object.
            DisplayedPeakProperty displayedPeakProperty = null;
            // Generic defaults: index, name, time, area, percent area and assay by area. These are
            // the same six columns that UpdateDefaultList creates for Generic, so after both calls
            // every column is selected.
            if (usage == PeakList.enum_Usage.Generic)
            {
                if ((displayedPeakProperty = this["IndexInList_Filtered_FromAll_1_Based"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["Name"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["Time"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["Area"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }


                if ((displayedPeakProperty = this["PercentArea"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["Assay_ByArea"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

            }
            else if (usage == PeakList.enum_Usage.Generic_Averaged_Summary)
            {
                // The sequence decides between the LCGC and GPC default columns. A missing parent
                // falls back to sequenceForReference, and if that is null too, the LCGC branch is
                // taken.
                Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
                if (sequence == null)
                {
                    sequence = this.sequenceForReference;
                }
                // sequence == null is tested first, so standards is never read from a null
                // sequence on this path.
                if (sequence == null || sequence.standards.usage == Standards.enum_Usage.LCGC)
                {
                    if ((displayedPeakProperty = this["IndexInList_Filtered_FromAll_1_Based"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["SampleName"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["RunDateTime"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["Area_Averaged"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["Assay_ByArea_Averaged"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }
                }
                else if (sequence.standards.usage == Standards.enum_Usage.GPC)
                {
                    // GPC summary defaults are index, sample name, peak name and Mp, Mw and Mn.
                    // With peak-position calibration, two more molecular-weight names are looked
                    // up below.
                    if ((displayedPeakProperty = this["IndexInList_Filtered_FromAll_1_Based"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["SampleName"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["Name"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_Mp"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_Mw"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_Mn"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if (sequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_PeakPosition)
                    {
                        if ((displayedPeakProperty = this["GPC_Mz"]) != null)
                        {
                            displayedPeakProperty.selected = true;
                        }

                        if ((displayedPeakProperty = this["GPC_Mv"]) != null)
                        {
                            displayedPeakProperty.selected = true;
                        }
                    }
                }
            }
            else if (usage == PeakList.enum_Usage.Generic_GPC_Standard)
            {
                // For GPC standards, every column that UpdateDefaultList creates for this usage is
                // selected. The height, width and quality columns are selected too, if entries
                // with those names exist in the list.
                if ((displayedPeakProperty = this["IndexInList_Filtered_FromAll_1_Based"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["Name"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["Time"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["GPC_Mp"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["Area"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["PercentArea"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["Height"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["PercentHeight"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["HalfHeightWidth"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["TenthHeightWidth"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["TweentyHeightWidth"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["Asysmentry"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["PlateNumbers"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["Resolution"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["CapacityFactor"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["SignalToNoiseRatio"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }
            }
            else if (usage == PeakList.enum_Usage.Generic_GPC_Unknown)
            {
                // Same parent lookup and fallback as in the summary branch. The calibration test
                // below reads standards without a null test, so this usage needs a Sequence
                // ancestor or sequenceForReference.
                Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
                if (sequence == null)
                {
                    sequence = this.sequenceForReference;
                }
                if ((displayedPeakProperty = this["IndexInList_Filtered_FromAll_1_Based"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["Name"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                if ((displayedPeakProperty = this["Time"]) != null)
                {
                    displayedPeakProperty.selected = true;
                }

                // Calibration type picks the molecular-weight columns. A type other than peak
                // position or universal leaves only index, name and time selected.
                if (sequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_PeakPosition)
                {
                    if ((displayedPeakProperty = this["GPC_Mp"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_Mw"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_Mn"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_Mz"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_Mz"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_Mz1"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_MwDvdMn"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_MzDvdMn"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_Mz1DvdMn"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }
                }
                else if (sequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_Universal)
                {
                    if ((displayedPeakProperty = this["GPC_Mp"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_Mw"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_Mn"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_Mv"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_Mz"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_Mz1"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_MwDvdMn"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_MvDvdMn"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_MzDvdMn"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_Mz1DvdMn"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_IV"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_aCnst"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }

                    if ((displayedPeakProperty = this["GPC_KCnst"]) != null)
                    {
                        displayedPeakProperty.selected = true;
                    }
                }
            }
        }
		#endregion // SelectPeakProperties

        #region UpdateDefaultList
        /// <summary>
        /// Rebuilds the list from scratch with the default columns for a usage. Clear empties it,
        /// then each entry is created with this list as its parent, given a width fraction and
        /// appended. Add goes through the insert hook, so every new entry gets OwnerList set and
        /// one ItemAdded notice is raised per column. A usage with no branch here leaves the list
        /// empty.
        /// </summary>
        public void UpdateDefaultList(PeakList.enum_Usage usage)
        {
            this.Clear();

            // When you insert a new "PeakProperty", please add the statement here.
            if (usage == PeakList.enum_Usage.Generic)
            {
                DisplayedPeakProperty displayedPeakProperty;

                // Generic widths add up to about 0.936 (0.05 + 0.28 + 0.1556 + 0.225 + 0.1125 +
                // 0.1125), so the six columns fit inside the displayed object's width with a small
                // margin.
                displayedPeakProperty = new DisplayedPeakProperty(this, "IndexInList_Filtered_FromAll_1_Based");
                displayedPeakProperty.locationRatio_Width = 0.05f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Name");
                displayedPeakProperty.locationRatio_Width = 0.28f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Time");
                // The literal is rounded to the nearest float, about 0.15556, so its trailing
                // digits have no effect.
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Area");
                displayedPeakProperty.locationRatio_Width = 0.225f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "PercentArea");
                displayedPeakProperty.locationRatio_Width = 0.1125f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Assay_ByArea");
                displayedPeakProperty.locationRatio_Width = 0.1125f;
                this.Add(displayedPeakProperty);


            }
            else if (usage == PeakList.enum_Usage.Generic_Validation)
            {
                // Validation set: index and name, then eight width and quality columns of about
                // 0.1556 each, so the widths total about 1.574. Nothing in this method normalises
                // them. Adjust_locationRatio_Width divides all widths by their total only after an
                // edge resize.
                DisplayedPeakProperty displayedPeakProperty;

                displayedPeakProperty = new DisplayedPeakProperty(this, "IndexInList_Filtered_FromAll_1_Based");
                displayedPeakProperty.locationRatio_Width = 0.05f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Name");
                displayedPeakProperty.locationRatio_Width = 0.28f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "HalfHeightWidth");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "TenthHeightWidth");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "TweentyHeightWidth");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Asysmentry");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "PlateNumbers");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Resolution");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "CapacityFactor");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "SignalToNoiseRatio");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);
            }
            else if (usage == PeakList.enum_Usage.Generic_All)
            {
                // Full single-run set. The widths total about 2.43: the six Generic columns give
                // 0.936, the three height columns 0.25 and the eight width and quality columns
                // 1.244.
                DisplayedPeakProperty displayedPeakProperty;

                displayedPeakProperty = new DisplayedPeakProperty(this, "IndexInList_Filtered_FromAll_1_Based");
                displayedPeakProperty.locationRatio_Width = 0.05f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Name");
                displayedPeakProperty.locationRatio_Width = 0.28f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Time");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Area");
                displayedPeakProperty.locationRatio_Width = 0.225f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "PercentArea");
                displayedPeakProperty.locationRatio_Width = 0.1125f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Assay_ByArea");
                displayedPeakProperty.locationRatio_Width = 0.1125f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Height");
                displayedPeakProperty.locationRatio_Width = 0.125f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "PercentHeight");
                displayedPeakProperty.locationRatio_Width = 0.0625f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Assay_ByHeight");
                displayedPeakProperty.locationRatio_Width = 0.0625f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "HalfHeightWidth");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "TenthHeightWidth");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "TweentyHeightWidth");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Asysmentry");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "PlateNumbers");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Resolution");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "CapacityFactor");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "SignalToNoiseRatio");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

            }
            else if (usage == PeakList.enum_Usage.Generic_Averaged)
            {
                // Averaged counterpart of the Generic defaults. It uses the same six widths,
                // applied to the _Averaged columns, for the same total of about 0.936.
                DisplayedPeakProperty displayedPeakProperty;

                displayedPeakProperty = new DisplayedPeakProperty(this, "IndexInList_Filtered_FromAll_1_Based");
                displayedPeakProperty.locationRatio_Width = 0.05f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Name");
                displayedPeakProperty.locationRatio_Width = 0.28f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Time_Averaged");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Area_Averaged");
                displayedPeakProperty.locationRatio_Width = 0.225f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "PercentArea_Averaged");
                displayedPeakProperty.locationRatio_Width = 0.1125f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Assay_ByArea_Averaged");
                displayedPeakProperty.locationRatio_Width = 0.1125f;
                this.Add(displayedPeakProperty);

            }
            else if (usage == PeakList.enum_Usage.Generic_Averaged_Summary)
            {
                // The summary layout depends on the sequence type, found with the same
                // parent-then-fallback lookup that Select uses.
                Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                if (sequence == null)
                {
                    sequence = this.sequenceForReference;
                }

                // LCGC summary: four columns totalling about 0.349. SampleName and
                // Assay_ByArea_Averaged are created selected, and a later Select would also pick
                // the index and RunDateTime.
                if (sequence == null || sequence.standards.usage == Standards.enum_Usage.LCGC)
                {
                    DisplayedPeakProperty displayedPeakProperty;

                    displayedPeakProperty = new DisplayedPeakProperty(this, "IndexInList_Filtered_FromAll_1_Based");
                    displayedPeakProperty.locationRatio_Width = 0.05f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "SampleName");
                    displayedPeakProperty.locationRatio_Width = 0.093333334f;
                    // Selected is set before Add, so the entry is already selected when it arrives
                    // in the list and when subscribers are notified.
                    displayedPeakProperty.Selected = true;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "RunDateTime");
                    displayedPeakProperty.locationRatio_Width = 0.093333334f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "Assay_ByArea_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.1125f;
                    displayedPeakProperty.Selected = true;
                    this.Add(displayedPeakProperty);
                }
                else if (sequence.standards.usage == Standards.enum_Usage.GPC)
                {
                    // GPC summary: six columns whose widths add up to about 1.0 (0.05 + 0.15 + 4 ×
                    // 0.2), with only SampleName created selected.
                    DisplayedPeakProperty displayedPeakProperty;

                    displayedPeakProperty = new DisplayedPeakProperty(this, "IndexInList_Filtered_FromAll_1_Based");
                    displayedPeakProperty.locationRatio_Width = 0.05f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "SampleName");
                    displayedPeakProperty.locationRatio_Width = 0.15f;
                    displayedPeakProperty.Selected = true;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "Name");
                    displayedPeakProperty.locationRatio_Width = 0.2f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mp");
                    displayedPeakProperty.locationRatio_Width = 0.2f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mw");
                    displayedPeakProperty.locationRatio_Width = 0.2f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mn");
                    displayedPeakProperty.locationRatio_Width = 0.2f;
                    this.Add(displayedPeakProperty);
                }
            }
            else if (usage == PeakList.enum_Usage.Averaged_All)
            {
                // Averaged detail set. For LCGC, the index, sample name, averaged time and area,
                // and Assay_ByArea_Averaged are created selected, and the widths total about 2.43
                // as in Generic_All.
                Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                if (sequence == null)
                {
                    sequence = this.sequenceForReference;
                }

                if (sequence == null || sequence.standards.usage == Standards.enum_Usage.LCGC)
                {
                    DisplayedPeakProperty displayedPeakProperty;

                    displayedPeakProperty = new DisplayedPeakProperty(this, "IndexInList_Filtered_FromAll_1_Based");
                    displayedPeakProperty.locationRatio_Width = 0.05f;
                    displayedPeakProperty.Selected = true;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "SampleName");
                    displayedPeakProperty.locationRatio_Width = 0.28f;
                    displayedPeakProperty.Selected = true;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "Time_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                    displayedPeakProperty.Selected = true;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "Area_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.225f;
                    displayedPeakProperty.Selected = true;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "PercentArea_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.1125f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "Assay_ByArea_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.1125f;
                    displayedPeakProperty.Selected = true;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "Height_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.125f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "PercentHeight_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.0625f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "Assay_ByHeight_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.0625f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "HalfHeightWidth_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "TenthHeightWidth_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "TweentyHeightWidth_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "Asysmentry_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "PlateNumbers_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "Resolution_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "CapacityFactor_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "SignalToNoiseRatio_Averaged");
                    displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                    this.Add(displayedPeakProperty);
                }
                else if (sequence.standards.usage == Standards.enum_Usage.GPC)
                {
                    // GPC averaged set: eight columns totalling about 0.879. One more 0.1 column
                    // is chosen by calibration type, Mz for peak position or Mv for universal,
                    // which brings the total to about 0.979.
                    DisplayedPeakProperty displayedPeakProperty;

                    displayedPeakProperty = new DisplayedPeakProperty(this, "IndexInList_Filtered_FromAll_1_Based");
                    displayedPeakProperty.locationRatio_Width = 0.05f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "SampleName");
                    displayedPeakProperty.locationRatio_Width = 0.15f;
                    displayedPeakProperty.Selected = true;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "Name");
                    displayedPeakProperty.locationRatio_Width = 0.2f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "RunDateTime");
                    displayedPeakProperty.locationRatio_Width = 0.06666667f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "Time");
                    displayedPeakProperty.locationRatio_Width = 0.1f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mp");
                    displayedPeakProperty.locationRatio_Width = 0.1125f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mw");
                    displayedPeakProperty.locationRatio_Width = 0.1f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mn");
                    displayedPeakProperty.locationRatio_Width = 0.1f;
                    this.Add(displayedPeakProperty);

                    if (sequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_PeakPosition)
                    {
                        displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mz");
                        displayedPeakProperty.locationRatio_Width = 0.1f;
                        this.Add(displayedPeakProperty);
                    }
                    else if (sequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_Universal)
                    {
                        displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mv");
                        displayedPeakProperty.locationRatio_Width = 0.1f;
                        this.Add(displayedPeakProperty);
                    }
                }
            }
            else if (usage == PeakList.enum_Usage.CTCSampleList)
            {
                // Sample-list columns rather than peak columns, using a 1-based list index in
                // place of the filtered peak index. All eight are created selected, and their
                // widths total about 1.263 (0.05 + 0.28 + 6 × 0.1556).
                DisplayedPeakProperty displayedPeakProperty;

                displayedPeakProperty = new DisplayedPeakProperty(this, "IndexInList_1_Based");
                displayedPeakProperty.locationRatio_Width = 0.05f;
                displayedPeakProperty.Selected = true;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "SampleName");
                displayedPeakProperty.locationRatio_Width = 0.28f;
                displayedPeakProperty.Selected = true;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Status_CTC");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                displayedPeakProperty.Selected = true;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Method_CTC");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                displayedPeakProperty.Selected = true;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Volume_CTC");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                displayedPeakProperty.Selected = true;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Tray_CTC");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                displayedPeakProperty.Selected = true;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Vial");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                displayedPeakProperty.Selected = true;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "SampleType_CTC");
                displayedPeakProperty.locationRatio_Width = 0.15555555555555555555555555555556f;
                displayedPeakProperty.Selected = true;
                this.Add(displayedPeakProperty);
            }
            else if (usage == PeakList.enum_Usage.Generic_GPC_Standard)
            {
                // Six columns whose widths sum to about 1.0 (0.05 + 0.1 + 0.15 + 3 × 0.23333333),
                // none created selected.
                DisplayedPeakProperty displayedPeakProperty;

                displayedPeakProperty = new DisplayedPeakProperty(this, "IndexInList_Filtered_FromAll_1_Based");
                displayedPeakProperty.locationRatio_Width = 0.05f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Name");
                displayedPeakProperty.locationRatio_Width = 0.1f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Time");
                displayedPeakProperty.locationRatio_Width = 0.15f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mp");
                displayedPeakProperty.locationRatio_Width = 0.23333333f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Area");
                displayedPeakProperty.locationRatio_Width = 0.23333333f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "PercentArea");
                displayedPeakProperty.locationRatio_Width = 0.23333333f;
                this.Add(displayedPeakProperty);
            }
            else if (usage == PeakList.enum_Usage.Generic_GPC_Unknown)
            {
                // The three leading columns take 0.3 of the width. Peak-position calibration adds
                // four 0.175 columns for a total of 1.0. Universal adds four 0.05625 columns for
                // about 0.525. Any other type keeps only the three.
                Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                if (sequence == null)
                {
                    sequence = this.sequenceForReference;
                }

                DisplayedPeakProperty displayedPeakProperty;

                displayedPeakProperty = new DisplayedPeakProperty(this, "IndexInList_Filtered_FromAll_1_Based");
                displayedPeakProperty.locationRatio_Width = 0.05f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Name");
                displayedPeakProperty.locationRatio_Width = 0.1f;
                this.Add(displayedPeakProperty);

                displayedPeakProperty = new DisplayedPeakProperty(this, "Time");
                displayedPeakProperty.locationRatio_Width = 0.15f;
                this.Add(displayedPeakProperty);

                // standards is read without a null test here, so this usage needs a Sequence
                // ancestor or sequenceForReference to be set.
                if (sequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_PeakPosition)
                {
                    displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mp");
                    displayedPeakProperty.locationRatio_Width = 0.175f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mw");
                    displayedPeakProperty.locationRatio_Width = 0.175f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mn");
                    displayedPeakProperty.locationRatio_Width = 0.175f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mz");
                    displayedPeakProperty.locationRatio_Width = 0.175f;
                    this.Add(displayedPeakProperty);
                }
                else if (sequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_Universal)
                {
                    displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mp");
                    displayedPeakProperty.locationRatio_Width = 0.05625f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mw");
                    displayedPeakProperty.locationRatio_Width = 0.05625f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mn");
                    displayedPeakProperty.locationRatio_Width = 0.05625f;
                    this.Add(displayedPeakProperty);

                    displayedPeakProperty = new DisplayedPeakProperty(this, "GPC_Mv");
                    displayedPeakProperty.locationRatio_Width = 0.05625f;
                    this.Add(displayedPeakProperty);
                }
            }
        }
        #endregion // UpdateDefaultList

        #region CopyFrom
        /// <summary>
        /// Replaces this list's settings and entries with those of another list. Each source entry
        /// is copied through DisplayedPeakProperty.CopyFrom into a new entry created with this list
        /// as parent, so the two lists never hold the same entry objects. Hover, drag and mouse
        /// state are not copied.
        /// </summary>
        public void CopyFrom(DisplayedPeakPropertyList displayedPeakPropertyList)
        {
            this.displayAllPeaks = displayedPeakPropertyList.displayAllPeaks;
            this.needSurroundingRectangle = displayedPeakPropertyList.needSurroundingRectangle;
            this.begin_IndexInList_Filtered_FromAll_1_Based = displayedPeakPropertyList.begin_IndexInList_Filtered_FromAll_1_Based;
            this.end_IndexInList_Filtered_FromAll_1_Based = displayedPeakPropertyList.end_IndexInList_Filtered_FromAll_1_Based;
            // Clear runs before the loop reads the source count. Copying a list onto itself
            // therefore empties it, because the source and the target are then the same, now
            // empty, list.
            this.Clear();

            for (int i = 0; i < displayedPeakPropertyList.Count; i++)
            {
                DisplayedPeakProperty displayedPeakProperty = new DisplayedPeakProperty(this);

                displayedPeakProperty.CopyFrom(displayedPeakPropertyList[i]);
                this.Add(displayedPeakProperty);
            }
        }
        #endregion // CopyFrom

        #region Serialize/DeSerialize
        /// <summary>
        /// Writes the base data, then the four list settings, then the entry count followed by each
        /// entry's own serialization. Values are written by position only, so DeSerialize must read
        /// them in exactly this order. Any field added or moved here has to be mirrored there.
        /// </summary>
        public void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);

            formatter.Serialize(stream, displayAllPeaks);
            formatter.Serialize(stream, needSurroundingRectangle);
            formatter.Serialize(stream, begin_IndexInList_Filtered_FromAll_1_Based);
            formatter.Serialize(stream, end_IndexInList_Filtered_FromAll_1_Based);

            // The count comes before the entries so DeSerialize knows how many entries to read
            // back.
            formatter.Serialize(stream, this.Count);
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Serialize(stream, formatter);
            }
        }

        /// <summary>
        /// Restores state written by Serialize, reading in the same sequence. Existing entries are
        /// discarded, the stored count is read, and for each entry a blank DisplayedPeakProperty is
        /// added first and then filled from the stream. A stream that ends or holds a value of the
        /// wrong type makes a read or cast throw, leaving the list partly filled.
        /// </summary>
        public bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            displayAllPeaks = (bool)formatter.Deserialize(stream);
            needSurroundingRectangle = (bool)formatter.Deserialize(stream);
            begin_IndexInList_Filtered_FromAll_1_Based = (int)formatter.Deserialize(stream);
            end_IndexInList_Filtered_FromAll_1_Based = (int)formatter.Deserialize(stream);

            // Cleared before reading, so the loaded list holds exactly the stored number of
            // entries.
            this.Clear();
            int count = (int)formatter.Deserialize(stream);
            for (int i = 0; i < count; i++)
            {
                // Adding before filling means the entry already sits at index i, with OwnerList
                // set by the insert hook, so this[i] reaches it for DeSerialize.
                this.Add(new DisplayedPeakProperty(this));
                this[i].DeSerialize(stream, formatter);
            }

            // Clear and Add both set MemberModified, so it is reset last to report a freshly
            // loaded list as unmodified.
            MemberModified = false;

            return true;
        }
        #endregion // Serialize/DeSerialize

        #region Overrides
        /// <summary>
        /// Runs after an item is inserted through List, whether from Add, Insert or DeSerialize. It
        /// makes this list the entry's OwnerList, notifies ListChanged subscribers with ItemAdded
        /// at the insertion index, and marks the list modified.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);

            // as yields null for any other type, so such an object still raises the notice but
            // gets no owner.
            DisplayedPeakProperty dpp = value as DisplayedPeakProperty;
            if (dpp != null)
            {
                dpp.OwnerList = this;
            }
            this.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, index));

            MemberModified = true;
        }

        /// <summary>
        /// Counterpart for removals: subscribers get ItemDeleted with the index the item had. A
        /// column move in On_MouseUp therefore raises ItemDeleted followed by ItemAdded.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            this.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, index));
            MemberModified = true;
        }

        /// <summary>
        /// Calls the ListChanged handlers synchronously, with this list as sender, and does nothing
        /// when there are none. Being protected internal, it can also be called from other code in
        /// the assembly to send a notice.
        /// </summary>
        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (this.bc != null)
            {
                this.bc(this, e);
            }
        }
        #endregion // Overrides

        #region Collection Operation
        /// <summary>
        /// Appends through List, which runs the insert hook, and returns the new entry's index.
        /// MemberModified is set here and again inside the hook.
        /// </summary>
        public int Add(DisplayedPeakProperty displayedPeakProperty)
		{
            MemberModified = true;

            return List.Add(displayedPeakProperty);
		}

        /// <summary>
        /// Membership test through List.Contains, which compares entries with their Equals method.
        /// </summary>
        public bool Contains(DisplayedPeakProperty displayedPeakProperty)
        {
            return List.Contains(displayedPeakProperty);
        }

		/// <summary>
		/// Removes through List, so the remove hook raises ItemDeleted before MemberModified is set
		/// here.
		/// </summary>
		public void Remove(DisplayedPeakProperty displayedPeakProperty)
		{
			List.Remove(displayedPeakProperty);

            MemberModified = true;
		}

		/// <summary>
		/// Used by UpdateDefaultList, CopyFrom and DeSerialize before they rebuild the list, and
		/// always marks the list modified.
		/// </summary>
		public void Clear()
		{
			List.Clear();

            MemberModified = true;
		}

		/// <summary>
		/// Places an entry at index and shifts the later entries one place to the right. On_MouseUp
		/// uses it to drop a dragged column in front of another.
		/// </summary>
		public void Insert(int index, DisplayedPeakProperty displayedPeakProperty) 
		{
			List.Insert(index, displayedPeakProperty);

            MemberModified = true;
		}

		/// <summary>
		/// Returns -1 when the object is not in the list. NextDisplayedPeakProperty and
		/// PreviousDisplayedPeakProperty rely on that value.
		/// </summary>
		public  int IndexOf(object value)
		{
			return(List.IndexOf(value));
		}

        // Collection Indexer
		public DisplayedPeakProperty this[int index]
		{
			get
			{
				// Cast to the entry type, so the list is expected to hold only
				// DisplayedPeakProperty objects.
				return ((DisplayedPeakProperty)List[index]);
			}

			set
			{
				List[index] = value;
			}
		}

        // Collection Indexer
        public DisplayedPeakProperty this[string propertyName]
        {
            // Linear search that returns the first entry whose propertyName equals the key in an
            // exact, case-sensitive comparison, or null when none matches. Select relies on this
            // null to skip columns that are absent.
            get
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].propertyName == propertyName)
                    {
                        return this[i];
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the entry after the given one, or null when the given entry is the last one or
        /// is not in the list.
        /// </summary>
        public DisplayedPeakProperty NextDisplayedPeakProperty(DisplayedPeakProperty displayedPeakProperty)
        {
            int index = IndexOf(displayedPeakProperty);
            if (index >= 0 && index + 1 < this.Count)
            {
                return this[index + 1];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the entry before the given one. IndexOf gives 0 for the first entry and -1 for
        /// an absent one, and both make index - 1 negative, so the result is null.
        /// </summary>
        public DisplayedPeakProperty PreviousDisplayedPeakProperty(DisplayedPeakProperty displayedPeakProperty)
        {
            int index = IndexOf(displayedPeakProperty);
            if ((index - 1) >= 0)
            {
                return this[index - 1];
            }
            else
            {
                return null;
            }
        }

        #endregion // Collection Operation

        #region IXtraListNotify Members
        /// <summary>
        /// Event required by IXtraListNotify. The accessors are marked Synchronized, so adding and
        /// removing handlers lock on this instance and cannot interleave.
        /// </summary>
        public event ListChangedEventHandler ListChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.bc += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.bc -= value;
            }
        }
        #endregion // IXtraListNotify Members

        #region Check To Change HoveredDisplayedPeakProperty
        /// <summary>
        /// Hit-tests the mouse point against each header's left-edge, right-edge and body paths and
        /// records the first match in displayedPeakProperty_Hovered, with hoveredPortion set to the
        /// part hit. Within one entry, the left edge wins over the right edge and both win over the
        /// body, because each test runs only while nothing has been found. Across entries, the
        /// earlier one in list order wins. When the hovered entry changes, outlines are drawn
        /// around the previous and the new header's locationRectangle.
        /// </summary>
        public void CheckToChangeHoveredDisplayedPeakPropertyHeader(PictureBox_PrintModule pictureBox_PrintModule, Point point)
		{
			// Kept so the previous header can be outlined again, and so an unchanged hover skips
			// all drawing.
			DisplayedPeakProperty displayedPeakProperty_Hovered_Pre = this.displayedPeakProperty_Hovered;

			this.displayedPeakProperty_Hovered = null;
			for (int i = 0; i < this.Count; i++)
			{
				DisplayedPeakProperty displayedPeakProperty = this[i];
 
				// Each path is checked for null before IsVisible is called. An entry without a
				// given path can still be hit through its other paths.
				if (this.displayedPeakProperty_Hovered == null && displayedPeakProperty.graphicsPath_Left != null && displayedPeakProperty.graphicsPath_Left.IsVisible(point))
				{
					displayedPeakProperty.hoveredPortion = DisplayedPeakProperty.enum_HoveredPortion.DisplayedPeakProperty_graphicsPath_Left;

					this.displayedPeakProperty_Hovered = displayedPeakProperty;
				}

				if (this.displayedPeakProperty_Hovered == null && displayedPeakProperty.graphicsPath_Right != null && displayedPeakProperty.graphicsPath_Right.IsVisible(point))
				{
					displayedPeakProperty.hoveredPortion = DisplayedPeakProperty.enum_HoveredPortion.DisplayedPeakProperty_graphicsPath_Right;

					this.displayedPeakProperty_Hovered = displayedPeakProperty;
				}

				if (this.displayedPeakProperty_Hovered == null && displayedPeakProperty.graphicsPath != null && displayedPeakProperty.graphicsPath.IsVisible(point))
				{
					displayedPeakProperty.hoveredPortion = DisplayedPeakProperty.enum_HoveredPortion.DisplayedPeakProperty_graphicsPath;

					this.displayedPeakProperty_Hovered = displayedPeakProperty;
				}
			}

			// The same entry as before, including null staying null, means there is nothing to
			// redraw.
			if (this.displayedPeakProperty_Hovered == displayedPeakProperty_Hovered_Pre)
			{
				return;
			}

			// The previous header's outline is drawn with the same red, solid, one-pixel arguments
			// as the new header's outline below.
			if (displayedPeakProperty_Hovered_Pre != null)
			{
				// Drawing goes straight onto the control through CreateGraphics rather than a
				// Paint handler, so it appears at once and is not part of the control's normal
				// repaint.
				Graphics graphicsHdc = pictureBox_PrintModule.CreateGraphics();
			
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddRectangle(displayedPeakProperty_Hovered_Pre.locationRectangle);

				MainForm.Win32_DrawGraphicsPath(graphicsHdc, graphicsPath, true, "Red", "PS_SOLID", 1);
			}
			
			if (this.displayedPeakProperty_Hovered != null)
			{
				Graphics graphicsHdc = pictureBox_PrintModule.CreateGraphics();
			
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddRectangle(this.displayedPeakProperty_Hovered.locationRectangle);

				MainForm.Win32_DrawGraphicsPath(graphicsHdc, graphicsPath, true, "Red", "PS_SOLID", 1);
			}
		}
		#endregion // Check To Change HoveredDisplayedPeakProperty

		#region On_MouseMove
		/// <summary>
		/// Handles mouse movement over the print-module picture box. In Pointer state it updates
		/// the hover and chooses a cursor from the part hovered. In any of the three move states,
		/// it keeps the matching cursor, clamps the point horizontally to the owning
		/// DisplayedObject's rectangle and passes it to MoveDisplayedPeakProperty. Any other state
		/// restores the default cursor.
		/// </summary>
		public void On_MouseMove(PictureBox_PrintModule pictureBox_PrintModule, MouseEventArgs e)
		{
			if (mouseStatus == DisplayedPeakPropertyList.enum_MouseStatus.Pointer)
			{
				// Hover detection has to run first, because the branches below read the
				// hoveredPortion it has just set.
				this.CheckToChangeHoveredDisplayedPeakPropertyHeader(pictureBox_PrintModule, new Point(e.X, e.Y));
				if (this.displayedPeakProperty_Hovered != null)
				{
					// A body hover shows Cursor_Move, either edge shows Cursor_TRCKWE, and no
					// hover or an unmatched portion restores cursor_Default.
					if (this.displayedPeakProperty_Hovered.hoveredPortion == DisplayedPeakProperty.enum_HoveredPortion.DisplayedPeakProperty_graphicsPath)
					{
						pictureBox_PrintModule.Cursor_Current = pictureBox_PrintModule.Cursor_Move;
					}
					else if (this.displayedPeakProperty_Hovered.hoveredPortion == DisplayedPeakProperty.enum_HoveredPortion.DisplayedPeakProperty_graphicsPath_Left)
					{
						pictureBox_PrintModule.Cursor_Current = pictureBox_PrintModule.Cursor_TRCKWE;
					}
					else if (this.displayedPeakProperty_Hovered.hoveredPortion == DisplayedPeakProperty.enum_HoveredPortion.DisplayedPeakProperty_graphicsPath_Right)
					{
						pictureBox_PrintModule.Cursor_Current = pictureBox_PrintModule.Cursor_TRCKWE;
					}
					else
					{
						pictureBox_PrintModule.Cursor_Current = pictureBox_PrintModule.cursor_Default;
					}
				}
				else
				{
					pictureBox_PrintModule.Cursor_Current = pictureBox_PrintModule.cursor_Default;
				}
			}
            else if ( this.mouseStatus == DisplayedPeakPropertyList.enum_MouseStatus.Move_DisplayedPeakProperty_graphicsPath
                 || this.mouseStatus == DisplayedPeakPropertyList.enum_MouseStatus.Move_DisplayedPeakProperty_graphicsPath_Left
                 || this.mouseStatus == DisplayedPeakPropertyList.enum_MouseStatus.Move_DisplayedPeakProperty_graphicsPath_Right)
			{
				// Move This DisplayedPeakProperty
				if (this.mouseStatus == DisplayedPeakPropertyList.enum_MouseStatus.Move_DisplayedPeakProperty_graphicsPath)
				{
					pictureBox_PrintModule.Cursor_Current = pictureBox_PrintModule.Cursor_Move;
				}
				else if (this.mouseStatus == DisplayedPeakPropertyList.enum_MouseStatus.Move_DisplayedPeakProperty_graphicsPath_Left)
				{
					pictureBox_PrintModule.Cursor_Current = pictureBox_PrintModule.Cursor_TRCKWE;
				}
				else if (this.mouseStatus == DisplayedPeakPropertyList.enum_MouseStatus.Move_DisplayedPeakProperty_graphicsPath_Right)
				{
					pictureBox_PrintModule.Cursor_Current = pictureBox_PrintModule.Cursor_TRCKWE;
				}
				
                // Only X is limited: a point left of the object's rectangle moves to Left, and one
                // right of it moves to Right. For a rectangle from 100 to 700, an X of 40 becomes
                // 100 and 760 becomes 700, while Y passes through unchanged.
                DisplayedObject displayedObject = (DisplayedObject)this.Get_ParentObject("DisplayedObject");
				Rectangle rectangle = displayedObject.locationRectangle;
				Point point = new Point(e.X, e.Y);
				// Keep the point inside locationRectangle horizontally
                if (point.X < rectangle.Left)
				{
					point.X = rectangle.Left;
				}
				else if (e.X > rectangle.Right)
				{
					point.X = rectangle.Right;
				}

				// MoveDisplayedPeakProperty receives the clamped point. On_MouseUp later works
				// from the stored outline rectangle, not from the release coordinates it is given.
				this.MoveDisplayedPeakProperty(pictureBox_PrintModule, point);
			}
			else
			{
				pictureBox_PrintModule.Cursor_Current = pictureBox_PrintModule.cursor_Default;
			}
		}
		#endregion // On_MouseMove

		#region On_MouseUp
		/// <summary>
		/// Ends a header drag. If an entry was being dragged and its outline had been drawn, the
		/// outline is drawn once more. A body drag then moves the entry within the list, and an
		/// edge drag stores a new width ratio and renormalises the widths. In every case, hover,
		/// drag entry, outline flag and mode are reset to idle, and the method returns true.
		/// </summary>
		public Boolean On_MouseUp(PictureBox_PrintModule pictureBox_PrintModule, MouseEventArgs e)
		{
			Boolean retval = true;

            // [1]	Deal With DisplayedPeakProperty_Moving
			if (this.displayedPeakProperty_Moving != null)
			{
				// 4.2.[1.0] Deal With DisplayedPeakProperty_Moving
				if (this.drawed_locationRectangle_Prev_displayedPeakProperty_Moving == true)
				{
					// Copy of the last outline. Its Left decides the drop position and its Width
					// the new column width.
					RectangleF rectangle = new RectangleF(this.locationRectangle_Prev_displayedPeakProperty_Moving.Left, this.locationRectangle_Prev_displayedPeakProperty_Moving.Top, this.locationRectangle_Prev_displayedPeakProperty_Moving.Width, this.locationRectangle_Prev_displayedPeakProperty_Moving.Height);
	
					Graphics graphicsHdc = pictureBox_PrintModule.CreateGraphics();
					GraphicsPath graphicsPath = new GraphicsPath();
					graphicsPath.AddRectangle(rectangle);
					// Drawn with the same arguments as the hover outlines, before the list is
					// changed.
					MainForm.Win32_DrawGraphicsPath(graphicsHdc, graphicsPath, true, "Red", "PS_SOLID", 1);
				
					if (mouseStatus == DisplayedPeakPropertyList.enum_MouseStatus.Move_DisplayedPeakProperty_graphicsPath)
					{
						// Finds the first other entry, in current list order, whose left edge lies
						// to the right of the dropped outline's left edge. The dragged entry is
						// removed and inserted again just before that entry, or appended when no
						// entry lies further right. Example: A, B, C have lefts 0, 100, 200 and A
						// is dropped with Left 150. C is found, removing A puts C at index 1, and
						// A is inserted there, giving B, A, C.
						DisplayedPeakProperty displayedPeakProperty_Insert_Before = null;
						for (int i = 0; i < this.Count; i++)
						{
							// The dragged entry itself is skipped, so it cannot be chosen as its
							// own insertion point.
							if (this.displayedPeakProperty_Moving != this[i])
							{
								Rectangle rectangle2 = this[i].locationRectangle;
								if (rectangle.Left < rectangle2.Left)
								{
									displayedPeakProperty_Insert_Before = this[i];
									break;
								}
							}
						}
					
						this.Remove(this.displayedPeakProperty_Moving);
					
						if (displayedPeakProperty_Insert_Before != null)
						{
							// IndexOf is taken after Remove, because removing an entry that stood
							// before the target shifts the target's index down by one.
							int index = IndexOf(displayedPeakProperty_Insert_Before);
							this.Insert(index, this.displayedPeakProperty_Moving);
						}
						else
						{
							this.Add(displayedPeakProperty_Moving);
						}
					}
					else if (mouseStatus == DisplayedPeakPropertyList.enum_MouseStatus.Move_DisplayedPeakProperty_graphicsPath_Left || mouseStatus == DisplayedPeakPropertyList.enum_MouseStatus.Move_DisplayedPeakProperty_graphicsPath_Right)
					{
						// Edge drag: the new width is the outline's width as a fraction of the
						// owning DisplayedObject's rectangle width, for example 120 / 600 = 0.2.
						DisplayedObject displayedObject = (DisplayedObject)this.Get_ParentObject("DisplayedObject");

						Rectangle rectangleDisplayedObject_locationRectangle = displayedObject.locationRectangle;
						displayedPeakProperty_Moving.locationRatio_Width = ((float)rectangle.Width) / ((float)rectangleDisplayedObject_locationRectangle.Width);
                       
                        // On a SummaryReport_PrintedPage, columns other than the four fixed ones
                        // (Name, SampleName and the two index columns) take the outline width
                        // times the number of selected summary-report components. With an outline
                        // 40 wide, 3 selected components and a 600-wide object, the ratio becomes
                        // 120 / 600 = 0.2.
                        if ( displayedObject.usage == DisplayedObject.enum_Usage.SummaryReport_PrintedPage
                            && displayedPeakProperty_Moving.propertyName != "Name" && displayedPeakProperty_Moving.propertyName != "SampleName"
                            && displayedPeakProperty_Moving.propertyName != "IndexInList_Filtered_FromAll_1_Based" && displayedPeakProperty_Moving.propertyName != "IndexInList_1_Based" )
                        {
                            // This path needs a Sequence ancestor; sequenceForReference is not
                            // consulted here.
                            Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
                            int count = 0;
                            for (int i = 0; i < sequence.stdComponetList_SummaryReport.Count; i++)
                            {
                                StdComponet stdComponet = sequence.stdComponetList_SummaryReport[i];
                                if (stdComponet.Selected) count++;
                            }
							displayedPeakProperty_Moving.locationRatio_Width = ((float)(rectangle.Width * count)) / ((float)rectangleDisplayedObject_locationRectangle.Width);
					    }

                        // The cap and the renormalisation run after either width formula. The
                        // stored ratio is therefore at most 0.8, and a column total above 1 is
                        // brought back to 1.
                        Adjust_locationRatio_Width(displayedPeakProperty_Moving);
					}
				}
			}
			
			// The reset also runs when no drag was active, so the next mouse move always starts
			// from the idle state.
			this.displayedPeakProperty_Hovered = null;

			this.drawed_locationRectangle_Prev_displayedPeakProperty_Moving = false;
			this.displayedPeakProperty_Moving = null;
			this.mouseStatus = DisplayedPeakPropertyList.enum_MouseStatus.Pointer;

			return retval;
		}

        /// <summary>
        /// Caps the given entry's width ratio at 0.8. If the widths of all entries then add up to
        /// more than 1, every entry, the given one included, is divided by that total. Example:
        /// widths 0.3, 0.5 and 0.45 sum to 1.25 and become 0.24, 0.4 and 0.36. A total of 1 or less
        /// is left as it is, and a null argument changes nothing.
        /// </summary>
        public void Adjust_locationRatio_Width(DisplayedPeakProperty displayedPeakProperty_Moving)
        {
            if (displayedPeakProperty_Moving != null)
            {
                // The cap runs before the sum, which limits how far one widened column can shrink
                // the others. For example, 0.95 is first cut to 0.8.
                if (displayedPeakProperty_Moving.locationRatio_Width > 0.8f)
                {
                    displayedPeakProperty_Moving.locationRatio_Width = 0.8f;
                }

                float sum = Get_Total_locationRatio_Width();

                if (sum <= 1.0f)
                {
                    return;
                }

                for (int i = 0; i < this.Count; i++)
                {
                    this[i].locationRatio_Width = this[i].locationRatio_Width / sum;
                }
            }
        }

        /// <summary>
        /// Plain sum of every entry's width ratio, and 0 for an empty list.
        /// </summary>
        public float Get_Total_locationRatio_Width()
        {
            float sum = 0;
            for (int i = 0; i < this.Count; i++)
            {
                sum += this[i].locationRatio_Width;
            }

            return sum;
        }

        /// <summary>
        /// Fills locationRatio_Width_SummaryReport for every entry and leaves locationRatio_Width
        /// itself unchanged. The four fixed columns (Name, SampleName and both index columns) keep
        /// their width and are counted once. Every other column is counted once per selected
        /// summary-report component and is scaled by a common rate, so that the fixed width plus
        /// the per-component width times the component count does not go above 1.
        /// </summary>
        public void Update_locationRatio_Width_SummaryReport()
        {
            Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");

            // First pass: copy and total the fixed columns.
            float sum_oneTime = 0;
            for (int i = 0; i < this.Count; i++)
            {
                DisplayedPeakProperty displayedPeak = this[i];
                if (displayedPeak.propertyName == "Name" || displayedPeak.propertyName == "SampleName"
                     || displayedPeak.propertyName == "IndexInList_Filtered_FromAll_1_Based" || displayedPeak.propertyName == "IndexInList_1_Based")
                {
                    this[i].locationRatio_Width_SummaryReport = this[i].locationRatio_Width;
                    sum_oneTime += this[i].locationRatio_Width;
                }
            }

            // Second pass: copy and total the other columns as they stand, before any scaling.
            float sum_perComponent = 0;
            for (int i = 0; i < this.Count; i++)
            {
                DisplayedPeakProperty displayedPeak = this[i];
                if (displayedPeak.propertyName != "Name" && displayedPeak.propertyName != "SampleName"
                     && displayedPeak.propertyName != "IndexInList_Filtered_FromAll_1_Based" && displayedPeak.propertyName != "IndexInList_1_Based")
                {
                    this[i].locationRatio_Width_SummaryReport = this[i].locationRatio_Width;
                    sum_perComponent += this[i].locationRatio_Width;
                }
            }

            // Number of components marked Selected in the sequence's summary-report list. The
            // sequence must be reachable through the parent chain.
            int count = 0;
            for (int i = 0; i < sequence.stdComponetList_SummaryReport.Count; i++)
            {
                StdComponet stdComponet = sequence.stdComponetList_SummaryReport[i];
                if (stdComponet.Selected) count++;
            }

            // Example: fixed columns give 0.05 + 0.28 = 0.33, other columns give 0.225 + 0.1125 =
            // 0.3375, with 3 components. The total is 0.33 + 1.0125 = 1.3425, which is above 1, so
            // rate = 0.67 / 1.0125 ≈ 0.662 and the other columns become about 0.149 and 0.074.
            // When the total fits, rate stays 1.
            float rate = 1.0f;
            if ((sum_oneTime + sum_perComponent * count) > 1.0f)
            {
                rate = (1.0f - sum_oneTime) / (sum_perComponent * count);
            }

            for (int i = 0; i < this.Count; i++)
            {
                DisplayedPeakProperty displayedPeak = this[i];
                if (displayedPeak.propertyName != "Name" && displayedPeak.propertyName != "SampleName"
                     && displayedPeak.propertyName != "IndexInList_Filtered_FromAll_1_Based" && displayedPeak.propertyName != "IndexInList_1_Based")
                {
                    // Only the non-fixed columns are rescaled. The values copied in the second
                    // pass are overwritten here with the scaled ones.
                    this[i].locationRatio_Width_SummaryReport = this[i].locationRatio_Width * rate;
                }
            }
        }
		#endregion // On_MouseUp
	}
}
