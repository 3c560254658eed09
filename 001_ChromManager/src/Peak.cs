/*
 * Represents one chromatographic peak found in a run of conditioned detector points, and computes
 * its figures: area over a straight baseline, apex height, widths at three height fractions,
 * asymmetry, plate numbers, resolution, capacity factor, signal-to-noise, assay and GPC
 * molecular-weight averages. CalcBasicPeakData drives the measurement: it matches the peak to a
 * standard component, filters it and hands it to the parent Sample for averaging, and the
 * CalculateAssay methods then turn the normalized metadata into concentrations. Context comes from
 * ancestors found by type name through Get_ParentObject (Sequence, Sample, PeakList, DetectorData,
 * Standards, Calculations), so a Peak must sit in that tree before most members work. Serialize
 * and DeSerialize share one field order, with blocks present only for Filtered peaks, for averaged
 * peak lists or for newer stream versions. Every property setter skips equal values, then notifies
 * the owning PeakList and sets MemberModified.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System.Drawing.Drawing2D;

namespace ChromManager
{
	/// <summary>
	/// Every Peak is created with a parent object, which Get_ParentObject walks to reach its
	/// ancestors by type name. Most members cast and dereference those lookups directly, so a peak
	/// has to be placed under a PeakList, Sample and Sequence before calculation or serialization
	/// is called on it.
	/// </summary>
	[Serializable()]
	public class Peak: MBRObj
	{
		/// <summary>
		/// Static, so one value is shared by every Peak instance and a change reaches all of them
		/// at once.
		/// </summary>
		public static int graphicsPath_BaselineEdgesRadious = 5;

		/// <summary>
		/// CalcBasicPeakData sets Filtered for a peak that passes its area, height and
		/// excluded-range tests and Original for one that fails them. Serialize and DeSerialize
		/// include the color, selection and assay block only for Filtered peaks, and
		/// IndexInList_Filtered_FromAll counts only Filtered ones.
		/// </summary>
		public enum enum_SupportedFunctions {Original, Filtered};

		public bool haveToFillGraphPath = false;
		/// <summary>
		/// The four GraphicsPath fields are built or emptied by CreateGraphicsPaths, and
		/// ClearGraphicsPaths disposes them, sets them to null and resets the matching _Drawed
		/// flag. None of them is serialized, so a reloaded peak starts with no paths.
		/// </summary>
		public System.Drawing.Drawing2D.GraphicsPath graphicsPath_Boundary = null;
		public bool graphicsPath_Boundary_Drawed = false;
		public System.Drawing.Drawing2D.GraphicsPath graphicsPath_BaselineLeft = null;
		public System.Drawing.Drawing2D.GraphicsPath graphicsPath_BaselineRight = null;
		public System.Drawing.Drawing2D.GraphicsPath graphicsPath_PeakData = null;
		public bool graphicsPath_BaselineLeft_Drawed = false;
		public bool graphicsPath_BaselineRight_Drawed = false;
		public bool graphicsPath_PeakData_Drawed = false;

		/// <summary>
		/// Starts as Original, so a peak that has not been through CalcBasicPeakData counts as
		/// unfiltered, and its Filtered-only fields are neither written nor read.
		/// </summary>
		public enum_SupportedFunctions function = enum_SupportedFunctions.Original;
		/// <summary>
		/// Holds the randomID of the matched standard component, or -1 when there is none.
		/// CheckToSet_randomID_StdComponet resets and reassigns it, and IsInternal, AssayUnit,
		/// GPC_Mp and the GPC constants look components up by it.
		/// </summary>
		public int randomID_StdComponet = -1;
		/// <summary>
		/// Plays the same role for components in the standards' unknown list, and is set by
		/// CheckToSet_randomID_StdComponet_GPCUnkown for GPC unknown samples. DeSerialize reads it,
		/// together with randomID, only from stream version 68 on.
		/// </summary>
		public int randomID_StdComponet_GPCUnkown = -1;
		/// <summary>
		/// Responses at the two ends of the straight baseline used for area and height.
		/// CalcBasicPeakData overwrites both with the raw responses at indexInMatrix_Begin and
		/// indexInMatrix_End only after a fixed-time-range match. Otherwise it keeps the values
		/// already stored here, which then define the baseline line.
		/// </summary>
		public float baseLineBeginResponse = (float)0.0;
		public float baseLineEndResponse = (float)0.0;
		/// <summary>
		/// Indexes into the conditioned detector point list. Begin and End bound the peak
		/// inclusively and must be valid indexes with Begin not after End. The scans in the two
		/// Calc methods set Max and Min.
		/// </summary>
		public int indexInMatrix_Begin = -1;
		public int indexInMatrix_End = -1;
		public int indexInMatrix_Max = -1;
		public int indexInMatrix_Min = -1;
		public float response_Max_DO_PeakIdentification = (float)0.0;
		public float response_Min_DO_PeakIdentification = (float)0.0;
		/// <summary>
		/// Set only for GPC unknown samples, to the time of the point halfway between Begin and
		/// End, and otherwise left at -1.
		/// </summary>
		public float center_Time = -1;
		public int indexInMatrix_RT = -1;
		public bool manualRecognized = false;
		/// <summary>
		/// Area and height after division by the internal standard peak and the standard level's
		/// calc factors, filled by UpdateMetaData_referring_StdLevel. The AsUnkown pair below is
		/// the same figure built by UpdateMetaData with the component's factors, and CalculateAssay
		/// reads only that pair.
		/// </summary>
		public float metaData_ByArea = (float)0.0;
		public float metaData_ByHeight = (float)0.0;
        public float metaData_AsUnkown_ByArea = (float)0.0;
        public float metaData_AsUnkown_ByHeight = (float)0.0;

        /// <summary>
        /// Raw figures from CalcBasicPeakData. Area is made non-negative, and time is the time of
        /// the highest response in the peak.
        /// </summary>
        public float area = (float)0.0;
		public float height = (float)0.0;
        public float percentHeight = (float)0.0;
        public float percentArea = (float)0.0;
        public float time = (float)0.0;

		/// <summary>
		/// These averaged values and their spread are stored only for peaks in averaged peak lists,
		/// because Serialize writes them only when the parent PeakList usage is one of the four
		/// averaged kinds.
		/// </summary>
		public bool averagedReady = false;
		public float time_Averaged = (float)0.0;
		public float time_SD = (float)0.0;
		public float time_RSD = (float)0.0;
		public float area_Averaged = (float)0.0;
		public float area_SD = (float)0.0;
		public float area_RSD = (float)0.0;
		public float height_Averaged = (float)0.0;
		public float height_SD = (float)0.0;
		public float height_RSD = (float)0.0;
		public float percentHeight_Averaged = (float)0.0;
		public float percentHeight_SD = (float)0.0;
		public float percentHeight_RSD = (float)0.0;
		public float percentArea_Averaged = (float)0.0;
		public float percentArea_SD = (float)0.0;
		public float percentArea_RSD = (float)0.0;

		/// <summary>
		/// Widths and signal-to-noise start at -1 until CalcBasicPeakData fills them. Resolution
		/// and capacity factor become -999 when there is no earlier filtered peak to compare with.
		/// </summary>
		public float tweentyHeightWidth = (float)-1.0;
		public float tenthHeightWidth = (float)-1.0;
		public float halfHeightWidth = (float)-1.0;
		public float asysmentry = (float)0.0;
		public float plateNumbers = (float)0.0;
		public float resolution = (float)0.0;
		public float capacityFactor = (float)0.0;
		public float signalToNoiseRatio = (float)-1.0;

		public float tweentyHeightWidth_Averaged = (float)0.0;
		public float tweentyHeightWidth_SD = (float)0.0;
		public float tweentyHeightWidth_RSD = (float)0.0;
		public float tenthHeightWidth_Averaged = (float)0.0;
		public float tenthHeightWidth_SD = (float)0.0;
		public float tenthHeightWidth_RSD = (float)0.0;
		public float halfHeightWidth_Averaged = (float)0.0;
		public float halfHeightWidth_SD = (float)0.0;
		public float halfHeightWidth_RSD = (float)0.0;
		public float asysmentry_Averaged = (float)0.0;
		public float asysmentry_SD = (float)0.0;
		public float asysmentry_RSD = (float)0.0;
		public float plateNumbers_Averaged = (float)0.0;
		public float plateNumbers_SD = (float)0.0;
		public float plateNumbers_RSD = (float)0.0;
		public float resolution_Averaged = (float)0.0;
		public float resolution_SD = (float)0.0;
		public float resolution_RSD = (float)0.0;
		public float capacityFactor_Averaged = (float)0.0;
		public float capacityFactor_SD = (float)0.0;
		public float capacityFactor_RSD = (float)0.0;
		public float signalToNoiseRatio_Averaged = (float)0.0;
		public float signalToNoiseRatio_SD = (float)0.0;
		public float signalToNoiseRatio_RSD = (float)0.0;

		/// <summary>
		/// Display state that is written to streams only for Filtered peaks, so an Original peak
		/// reloads with these defaults.
		/// </summary>
		public System.Drawing.Color color = System.Drawing.Color.LightBlue;
        public bool colored = false;
        public bool selected = false;

		/// <summary>
		/// Set by the assay methods when the peak's AsUnkown metadata lies outside the regression
		/// method's min..max metadata range.
		/// </summary>
		public bool extraPolated_ByArea = false;
		public bool extraPolated_ByHeight = false;

		public float assay_ByArea = (float)0.0;
		public float assay_ByArea_Averaged = (float)0.0;
		public float assay_ByArea_SD = (float)0.0;
		public float assay_ByArea_RSD = (float)0.0;
		public float assay_ByHeight = (float)0.0;
		public float assay_ByHeight_Averaged = (float)0.0;
		public float assay_ByHeight_SD = (float)0.0;
		public float assay_ByHeight_RSD = (float)0.0;

        /// <summary>
        /// Baseline line stored only for GPC unknown samples, where each slice height is measured
        /// from it. It follows the slice list in the stream.
        /// </summary>
        public float baseLineSlope = (float)0.0;
        public float baseLineIntercept = (float)0.0;

        //GPC
        public float gPC_Mp = (float)0.0;
        /// <summary>
        /// Averages computed from the slices in CalculateAssay_GPC. All of them are reset to 0
        /// before each recalculation.
        /// </summary>
        public float gPC_Mw = (float)0.0;
        public float gPC_Mn = (float)0.0;
        public float gPC_Mv = (float)0.0;
        public float gPC_Mz = (float)0.0;
        public float gPC_Mz1 = (float)0.0;

        /// <summary>
        /// Ratios of Mw, Mv, Mz and Mz1 to Mn, set at the end of CalculateAssay_GPC.
        /// </summary>
        public float gPC_MwDvdMn = (float)0.0;
        public float gPC_MvDvdMn = (float)0.0;
        public float gPC_MzDvdMn = (float)0.0;
        public float gPC_Mz1DvdMn = (float)0.0;

        public float gPC_IV = (float)0.0;
        /// <summary>
        /// Both default to 1 because CalculateAssay_GPC divides by K and raises to the power
        /// 1/(a+1). DeSerialize also turns a stored K of 0 back into 1.
        /// </summary>
        public float gPC_aCnst = (float)1.0;
        public float gPC_KCnst = (float)1.0;

        /// <summary>
        /// Created by the constructor and cleared and refilled by CalcBasicPeakData for GPC unknown
        /// samples. It is serialized inline inside this peak's own stream.
        /// </summary>
        public GPCSliceList gPC_Slices = null;

		/// <summary>
		/// Creates the slice list at construction, so gPC_Slices exists for Serialize, DeSerialize
		/// and the GPC methods before any calculation runs.
		/// </summary>
		public Peak(object parent): base(parent)
		{
            // The slice list receives this peak's parent object as its parent, not the peak
            // itself.
            gPC_Slices = new GPCSliceList(parent);
		}

		// serialize and deSerialize
		//////////////////////////////////////////////////
		public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			// Writes fields in a fixed order that DeSerialize reads back one for one. A field
			// added, removed or moved here has to change in the same place there, because the
			// formatter stream has no field names to realign by.
			base.Serialize(stream, formatter);

			Sequence parentSequence = (Sequence) Get_ParentObject("Sequence");

			// function goes first after the base data because, on reading, it decides whether the
			// Filtered-only block is present.
			formatter.Serialize(stream, function);

            // randomID is written on every call. DeSerialize reads it, together with the GPC
            // unknown id, only for streams of version 68 or later.
            formatter.Serialize(stream, randomID);
			
			// The GPC unknown id comes before randomID_StdComponet, the same order DeSerialize
			// uses.
			formatter.Serialize(stream, randomID_StdComponet_GPCUnkown);
			formatter.Serialize(stream, randomID_StdComponet);
			formatter.Serialize(stream, baseLineBeginResponse);
			formatter.Serialize(stream, baseLineEndResponse);
			formatter.Serialize(stream, indexInMatrix_Begin);
			formatter.Serialize(stream, indexInMatrix_End);
			formatter.Serialize(stream, indexInMatrix_Max);
			formatter.Serialize(stream, indexInMatrix_Min);
			formatter.Serialize(stream, indexInMatrix_RT);
			// time is written here and again inside the averaged block, and DeSerialize reads both
			// copies into the same field.
			formatter.Serialize(stream, time);
			formatter.Serialize(stream, manualRecognized);
			formatter.Serialize(stream, metaData_ByArea);
			formatter.Serialize(stream, metaData_ByHeight);
            formatter.Serialize(stream, metaData_AsUnkown_ByArea);
            formatter.Serialize(stream, metaData_AsUnkown_ByHeight);
			formatter.Serialize(stream, area);
			formatter.Serialize(stream, height);
			formatter.Serialize(stream, tweentyHeightWidth);
			formatter.Serialize(stream, tenthHeightWidth);
			formatter.Serialize(stream, halfHeightWidth);
			formatter.Serialize(stream, asysmentry);		
			formatter.Serialize(stream, plateNumbers);		
			formatter.Serialize(stream, resolution);		
			formatter.Serialize(stream, capacityFactor);	
			formatter.Serialize(stream, signalToNoiseRatio);
            formatter.Serialize(stream, percentHeight);
            formatter.Serialize(stream, percentArea);
			// Reading this block back depends on function holding the value that was written at
			// the start of the stream.
			if (function == enum_SupportedFunctions.Filtered)
			{
			formatter.Serialize(stream, color);
			formatter.Serialize(stream, colored);
			formatter.Serialize(stream, selected);
			formatter.Serialize(stream, extraPolated_ByArea);
			formatter.Serialize(stream, extraPolated_ByHeight);
			formatter.Serialize(stream, assay_ByArea);
			formatter.Serialize(stream, assay_ByHeight);
			}

            // The parent PeakList is cast and dereferenced directly, so a peak with no PeakList
            // ancestor throws here. The same usage test in DeSerialize decides whether to read the
            // block.
            PeakList parentPeakList = (PeakList)Get_ParentObject("PeakList");
            // Only these four usages carry averaged statistics, and a list of any other usage
            // omits the whole block.
            if ( parentPeakList.usage == PeakList.enum_Usage.Generic_Averaged || parentPeakList.usage == PeakList.enum_Usage.Averaged_Statistics || parentPeakList.usage == PeakList.enum_Usage.Averaged_Validation || parentPeakList.usage == PeakList.enum_Usage.Averaged_Validation_Statistics)
			{
			formatter.Serialize(stream, assay_ByArea_Averaged);
			formatter.Serialize(stream, assay_ByArea_SD);
			formatter.Serialize(stream, assay_ByArea_RSD);
			formatter.Serialize(stream, assay_ByHeight_Averaged);
			formatter.Serialize(stream, assay_ByHeight_SD);
			formatter.Serialize(stream, assay_ByHeight_RSD);
			formatter.Serialize(stream, area_Averaged);
			formatter.Serialize(stream, area_SD);
			formatter.Serialize(stream, area_RSD);
			formatter.Serialize(stream, height_Averaged);
			formatter.Serialize(stream, height_SD);
			formatter.Serialize(stream, height_RSD);
			formatter.Serialize(stream, averagedReady);
			formatter.Serialize(stream, time);
			formatter.Serialize(stream, time_Averaged);
			formatter.Serialize(stream, time_SD);
			formatter.Serialize(stream, time_RSD);
			formatter.Serialize(stream, percentHeight_Averaged);
			formatter.Serialize(stream, percentHeight_SD);
			formatter.Serialize(stream, percentHeight_RSD);
			formatter.Serialize(stream, percentArea_Averaged);
			formatter.Serialize(stream, percentArea_SD);
			formatter.Serialize(stream, percentArea_RSD);
			formatter.Serialize(stream, tweentyHeightWidth_Averaged);
			formatter.Serialize(stream, tweentyHeightWidth_SD);
			formatter.Serialize(stream, tweentyHeightWidth_RSD);
			formatter.Serialize(stream, tenthHeightWidth_Averaged);
			formatter.Serialize(stream, tenthHeightWidth_SD);
			formatter.Serialize(stream, tenthHeightWidth_RSD);
			formatter.Serialize(stream, halfHeightWidth_Averaged);
			formatter.Serialize(stream, halfHeightWidth_SD);
			formatter.Serialize(stream, halfHeightWidth_RSD);
			formatter.Serialize(stream, asysmentry_Averaged);
			formatter.Serialize(stream, asysmentry_SD);
			formatter.Serialize(stream, asysmentry_RSD);
			formatter.Serialize(stream, plateNumbers_Averaged);
			formatter.Serialize(stream, plateNumbers_SD);
			formatter.Serialize(stream, plateNumbers_RSD);
			formatter.Serialize(stream, resolution_Averaged);
			formatter.Serialize(stream, resolution_SD);
			formatter.Serialize(stream, resolution_RSD);
			formatter.Serialize(stream, capacityFactor_Averaged);
			formatter.Serialize(stream, capacityFactor_SD);
			formatter.Serialize(stream, capacityFactor_RSD);
			formatter.Serialize(stream, signalToNoiseRatio_Averaged);
			formatter.Serialize(stream, signalToNoiseRatio_SD);
			formatter.Serialize(stream, signalToNoiseRatio_RSD);
			}

            //GPC
            formatter.Serialize(stream, gPC_Mp);
            // The GPC block is written on every call, but DeSerialize reads it only for streams of
            // version 68 or later.
            formatter.Serialize(stream, gPC_Mw);
            formatter.Serialize(stream, gPC_Mn);
            formatter.Serialize(stream, gPC_Mv);
            formatter.Serialize(stream, gPC_Mz);
            formatter.Serialize(stream, gPC_Mz1);
            formatter.Serialize(stream, gPC_MwDvdMn);
            formatter.Serialize(stream, gPC_MvDvdMn);
            formatter.Serialize(stream, gPC_MzDvdMn);
            formatter.Serialize(stream, gPC_Mz1DvdMn);
            formatter.Serialize(stream, gPC_IV);
            formatter.Serialize(stream, gPC_aCnst);
            formatter.Serialize(stream, gPC_KCnst);

            // The slice list writes its own content into the same stream, so the baseline slope
            // and intercept come after all the slices.
            gPC_Slices.Serialize(stream, formatter);
            formatter.Serialize(stream, baseLineSlope);
			formatter.Serialize(stream, baseLineIntercept);

        }
		//////////////////////////////////////////////////
		//end serialize and deserialize


		// deserialize
		//////////////////////////////////////////////////
		public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			// Reads fields in exactly the order Serialize wrote them, after the base class has
			// read its own. version_DeSerialize, which is not declared in this class, decides
			// which optional fields the stream holds.
			base.DeSerialize(stream, formatter);

			MainForm parentMainForm = (MainForm) Get_ParentObject("MainForm");
			Sequence parentSequence = (Sequence) Get_ParentObject("Sequence");

			// Must be read before the Filtered-only block below, whose presence depends on it.
			function = (enum_SupportedFunctions)formatter.Deserialize(stream);

			// Streams older than version 68 lack both ids, so randomID and
			// randomID_StdComponet_GPCUnkown keep their current values.
			if ( version_DeSerialize >= 68 )
			{
			randomID = (int)formatter.Deserialize(stream);
			
			randomID_StdComponet_GPCUnkown = (int)formatter.Deserialize(stream);
			}

			randomID_StdComponet = (int)formatter.Deserialize(stream);
			baseLineBeginResponse = (float)formatter.Deserialize(stream);
			baseLineEndResponse = (float)formatter.Deserialize(stream);
			indexInMatrix_Begin = (int)formatter.Deserialize(stream);
			indexInMatrix_End = (int)formatter.Deserialize(stream);
			indexInMatrix_Max = (int)formatter.Deserialize(stream);
			indexInMatrix_Min = (int)formatter.Deserialize(stream);
			indexInMatrix_RT = (int)formatter.Deserialize(stream);
			// time exists only from version 62 on, and older streams leave the field as it was.
			if ( version_DeSerialize >= 62 )
				time = (float)formatter.Deserialize(stream);
			manualRecognized = (bool)formatter.Deserialize(stream);
			metaData_ByArea = (float)formatter.Deserialize(stream);
			metaData_ByHeight = (float)formatter.Deserialize(stream);
            metaData_AsUnkown_ByArea = (float)formatter.Deserialize(stream);
            metaData_AsUnkown_ByHeight = (float)formatter.Deserialize(stream);
			area = (float)formatter.Deserialize(stream);
			height = (float)formatter.Deserialize(stream);
			tweentyHeightWidth = (float)formatter.Deserialize(stream);
			tenthHeightWidth = (float)formatter.Deserialize(stream);
			halfHeightWidth = (float)formatter.Deserialize(stream);
			asysmentry = (float)formatter.Deserialize(stream);
			plateNumbers = (float)formatter.Deserialize(stream);
			resolution = (float)formatter.Deserialize(stream);
			capacityFactor = (float)formatter.Deserialize(stream);
			signalToNoiseRatio = (float)formatter.Deserialize(stream);
            percentHeight = (float)formatter.Deserialize(stream);
            percentArea = (float)formatter.Deserialize(stream);
			// Mirrors the condition in Serialize and relies on function having just been read back
			// with its written value.
			if (function == enum_SupportedFunctions.Filtered)
			{
			color = (System.Drawing.Color)formatter.Deserialize(stream);
			colored = (bool)formatter.Deserialize(stream);
			selected = (bool)formatter.Deserialize(stream);
			extraPolated_ByArea = (bool)formatter.Deserialize(stream);
			extraPolated_ByHeight = (bool)formatter.Deserialize(stream);
			assay_ByArea = (float)formatter.Deserialize(stream);
			assay_ByHeight = (float)formatter.Deserialize(stream);
			}

            // The parent PeakList must already be set when loading, since its usage decides
            // whether the averaged block follows.
            PeakList parentPeakList = (PeakList)Get_ParentObject("PeakList");
            if ( parentPeakList.usage == PeakList.enum_Usage.Generic_Averaged || parentPeakList.usage == PeakList.enum_Usage.Averaged_Statistics || parentPeakList.usage == PeakList.enum_Usage.Averaged_Validation || parentPeakList.usage == PeakList.enum_Usage.Averaged_Validation_Statistics)
			{
			assay_ByArea_Averaged = (float)formatter.Deserialize(stream);
			assay_ByArea_SD = (float)formatter.Deserialize(stream);
			assay_ByArea_RSD = (float)formatter.Deserialize(stream);
			assay_ByHeight_Averaged = (float)formatter.Deserialize(stream);
			assay_ByHeight_SD = (float)formatter.Deserialize(stream);
			assay_ByHeight_RSD = (float)formatter.Deserialize(stream);
			area_Averaged = (float)formatter.Deserialize(stream);
			area_SD = (float)formatter.Deserialize(stream);
			area_RSD = (float)formatter.Deserialize(stream);
			height_Averaged = (float)formatter.Deserialize(stream);
			height_SD = (float)formatter.Deserialize(stream);
			height_RSD = (float)formatter.Deserialize(stream);
			averagedReady = (bool)formatter.Deserialize(stream);
			// Second copy of time inside the averaged block, again present only from version 62
			// on.
			if ( version_DeSerialize >= 62 )
				time = (float)formatter.Deserialize(stream);
			time_Averaged = (float)formatter.Deserialize(stream);
			time_SD = (float)formatter.Deserialize(stream);
			time_RSD = (float)formatter.Deserialize(stream);
			percentHeight_Averaged = (float)formatter.Deserialize(stream);
			percentHeight_SD = (float)formatter.Deserialize(stream);
			percentHeight_RSD = (float)formatter.Deserialize(stream);
			percentArea_Averaged = (float)formatter.Deserialize(stream);
			percentArea_SD = (float)formatter.Deserialize(stream);
			percentArea_RSD = (float)formatter.Deserialize(stream);
			tweentyHeightWidth_Averaged = (float)formatter.Deserialize(stream);
			tweentyHeightWidth_SD = (float)formatter.Deserialize(stream);
			tweentyHeightWidth_RSD = (float)formatter.Deserialize(stream);
			tenthHeightWidth_Averaged = (float)formatter.Deserialize(stream);
			tenthHeightWidth_SD = (float)formatter.Deserialize(stream);
			tenthHeightWidth_RSD = (float)formatter.Deserialize(stream);
			halfHeightWidth_Averaged = (float)formatter.Deserialize(stream);
			halfHeightWidth_SD = (float)formatter.Deserialize(stream);
			halfHeightWidth_RSD = (float)formatter.Deserialize(stream);
			asysmentry_Averaged = (float)formatter.Deserialize(stream);
			asysmentry_SD = (float)formatter.Deserialize(stream);
			asysmentry_RSD = (float)formatter.Deserialize(stream);
			plateNumbers_Averaged = (float)formatter.Deserialize(stream);
			plateNumbers_SD = (float)formatter.Deserialize(stream);
			plateNumbers_RSD = (float)formatter.Deserialize(stream);
			resolution_Averaged = (float)formatter.Deserialize(stream);
			resolution_SD = (float)formatter.Deserialize(stream);
			resolution_RSD = (float)formatter.Deserialize(stream);
			capacityFactor_Averaged = (float)formatter.Deserialize(stream);
			capacityFactor_SD = (float)formatter.Deserialize(stream);
			capacityFactor_RSD = (float)formatter.Deserialize(stream);
			signalToNoiseRatio_Averaged = (float)formatter.Deserialize(stream);
			signalToNoiseRatio_SD = (float)formatter.Deserialize(stream);
			signalToNoiseRatio_RSD = (float)formatter.Deserialize(stream);
			}

            //GPC
			if ( version_DeSerialize >= 68 )
			{
            // Everything from here to the baseline line, including the slice list, is read only
            // from version 68 on. Older streams keep the values set at construction, such as
            // constants of 1.
            gPC_Mp = (float)formatter.Deserialize(stream);
            gPC_Mw = (float)formatter.Deserialize(stream);
            gPC_Mn = (float)formatter.Deserialize(stream);
            gPC_Mv = (float)formatter.Deserialize(stream);
            gPC_Mz = (float)formatter.Deserialize(stream);
            gPC_Mz1 = (float)formatter.Deserialize(stream);
            gPC_MwDvdMn = (float)formatter.Deserialize(stream);
            gPC_MvDvdMn = (float)formatter.Deserialize(stream);
            gPC_MzDvdMn = (float)formatter.Deserialize(stream);
            gPC_Mz1DvdMn = (float)formatter.Deserialize(stream);
            gPC_IV = (float)formatter.Deserialize(stream);
            gPC_aCnst = (float)formatter.Deserialize(stream);
            gPC_KCnst = (float)formatter.Deserialize(stream);
            // K is a divisor in CalculateAssay_GPC, so a stored 0 is replaced by 1. For example, a
            // loaded K of 0 becomes 1, and X/K then stays X.
            if ( gPC_KCnst == 0 ) gPC_KCnst = 1.0f;

            gPC_Slices.DeSerialize(stream, formatter);
            baseLineSlope = (float)formatter.Deserialize(stream);
            baseLineIntercept = (float)formatter.Deserialize(stream);
			}
            // A freshly loaded peak is marked unmodified, even though every field was just
            // assigned.
            MemberModified = false;
			// Always reports success, so a read error shows up only as an exception from the
			// formatter or from a cast.
			return true;
		}
		//////////////////////////////////////////////////
		//end deserialize


		// display properties
		//////////////////////////////////////////////////
		public string Function
		{
			// Maps function to its enum name. Any value other than the two known ones also reads
			// as Original.
			get
			{
				if (function == enum_SupportedFunctions.Original)
					return enum_SupportedFunctions.Original.ToString();
				if (function == enum_SupportedFunctions.Filtered)
					return enum_SupportedFunctions.Filtered.ToString();
				return enum_SupportedFunctions.Original.ToString();
			}
			set
			{
				// Setting an unknown string stores Original. For example, "Smoothed" sets function
				// to Original and still raises a change if the old value was Filtered.
				if (Function == value)
					return;

				if (value == enum_SupportedFunctions.Original.ToString())
					function = enum_SupportedFunctions.Original;
				else if (value == enum_SupportedFunctions.Filtered.ToString())
					function = enum_SupportedFunctions.Filtered;
				else
					function = enum_SupportedFunctions.Original;

			// Each setter in this class raises the owner list's ItemChanged before marking the
			// peak modified.
			OnRecordChanged();
				MemberModified = true;
			}
		}

		/// <summary>
		/// Backed by the base object's name field. CheckToSet_randomID_StdComponet and
		/// CalcBasicPeakData write it through this setter, so renaming by matching also raises list
		/// changes.
		/// </summary>
		public virtual String Name
		{
			get 
			{ 
				return name;
			}
			set
			{
				// The early return stops a repeated assignment of the same text from raising a
				// list change or marking the peak modified.
				if (Name == value)
					return;	
						
				name = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// Backed by the base object's descriptions field, and shown unformatted by both
		/// display-string methods.
		/// </summary>
		public virtual String Descriptions
		{
			get 
			{ 
				return descriptions;
			}
			set
			{
				if (Descriptions == value)
					return;	
						
				descriptions = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public bool IsInternal
		{
			// Asks the matched standard component whether it is internal. A peak under a
			// StdComponet uses the Standards list entry at that component's index; otherwise the
			// component is looked up by randomID_StdComponet.
			get
			{
				Standards parentStandards = (Standards)Get_ParentObject("Standards");
				StdComponet parentStdComponet = (StdComponet)Get_ParentObject("StdComponet");
				if ( parentStdComponet == null )
				{
					// With no component id, no Standards ancestor or no component with that id,
					// the result falls through to false.
					if ( randomID_StdComponet != -1 )
					{
						if ( parentStandards == null )
							return false;
						StdComponet fStdComponet = parentStandards.Get_StdComponet_randomID_StdComponet(randomID_StdComponet);
						if ( fStdComponet != null )
							return fStdComponet.IsInternal;
					}
				}
				else
					return parentStandards.stdComponetList[parentStdComponet.IndexInList].IsInternal;

				return false;
			}
		}

		public float Time
		{
			// Under a Calculations ancestor the averaged time stands in for the raw one.
			// Resolution, component matching and GPC calibration all read Time, so they see the
			// averaged value there.
			get 
			{
                Calculations parentCalculations = (Calculations)Get_ParentObject("Calculations");
                if (parentCalculations != null) return Time_Averaged;

				return time;
			}
			set
			{
				// The comparison goes through the getter, so under a Calculations ancestor a new
				// value is compared with Time_Averaged while the raw time field is the one
				// assigned.
				if (Time == value)
					return;	
						
				time = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public bool AveragedReady
		{
			// Read by CalculateAssay_Averaged and CalculateAssay_Averaged_GPC to decide between
			// computing statistics and clearing them. It is serialized only for averaged peak
			// lists.
			get 
			{ 
				return averagedReady;
			}
			set
			{
				if (AveragedReady == value)
					return;	
						
				averagedReady = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}		

		/// <summary>
		/// No method in this class computes the statistics properties from here on. Each is written
		/// to streams only for averaged peak lists and shown by the two display-string methods.
		/// </summary>
		public float Time_Averaged
		{
			get { return time_Averaged; }
			set
			{
				if (Time_Averaged == value)
					return;						
				time_Averaged = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// Time_SD and Time_RSD use the one-decimal default of the descriptor-free display method,
		/// while Time_Averaged is given two decimals there.
		/// </summary>
		public float Time_SD
		{
			get { return time_SD; }
			set
			{
				if (Time_SD == value)
					return;						
				time_SD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Time_RSD
		{
			get { return time_RSD; }
			set
			{
				if (Time_RSD == value)
					return;						
				time_RSD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// Shown with one decimal by GetDisplayedPeakPropertyString_Without_displayedPeakProperty,
		/// which is that method's default for any property without its own setting.
		/// </summary>
		public float Area_Averaged
		{
			get { return area_Averaged; }
			set
			{
				if (Area_Averaged == value)
					return;						
				area_Averaged = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Area_SD
		{
			get { return area_SD; }
			set
			{
				if (Area_SD == value)
					return;						
				area_SD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Area_RSD
		{
			get { return area_RSD; }
			set
			{
				if (Area_RSD == value)
					return;						
				area_RSD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Height_Averaged
		{
			get { return height_Averaged; }
			set
			{
				if (Height_Averaged == value)
					return;						
				height_Averaged = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Height_SD
		{
			get { return height_SD; }
			set
			{
				if (Height_SD == value)
					return;						
				height_SD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Height_RSD
		{
			get { return height_RSD; }
			set
			{
				if (Height_RSD == value)
					return;						
				height_RSD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// In the averaged stream block the percent-height statistics precede the percent-area
		/// ones, and DeSerialize reads them in that same order.
		/// </summary>
		public float PercentHeight_Averaged
		{
			get { return percentHeight_Averaged; }
			set
			{
				if (PercentHeight_Averaged == value)
					return;						
				percentHeight_Averaged = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float PercentHeight_SD
		{
			get { return percentHeight_SD; }
			set
			{
				if (PercentHeight_SD == value)
					return;						
				percentHeight_SD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float PercentHeight_RSD
		{
			get { return percentHeight_RSD; }
			set
			{
				if (PercentHeight_RSD == value)
					return;						
				percentHeight_RSD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

        public float PercentArea_Averaged
        {
            get { return percentArea_Averaged; }
            set
            {
                if (PercentArea_Averaged == value)
                    return;
                percentArea_Averaged = value;

                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float PercentArea_SD
        {
            get { return percentArea_SD; }
            set
            {
                if (PercentArea_SD == value)
                    return;
                percentArea_SD = value;

                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float PercentArea_RSD
        {
            get { return percentArea_RSD; }
            set
            {
                if (PercentArea_RSD == value)
                    return;
                percentArea_RSD = value;

                OnRecordChanged();
                MemberModified = true;
            }
        }

		/// <summary>
		/// Averaged counterpart of the width measured at one twentieth of the height above the
		/// baseline.
		/// </summary>
		public float TweentyHeightWidth_Averaged
		{
			get { return tweentyHeightWidth_Averaged; }
			set
			{
				if (TweentyHeightWidth_Averaged == value)
					return;						
				tweentyHeightWidth_Averaged = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float TweentyHeightWidth_SD
		{
			get { return tweentyHeightWidth_SD; }
			set
			{
				if (TweentyHeightWidth_SD == value)
					return;						
				tweentyHeightWidth_SD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float TweentyHeightWidth_RSD
		{
			get { return tweentyHeightWidth_RSD; }
			set
			{
				if (TweentyHeightWidth_RSD == value)
					return;						
				tweentyHeightWidth_RSD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float TenthHeightWidth_Averaged
		{
			get { return tenthHeightWidth_Averaged; }
			set
			{
				if (TenthHeightWidth_Averaged == value)
					return;						
				tenthHeightWidth_Averaged = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float TenthHeightWidth_SD
		{
			get { return tenthHeightWidth_SD; }
			set
			{
				if (TenthHeightWidth_SD == value)
					return;						
				tenthHeightWidth_SD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float TenthHeightWidth_RSD
		{
			get { return tenthHeightWidth_RSD; }
			set
			{
				if (TenthHeightWidth_RSD == value)
					return;						
				tenthHeightWidth_RSD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float HalfHeightWidth_Averaged
		{
			get { return halfHeightWidth_Averaged; }
			set
			{
				if (HalfHeightWidth_Averaged == value)
					return;						
				halfHeightWidth_Averaged = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float HalfHeightWidth_SD
		{
			get { return halfHeightWidth_SD; }
			set
			{
				if (HalfHeightWidth_SD == value)
					return;						
				halfHeightWidth_SD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float HalfHeightWidth_RSD
		{
			get { return halfHeightWidth_RSD; }
			set
			{
				if (HalfHeightWidth_RSD == value)
					return;						
				halfHeightWidth_RSD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// The single-run Asysmentry is shown with three decimals by the descriptor-free display
		/// method, but this averaged value uses that method's one-decimal default.
		/// </summary>
		public float Asysmentry_Averaged
		{
			get { return asysmentry_Averaged; }
			set
			{
				if (Asysmentry_Averaged == value)
					return;						
				asysmentry_Averaged = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Asysmentry_SD
		{
			get { return asysmentry_SD; }
			set
			{
				if (Asysmentry_SD == value)
					return;						
				asysmentry_SD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Asysmentry_RSD
		{
			get { return asysmentry_RSD; }
			set
			{
				if (Asysmentry_RSD == value)
					return;						
				asysmentry_RSD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// The single-run PlateNumbers is shown with no decimals by the descriptor-free display
		/// method, but this averaged value keeps the one-decimal default.
		/// </summary>
		public float PlateNumbers_Averaged
		{
			get { return plateNumbers_Averaged; }
			set
			{
				if (PlateNumbers_Averaged == value)
					return;						
				plateNumbers_Averaged = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float PlateNumbers_SD
		{
			get { return plateNumbers_SD; }
			set
			{
				if (PlateNumbers_SD == value)
					return;						
				plateNumbers_SD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float PlateNumbers_RSD
		{
			get { return plateNumbers_RSD; }
			set
			{
				if (PlateNumbers_RSD == value)
					return;						
				plateNumbers_RSD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// A single run's Resolution can be -999 when there is no earlier filtered peak, and no
		/// code here excludes that value from the averaged figures.
		/// </summary>
		public float Resolution_Averaged
		{
			get { return resolution_Averaged; }
			set
			{
				if (Resolution_Averaged == value)
					return;						
				resolution_Averaged = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Resolution_SD
		{
			get { return resolution_SD; }
			set
			{
				if (Resolution_SD == value)
					return;						
				resolution_SD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Resolution_RSD
		{
			get { return resolution_RSD; }
			set
			{
				if (Resolution_RSD == value)
					return;						
				resolution_RSD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float CapacityFactor_Averaged
		{
			get { return capacityFactor_Averaged; }
			set
			{
				if (CapacityFactor_Averaged == value)
					return;						
				capacityFactor_Averaged = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float CapacityFactor_SD
		{
			get { return capacityFactor_SD; }
			set
			{
				if (CapacityFactor_SD == value)
					return;						
				capacityFactor_SD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float CapacityFactor_RSD
		{
			get { return capacityFactor_RSD; }
			set
			{
				if (CapacityFactor_RSD == value)
					return;						
				capacityFactor_RSD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// The single-run ratio divides height by the detector's noise amplitude. This averaged
		/// value is only stored and displayed here.
		/// </summary>
		public float SignalToNoiseRatio_Averaged
		{
			get { return signalToNoiseRatio_Averaged; }
			set
			{
				if (SignalToNoiseRatio_Averaged == value)
					return;						
				signalToNoiseRatio_Averaged = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float SignalToNoiseRatio_SD
		{
			get { return signalToNoiseRatio_SD; }
			set
			{
				if (SignalToNoiseRatio_SD == value)
					return;						
				signalToNoiseRatio_SD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float SignalToNoiseRatio_RSD
		{
			get { return signalToNoiseRatio_RSD; }
			set
			{
				if (SignalToNoiseRatio_RSD == value)
					return;						
				signalToNoiseRatio_RSD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// Written to streams only for Filtered peaks, so a color set on an Original peak is lost
		/// on reload.
		/// </summary>
		public System.Drawing.Color Color
		{
			get 
			{ 
				return color;
			}
			set
			{
				if (Color == value)
					return;	
						
				color = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// Stored with Color in the Filtered-only stream block.
		/// </summary>
		public bool Colored
		{
			get 
			{ 
				return colored;
			}
			set
			{
				if (Colored == value)
					return;	
						
				colored = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// Selection state also travels in the Filtered-only stream block, so an Original peak
		/// reloads unselected.
		/// </summary>
		public bool Selected
		{
			get 
			{ 
				return selected;
			}
			set
			{
				if (Selected == value)
					return;	
						
				selected = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}
		//////////////////////////////////////////////////
		//end display properties


        // no-display properties
        //////////////////////////////////////////////////
        public int IndexInList
        {
            // Position in the parent PeakList by IndexOf, or -1 when the peak is absent. It throws
            // when there is no PeakList ancestor.
            get
            {
                PeakList parentPeakList = (PeakList)Get_ParentObject("PeakList");
                return parentPeakList.IndexOf(this);
            }
        }

        public int IndexInList_1_Based
        {
            // Adds one to IndexOf, so a peak missing from its list gives 0 here.
            get
            {
                PeakList parentPeakList = (PeakList)Get_ParentObject("PeakList");
                return parentPeakList.IndexOf(this) + 1;
            }
        }

		/// <summary>
		/// Cache for ParentDetectorData. Once filled it is never refreshed, so it keeps the first
		/// DetectorData found even if the peak later moves to another tree.
		/// </summary>
		public DetectorData parentDetectorData = null;
		public DetectorData ParentDetectorData
		{
			get
			{
				// A null lookup is not cached, so the search repeats on every read until a
				// DetectorData ancestor exists.
				if ( parentDetectorData == null )
				{
				parentDetectorData = (DetectorData)Get_ParentObject("DetectorData");
				}
				return parentDetectorData;
			}
		}

		/// <summary>
		/// Zero-based position among the counted peaks in list order. For example, a list of
		/// Filtered, Original and Filtered (this peak) counts 0, skips the Original one, then
		/// counts 1 and returns 1.
		/// </summary>
		public int IndexInList_Filtered_FromAll
		{
			get
			{
				int r = -1;
                PeakList parentPeakList = (PeakList)Get_ParentObject("PeakList");

				for ( int i = 0; i < parentPeakList.Count; i++ )
				{
					// When the detector's view filter is Searched, only filtered peaks matched to
					// a standard component are counted. With no DetectorData, or with any other
					// filter, every filtered peak counts.
					if ( parentPeakList[i].function == Peak.enum_SupportedFunctions.Filtered )
					if ( ParentDetectorData == null || ParentDetectorData.peakListViewFilters != DetectorData.enum_PeakListViewFilters.Searched || parentPeakList[i].randomID_StdComponet != -1 )
					{
						r++;
						if ( this == parentPeakList[i] )
							return r;
					}
				}
				// Returns -1 when this peak is not among the counted peaks, for example an
				// Original peak or an unmatched one under the Searched filter.
				return -1;
			}
		}

		public int IndexInList_Filtered_FromAll_1_Based
		{
			// Same count as IndexInList_Filtered_FromAll but returned plus one. The miss value
			// stays -1, not 0.
			get
			{
				int r = -1;
                PeakList parentPeakList = (PeakList)Get_ParentObject("PeakList");

				for ( int i = 0; i < parentPeakList.Count; i++ )
				{
					if ( parentPeakList[i].function == Peak.enum_SupportedFunctions.Filtered )
					if ( ParentDetectorData == null || ParentDetectorData.peakListViewFilters != DetectorData.enum_PeakListViewFilters.Searched || parentPeakList[i].randomID_StdComponet != -1 )
					{
						r++;
						if ( this == parentPeakList[i] )
							return r + 1;
					}
				}
				return -1;
			}
		}

		/// <summary>
		/// Serialized on every call, and no calculation in this class changes it.
		/// </summary>
		public bool ManualRecognized
		{
			get 
			{ 
				return manualRecognized;
			}
			set
			{
				if (ManualRecognized == value)
					return;	
						
				manualRecognized = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// Setting Area does not recompute metadata or assay. Those keep their last calculated
		/// values until UpdateMetaData and CalculateAssay run again.
		/// </summary>
		public float Area
		{
			get 
			{ 
				return area;
			}
			set
			{
				if (Area == value)
					return;	
						
				area = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

        /// <summary>
        /// No method in this class computes the percent figures; they are only stored, serialized
        /// and displayed here.
        /// </summary>
        public float PercentArea
        {
            get
            {
                return percentArea;
            }
            set
            {
                if (PercentArea == value)
                    return;

                percentArea = value;

                OnRecordChanged();
                MemberModified = true;
            }
        }

		public float Height
		{
			get 
			{ 
				return height;
			}
			set
			{
				if (Height == value)
					return;	
						
				height = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

        public float PercentHeight
        {
            get
            {
                return percentHeight;
            }
            set
            {
                if (PercentHeight == value)
                    return;

                percentHeight = value;

                OnRecordChanged();
                MemberModified = true;
            }
        }

		/// <summary>
		/// CalculateAssay and CalculateAssay_Averaged set both flags through these setters, and
		/// ClearAssayData resets the fields directly without raising a change.
		/// </summary>
		public bool ExtraPolated_ByArea
		{
			get 
			{ 
				return extraPolated_ByArea;
			}
			set
			{
				if (ExtraPolated_ByArea == value)
					return;	
						
				extraPolated_ByArea = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public bool ExtraPolated_ByHeight
		{
			get 
			{ 
				return extraPolated_ByHeight;
			}
			set
			{
				if (ExtraPolated_ByHeight == value)
					return;	
						
				extraPolated_ByHeight = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// Written by CalculateAssay through this setter, so each assay update raises a list
		/// change. It is serialized only for Filtered peaks.
		/// </summary>
		public float Assay_ByArea
		{
			get 
			{ 
				return assay_ByArea;
			}
			set
			{
				if (Assay_ByArea == value)
					return;	
						
				assay_ByArea = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// The averaged assay values and their spread go to streams only for averaged peak lists.
		/// ClearAssayData zeroes them without raising a change.
		/// </summary>
		public float Assay_ByArea_Averaged
		{
			get 
			{ 
				return assay_ByArea_Averaged;
			}
			set
			{
				if (Assay_ByArea_Averaged == value)
					return;	
						
				assay_ByArea_Averaged = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Assay_ByArea_SD
		{
			get 
			{ 
				return assay_ByArea_SD;
			}
			set
			{
				if (Assay_ByArea_SD == value)
					return;	
						
				assay_ByArea_SD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Assay_ByArea_RSD
		{
			get 
			{ 
				return assay_ByArea_RSD;
			}
			set
			{
				if (Assay_ByArea_RSD == value)
					return;	
						
				assay_ByArea_RSD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Assay_ByHeight
		{
			get 
			{ 
				return assay_ByHeight;
			}
			set
			{
				if (Assay_ByHeight == value)
					return;	
						
				assay_ByHeight = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Assay_ByHeight_Averaged
		{
			get 
			{ 
				return assay_ByHeight_Averaged;
			}
			set
			{
				if (Assay_ByHeight_Averaged == value)
					return;	
						
				assay_ByHeight_Averaged = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Assay_ByHeight_SD
		{
			get 
			{ 
				return assay_ByHeight_SD;
			}
			set
			{
				if (Assay_ByHeight_SD == value)
					return;	
						
				assay_ByHeight_SD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		public float Assay_ByHeight_RSD
		{
			get 
			{ 
				return assay_ByHeight_RSD;
			}
			set
			{
				if (Assay_ByHeight_RSD == value)
					return;	
						
				assay_ByHeight_RSD = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// Unit of the matched standard component, found the same way as IsInternal. Any missing
		/// link, whether no Standards, no id or no match, yields an empty string.
		/// </summary>
		public string AssayUnit 
		{ 
			get
			{
				Standards parentStandards = (Standards)Get_ParentObject("Standards");
				if ( parentStandards != null )
				{
					StdComponet parentStdComponet = (StdComponet)Get_ParentObject("StdComponet");
					if ( parentStdComponet == null )
					{
						if ( randomID_StdComponet != -1 )
						{
							StdComponet fStdComponet = parentStandards.Get_StdComponet_randomID_StdComponet(randomID_StdComponet);
							if ( fStdComponet != null )
								return fStdComponet.AssayUnit;
							return "";
						}
						return "";
					}
					return parentStandards.stdComponetList[parentStdComponet.IndexInList].AssayUnit;
				}
				return "";
			}
		}

		/// <summary>
		/// Returns an empty string in every case.
		/// </summary>
		public string ProcessStatus 
		{ 
			get
			{
				return "";
			}
		}
        
		/// <summary>
		/// Width between the points found nearest to baseline plus height/20 on each side of the
		/// apex, and -1 until computed. For example, height 100 over baseline 10 targets response
		/// 15.
		/// </summary>
		public float TweentyHeightWidth
		{
			get 
			{ 
				return tweentyHeightWidth;
			}
			set
			{
				if (TweentyHeightWidth == value)
					return;	
						
				tweentyHeightWidth = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// Width at baseline plus height/10. With height 100 over baseline 10 the target response
		/// is 20.
		/// </summary>
		public float TenthHeightWidth
		{
			get 
			{ 
				return tenthHeightWidth;
			}
			set
			{
				if (TenthHeightWidth == value)
					return;	
						
				tenthHeightWidth = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// Width at baseline plus height/2. The EUP and JP plate formulas divide by it.
		/// </summary>
		public float HalfHeightWidth
		{
			get 
			{ 
				return halfHeightWidth;
			}
			set
			{
				if (HalfHeightWidth == value)
					return;	
						
				halfHeightWidth = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// The 5%-height width divided by twice the apex-minus-left distance at that level, so a
		/// symmetric peak gives 1.
		/// </summary>
		public float Asysmentry
		{
			get 
			{ 
				return asysmentry;
			}
			set
			{
				if (Asysmentry == value)
					return;	
						
				asysmentry = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// Filled by one of three formulas chosen by the sequence setting. Any other setting keeps
		/// the previous value.
		/// </summary>
		public float PlateNumbers
		{
			get 
			{ 
				return plateNumbers;
			}
			set
			{
				if (PlateNumbers == value)
					return;	
						
				plateNumbers = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// Set to -999, together with CapacityFactor, for the first filtered peak in the list.
		/// </summary>
		public float Resolution
		{
			get 
			{ 
				return resolution;
			}
			set
			{
				if (Resolution == value)
					return;	
						
				resolution = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// Ratio of this peak's time to the previous filtered peak's time, minus one.
		/// </summary>
		public float CapacityFactor
		{
			get 
			{ 
				return capacityFactor;
			}
			set
			{
				if (CapacityFactor == value)
					return;	
						
				capacityFactor = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

		/// <summary>
		/// Height over the detector's noise amplitude, and -1 until CalcBasicPeakData runs.
		/// </summary>
		public float SignalToNoiseRatio 
		{
			get 
			{ 
				return signalToNoiseRatio;
			}
			set
			{
				if (SignalToNoiseRatio == value)
					return;	
						
				signalToNoiseRatio = value;

			OnRecordChanged();
				MemberModified = true;
			}               
		}

        public float GPC_Mp
        {
			// A stored nonzero Mp wins. Otherwise, outside any Calculations ancestor and for a
			// Standard-usage sample, Mp comes from the standard component matched by
			// randomID_StdComponet. In every other case the stored 0 is returned.
			get { 
				if ( gPC_Mp != 0 )
					return gPC_Mp;

				StdComponet stdComponet_GPCUnknown = null;
				Calculations parentCalculations = (Calculations)Get_ParentObject("Calculations");

				if ( parentCalculations == null )
				{
				Sample parentSample  = (Sample)Get_ParentObject("Sample");

				if ( parentSample != null )
				{
				Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");

				// Moves the sample's calculations out of idle storage before reading usage, and
				// releases them again right after, so the two calls must stay paired.
				parentSample.calculations.CheckToDeSerializeFromIdle(parentSequence.Name);

                // Only samples whose calculations usage is Standard take Mp from the matched
                // component; for every other usage the lookup is skipped.
                if ( parentSample.calculations_usage == Calculations.enum_Usage.Standard )
                    stdComponet_GPCUnknown = parentSequence.standards.Get_StdComponet_randomID_StdComponet(randomID_StdComponet);

				parentSample.calculations.CheckToReleaseLargeArrayForIdle();
				}
				}

				
				if ( stdComponet_GPCUnknown != null  )
					return stdComponet_GPCUnknown.GPC_Mp;
				return gPC_Mp;
			}
			set
			{
				// Because the comparison uses the getter, assigning 0 while a standard component
				// supplies a nonzero Mp still stores 0 and raises a change.
				if (GPC_Mp == value)
					return;

				gPC_Mp = value;

			OnRecordChanged();
				MemberModified = true;
			}
		}

        /// <summary>
        /// Plain stored value that CalculateAssay_GPC assigns through this setter, so each
        /// recalculation raises list changes.
        /// </summary>
        public float GPC_Mw
        {
			get { return gPC_Mw; }
			set
			{
				if (GPC_Mw == value)
					return;

				gPC_Mw = value;

			OnRecordChanged();
				MemberModified = true;
			}
		}

        public float GPC_Mn
        {
			get { return gPC_Mn; }
			set
			{
				if (GPC_Mn == value)
					return;

				gPC_Mn = value;

			OnRecordChanged();
				MemberModified = true;
			}
		}

        public float GPC_Mv
        {
			get { return gPC_Mv; }
			set
			{
				if (GPC_Mv == value)
					return;

				gPC_Mv = value;

			OnRecordChanged();
				MemberModified = true;
			}
		}

        public float GPC_Mz
        {
			get { return gPC_Mz; }
			set
			{
				if (GPC_Mz == value)
					return;

				gPC_Mz = value;

			OnRecordChanged();
				MemberModified = true;
			}
		}

        public float GPC_Mz1
        {
			get { return gPC_Mz1; }
			set
			{
				if (GPC_Mz1 == value)
					return;

				gPC_Mz1 = value;

			OnRecordChanged();
				MemberModified = true;
			}
		}

        /// <summary>
        /// Mw/Mn from CalculateAssay_GPC. With Mn of 0 the float division gives Infinity or NaN
        /// rather than an exception.
        /// </summary>
        public float GPC_MwDvdMn
        {
            get { return gPC_MwDvdMn; }
            set
            {
                if (GPC_MwDvdMn == value)
                    return;

                gPC_MwDvdMn = value;

                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float GPC_MvDvdMn
        {
            get { return gPC_MvDvdMn; }
            set
            {
                if (GPC_MvDvdMn == value)
                    return;

                gPC_MvDvdMn = value;

                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float GPC_MzDvdMn
        {
            get { return gPC_MzDvdMn; }
            set
            {
                if (GPC_MzDvdMn == value)
                    return;

                gPC_MzDvdMn = value;

                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float GPC_Mz1DvdMn
        {
            get { return gPC_Mz1DvdMn; }
            set
            {
                if (GPC_Mz1DvdMn == value)
                    return;

                gPC_Mz1DvdMn = value;

                OnRecordChanged();
                MemberModified = true;
            }
        }

        /// <summary>
        /// Set only under universal calibration in CalculateAssay_GPC. Other calibration types
        /// leave the previous value.
        /// </summary>
        public float GPC_IV
        {
			get { return gPC_IV; }
			set
			{
				if (GPC_IV == value)
					return;

				gPC_IV = value;

			OnRecordChanged();
				MemberModified = true;
			}
		}

        public float GPC_aCnst
        {
			// Outside a Calculations ancestor, the constant comes from the sample's averaged GPC
			// peak matched by randomID_StdComponet, so every run of a sample shares that peak's
			// value.
			get { 
				Calculations parentCalculations = (Calculations)Get_ParentObject("Calculations");

				if ( parentCalculations == null )
				{
				Sample parentSample  = (Sample)Get_ParentObject("Sample");

				if ( parentSample != null )
				{
                // Only the first averaged GPC peak list is consulted. No list, or no matching
                // peak, falls back to this peak's own field.
                if ( parentSample.calculations.gPC_AveragedPeakListList.Count > 0 )
                {
                    Peak parentPeak_Averaged = parentSample.calculations.gPC_AveragedPeakListList[0].GetPeak_randomID_StdComponet(randomID_StdComponet);
                    if ( parentPeak_Averaged != null )
                        return parentPeak_Averaged.gPC_aCnst;
                }
				}
				}
				return gPC_aCnst;
			}
			set
			{
				if (GPC_aCnst == value)
					return;

				gPC_aCnst = value;

			OnRecordChanged();
				MemberModified = true;
			}
		}

        /// <summary>
        /// Resolved exactly like GPC_aCnst, from the first averaged GPC peak list when one matches.
        /// </summary>
        public float GPC_KCnst
        {
			get { 
				Calculations parentCalculations = (Calculations)Get_ParentObject("Calculations");

				if ( parentCalculations == null )
				{
				Sample parentSample  = (Sample)Get_ParentObject("Sample");

				if ( parentSample != null )
				{
                if ( parentSample.calculations.gPC_AveragedPeakListList.Count > 0 )
                {
                    Peak parentPeak_Averaged = parentSample.calculations.gPC_AveragedPeakListList[0].GetPeak_randomID_StdComponet(randomID_StdComponet);
                    if ( parentPeak_Averaged != null )
                        return parentPeak_Averaged.gPC_KCnst;
                }
				}
				}

                return gPC_KCnst;
			}
			set
			{
				if (GPC_KCnst == value)
					return;

				gPC_KCnst = value;

			OnRecordChanged();
				MemberModified = true;
			}
		}

		/// <summary>
		/// The comparison is by reference, so assigning the same list object again raises nothing.
		/// </summary>
		public GPCSliceList GPC_Slices
		{
			get { return gPC_Slices; }
			set
			{
				if (GPC_Slices == value)
					return;						
				gPC_Slices = value;

			OnRecordChanged();
				MemberModified = true;
			}
		}
        //////////////////////////////////////////////////
        //end no-display properties


        // no-display methods
        //////////////////////////////////////////////////
        virtual internal PeakList OwnerList
        {
            // Internal and virtual. While it is null, OnRecordChanged does nothing, so setters
            // only mark the peak modified.
            get { return ownerList; }
            set { ownerList = value; }
        }
        private PeakList ownerList = null;
        /// <summary>
        /// Reports this peak as changed at its own index in the owner list. Every setter calls it
        /// before setting MemberModified.
        /// </summary>
        public virtual void OnRecordChanged()
        {
            if (OwnerList != null)
                OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }

        /// <summary>
        /// Allocates any path that is null and empties existing ones with Reset, so the same path
        /// objects are reused between redraws. The _Drawed flags are left as they are.
        /// </summary>
        public void CreateGraphicsPaths()
        {
            //Peak
            if (graphicsPath_Boundary == null)
            {
                if (graphicsPath_Boundary == null)
                    graphicsPath_Boundary = new System.Drawing.Drawing2D.GraphicsPath();
            }
            else
                graphicsPath_Boundary.Reset();
            if (graphicsPath_BaselineLeft == null)
            {
                if (graphicsPath_BaselineLeft == null)
                    graphicsPath_BaselineLeft = new System.Drawing.Drawing2D.GraphicsPath();
            }
            else
                graphicsPath_BaselineLeft.Reset();
            if (graphicsPath_BaselineRight == null)
            {
                if (graphicsPath_BaselineRight == null)
                    graphicsPath_BaselineRight = new System.Drawing.Drawing2D.GraphicsPath();
            }
            else
                graphicsPath_BaselineRight.Reset();
            if (graphicsPath_PeakData == null)
            {
                if (graphicsPath_PeakData == null)
                    graphicsPath_PeakData = new System.Drawing.Drawing2D.GraphicsPath();
            }
            else
                graphicsPath_PeakData.Reset();
        }

        /// <summary>
        /// Disposes each existing path, drops the reference and clears its _Drawed flag, so the
        /// next CreateGraphicsPaths allocates fresh paths.
        /// </summary>
        public void ClearGraphicsPaths()
        {
            //Peak
            if (graphicsPath_Boundary != null)
            {
                graphicsPath_Boundary.Dispose();
                graphicsPath_Boundary = null;
                graphicsPath_Boundary_Drawed = false;
            }
            if (graphicsPath_BaselineLeft != null)
            {
                graphicsPath_BaselineLeft.Dispose(); 
                graphicsPath_BaselineLeft = null;
                graphicsPath_BaselineLeft_Drawed = false;
            }
            if (graphicsPath_BaselineRight != null)
            {
                graphicsPath_BaselineRight.Dispose();
                graphicsPath_BaselineRight = null;
                graphicsPath_BaselineRight_Drawed = false;
            }
            if (graphicsPath_PeakData != null)
            {
                graphicsPath_PeakData.Dispose();
                graphicsPath_PeakData = null;
                graphicsPath_PeakData_Drawed = false;
            }
        }

        /// <summary>
        /// Compares this peak with the previous filtered peak in the parent list, using Time, which
        /// is averaged under a Calculations ancestor, and the stored 5%-height widths.
        /// </summary>
        public void UpdateResolutionAndCapacityFactor()
        {
            PeakList parentPeakList = (PeakList)Get_ParentObject("PeakList");
            Peak previousPeak_Filtered = parentPeakList.PreviousPeak_Filtered(this);

			if ( previousPeak_Filtered != null )
			{
                // Twice the time gap over the sum of both widths. For example, times 5.0 and 4.0
                // with widths 0.3 and 0.2 give 2 * 1.0 / 0.5 = 4.0.
                resolution = 2 * (Time - previousPeak_Filtered.Time) / (previousPeak_Filtered.tweentyHeightWidth + tweentyHeightWidth);
				// For example, 5.0 / 4.0 - 1 = 0.25.
				capacityFactor = Time / previousPeak_Filtered.Time - 1;
			}
			else
			{
				// -999 marks the first filtered peak, which has nothing to compare with.
				resolution = -999;
				capacityFactor = -999;
			}

        }

		/// <summary>
		/// Finds the indexes of the highest and lowest responses between Begin and End inclusive,
		/// and sets time to the apex time without computing any other figure.
		/// </summary>
		public void CalcPeakData_indexInMatrix_Min_indexInMatrix_Max(DetectorPointList detectorPointList_Conditioned)
		{
			Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
			Sample parentSample = (Sample)Get_ParentObject("Sample");
			// The sequence mutex is held for the whole scan, while the sample's calculations are
			// moved out of idle storage and back. The release order at the end mirrors this.
			parentSequence.usingUserSerialization.WaitOne();
			Calculations calcuationCopy = parentSample.calculations;
			calcuationCopy.CheckToDeSerializeFromIdle(parentSequence.Name);

			// Both extremes are seeded from the first point rather than from 0, so all-negative
			// responses still give the true maximum and minimum.
			float rMax = 0;
			float rMin = 0;
			for ( int i = indexInMatrix_Begin; i <= indexInMatrix_End; i++ )
			{
				DetectorPoint detectorPoint_I = detectorPointList_Conditioned[i];
				if ( i == indexInMatrix_Begin )
				{
					rMax = detectorPoint_I.Response;
					indexInMatrix_Max = i;
					rMin = detectorPoint_I.Response;
					indexInMatrix_Min = i;
					continue;
				}
				// Strict comparisons keep the first index on ties, so a flat top reports its
				// left-most point.
				if ( detectorPoint_I.Response > rMax )
				{
					rMax = detectorPoint_I.Response;
					indexInMatrix_Max = i;
				}
				if ( detectorPoint_I.Response < rMin )
				{
					rMin = detectorPoint_I.Response;
					indexInMatrix_Min = i;
				}

			}
			// If Begin is after End, the loop never runs and indexInMatrix_Max keeps its previous
			// value, which is then used as the index here.
			time = detectorPointList_Conditioned[indexInMatrix_Max].Time;

			calcuationCopy.CheckToReleaseLargeArrayForIdle();
			parentSequence.usingUserSerialization.ReleaseMutex();
		}

		/// <summary>
		/// Measures the peak between Begin and End: apex scan, component matching, baseline line,
		/// area, height, widths, asymmetry, plate numbers, resolution and signal-to-noise. It then
		/// filters the peak and passes it to the sample for averaging. baseLineType returns the
		/// baseline style chosen through the match.
		/// </summary>
		public void CalcBasicPeakData(DetectorPointList detectorPointList_Conditioned, bool haveToBefiltered, ref StdComponet.enum_BaseLineType baseLineType)
		{
			Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
			Sample parentSample = (Sample)Get_ParentObject("Sample");
			// The whole measurement runs under the sequence mutex, released at the very end after
			// the calculations go back to idle storage.
			parentSequence.usingUserSerialization.WaitOne();
			Calculations calcuationCopy = parentSample.calculations;
			calcuationCopy.CheckToDeSerializeFromIdle(parentSequence.Name);

			// Same apex and trough scan as CalcPeakData_indexInMatrix_Min_indexInMatrix_Max, so
			// time is the apex time before matching reads Time.
			float rMax = 0;
			float rMin = 0;
			for ( int i = indexInMatrix_Begin; i <= indexInMatrix_End; i++ )
			{
				DetectorPoint detectorPoint_I = detectorPointList_Conditioned[i];
				if ( i == indexInMatrix_Begin )
				{
					rMax = detectorPoint_I.Response;
					indexInMatrix_Max = i;
					rMin = detectorPoint_I.Response;
					indexInMatrix_Min = i;
					continue;
				}
				if ( detectorPoint_I.Response > rMax )
				{
					rMax = detectorPoint_I.Response;
					indexInMatrix_Max = i;
				}
				if ( detectorPoint_I.Response < rMin )
				{
					rMin = detectorPoint_I.Response;
					indexInMatrix_Min = i;
				}

			}
			time = detectorPointList_Conditioned[indexInMatrix_Max].Time;

			bool ready = false;

            // LCGC sequences, and GPC sequences on Standard samples, match against the main
            // component list. GPC Unknown samples use the unknown list below. Any other
            // combination matches nothing, and ready stays false.
            if ((int)parentSequence.standards.usage == (int)Standards.enum_Usage.LCGC
                || (parentSequence.standards.usage == Standards.enum_Usage.GPC
                    && parentSample.calculations_usage == Calculations.enum_Usage.Standard))
			{
				// A match that is not a fixed-time-range component hands back its own baseline
				// type. A fixed-range match, or no match at all, hands back Baseline.
				if (CheckToSet_randomID_StdComponet(ref ready) != -1)
				{
					StdComponet corresponding_StdComponet = parentSequence.standards.Get_StdComponet_randomID_StdComponet(randomID_StdComponet);
					if (!corresponding_StdComponet.FixedTimeRange)
						baseLineType = corresponding_StdComponet.baseLineType;
					else
						baseLineType = StdComponet.enum_BaseLineType.Baseline;
				}
				else
					baseLineType = StdComponet.enum_BaseLineType.Baseline;
			}
			else if (parentSequence.standards.usage == Standards.enum_Usage.GPC
                    && parentSample.calculations_usage == Calculations.enum_Usage.Unknown)
			{
				// Same choice for GPC unknown samples, using the unknown-list id and its lookup.
				if ( CheckToSet_randomID_StdComponet_GPCUnkown(ref ready)  != -1 )
				{
					StdComponet corresponding_StdComponetGPCUnknown = parentSequence.standards.Get_StdComponet_randomID_StdComponet_GPCUnkown(randomID_StdComponet_GPCUnkown);
					if ( !corresponding_StdComponetGPCUnknown.FixedTimeRange )
						baseLineType = corresponding_StdComponetGPCUnknown.baseLineType;
					else
						baseLineType = StdComponet.enum_BaseLineType.Baseline;
				}
				else
					baseLineType = StdComponet.enum_BaseLineType.Baseline;
			}

			// ready is true only after a fixed-time-range match. Only then is the baseline pinned
			// to the raw responses at the peak's two ends.
			if ( ready )
			{
				baseLineBeginResponse = detectorPointList_Conditioned[indexInMatrix_Begin].Response;
				baseLineEndResponse = detectorPointList_Conditioned[indexInMatrix_End].Response;
			}

			//y = mt + n
			float m = (baseLineEndResponse - baseLineBeginResponse) / (detectorPointList_Conditioned[indexInMatrix_End].Time - detectorPointList_Conditioned[indexInMatrix_Begin].Time);
			// The line runs through the begin and end baseline responses. For example, (1.0, 10)
			// and (2.0, 20) give m = 10 and n = 20 - 10 * 2 = 0. If begin and end share a time,
			// the float division gives Infinity or NaN instead of throwing.
			float n = baseLineEndResponse - m * detectorPointList_Conditioned[indexInMatrix_End].Time;

            if ( parentSequence.standards.usage == Standards.enum_Usage.GPC && parentSample.calculations_usage == Calculations.enum_Usage.Unknown )
            {
                // Midpoint index, truncated. For example, Begin 10 and End 15 give 12.5, cast to
                // 12.
                center_Time = detectorPointList_Conditioned[(int)((indexInMatrix_End + indexInMatrix_Begin) / 2.0)].Time;

                baseLineSlope = m;
			    baseLineIntercept = n;

    			// One slice per point from Begin + 1 through End, so End - Begin slices. Each
    			// stores its time as rV and its absolute distance from the baseline line as
    			// height.
    			gPC_Slices.Clear();
             for ( int j = indexInMatrix_Begin; j < indexInMatrix_End; j++ )
             {
                 GPCSlice gPCSlice = new GPCSlice((GPCSliceList)gPC_Slices);
                 gPC_Slices.Add(gPCSlice);
                 gPCSlice.rV = detectorPointList_Conditioned[j + 1].Time;
                 gPCSlice.height = detectorPointList_Conditioned[j + 1].response - (baseLineSlope * detectorPointList_Conditioned[j + 1].Time + baseLineIntercept);
                 gPCSlice.height = Math.Abs(gPCSlice.height);
             }
            }
			// Sums, from the second point on, the response above the baseline times the time step
			// from the previous point, times 60. For example, response 15 over baseline 10 with a
			// step of 0.01 adds 5 * 0.01 * 60 = 3.0.
			float areaSum = (float)0.0;
			System.Drawing.PointF point_I_Minus_1 = new System.Drawing.PointF((float)0.0, (float)0.0);
			bool existPoint_I_Minus_1 = false;
			for ( int i = indexInMatrix_Begin; i <= indexInMatrix_End; i++ )
			{
				DetectorPoint detectorPoint_I = detectorPointList_Conditioned[i];
				System.Drawing.PointF point_I = new System.Drawing.PointF(detectorPoint_I.Time, m * detectorPoint_I.Time + n);
				
				if ( ! existPoint_I_Minus_1  )
					existPoint_I_Minus_1 = true;
				else
					areaSum += (detectorPoint_I.response - point_I.Y) * (detectorPoint_I.Time - point_I_Minus_1.X) * 60;
				point_I_Minus_1 = point_I;		
			}
            area = areaSum;
            // Area is stored as a magnitude, so a peak lying below its baseline still gets a
            // positive area.
            if (area < 0) area = -area;

			DetectorPoint detectorPoint_5 = detectorPointList_Conditioned[indexInMatrix_Max];				
            System.Drawing.PointF point_5 = new System.Drawing.PointF(detectorPoint_5.Time, m * detectorPoint_5.Time + n);

            // Apex response minus the baseline at the apex time. It is not made positive, unlike
            // area.
            height = detectorPoint_5.response - point_5.Y;


			// Each side searches only its own half, Begin to Max and Max to End, for the point the
			// list reports nearest to the target response. The target is the baseline at the apex
			// plus a fraction of the height, used on both sides.
			int indexInMatrix_20_Left = detectorPointList_Conditioned.GetNerestIndexInMatrix_Response(indexInMatrix_Begin, indexInMatrix_Max, point_5.Y + height / (float)20.0);
			DetectorPoint detectorPoint_20_Left = detectorPointList_Conditioned[indexInMatrix_20_Left];

			int indexInMatrix_20_Right = detectorPointList_Conditioned.GetNerestIndexInMatrix_Response(indexInMatrix_Max, indexInMatrix_End, point_5.Y + height / (float)20.0);
			DetectorPoint detectorPoint_20_Right = detectorPointList_Conditioned[indexInMatrix_20_Right];

			// Right time minus left time. For example, 5.1 - 4.9 = 0.2.
			tweentyHeightWidth = detectorPoint_20_Right.Time - detectorPoint_20_Left.Time;

			//10% height
			int indexInMatrix_10_Left = detectorPointList_Conditioned.GetNerestIndexInMatrix_Response(indexInMatrix_Begin, indexInMatrix_Max, point_5.Y + height / (float)10.0);
			DetectorPoint detectorPoint_10_Left = detectorPointList_Conditioned[indexInMatrix_10_Left];

			int indexInMatrix_10_Right = detectorPointList_Conditioned.GetNerestIndexInMatrix_Response(indexInMatrix_Max, indexInMatrix_End, point_5.Y + height / (float)10.0);
			DetectorPoint detectorPoint_10_Right = detectorPointList_Conditioned[indexInMatrix_10_Right];
			// Same search as the 5% width, with the target at baseline plus height/10.
			tenthHeightWidth = detectorPoint_10_Right.Time - detectorPoint_10_Left.Time;

			//50% height
			int indexInMatrix_50_Left = detectorPointList_Conditioned.GetNerestIndexInMatrix_Response(indexInMatrix_Begin, indexInMatrix_Max, point_5.Y + height / (float)2.0);
			DetectorPoint detectorPoint_50_Left = detectorPointList_Conditioned[indexInMatrix_50_Left];

			int indexInMatrix_50_Right = detectorPointList_Conditioned.GetNerestIndexInMatrix_Response(indexInMatrix_Max, indexInMatrix_End, point_5.Y + height / (float)2.0);
			DetectorPoint detectorPoint_50_Right = detectorPointList_Conditioned[indexInMatrix_50_Right];

			// The 50% width feeds the EUP and JP plate formulas below.
			halfHeightWidth = detectorPoint_50_Right.Time - detectorPoint_50_Left.Time;

            // For example, a 5% width of 0.2 with the left point 0.1 before the apex gives 0.2 /
            // 0.1 / 2 = 1.0. A larger tail behind the apex gives a value above 1.
            asysmentry = tweentyHeightWidth / (point_5.X - detectorPoint_20_Left.Time) / (float)2.0;

			// The sequence setting picks the plate formula. USP uses 16 * (t / W5%)^2. EUP
			// uses 5.54 and JP uses 5.55, each times (t / W50%)^2. For example, t 5.0 and W50% 0.1
			// under EUP give 5.54 * 2500 = 13850. Any other setting leaves plateNumbers unchanged.
			if ( (int)parentSequence.theoreticalPlateNumberStandard == (int)Sequence.enum_TheoreticalPlateNumberStandard.USP )
			{	
                // Unlike the EUP and JP branches, this one divides by the 5%-height width. For
                // example, t 5.0 and width 0.25 give 16 * 20 * 20 = 6400.
                float m__T_50_PIC = point_5.X / tweentyHeightWidth;
                plateNumbers = (float)16.0 * m__T_50_PIC * m__T_50_PIC;
			}
			else if ( parentSequence.theoreticalPlateNumberStandard == Sequence.enum_TheoreticalPlateNumberStandard.EUP )
			{
				float m__T_50_PIC = point_5.X / halfHeightWidth;
				plateNumbers = (float)5.54 * m__T_50_PIC * m__T_50_PIC;
			}
			else if ( parentSequence.theoreticalPlateNumberStandard == Sequence.enum_TheoreticalPlateNumberStandard.JP )
			{
				float m__T_50_PIC = point_5.X / halfHeightWidth;
                plateNumbers = (float)5.55 * m__T_50_PIC * m__T_50_PIC;
			}

			// Runs after the widths are set, so this peak's new 5% width joins the previous
			// filtered peak's stored one.
			UpdateResolutionAndCapacityFactor();
            DetectorData parentDetectorData = (DetectorData)Get_ParentObject("DetectorData");
            // For example, height 50 over a noise amplitude of 0.5 gives 100.
            signalToNoiseRatio = height / parentDetectorData.pRCS.NoiseAmplititude;

			// Every peak starts as Filtered and is demoted only when haveToBefiltered is true and
			// a test fails.
			function = enum_SupportedFunctions.Filtered;
            if (haveToBefiltered)
            {
                // Strict comparisons keep the limits inside the range. For example, a minimum of
                // 100 and an area of exactly 100 stays Filtered.
                if (area < parentDetectorData.pRCS.MinPeakArea || area > parentDetectorData.pRCS.MaxPeakArea)
                {
                    function = enum_SupportedFunctions.Original;
                }
				// The height and excluded-range tests apply only when ready is false. A peak
				// matched by a fixed time range is kept whatever its height, as long as its area
				// passes.
				if ( ! ready )
				{
				if (height < parentDetectorData.pRCS.MinPeakHeight || height > parentDetectorData.pRCS.MaxPeakHeight)
				{
                  function = enum_SupportedFunctions.Original;
				}

                if (parentDetectorData.pRCS.IsIncluded_excludedRange_PRCSList(this, detectorPointList_Conditioned))
                {
                  function = enum_SupportedFunctions.Original;
                }
				}
            }


            // For standards-based matching, only filtered peaks with a component id go to the
            // sample's averaged-ready check. Other sequences pass every peak, whatever its filter
            // state.
            if (parentSequence.standards.usage == Standards.enum_Usage.LCGC
                || 
                (parentSequence.standards.usage == Standards.enum_Usage.GPC 
                && parentSample.calculations_usage == Calculations.enum_Usage.Standard))
			{
				if ( function == enum_SupportedFunctions.Filtered )
				{
					// A filtered peak without a match skips the averaged-ready check here.
					if ( randomID_StdComponet != -1 )
            parentSample.CheckToSet_AveragedReady(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, null, this, true);
				}
				else
				{
				// A rejected peak gives up its component and name, so
				// CheckToSet_randomID_StdComponet on another peak no longer sees that component as
				// taken.
				randomID_StdComponet = -1;
				Name = "";
				}

			}
			else
				parentSample.CheckToSet_AveragedReady(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, null, this, true);

			// Marked modified even though the fields above were assigned directly without raising
			// changes.
			MemberModified = true;
			calcuationCopy.CheckToReleaseLargeArrayForIdle();
			parentSequence.usingUserSerialization.ReleaseMutex();
		}

        /// <summary>
        /// Resets the assay values and extrapolation flags directly on the fields, bypassing the
        /// setters. No list change is raised and MemberModified is not set.
        /// </summary>
        public void ClearAssayData()
        {
            assay_ByArea = (float)0.0;
            assay_ByArea_Averaged = (float)0.0;
            assay_ByArea_SD = (float)0.0;
            assay_ByArea_RSD = (float)0.0;
            extraPolated_ByArea = false;
            assay_ByHeight = (float)0.0;
            assay_ByHeight_Averaged = (float)0.0;
            assay_ByHeight_SD = (float)0.0;
            assay_ByHeight_RSD = (float)0.0;
            extraPolated_ByHeight = false;
        }

        /// <summary>
        /// Has an empty body, so the call from CalculateAssay_Averaged_GPC leaves every GPC field
        /// as it is.
        /// </summary>
        public void ClearAssayData_GPC()
        {
        }

        /// <summary>
        /// Builds the AsUnkown metadata from the raw area and height. It divides by the internal
        /// standard peak's AsUnkown values and then applies the component's calc factors in list
        /// order. For example, area 200 over internal 50 gives 4, a multiply by 2.5 gives 10, and a
        /// divide by 2 gives 5.
        /// </summary>
        public void UpdateMetaData(StdComponet stdComponet_Sequence, StdComponet stdComponet, Peak peak_Internal)
        {
            metaData_AsUnkown_ByArea = area;
            metaData_AsUnkown_ByHeight = height;

            // An internal standard keeps its raw area and height as metadata and has its assay
            // cleared, since no factor or internal division applies to it.
            if (stdComponet_Sequence.IsInternal)
            {
                ClearAssayData();
                return;
            }
            // An internal peak whose metadata is 0 makes these divisions give Infinity or NaN,
            // which CalculateAssay later turns into an assay of 0.
            if (peak_Internal != null)
            {
                metaData_AsUnkown_ByArea /= peak_Internal.metaData_AsUnkown_ByArea;
                metaData_AsUnkown_ByHeight /= peak_Internal.metaData_AsUnkown_ByHeight;
            }
            // Each factor multiplies when toMultiplyOrDevide is true and divides otherwise, and it
            // applies to area and height alike.
            for (int i = 0; i < stdComponet.calcFactorList.Count; i++)
            {
                if (stdComponet.calcFactorList[i].toMultiplyOrDevide)
                    {
                        metaData_AsUnkown_ByArea *= stdComponet.calcFactorList[i].factor;
                        metaData_AsUnkown_ByHeight *= stdComponet.calcFactorList[i].factor;
                    }
                    else
                    {
                        metaData_AsUnkown_ByArea /= stdComponet.calcFactorList[i].factor;
                        metaData_AsUnkown_ByHeight /= stdComponet.calcFactorList[i].factor;
                    }
            }
        }

		/// <summary>
		/// Same steps as UpdateMetaData, but it fills metaData_ByArea and metaData_ByHeight from
		/// the internal peak's matching fields and the given standard level's factors.
		/// </summary>
		public void UpdateMetaData_referring_StdLevel(StdComponet stdComponet_Sequence, StdLevel referring_StdLevel, Peak peak_Internal)
        {
            metaData_ByArea = area;
            metaData_ByHeight = height;

            if (stdComponet_Sequence.IsInternal)
            {
                ClearAssayData();
                return;
            }
            if ( peak_Internal != null )
            {
                metaData_ByArea /= peak_Internal.metaData_ByArea;
                metaData_ByHeight /= peak_Internal.metaData_ByHeight;
            }

			// With no referring level, the metadata stays at the raw value divided by the internal
			// peak.
			if ( referring_StdLevel != null )
			{
			for ( int i = 0; i < referring_StdLevel.calcFactorList.Count; i++ )
            {
                if (referring_StdLevel.calcFactorList[i].toMultiplyOrDevide)
                    {
                        metaData_ByArea *= referring_StdLevel.calcFactorList[i].factor;
                        metaData_ByHeight *= referring_StdLevel.calcFactorList[i].factor;
                    }
                    else
                    {
                        metaData_ByArea /= referring_StdLevel.calcFactorList[i].factor;
                        metaData_ByHeight /= referring_StdLevel.calcFactorList[i].factor;
                    }
            }
			}
        }

        /// <summary>
        /// First runs the sample's per-run assay for this peak's index in its list. Then, only when
        /// every referred averaged peak and the first internal component are ready and this peak is
        /// AveragedReady, it sets the extrapolation flags and asks for assay statistics. Otherwise
        /// it clears the assay data.
        /// </summary>
        public void CalculateAssay_Averaged(StdComponet stdComponet_Sequence)
        {
            Sample parentSample = (Sample)Get_ParentObject("Sample");
            PeakList parentPeakList = (PeakList)Get_ParentObject("PeakList");
            int playedIndex = parentPeakList.IndexOf(this);
            // The index passed on is this peak's position in its own PeakList, so the sample can
            // address the same peak in each run.
            parentSample.CalculateAssay_SampleRuns(stdComponet_Sequence, playedIndex);

            // All three flags must hold; any one false clears the assay data instead.
            if ((stdComponet_Sequence.allReferred_peak_Averaged_AveragedReady) &&
                (stdComponet_Sequence.allReferred_peak_Averaged_AveragedReady_firstInternalStdComponet_Sequence) &&
                (AveragedReady))
            {
                if (metaData_AsUnkown_ByArea < stdComponet_Sequence.regressionMethod.metaData_Min_ByArea
                    || metaData_AsUnkown_ByArea > stdComponet_Sequence.regressionMethod.metaData_Max_ByArea)
                {
                    ExtraPolated_ByArea = true;
                }
                else
                {
                    ExtraPolated_ByArea = false;
                }
                if (metaData_AsUnkown_ByHeight < stdComponet_Sequence.regressionMethod.metaData_Min_ByHeight
                    || metaData_AsUnkown_ByHeight > stdComponet_Sequence.regressionMethod.metaData_Max_ByHeight)
                {
                    ExtraPolated_ByHeight = true;
                }
                else
                {
                    ExtraPolated_ByHeight = false;
                }

                // Statistics are requested only after both extrapolation flags are current,
                // because the flags are set just above.
                parentSample.CheckToCalcAssayStatistics(stdComponet_Sequence, this);
            }
            else
            {
                ClearAssayData();
            }
        }

        /// <summary>
        /// Runs the sample's per-run GPC assay for this peak, then asks for GPC statistics only
        /// when the peak is AveragedReady.
        /// </summary>
        public void CalculateAssay_Averaged_GPC()
        {
            Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
            Sample parentSample = (Sample)Get_ParentObject("Sample");
            parentSample.CalculateAssay_SampleRuns_GPC(this);

            if (AveragedReady)
            {
                parentSample.CheckToCalcAssayStatistics_GPC(this);
            }
            else
            {
                ClearAssayData_GPC();
            }
        }

		/// <summary>
		/// Turns the AsUnkown metadata into concentrations through the component's regression
		/// method and flags values outside its metadata range. If the referred averages are not
		/// ready, it zeroes both assays and clears both flags through the setters.
		/// </summary>
		public void CalculateAssay(StdComponet stdComponet_Sequence)
		{
			if ( (! stdComponet_Sequence.allReferred_peak_Averaged_AveragedReady) || 
				(! stdComponet_Sequence.allReferred_peak_Averaged_AveragedReady_firstInternalStdComponet_Sequence) )
			{
				Assay_ByArea = (float)0.0;
				Assay_ByHeight = (float)0.0;				
				ExtraPolated_ByArea = false;
				ExtraPolated_ByHeight = false;
				return;
			}

			// Reads the AsUnkown metadata built by UpdateMetaData, not the level-referred
			// metaData_ByArea fields.
			Assay_ByArea = stdComponet_Sequence.regressionMethod.GetCalibrated_Conc_ByArea(metaData_AsUnkown_ByArea);
			Assay_ByHeight = stdComponet_Sequence.regressionMethod.GetCalibrated_Conc_ByHeight(metaData_AsUnkown_ByHeight);

			// Infinity or NaN from the calibration, for example after a division by a zero
			// internal standard, is stored as 0.
			if ( Single.IsPositiveInfinity(Assay_ByArea) || Single.IsNaN(Assay_ByArea) || Single.IsNegativeInfinity(Assay_ByArea) )
				Assay_ByArea = (float)0.0;			

			if ( Single.IsPositiveInfinity(Assay_ByHeight) ||  Single.IsNaN(Assay_ByHeight) || Single.IsNegativeInfinity(Assay_ByHeight) )
				Assay_ByHeight = (float)0.0;

			// The range limits count as inside. For example, min 10 and max 100 with metadata 120
			// sets the flag, and 100 clears it.
			if ( metaData_AsUnkown_ByArea < stdComponet_Sequence.regressionMethod.metaData_Min_ByArea 
				|| 
				metaData_AsUnkown_ByArea > stdComponet_Sequence.regressionMethod.metaData_Max_ByArea )
			{
				ExtraPolated_ByArea = true;
			}
			else
			{
				ExtraPolated_ByArea = false;
			}

			if ( metaData_AsUnkown_ByHeight < stdComponet_Sequence.regressionMethod.metaData_Min_ByHeight  
				|| 
				metaData_AsUnkown_ByHeight > stdComponet_Sequence.regressionMethod.metaData_Max_ByHeight )
			{
				ExtraPolated_ByHeight = true;
			}
			else
			{
				ExtraPolated_ByHeight = false;
			}
		}

        /// <summary>
        /// Converts time to molecular weight with the sequence-level regression, for the peak and
        /// then for each slice. It then forms the weight-based averages from the slice heights,
        /// with peak_Averaged supplying the a and K constants.
        /// </summary>
        public void CalculateAssay_GPC(Peak peak_Averaged)
        {
			Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
            RegressionMethod fGPCRegressionMethod = parentSequence.standards.regressionMethod;

            // Without regression solutions nothing is changed, and the previous GPC values stay.
            if (fGPCRegressionMethod.matrix_Cali_ByArea.gaussSolutionsAr.Count == 0)
                return;

            // Coefficients 0 and 1 act as intercept and slope in Time. For example, 6 + (-0.5) * 4
            // = 4. Other calibration types keep this linear value as Mp.
            GPC_Mp = MBRObj.ConvertObjToFloat(fGPCRegressionMethod.matrix_Cali_ByArea.gaussSolutionsAr[0]) + MBRObj.ConvertObjToFloat(fGPCRegressionMethod.matrix_Cali_ByArea.gaussSolutionsAr[1]) * Time;

            // For peak-position calibration the value is a base-10 logarithm. For example, 4
            // becomes 10^4 = 10000.
            if ( parentSequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_PeakPosition )
                GPC_Mp = (float)Math.Pow(10.0, GPC_Mp);
            else if (parentSequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_Universal)
            {
                // Under universal calibration, X = 10^value goes to IV first. Mp =
                // (X/K)^(1/(a+1)), then IV = X/Mp. For example, X 10000 with K 1 and a 1 gives Mp
                // 100 and IV 100.
                GPC_Mp = (float)Math.Pow(10.0, GPC_Mp);
                GPC_IV = GPC_Mp;
                GPC_Mp /= peak_Averaged.GPC_KCnst;
                // With a = -1 the exponent would divide by zero, so the power 0 is taken instead
                // and gives Mp = 1.
                if ( peak_Averaged.GPC_aCnst + 1 != 0 )
                    GPC_Mp = (float)Math.Pow(GPC_Mp, 1 / (peak_Averaged.GPC_aCnst + 1));
                else
                    GPC_Mp = (float)Math.Pow(GPC_Mp, 0);
                GPC_IV /= GPC_Mp;
            }

			// Each slice goes through the same conversion using its own time rV, and is marked
			// modified so its list saves it.
			for ( int i = 0; i < this.gPC_Slices.Count; i++)
            {
				GPCSlice gPC_Slice = this.gPC_Slices[i];
                gPC_Slice.ms = MBRObj.ConvertObjToFloat(fGPCRegressionMethod.matrix_Cali_ByArea.gaussSolutionsAr[0]) + MBRObj.ConvertObjToFloat(fGPCRegressionMethod.matrix_Cali_ByArea.gaussSolutionsAr[1]) * gPC_Slice.rV;
                if ( parentSequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_PeakPosition )
                    gPC_Slice.ms = (float)Math.Pow(10.0, gPC_Slice.ms);
                else if (parentSequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_Universal)
                {
                    gPC_Slice.ms = (float)Math.Pow(10.0, gPC_Slice.ms);
                    gPC_Slice.iV = gPC_Slice.ms;
                    gPC_Slice.ms = gPC_Slice.ms / peak_Averaged.gPC_KCnst;
                    if ( peak_Averaged.GPC_aCnst + 1 != 0 )
                        gPC_Slice.ms = (float)Math.Pow(gPC_Slice.ms, 1 / (peak_Averaged.GPC_aCnst + 1));
                    else
                        gPC_Slice.ms = (float)Math.Pow(gPC_Slice.ms, 0);
                    gPC_Slice.iV /= gPC_Slice.ms;
                }

                gPC_Slice.MemberModified = true;

            }

            // Reset through the setters, so each recalculation raises list changes even when the
            // new values match the old ones.
            GPC_Mw = 0;
            GPC_Mn = 0;
            GPC_Mv = 0;
            GPC_Mz = 0;
            GPC_Mz1 = 0;

            // With no slices every sum stays 0, and the averages below become NaN from 0/0.
            float sum_H = 0;
            float sum_H_x_M = 0;
            float sum_H_x_M_x_M = 0;
            float sum_H_x_M_x_M_x_M = 0;
            float sum_H_x_Mpowa = 0;
            float sum_1_Dvd_M = 0;
            // Total height is summed in a separate pass first, because the running values in the
            // next loop divide by it.
            for (int i = 0; i < this.gPC_Slices.Count; i++)
            {
                GPCSlice gPCSlice = this.gPC_Slices[i];
                sum_H += gPCSlice.height;
            }
             for (int i = 0; i < this.gPC_Slices.Count; i++)
            {
                GPCSlice gPCSlice = this.gPC_Slices[i];
                sum_H_x_M += gPCSlice.height * gPCSlice.ms;
                // mw_Acc is the weight average of the slices so far, and mw_Dif is this slice's
                // share of it. The last slice's mw_Acc therefore equals Mw.
                gPCSlice.mw_Acc = sum_H_x_M / sum_H;
                gPCSlice.mw_Dif = gPCSlice.height * gPCSlice.ms / sum_H;
                sum_H_x_M_x_M += gPCSlice.height * gPCSlice.ms * gPCSlice.ms;
                sum_H_x_M_x_M_x_M += gPCSlice.height * gPCSlice.ms * gPCSlice.ms * gPCSlice.ms;
                sum_1_Dvd_M += gPCSlice.height / gPCSlice.ms;
                if ( parentSequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_Universal )
                sum_H_x_Mpowa += gPCSlice.height * (float)Math.Pow(gPCSlice.ms, peak_Averaged.GPC_aCnst);
            }
            // Mw = sum(h*M)/sum(h). For example, slices of height 1 at M 100 and 300 give 400 / 2
            // = 200.
            GPC_Mw = sum_H_x_M / sum_H;
            // Mn = sum(h)/sum(h/M). The same two slices give 2 / (1/100 + 1/300) = 150.
            GPC_Mn = sum_H / sum_1_Dvd_M;
            // Mv is computed only under universal calibration, as (sum(h*M^a)/sum(h))^(1/a).
            // Otherwise it stays 0, and so does MvDvdMn.
            if ( parentSequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_Universal )
            GPC_Mv = (float)Math.Pow(sum_H_x_Mpowa / sum_H, 1.0 / peak_Averaged.GPC_aCnst);
            // Mz = sum(h*M^2)/sum(h*M), which is 100000 / 400 = 250 for the two slices above. Mz1
            // = sum(h*M^3)/sum(h*M^2), which is 28000000 / 100000 = 280.
            GPC_Mz = sum_H_x_M_x_M / sum_H_x_M;
            GPC_Mz1 = sum_H_x_M_x_M_x_M / sum_H_x_M_x_M;
            // Each ratio divides by Mn. For the example slices, Mw/Mn is 200 / 150, about 1.333.
            GPC_MwDvdMn = GPC_Mw / GPC_Mn;
            GPC_MvDvdMn = GPC_Mv / GPC_Mn;
            GPC_MzDvdMn = GPC_Mz / GPC_Mn;
            GPC_Mz1DvdMn = GPC_Mz1 / GPC_Mn;
        }

		/// <summary>
		/// Chooses the standard component for this peak among those not already claimed by other
		/// peaks in its list. A fixed-time-range component whose baseline range fits the peak wins.
		/// Otherwise the closest component within its time window is taken. Returns the id, or -1.
		/// </summary>
		public int CheckToSet_randomID_StdComponet(ref bool fixedTimeRange)
		{
		Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
		PeakList parentPeakList = (PeakList)Get_ParentObject("PeakList");
		// A plain list: a StdComponetList would become each collected component's owner list.
		System.Collections.ArrayList tStdComponetList = new System.Collections.ArrayList();
		DetectorData parentDetectorData = (DetectorData)Get_ParentObject("DetectorData");

		// Cleared first, so this peak's own earlier claim never excludes a component, and a peak
		// that no longer fits anything ends unassigned.
		randomID_StdComponet = -1;

		// Every component already claimed by another peak is collected, so one component is never
		// assigned to two peaks of the same list.
		for ( int i = 0; i < parentPeakList.Count; i++ )
		{
			if ( parentPeakList[i] == this || parentPeakList[i].randomID_StdComponet == -1 )
				continue;

			StdComponet stdComponet_Play = parentSequence.standards.Get_StdComponet_randomID_StdComponet(parentPeakList[i].randomID_StdComponet);
			if ( stdComponet_Play != null )
				tStdComponetList.Add(stdComponet_Play);
		}
		
		/////////////////////////////////////////
		int rDiffTimeMin_IndexInList = -1;
		// The -1 index check accepts the first candidate whatever its score, so this starting
		// value is never compared.
		float rDiffTimeMin = -1;
		StdComponet rStdComponet = null;
		for ( int i = 0; i < parentSequence.standards.stdComponetList.Count; i++ )
		{
			StdComponet fStdComponet = parentSequence.standards.stdComponetList[i];
			
			if ( tStdComponetList.Contains(fStdComponet) )
				continue;

			if ( fStdComponet.FixedTimeRange )
			{
				continue;
			}
			
			// The window is a percentage of the component's time. For example, time 5.0 with a
			// window of 10 accepts peaks from 4.5 to 5.5.
			if ( Math.Abs(fStdComponet.time - Time) > fStdComponet.time * fStdComponet.timeSearchWindow / (float)100.0 )
				continue;

			// The score is the time gap over the window, and the lowest score wins, with ties
			// keeping the earlier component. For example, a gap of 0.2 with window 10 scores 0.02.
			float rDiffTime = Math.Abs(fStdComponet.time - Time) / fStdComponet.timeSearchWindow;
			if ( rDiffTimeMin_IndexInList == -1 || rDiffTime < rDiffTimeMin )
			{
				rDiffTimeMin = rDiffTime;
				rDiffTimeMin_IndexInList = i; 
			}
		}
		
		// Only a component that passed the window check is remembered here; the fixed-range pass
		// below can still override it.
		if ( rDiffTimeMin_IndexInList != -1 )
			rStdComponet = parentSequence.standards.stdComponetList[rDiffTimeMin_IndexInList];
		//////////////////////////////////////////

		StdComponet rStdComponetFixedTimeRange = null;

		// Second pass over the same list, limited to fixed-time-range components. The first one
		// whose baseline range fits is taken without scoring.
		for ( int i = 0; i < parentSequence.standards.stdComponetList.Count; i++ )
		{
			StdComponet fStdComponet = parentSequence.standards.stdComponetList[i];

			if ( tStdComponetList.Contains(fStdComponet) )
				continue;

			if ( ! fStdComponet.FixedTimeRange )
            {
                continue;
            }

			//包含关系
            if (!((parentDetectorData.detectorPointList_Conditioned[indexInMatrix_Begin].time <= fStdComponet.timeBegin_BalseLine
                    && parentDetectorData.detectorPointList_Conditioned[indexInMatrix_End].time > fStdComponet.timeBegin_BalseLine
                    && parentDetectorData.detectorPointList_Conditioned[indexInMatrix_End].time >= fStdComponet.timeEnd_BalseLine) 	    
                ||
                (parentDetectorData.detectorPointList_Conditioned[indexInMatrix_Begin].time <= fStdComponet.timeEnd_BalseLine
                    && parentDetectorData.detectorPointList_Conditioned[indexInMatrix_Begin].time > fStdComponet.timeBegin_BalseLine
                    && parentDetectorData.detectorPointList_Conditioned[indexInMatrix_End].time >= fStdComponet.timeEnd_BalseLine)
                ||
                (parentDetectorData.detectorPointList_Conditioned[indexInMatrix_Begin].time > fStdComponet.timeBegin_BalseLine
                    && parentDetectorData.detectorPointList_Conditioned[indexInMatrix_End].time < fStdComponet.timeEnd_BalseLine)
                    ))
            {
                // Skipped unless the peak's begin and end times either cover the component's
                // range, start inside it and run past its end, or lie fully inside it. For
                // example, with a range of 2 to 4, a peak from 1 to 3 fits none of these and is
                // skipped.
                continue;
            }

			// Taking the first fit means list order decides between overlapping fixed-range
			// components.
			rStdComponetFixedTimeRange = fStdComponet;
			break;
		}

		// The ref flag reports a fixed-range match. CalcBasicPeakData uses it to pin the baseline
		// ends and to skip the height and excluded-range tests.
		fixedTimeRange = false;

		// A fixed-range match takes priority over the window match, and the peak takes that
		// component's name through the Name setter.
		if ( rStdComponetFixedTimeRange != null )
		{
	    randomID_StdComponet = rStdComponetFixedTimeRange.randomID;
	    this.Name = rStdComponetFixedTimeRange.Name;
		fixedTimeRange = true;
		}
		else if ( rStdComponet != null )
		{
	    randomID_StdComponet = rStdComponet.randomID;
	    this.Name = rStdComponet.Name;
		}

		// An unassigned peak has its assay data cleared directly, without raising a change.
		if ( randomID_StdComponet == -1 )
		{
			ClearAssayData();
		}

		return randomID_StdComponet;
  		}
		
    /// <summary>
    /// Same two-pass choice as CheckToSet_randomID_StdComponet, run on the standards' unknown list
    /// and stored in randomID_StdComponet_GPCUnkown for GPC unknown samples.
    /// </summary>
    public int CheckToSet_randomID_StdComponet_GPCUnkown(ref bool fixedTimeRange)
		{
			Sequence parentSequence = (Sequence)Get_ParentObject("Sequence");
			PeakList parentPeakList = (PeakList)Get_ParentObject("PeakList");
			System.Collections.ArrayList tStdComponetList = new System.Collections.ArrayList();
			DetectorData parentDetectorData = (DetectorData)Get_ParentObject("DetectorData");

			// Cleared first, for the same reason as in the main-list version.
			randomID_StdComponet_GPCUnkown = -1;

			for ( int i = 0; i < parentPeakList.Count; i++ )
			{
				if ( parentPeakList[i] == this || parentPeakList[i].randomID_StdComponet_GPCUnkown == -1 )
					continue;

				StdComponet stdComponet_Play = parentSequence.standards.Get_StdComponet_randomID_StdComponet_GPCUnkown(parentPeakList[i].randomID_StdComponet_GPCUnkown);
				if ( stdComponet_Play != null )
					tStdComponetList.Add(stdComponet_Play);
			}
			
			/////////////////////////////////////////
			int rDiffTimeMin_IndexInList = -1;
			float rDiffTimeMin = -1;
			StdComponet rStdComponet = null;
			// Window pass over the unknown list, with the same percentage window and scoring as
			// the main list.
			for ( int i = 0; i < parentSequence.standards.stdComponetList_Unkown.Count; i++ )
			{
				StdComponet fStdComponet = parentSequence.standards.stdComponetList_Unkown[i];
				
				if ( tStdComponetList.Contains(fStdComponet) )
					continue;

				if ( fStdComponet.FixedTimeRange )
				{
					continue;
				}
				
				if ( Math.Abs(fStdComponet.time - Time) > fStdComponet.time * fStdComponet.timeSearchWindow / (float)100.0 )
					continue;

				float rDiffTime = Math.Abs(fStdComponet.time - Time) / fStdComponet.timeSearchWindow;
				if ( rDiffTimeMin_IndexInList == -1 || rDiffTime < rDiffTimeMin )
				{
					rDiffTimeMin = rDiffTime;
					rDiffTimeMin_IndexInList = i; 
				}
			}
			
			if ( rDiffTimeMin_IndexInList != -1 )
				rStdComponet = parentSequence.standards.stdComponetList_Unkown[rDiffTimeMin_IndexInList];
			//////////////////////////////////////////

			StdComponet rStdComponetFixedTimeRange = null;

			// Fixed-range pass over the unknown list, with the same three fit cases; the first fit
			// wins.
			for ( int i = 0; i < parentSequence.standards.stdComponetList_Unkown.Count; i++ )
			{
				StdComponet fStdComponet = parentSequence.standards.stdComponetList_Unkown[i];

				if ( tStdComponetList.Contains(fStdComponet) )
					continue;

				if ( ! fStdComponet.FixedTimeRange )
                {
                    continue;
                }

		        //包含关系
                if (!((parentDetectorData.detectorPointList_Conditioned[indexInMatrix_Begin].time <= fStdComponet.timeBegin_BalseLine
                        && parentDetectorData.detectorPointList_Conditioned[indexInMatrix_End].time > fStdComponet.timeBegin_BalseLine
                        && parentDetectorData.detectorPointList_Conditioned[indexInMatrix_End].time >= fStdComponet.timeEnd_BalseLine) 	    
                    ||
                    (parentDetectorData.detectorPointList_Conditioned[indexInMatrix_Begin].time <= fStdComponet.timeEnd_BalseLine
                        && parentDetectorData.detectorPointList_Conditioned[indexInMatrix_Begin].time > fStdComponet.timeBegin_BalseLine
                        && parentDetectorData.detectorPointList_Conditioned[indexInMatrix_End].time >= fStdComponet.timeEnd_BalseLine)
                    ||
                    (parentDetectorData.detectorPointList_Conditioned[indexInMatrix_Begin].time > fStdComponet.timeBegin_BalseLine
                        && parentDetectorData.detectorPointList_Conditioned[indexInMatrix_End].time < fStdComponet.timeEnd_BalseLine)
                        ))
                {
                    continue;
                }
				rStdComponetFixedTimeRange = fStdComponet;
				break;
			}

			fixedTimeRange = false;

			// A fixed-range match again takes priority and sets the ref flag.
			if ( rStdComponetFixedTimeRange != null )
			{
        	    randomID_StdComponet_GPCUnkown = rStdComponetFixedTimeRange.randomID;
	            this.Name = rStdComponetFixedTimeRange.Name;
			    fixedTimeRange = true;
			}
			else if ( rStdComponet != null )
			{
        	    randomID_StdComponet_GPCUnkown = rStdComponet.randomID;
	            this.Name = rStdComponet.Name;
			}

			// An unmatched GPC unknown peak also has its assay data cleared directly.
			if ( randomID_StdComponet_GPCUnkown == -1 )
			{
				ClearAssayData();
			}

			return randomID_StdComponet_GPCUnkown;
	  	}

		/// <summary>
		/// Returns the named property as text, using the descriptor's digit count for numbers. A
		/// name not listed here yields an empty string.
		/// </summary>
		public string GetDisplayedPeakPropertyString(DisplayedPeakProperty displayedPeakProperty)
		{
			// A new NumberFormatInfo has culture-independent defaults, with '.' for decimals and
			// ',' between groups of three. With 2 digits, "N" turns 12345.678 into "12,345.68".
			System.Globalization.NumberFormatInfo dblFormatInfo = new System.Globalization.NumberFormatInfo();
			dblFormatInfo.NumberDecimalDigits = displayedPeakProperty.fractionDigits;
			string rString = "";

			// Both index names return the 1-based filtered index, which is -1 when the peak is not
			// counted.
			if ( displayedPeakProperty.propertyName == "IndexInList_Filtered_1_Based" )
			{
				rString = IndexInList_Filtered_FromAll_1_Based.ToString();
			}
			else if ( displayedPeakProperty.propertyName == "IndexInList_Filtered_FromAll_1_Based" )
			{
				rString = IndexInList_Filtered_FromAll_1_Based.ToString();
			}	
			else if ( displayedPeakProperty.propertyName == "Name" )
			{
				rString = Name;
			}	
			else if ( displayedPeakProperty.propertyName == "Time" )
			{
				// Time goes through the getter, so under a Calculations ancestor the averaged time
				// is shown.
				rString = Time.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Area" )
			{
				rString = Area.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Assay_ByArea" )
			{
				rString = Assay_ByArea.ToString("N", dblFormatInfo);
			}
			else if ( displayedPeakProperty.propertyName == "PercentArea" )
			{
				rString = PercentArea.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Height" )
			{
				rString = Height.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Assay_ByHeight" )
			{
				rString = Assay_ByHeight.ToString("N", dblFormatInfo);
			}			
			else if ( displayedPeakProperty.propertyName == "PercentHeight" )
			{
				rString = PercentHeight.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "TweentyHeightWidth" )
			{
				rString = TweentyHeightWidth.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "TenthHeightWidth" )
			{
				rString = TenthHeightWidth.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "HalfHeightWidth" )
			{
				rString = HalfHeightWidth.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Asysmentry" )
			{
				rString = Asysmentry.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "PlateNumbers" )
			{
				// Plate numbers use the descriptor's digits like every other number here, unlike
				// the fixed choices in the descriptor-free method.
				rString = PlateNumbers.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Resolution" )
			{
				rString = Resolution.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "CapacityFactor" )
			{
				rString = CapacityFactor.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "SignalToNoiseRatio" )
			{
				rString = SignalToNoiseRatio.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Time_Averaged" )
			{
				rString = Time_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Time_SD" )
			{
				rString = Time_SD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Time_RSD" )
			{
				rString = Time_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Area_Averaged" )
			{
				rString = Area_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Area_SD" )
			{
				rString = Area_SD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Area_RSD" )
			{
				rString = Area_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Assay_ByArea_Averaged" )
			{
				rString = Assay_ByArea_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Assay_ByArea_SD" )
			{
				rString = Assay_ByArea_SD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Assay_ByArea_RSD" )
			{
				rString = Assay_ByArea_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Height_Averaged" )
			{
				rString = Height_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Height_SD" )
			{
				rString = Height_SD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Height_RSD" )
			{
				rString = Height_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "PercentArea_Averaged" )
			{
				rString = PercentArea_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "PercentArea_SD" )
			{
				rString = PercentArea_SD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "PercentArea_RSD" )
			{
				rString = PercentArea_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "PercentHeight_Averaged" )
			{
				rString = PercentHeight_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "PercentHeight_SD" )
			{
				rString = PercentHeight_SD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "PercentHeight_RSD" )
			{
				rString = PercentHeight_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Assay_ByHeight_Averaged" )
			{
				rString = Assay_ByHeight_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Assay_ByHeight_SD" )
			{
				rString = Assay_ByHeight_SD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Assay_ByHeight_RSD" )
			{
				rString = Assay_ByHeight_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "TweentyHeightWidth_Averaged" )
			{
				rString = TweentyHeightWidth_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "TweentyHeightWidth_SD" )
			{
				rString = TweentyHeightWidth_SD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "TweentyHeightWidth_RSD" )
			{
				rString = TweentyHeightWidth_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "TenthHeightWidth_Averaged" )
			{
				rString = TenthHeightWidth_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "TenthHeightWidth_SD" )
			{
				rString = TenthHeightWidth_SD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "TenthHeightWidth_RSD" )
			{
				rString = TenthHeightWidth_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "HalfHeightWidth_Averaged" )
			{
				rString = HalfHeightWidth_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "HalfHeightWidth_SD" )
			{
				rString = HalfHeightWidth_SD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "HalfHeightWidth_RSD" )
			{
				rString = HalfHeightWidth_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Asysmentry_Averaged" )
			{
				rString = Asysmentry_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Asysmentry_SD" )
			{
				rString = Asysmentry_SD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Asysmentry_RSD" )
			{
				rString = Asysmentry_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "PlateNumbers_Averaged" )
			{
				rString = PlateNumbers_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "PlateNumbers_SD" )
			{
				rString = PlateNumbers_SD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "PlateNumbers_RSD" )
			{
				rString = PlateNumbers_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Resolution_Averaged" )
			{
				rString = Resolution_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Resolution_SD" )
			{
				rString = Resolution_SD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Resolution_RSD" )
			{
				rString = Resolution_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "CapacityFactor_Averaged" )
			{
				rString = CapacityFactor_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "CapacityFactor_SD" )
			{
				rString = CapacityFactor_SD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "CapacityFactor_RSD" )
			{
				rString = CapacityFactor_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "SignalToNoiseRatio_Averaged" )
			{
				rString = SignalToNoiseRatio_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "SignalToNoiseRatio_SD" )
			{
				rString = SignalToNoiseRatio_SD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "SignalToNoiseRatio_RSD" )
			{
				rString = SignalToNoiseRatio_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "Descriptions" )
			{
				// Name and Descriptions are returned as stored, with no formatting.
				rString = Descriptions;
			}	
			else if ( displayedPeakProperty.propertyName == "GPC_Mp" )
			{
				// GPC_Mp goes through its getter, so a stored 0 may be shown as the matched
				// standard component's Mp.
				rString = GPC_Mp.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "GPC_Mw" )
			{
				rString = GPC_Mw.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "GPC_Mn" )
			{
				rString = GPC_Mn.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "GPC_Mv" )
			{
				rString = GPC_Mv.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "GPC_Mz" )
			{
				rString = GPC_Mz.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "GPC_Mz1" )
			{
				rString = GPC_Mz1.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "GPC_MwDvdMn" )
			{
				rString = GPC_MwDvdMn.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "GPC_MvDvdMn" )
			{
				rString = GPC_MvDvdMn.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "GPC_MzDvdMn" )
			{
				rString = GPC_MzDvdMn.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "GPC_Mz1DvdMn" )
			{
				rString = GPC_Mz1DvdMn.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "GPC_IV" )
			{
				rString = GPC_IV.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "GPC_aCnst" )
			{
				rString = GPC_aCnst.ToString("N", dblFormatInfo);
			}	
			else if ( displayedPeakProperty.propertyName == "GPC_KCnst" )
			{
				rString = GPC_KCnst.ToString("N", dblFormatInfo);
			}	

			// Falls through as an empty string for any property name not matched above.
			return rString;
		}

		/// <summary>
		/// Same mapping as GetDisplayedPeakPropertyString but without a descriptor. Numbers get one
		/// decimal unless a branch sets its own digit count.
		/// </summary>
		public string GetDisplayedPeakPropertyString_Without_displayedPeakProperty(string propertyName)
		{
			System.Globalization.NumberFormatInfo dblFormatInfo = new System.Globalization.NumberFormatInfo();
			// A fresh NumberFormatInfo per call keeps a branch's digit change from reaching later
			// calls.
			dblFormatInfo.NumberDecimalDigits = 1;
			dblFormatInfo.NumberGroupSeparator = ",";

			string rString = "";

			// The two index names again give the same 1-based filtered index.
			if ( propertyName == "IndexInList_Filtered_1_Based" )
			{
				rString = IndexInList_Filtered_FromAll_1_Based.ToString();
			}
			else if ( propertyName == "IndexInList_Filtered_FromAll_1_Based" )
			{
				rString = IndexInList_Filtered_FromAll_1_Based.ToString();
			}	
			else if ( propertyName == "Name" )
			{
				rString = Name;
			}	
			else if ( propertyName == "Time" )
			{
				// Time uses two decimals. For example, 5.236 gives "5.24".
				dblFormatInfo.NumberDecimalDigits = 2;
				rString = Time.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Area" )
			{
				rString = Area.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Assay_ByArea" )
			{
				// Assay by area uses five decimals, while assay by height keeps the one-decimal
				// default.
				dblFormatInfo.NumberDecimalDigits = 5;
				rString = Assay_ByArea.ToString("N", dblFormatInfo);
			}
			else if ( propertyName == "PercentArea" )
			{
				rString = PercentArea.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Height" )
			{
				rString = Height.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Assay_ByHeight" )
			{
				rString = Assay_ByHeight.ToString("N", dblFormatInfo);
			}			
			else if ( propertyName == "PercentHeight" )
			{
				rString = PercentHeight.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "TweentyHeightWidth" )
			{
				rString = TweentyHeightWidth.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "TenthHeightWidth" )
			{
				rString = TenthHeightWidth.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "HalfHeightWidth" )
			{
				rString = HalfHeightWidth.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Asysmentry" )
			{
				dblFormatInfo.NumberDecimalDigits = 3;
				rString = Asysmentry.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "PlateNumbers" )
			{
				// Plate numbers show no decimals. For example, 13850.4 gives "13,850".
				dblFormatInfo.NumberDecimalDigits = 0;
				rString = PlateNumbers.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Resolution" )
			{
				dblFormatInfo.NumberDecimalDigits = 3;
				rString = Resolution.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "CapacityFactor" )
			{
				dblFormatInfo.NumberDecimalDigits = 3;
				rString = CapacityFactor.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "SignalToNoiseRatio" )
			{
				dblFormatInfo.NumberDecimalDigits = 2;
				rString = SignalToNoiseRatio.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Time_Averaged" )
			{
				dblFormatInfo.NumberDecimalDigits = 2;
				rString = Time_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Time_SD" )
			{
				rString = Time_SD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Time_RSD" )
			{
				rString = Time_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Area_Averaged" )
			{
				rString = Area_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Area_SD" )
			{
				rString = Area_SD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Area_RSD" )
			{
				rString = Area_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Assay_ByArea_Averaged" )
			{
				// Averaged assays use two decimals, while their SD and RSD keep one.
				dblFormatInfo.NumberDecimalDigits = 2;
				rString = Assay_ByArea_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Assay_ByArea_SD" )
			{
				rString = Assay_ByArea_SD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Assay_ByArea_RSD" )
			{
				rString = Assay_ByArea_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Height_Averaged" )
			{
				rString = Height_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Height_SD" )
			{
				rString = Height_SD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Height_RSD" )
			{
				rString = Height_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "PercentArea_Averaged" )
			{
				rString = PercentArea_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "PercentArea_SD" )
			{
				rString = PercentArea_SD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "PercentArea_RSD" )
			{
				rString = PercentArea_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "PercentHeight_Averaged" )
			{
				rString = PercentHeight_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "PercentHeight_SD" )
			{
				rString = PercentHeight_SD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "PercentHeight_RSD" )
			{
				rString = PercentHeight_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Assay_ByHeight_Averaged" )
			{
				dblFormatInfo.NumberDecimalDigits = 2;
				rString = Assay_ByHeight_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Assay_ByHeight_SD" )
			{
				rString = Assay_ByHeight_SD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Assay_ByHeight_RSD" )
			{
				rString = Assay_ByHeight_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "TweentyHeightWidth_Averaged" )
			{
				rString = TweentyHeightWidth_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "TweentyHeightWidth_SD" )
			{
				rString = TweentyHeightWidth_SD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "TweentyHeightWidth_RSD" )
			{
				rString = TweentyHeightWidth_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "TenthHeightWidth_Averaged" )
			{
				rString = TenthHeightWidth_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "TenthHeightWidth_SD" )
			{
				rString = TenthHeightWidth_SD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "TenthHeightWidth_RSD" )
			{
				rString = TenthHeightWidth_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "HalfHeightWidth_Averaged" )
			{
				rString = HalfHeightWidth_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "HalfHeightWidth_SD" )
			{
				rString = HalfHeightWidth_SD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "HalfHeightWidth_RSD" )
			{
				rString = HalfHeightWidth_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Asysmentry_Averaged" )
			{
				rString = Asysmentry_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Asysmentry_SD" )
			{
				rString = Asysmentry_SD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Asysmentry_RSD" )
			{
				rString = Asysmentry_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "PlateNumbers_Averaged" )
			{
				rString = PlateNumbers_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "PlateNumbers_SD" )
			{
				rString = PlateNumbers_SD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "PlateNumbers_RSD" )
			{
				rString = PlateNumbers_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Resolution_Averaged" )
			{
				rString = Resolution_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Resolution_SD" )
			{
				rString = Resolution_SD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Resolution_RSD" )
			{
				rString = Resolution_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "CapacityFactor_Averaged" )
			{
				rString = CapacityFactor_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "CapacityFactor_SD" )
			{
				rString = CapacityFactor_SD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "CapacityFactor_RSD" )
			{
				rString = CapacityFactor_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "SignalToNoiseRatio_Averaged" )
			{
				rString = SignalToNoiseRatio_Averaged.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "SignalToNoiseRatio_SD" )
			{
				rString = SignalToNoiseRatio_SD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "SignalToNoiseRatio_RSD" )
			{
				rString = SignalToNoiseRatio_RSD.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "Descriptions" )
			{
				rString = Descriptions;
			}	
			else if ( propertyName == "GPC_Mp" )
			{
				// The molecular-weight averages are shown as whole numbers. For example, 150.6
				// gives "151".
				dblFormatInfo.NumberDecimalDigits = 0;
				rString = GPC_Mp.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "GPC_Mw" )
			{
				dblFormatInfo.NumberDecimalDigits = 0;
				rString = GPC_Mw.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "GPC_Mn" )
			{
				dblFormatInfo.NumberDecimalDigits = 0;
				rString = GPC_Mn.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "GPC_Mv" )
			{
				dblFormatInfo.NumberDecimalDigits = 0;
				rString = GPC_Mv.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "GPC_Mz" )
			{
				dblFormatInfo.NumberDecimalDigits = 0;
				rString = GPC_Mz.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "GPC_Mz1" )
			{
				dblFormatInfo.NumberDecimalDigits = 0;
				rString = GPC_Mz1.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "GPC_MwDvdMn" )
			{
				// The ratios to Mn use three decimals. For example, 1.3333 gives "1.333".
				dblFormatInfo.NumberDecimalDigits = 3;
				rString = GPC_MwDvdMn.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "GPC_MvDvdMn" )
			{
				dblFormatInfo.NumberDecimalDigits = 3;
				rString = GPC_MvDvdMn.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "GPC_MzDvdMn" )
			{
				dblFormatInfo.NumberDecimalDigits = 3;
				rString = GPC_MzDvdMn.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "GPC_Mz1DvdMn" )
			{
				dblFormatInfo.NumberDecimalDigits = 3;
				rString = GPC_Mz1DvdMn.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "GPC_IV" )
			{
				dblFormatInfo.NumberDecimalDigits = 0;
				rString = GPC_IV.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "GPC_aCnst" )
			{
				// The a constant keeps the one-decimal default, while K below uses two.
				rString = GPC_aCnst.ToString("N", dblFormatInfo);
			}	
			else if ( propertyName == "GPC_KCnst" )
			{
				// For example, a K of 1 gives "1.00".
				dblFormatInfo.NumberDecimalDigits = 2;
				rString = GPC_KCnst.ToString("N", dblFormatInfo);
			}	

			// Falls through as an empty string for any property name not matched above.
			return rString;	
		}
	}
}
