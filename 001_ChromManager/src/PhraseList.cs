/*
 * Holds an ordered collection of Phrase entries, each pairing an English key (Name) with its
 * displayed text (DefinedPhrase), and translates program terms into that text. The string indexer
 * is the single lookup path: every GetPhrase method maps an enum value or property name to a key
 * and reads it through the indexer, which falls back to the key itself when no entry matches. The
 * reverse Get_enum methods rebuild the current display text for each enum value and compare, so
 * they stay consistent with whatever translation is loaded. The collection can be saved and
 * restored through an IFormatter, or exchanged as text files: one annotated format
 * (ExportData/ImportData) and one raw format split into a source file and a translated file
 * (ExportData_Raw/ImportData_Raw). Edits made through Add, Insert, Remove and Clear set
 * MemberModified, while bulk loads reset it to false once they finish.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

using DevExpress.Data;
using System.Windows.Forms;
using System.IO;

namespace ChromManager
{
	/// <summary>
	/// Each insertion or removal that completes through the base collection raises ListChanged, so
	/// bound views receive ItemAdded or ItemDeleted with the affected index.
	/// </summary>
	public class PhraseList : CC_CollectionBase, IXtraListNotify
	{
		#region Variables
		/// <summary>
		/// Set only by the two-argument constructor; the one-argument constructor leaves it null.
		/// </summary>
		public MainForm mainForm = null;
		public string englishName = "";
		/// <summary>
		/// Unread remainder of the raw source-language file during ImportData_Raw;
		/// GetNextPhrase_ImportData_Raw_allData_BT consumes it from the front.
		/// </summary>
		public string allData_BT = "";
		/// <summary>
		/// Unread remainder of the raw translated file during ImportData_Raw, consumed in step with
		/// allData_BT by GetNextPhrase_ImportData_Raw_allData.
		/// </summary>
		public string allData = "";

		/// <summary>
		/// Raised only through OnRecordChanged; a null check there skips it when no handler is
		/// attached.
		/// </summary>
		public event System.ComponentModel.ListChangedEventHandler ListChanged;
		public PhraseList(object parent) : base(parent)
		{
		}
		/// <summary>
		/// The result of Get_ParentObject("MainForm") is cast directly, so any non-null object of
		/// another type makes this constructor throw.
		/// </summary>
		public PhraseList(object parent, string englishName) : base(parent)
		{
			this.mainForm = (MainForm)Get_ParentObject("MainForm");
			this.englishName = englishName;
		}

		/// <summary>
		/// The order written here (base data, then the count, then each phrase) must match the
		/// order DeSerialize reads.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);

			formatter.Serialize(stream, this.Count);
			for(int i=0; i<this.Count; i++)
				this[i].Serialize(stream, formatter);
		}
		/// <summary>
		/// Rebuilds the list from the stream in the same order Serialize wrote it, returning true
		/// once every entry has been read.
		/// </summary>
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);

			// Existing entries are dropped first, so a load replaces the list instead of merging
			// into it.
			this.Clear();
			// The count was written as a boxed int, and this cast needs the formatter to hand back
			// an int.
			int count = (int)formatter.Deserialize(stream);
			for(int i=0; i<count; i++)
			{
				// Each Phrase is created with this list as its parent and added before it reads
				// its own data, so it is already in place at index i.
				this.Add(new Phrase(this));
				this[i].DeSerialize(stream, formatter);
			}
			// Clear and Add both set MemberModified to true during the rebuild, so it is reset
			// here to mark the freshly loaded list as unchanged.
			this.MemberModified = false;
			return true;
		}
		/// <summary>
		/// Copies entry by entry through Phrase.CopyFrom into new Phrase objects owned by this
		/// list. If phraseList is this same list, Clear empties it before the loop runs and the
		/// list ends up empty.
		/// </summary>
		public void CopyFrom(PhraseList phraseList)
		{
			this.Clear();
			for(int i=0; i<phraseList.Count; i++)
			{
				this.Add(new Phrase(this));
				this[i].CopyFrom(phraseList[i]);
			}

			this.MemberModified = false;
		}
	
		#endregion
		#region Overrides
		/// <summary>
		/// Any Phrase that enters the list through the base insert path gets its OwnerList pointed
		/// at this list before listeners are notified.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			Phrase phrase = value as Phrase;
			if(phrase != null)
				phrase.OwnerList = this;
			OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, index));
		}
		/// <summary>
		/// Raises ItemDeleted with the removed index once the base removal has finished.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, index));
		}
		protected internal void OnRecordChanged(System.ComponentModel.ListChangedEventArgs e) 
		{
			if(ListChanged != null) 
				ListChanged(this, e);
		}

		/// <summary>
		/// Appends at the end with no ordering; use BinaryComparedToInsert to keep a Name-sorted
		/// list sorted.
		/// </summary>
		public int Add(Phrase phrase)
		{
			int ret = this.List.Add(phrase);
			this.MemberModified = true;
			return ret;
		}
		public bool Contains(Phrase phrase)
		{
			return this.List.Contains(phrase);
		}
		/// <summary>
		/// Matches when the given text occurs anywhere inside a Name, not only when the whole Name
		/// is equal. For example, "Area" matches an entry named "Percent Area". An empty string
		/// matches as soon as the list has one entry.
		/// </summary>
		public bool Contains(string name)
		{
			for(int i=0; i<this.Count; i++)
				if(this[i].Name.IndexOf(name) >= 0)
					return true;

			return false;
		}
		/// <summary>
		/// Removal goes through the base list, so OnRemoveComplete raises ItemDeleted as well as
		/// this method setting MemberModified.
		/// </summary>
		public void Remove(Phrase phrase)
		{
			this.List.Remove(phrase);
			this.MemberModified = true;
		}
		/// <summary>
		/// Hides the base Clear so that clearing also sets MemberModified.
		/// </summary>
		public new void Clear()
		{
			this.List.Clear();
			this.MemberModified = true;
		}
		public void Insert(int index, Phrase phrase)
		{
			this.List.Insert( index, phrase);
			this.MemberModified = true;
		}
		public int IndexOf(object value)
		{
			return this.List.IndexOf( value);
		}

		/// <summary>
		/// The getter casts, so a non-Phrase object placed in the underlying list throws here. The
		/// setter does not touch MemberModified.
		/// </summary>
		public Phrase this[int index]
		{
			get
			{
				return (Phrase)this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Translation lookup: the getter returns the DefinedPhrase of the first entry whose name
		/// field equals the key exactly. Comparison is case-sensitive.
		/// </summary>
		public string this[string name]
		{
			get
			{
				for(int i=0; i<this.Count; i++)
					if(this[i].name == name)
						return ((Phrase)(this.List[i])).DefinedPhrase;
					
				// When no entry matches, the key itself comes back. An untranslated term therefore
				// shows its English text instead of failing.
				return name;
			}
			// Only the first matching entry is updated. If no entry matches, the assignment is
			// ignored and no entry is created.
			set
			{
				for(int i=0; i<this.Count; i++)
					if(this[i].name == name)
					{
						((Phrase)(this.List[i])).DefinedPhrase = value;
						break;
					}
			}
		}

		/// <summary>
		/// Inserts into a list assumed to be sorted by Name, using String.Compare. The search
		/// narrows a window by halving it, then scans the last one or two elements. Returns the
		/// index used. A name equal to existing ones lands after them, because only a strictly
		/// smaller comparison moves to the left.
		/// </summary>
		public int BinaryComparedToInsert(Phrase phraseToInsert)
		{
			// For an empty list there is nothing to search, so the phrase is appended at index 0.
			if(this.Count == 0)
				return this.Add(phraseToInsert);
			int minIndex = 0;
			int maxIndex = this.Count - 1;
			int curIndex = -1;

			while(true)
			{
				// Scan the window once it holds fewer than three elements. Trace with names A, C,
				// E, G and "D" inserted: the window 0..3 splits at 1 (C), so min becomes 1; the
				// window 1..3 splits at 2 (E), so max becomes 2; the scan of 1..2 stops at E, and
				// "D" goes in at index 2.
				if(maxIndex-minIndex+1 < 3)
				{
					int i=0;
					for(i=minIndex; i<=maxIndex; i++)
						if(String.Compare(phraseToInsert.Name, this[i].Name) < 0)
						{
							this.Insert(i, phraseToInsert);
							return i;
						}

					// No element in the window sorts after the new name, so it goes just past
					// maxIndex. Here i equals maxIndex + 1.
					this.Insert(i, phraseToInsert);
					return i;
				}
				// Both bounds keep curIndex inside the window, and a window of at least three
				// elements always shrinks, so the loop ends.
				curIndex = (maxIndex-minIndex)/2 + minIndex;
				if(String.Compare(phraseToInsert.Name, this[curIndex].Name) < 0)
					maxIndex = curIndex;
				else
					minIndex = curIndex;
			}
		}
		#endregion

        /// <summary>
        /// Maps a peak column property name to its display header through the phrase table. Each
        /// name is checked in order and the first match wins. A property that matches no case is
        /// returned unchanged, and a matched key with no entry in the list comes back as the key
        /// text.
        /// </summary>
        public string GetDisplayedPeakPropertyPhrase(string propertyName)
		{
            // All three row-index columns share the same "#" header.
            if (propertyName == "IndexInList_Filtered_1_Based" || propertyName == "IndexInList_1_Based" || propertyName == "IndexInList_Filtered_FromAll_1_Based")
                return this["#"];
            if (propertyName == "SampleName")
                return this["Sample name"];
            if (propertyName == "RunDateTime")
                return this["Run Date Time"];
            if (propertyName == "Name")
                return this["Peak Name"];
            if (propertyName == "Descriptions")
                return this["Descriptions"];
            if (propertyName == "SampleName")
                return this["Sample name"];
            if (propertyName == "LotCode")
                return this["Lot code"];
            if (propertyName == "IsInternal")
                return this["Is Internal"];
            if (propertyName == "Color")
                return this["Color"];
            if (propertyName == "Colored")
                return this["Colored"];
            if (propertyName == "Assay_ByArea")
                return this["Assay(ByArea)"];
            if (propertyName == "Assay_ByHeight")
                return this["Assay(ByHeight)"];
            if (propertyName == "Time")
                return this["R.T."]; 
            if (propertyName == "Area")
                return this["Area"];
            if (propertyName == "PercentArea")
                return this["Percent Area"];
            if (propertyName == "Height")
                return this["Height"];
            if (propertyName == "PercentHeight")
                return this["Percent Height"];
            if (propertyName == "TweentyHeightWidth")
                return this["20th peak Height Width"];
            if (propertyName == "TenthHeightWidth")
                return this["10th peak Height Width"];
            if (propertyName == "HalfHeightWidth")
                return this["Half peak Height Width"];
            if (propertyName == "Asysmentry")
                return this["Asysmentry"];
            if (propertyName == "PlateNumbers")
                return this["Plate Numbers"];
            if (propertyName == "Resolution")
                return this["Resolution"];
            if (propertyName == "CapacityFactor")
                return this["Capacity Factor"];
            if (propertyName == "SignalToNoiseRatio")
                return this["S/N"];

            // The _Averaged, _SD and _RSD groups below follow the same pattern as the base
            // columns, each with its own key.
            if (propertyName == "Assay_ByArea_Averaged")
                return this["Assay Averaged(ByArea)"];
            if (propertyName == "Assay_ByHeight_Averaged")
                return this["Assay Averaged(ByHeight)"];
            if (propertyName == "Time_Averaged")
                return this["Time Averaged"];
            if (propertyName == "Area_Averaged")
                return this["Area Averaged"];
            if (propertyName == "PercentArea_Averaged")
                return this["Percent Area Averaged"];
            if (propertyName == "Height_Averaged")
                return this["Height Averaged"];
            if (propertyName == "PercentHeight_Averaged")
                return this["Percent Height Averaged"];
            if (propertyName == "TweentyHeightWidth_Averaged")
                return this["20th peak Height Width Averaged"];
            if (propertyName == "TenthHeightWidth_Averaged")
                return this["10th peak Height Width Averaged"];
            if (propertyName == "HalfHeightWidth_Averaged")
                return this["Half peak Height Width Averaged"];
            if (propertyName == "Asysmentry_Averaged")
                return this["Asysmentry Averaged"];
            if (propertyName == "PlateNumbers_Averaged")
                return this["Plate Numbers Averaged"];
            if (propertyName == "Resolution_Averaged")
                return this["Resolution Averaged"];
            if (propertyName == "CapacityFactor_Averaged")
                return this["Capacity Factor Averaged"];
            if (propertyName == "SignalToNoiseRatio_Averaged")
                return this["S/N Averaged"];

            if (propertyName == "Assay_ByArea_SD")
                return this["Assay SD(ByArea)"];
            if (propertyName == "Assay_ByHeight_SD")
                return this["Assay SD(ByHeight)"];
            if (propertyName == "Time_SD")
                return this["Time SD"];
            if (propertyName == "Area_SD")
                return this["Area SD"];
            if (propertyName == "PercentArea_SD")
                return this["Percent Area SD"];
            if (propertyName == "Height_SD")
                return this["Height SD"];
            if (propertyName == "PercentHeight_SD")
                return this["Percent Height SD"];
            if (propertyName == "TweentyHeightWidth_SD")
                return this["20th peak Height Width SD"];
            if (propertyName == "TenthHeightWidth_SD")
                return this["10th peak Height Width SD"];
            if (propertyName == "HalfHeightWidth_SD")
                return this["Half peak Height Width SD"];
            if (propertyName == "Asysmentry_SD")
                return this["Asysmentry SD"];
            if (propertyName == "PlateNumbers_SD")
                return this["Plate Numbers SD"];
            if (propertyName == "Resolution_SD")
                return this["Resolution SD"];
            if (propertyName == "CapacityFactor_SD")
                return this["Capacity Factor SD"];
            if (propertyName == "SignalToNoiseRatio_SD")
                return this["S/N SD"];

            if (propertyName == "Assay_ByArea_RSD")
                return this["Assay RSD(ByArea)"];
            if (propertyName == "Assay_ByHeight_RSD")
                return this["Assay RSD(ByHeight)"];
            if (propertyName == "Time_RSD")
                return this["Time RSD"];
            if (propertyName == "Area_RSD")
                return this["Area RSD"];
            if (propertyName == "PercentArea_RSD")
                return this["Percent Area RSD"];
            if (propertyName == "Height_RSD")
                return this["Height RSD"];
            if (propertyName == "PercentHeight_RSD")
                return this["Percent Height RSD"];
            if (propertyName == "TweentyHeightWidth_RSD")
                return this["20th peak Height Width RSD"];
            if (propertyName == "TenthHeightWidth_RSD")
                return this["10th peak Height Width RSD"];
            if (propertyName == "HalfHeightWidth_RSD")
                return this["Half peak Height Width RSD"];
            if (propertyName == "Asysmentry_RSD")
                return this["Asysmentry RSD"];
            if (propertyName == "PlateNumbers_RSD")
                return this["Plate Numbers RSD"];
            if (propertyName == "Resolution_RSD")
                return this["Resolution RSD"];
            if (propertyName == "CapacityFactor_RSD")
                return this["Capacity Factor RSD"];
            if (propertyName == "SignalToNoiseRatio_RSD")
                return this["S/N RSD"];

            // GPC columns use their property name as the key, so they show untranslated unless
            // entries with these exact names exist.
            if (propertyName == "GPC_Mp")
                return this["GPC_Mp"];
            if (propertyName == "GPC_Mw")
                return this["GPC_Mw"];
            if (propertyName == "GPC_Mn")
                return this["GPC_Mn"];
            if (propertyName == "GPC_Mv")
                return this["GPC_Mv"];
            if (propertyName == "GPC_Mz")
                return this["GPC_Mz"];
            if (propertyName == "GPC_Mz1")
                return this["GPC_Mz1"];
            if (propertyName == "GPC_MwDvdMn")
                return this["GPC_MwDvdMn"];
            if (propertyName == "GPC_MvDvdMn")
                return this["GPC_MvDvdMn"];
            if (propertyName == "GPC_MzDvdMn")
                return this["GPC_MzDvdMn"];
            if (propertyName == "GPC_Mz1DvdMn")
                return this["GPC_Mz1DvdMn"];
            if (propertyName == "GPC_IV")
                return this["GPC_IV"];
            if (propertyName == "GPC_aCnst")
                return this["GPC_aCnst"];
            if (propertyName == "GPC_KCnst")
                return this["GPC_KCnst"];
            if (propertyName == "GPC_Slices")
                return this["GPC_Slices"];
            
            return propertyName;
		}
        /// <summary>
        /// Returns the header for a group of columns. Several usages share a label: both Generic
        /// variants use "Generic", both validation-only variants use "Validation", and both GPC
        /// variants use "GPC".
        /// </summary>
        public string Get_Usage_GroupedColumns_Phrase(PeakList.enum_Usage usage_GroupedColumns)
        {
            if (usage_GroupedColumns == PeakList.enum_Usage.Generic)
                return this["Generic"];
            if (usage_GroupedColumns == PeakList.enum_Usage.Generic_Validation)
                return this["Validation"];
            if (usage_GroupedColumns == PeakList.enum_Usage.Generic_Averaged)
                return this["Generic"];
            if (usage_GroupedColumns == PeakList.enum_Usage.Averaged_Statistics)
                return this["Statistics"];
            if (usage_GroupedColumns == PeakList.enum_Usage.Averaged_Validation)
                return this["Validation"];
            if (usage_GroupedColumns == PeakList.enum_Usage.Averaged_Validation_Statistics)
                return this["Validation & Statistics"];
            if (usage_GroupedColumns == PeakList.enum_Usage.Generic_GPC)
                return this["GPC"];
            if (usage_GroupedColumns == PeakList.enum_Usage.Averaged_GPC)
                return this["GPC"];
            if (usage_GroupedColumns == PeakList.enum_Usage.Generic_Averaged_Summary)
                return this["Summary"];
            // A usage not listed here gets an empty header, not the enum name.
            return "";
        }
		
		/// <summary>
		/// Takes the usage as text and compares it with each DisplayedObject.enum_Usage name from
		/// ToString, so the input must match an enum name exactly.
		/// </summary>
		public string GetDisplayedObjectUsagePhrase(string enum_UsageString)
		{
			if(enum_UsageString == DisplayedObject.enum_Usage.UserName.ToString())
				return this["User Name"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.MultiLineRemark.ToString())
				return this["Remark"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.Image.ToString())
				return this["Image"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.DisplayedCurveList_PrintedPage.ToString())
				return this["Displayed Curve"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage.ToString())
				return this["Calibration Curve"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.DisplayedCurveList_CaliData_PrintedPage.ToString())
				return this["Calibration Data"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.DetectorPeak_PrintedPage.ToString())
				return this["Detector Peak"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.DetectorPeak_SelectedSamples_PrintedPage.ToString())
				return this["Detector Peak"] + " --- " + this["Summary"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.SummaryReport_PrintedPage.ToString())
				return this["Summary Report"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.SequenceName.ToString())
				return this["Sequence Name"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.SequenceDescriptions.ToString())
				return this["Sequence Descriptions"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.InstrumentDescriptions.ToString())
				return this["Instrument Descriptions"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.OperationDescriptions.ToString())
				return this["Operation Descriptions"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.SampleRunInformations.ToString()) 
				return this["SampleRun Informations"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.SampleIndex.ToString())
				return this["Sample Index"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.SampleName.ToString())
				return this["Sample"] + this["Name"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.SampleDescriptions.ToString())
				return this["Sample Descriptions"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.SampleRun_runDateTime.ToString())
				return this["Run Date Time"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.SampleRunIndex.ToString())
				return this["SampleRun Index"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.PageIndex.ToString())
				return this["Page Index"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.TotalPage.ToString())
				return this["Total Page"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.CurrentDate.ToString())
				return this["Current Date"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.CurrentDateTime.ToString())
				return this["Current DateTime"];
			else if(enum_UsageString == DisplayedObject.enum_Usage.CombinedDisplayedObject.ToString())
				return this["Combined Displayed Object"];
			
			// An unrecognised usage returns the raw enum name MultiLineRemark, not its translated
			// "Remark" text.
			return DisplayedObject.enum_Usage.MultiLineRemark.ToString();
		}
		
		/// <summary>
		/// Same mapping as GetDisplayedObjectUsagePhrase for the shared usages, but typed on
		/// PageIndexItem.enum_Usage, with a Text case and a fallback to the translated "Text".
		/// </summary>
		public string GetPhrase_PageIndexItem(PageIndexItem.enum_Usage usage)
		{
			if(usage == PageIndexItem.enum_Usage.UserName)
				return this["User Name"];
			else if(usage == PageIndexItem.enum_Usage.Text)
				return this["Text"];
			else if(usage == PageIndexItem.enum_Usage.Image)
				return this["Image"];
			else if(usage == PageIndexItem.enum_Usage.SequenceName)
				return this["Sequence Name"];
			else if(usage == PageIndexItem.enum_Usage.SampleIndex)
				return this["Sample Index"];
			else if(usage == PageIndexItem.enum_Usage.SampleName)
				return this["Sample"] + this["Name"];
			else if(usage == PageIndexItem.enum_Usage.SampleRun_runDateTime)
				return this["Run Date Time"];
			else if(usage == PageIndexItem.enum_Usage.SampleRunIndex)
				return this["SampleRun Index"];
			else if(usage == PageIndexItem.enum_Usage.PageIndex)
				return this["Page Index"];
			else if(usage == PageIndexItem.enum_Usage.TotalPage)
				return this["Total Page"];
			else if(usage == PageIndexItem.enum_Usage.CurrentDate)
				return this["Current Date"];
			else if(usage == PageIndexItem.enum_Usage.CurrentDateTime)
				return this["Current DateTime"];

			return this["Text"];
		}
		
		/// <summary>
		/// Mirrors GetPhrase_PageIndexItem for CombinedDisplayedObjectItem.enum_Usage, including
		/// the translated "Text" fallback.
		/// </summary>
		public string GetPhrase_CombinedDisplayedObjectItem(CombinedDisplayedObjectItem.enum_Usage usage)
		{
			if(usage == CombinedDisplayedObjectItem.enum_Usage.UserName)
				return this["User Name"];
			else if(usage == CombinedDisplayedObjectItem.enum_Usage.Text)
				return this["Text"];
			else if(usage == CombinedDisplayedObjectItem.enum_Usage.Image)
				return this["Image"];
			else if(usage == CombinedDisplayedObjectItem.enum_Usage.SequenceName)
				return this["Sequence Name"];
			else if(usage == CombinedDisplayedObjectItem.enum_Usage.SampleIndex)
				return this["Sample Index"];
			else if(usage == CombinedDisplayedObjectItem.enum_Usage.SampleName)
				return this["Sample"] + this["Name"];
			else if(usage == CombinedDisplayedObjectItem.enum_Usage.SampleRun_runDateTime)
				return this["Run Date Time"];
			else if(usage == CombinedDisplayedObjectItem.enum_Usage.SampleRunIndex)
				return this["SampleRun Index"];
			else if(usage == CombinedDisplayedObjectItem.enum_Usage.PageIndex)
				return this["Page Index"];
			else if(usage == CombinedDisplayedObjectItem.enum_Usage.TotalPage)
				return this["Total Page"];
			else if(usage == CombinedDisplayedObjectItem.enum_Usage.CurrentDate)
				return this["Current Date"];
			else if(usage == CombinedDisplayedObjectItem.enum_Usage.CurrentDateTime)
				return this["Current DateTime"];

			return this["Text"];
		}

		/// <summary>
		/// Only Generic is translated; every other display mode shows its enum name.
		/// </summary>
		public string GetPhrase_Used_Device_enum_DisplayMode(Used_Device.enum_DisplayMode displayMode)
		{
			if(displayMode == Used_Device.enum_DisplayMode.Generic)
				return this["Generic"];
			else
				return displayMode.ToString();
		}
		/// <summary>
		/// Usages without a case here fall through to their enum name.
		/// </summary>
		public string GetPhrase_Used_Device_enum_Usage(Used_Device.enum_Usage usage)
		{
			if(usage == Used_Device.enum_Usage.AI)
				return this["Analog Input"];
			else if(usage == Used_Device.enum_Usage.AO)
				return this["Analog Output"];
			else if(usage == Used_Device.enum_Usage.CE_CurrentReading)
				return this["CE Current Reading"];
			else if(usage == Used_Device.enum_Usage.CE_VoltageReading)
				return this["CE Voltage Reading"];
			else if(usage == Used_Device.enum_Usage.CE_VoltageSetting)
				return this["CE Voltage Setting"];
			else if(usage == Used_Device.enum_Usage.DetectorData)
				return this["Detector Data"];
			else if(usage == Used_Device.enum_Usage.DI)
				return this["Digital Input"];
			else if(usage == Used_Device.enum_Usage.DO)
				return this["Digital Output"];
			else 
				return usage.ToString();
		}

		/// <summary>
		/// Sends the boxed device.subType to the converter for device.deviceType. Each converter
		/// casts it to that device's own enum_SubType, so a subType of a different enum type throws
		/// InvalidCastException. Device types with no case show "Not Available".
		/// </summary>
		public string GetPhrase_enum_SubType(Device device)
		{
			switch(device.deviceType)
			{
				case Device.enum_DeviceType.MP9401:
					return GetPhrase_enum_SubType_MP9401(device.subType);
				case Device.enum_DeviceType.MP640:
					return GetPhrase_enum_SubType_MP640(device.subType);
				case Device.enum_DeviceType.PDaq55:
					return GetPhrase_enum_SubType_PDaq55(device.subType);
				case Device.enum_DeviceType.MP411:
					return GetPhrase_enum_SubType_MP411(device.subType);
                case Device.enum_DeviceType.AC6610P:
                    return GetPhrase_enum_SubType_AC6610P(device.subType);
				default:
					return this["Not Available"];
			}
		}
        /// <summary>
        /// AC6610P shares its four subtype labels with MP411, but the cast ties the result to
        /// AC6610P.enum_SubType.
        /// </summary>
        public string GetPhrase_enum_SubType_AC6610P(object subType)
        {
            AC6610P.enum_SubType nn_subType = (AC6610P.enum_SubType)subType;

            if (nn_subType == AC6610P.enum_SubType.CE_Control_60KV)
                return this["60kV CE Control"];
            else if (nn_subType == AC6610P.enum_SubType.CE_Control_30KV)
                return this["30kV CE Control"];
            else if (nn_subType == AC6610P.enum_SubType.ch8_5V)
                return this["8 bipolar channels 12-bit AD(+/-5V)"];
            else if (nn_subType == AC6610P.enum_SubType.ch16_10V)
                return this["16 channels 12-bit AD(0-10V)"];
            else
                return this["Not Available"];
        }
        public string GetPhrase_enum_SubType_MP411(object subType)
        {
            MP411.enum_SubType nn_subType = (MP411.enum_SubType)subType;

            if (nn_subType == MP411.enum_SubType.CE_Control_60KV)
                return this["60kV CE Control"];
            else if (nn_subType == MP411.enum_SubType.CE_Control_30KV)
                return this["30kV CE Control"];
            else if (nn_subType == MP411.enum_SubType.ch8_5V)
                return this["8 bipolar channels 12-bit AD(+/-5V)"];
            else if(nn_subType == MP411.enum_SubType.ch16_10V)
                return this["16 channels 12-bit AD(0-10V)"];
            else
                return this["Not Available"];
        }
		public string GetPhrase_enum_SubType_MP640(object subType)
		{
			MP640.enum_SubType nn_subType = (MP640.enum_SubType)subType;

			// Subtypes without a case here show the translated "Not Available".
			if(nn_subType == MP640.enum_SubType.ch2_24bit)
				return this["2 bipolar channels 24-bit AD(+/-1.25V)"];
			else if(nn_subType == MP640.enum_SubType.ch4_24bit)
				return this["4 bipolar channels 24-bit AD(+/-1.25V)"];
			else
				return this["Not Available"];
		}
		public string GetPhrase_enum_SubType_PDaq55(object subType)
		{
			PDaq55.enum_SubType nn_subType = (PDaq55.enum_SubType)subType;

			if(nn_subType == PDaq55.enum_SubType.ch1_24bit)
				return this["1 bipolar channels 24-bit AD(+/-1.25V)"];
			else if(nn_subType == PDaq55.enum_SubType.ch2_24bit)
				return this["2 bipolar channels 24-bit AD(+/-1.25V)"];
			else if(nn_subType == PDaq55.enum_SubType.ch5_24bit)
				return this["5 bipolar channels 24-bit AD(+/-1.25V)"];
			else
				return this["Not Available"];
		}
		public string GetPhrase_enum_SubType_MP9401(object subType)
		{
			MP9401.enum_SubType nn_subType = (MP9401.enum_SubType)subType;

			if(nn_subType == MP9401.enum_SubType.ch2_24bit)
				return this["2 bipolar channels 24-bit AD(+/1.25V)"];
			else
				return this["Not Available"];
		}
		/// <summary>
		/// subType must be boxed as Valrovel_Prep.enum_SubType, or the cast throws.
		/// </summary>
		public string GetPhrase_enum_SubType_Valrovel_Prep(object subType)
		{
			Valrovel_Prep.enum_SubType nn_subType = (Valrovel_Prep.enum_SubType)subType;

			if(nn_subType == Valrovel_Prep.enum_SubType.SubType_1_4)
				return this["4 pumps"];
			else if(nn_subType == Valrovel_Prep.enum_SubType.SubType_1_8)
				return this["8 pumps"];
			else
				return this["Not Available"];
		}

        /// <summary>
        /// Reverse of GetPhrase_enum_SubType_AC6610P. The input is compared with the phrase
        /// currently produced for each value, so it matches whatever translation is loaded.
        /// Unmatched text, including "Not Available", falls back to CE_Control_60KV. If two values
        /// translate to the same text, the earlier check wins.
        /// </summary>
        public AC6610P.enum_SubType Get_enum_SubType_AC6610P(string subType)
        {
            if (subType == GetPhrase_enum_SubType_AC6610P(AC6610P.enum_SubType.CE_Control_60KV))
                return AC6610P.enum_SubType.CE_Control_60KV;
            else if (subType == GetPhrase_enum_SubType_AC6610P(AC6610P.enum_SubType.CE_Control_30KV))
                return AC6610P.enum_SubType.CE_Control_30KV;
            else if (subType == GetPhrase_enum_SubType_AC6610P(AC6610P.enum_SubType.ch8_5V))
                return AC6610P.enum_SubType.ch8_5V;
            else if (subType == GetPhrase_enum_SubType_AC6610P(AC6610P.enum_SubType.ch16_10V))
                return AC6610P.enum_SubType.ch16_10V;
            else
                return AC6610P.enum_SubType.CE_Control_60KV;
        }
        /// <summary>
        /// Same round-trip as the AC6610P version; unmatched text falls back to CE_Control_60KV.
        /// </summary>
        public MP411.enum_SubType Get_enum_SubType_MP411(string subType)
        {
            if (subType == GetPhrase_enum_SubType_MP411(MP411.enum_SubType.CE_Control_60KV))
                return MP411.enum_SubType.CE_Control_60KV;
            else if (subType == GetPhrase_enum_SubType_MP411(MP411.enum_SubType.CE_Control_30KV))
                return MP411.enum_SubType.CE_Control_30KV;
            else if (subType == GetPhrase_enum_SubType_MP411(MP411.enum_SubType.ch8_5V))
                return MP411.enum_SubType.ch8_5V;
            else if (subType == GetPhrase_enum_SubType_MP411(MP411.enum_SubType.ch16_10V))
                return MP411.enum_SubType.ch16_10V;
            else
                return MP411.enum_SubType.CE_Control_60KV;
        }

		/// <summary>
		/// Unmatched text falls back to ch2_24bit.
		/// </summary>
		public MP640.enum_SubType Get_enum_SubType_MP640(string subType)
		{
			if(subType == GetPhrase_enum_SubType_MP640(MP640.enum_SubType.ch2_24bit))
				return MP640.enum_SubType.ch2_24bit;
			else if(subType == GetPhrase_enum_SubType_MP640(MP640.enum_SubType.ch4_24bit))
				return MP640.enum_SubType.ch4_24bit;
			else
				return MP640.enum_SubType.ch2_24bit;
		}
		
		/// <summary>
		/// Checks ch5_24bit first; unmatched text falls back to ch2_24bit.
		/// </summary>
		public PDaq55.enum_SubType Get_enum_SubType_PDaq55(string subType)
		{
			if(subType == GetPhrase_enum_SubType_PDaq55(PDaq55.enum_SubType.ch5_24bit))
				return PDaq55.enum_SubType.ch5_24bit;
			else if(subType == GetPhrase_enum_SubType_PDaq55(PDaq55.enum_SubType.ch1_24bit))
				return PDaq55.enum_SubType.ch1_24bit;
			else if(subType == GetPhrase_enum_SubType_PDaq55(PDaq55.enum_SubType.ch2_24bit))
				return PDaq55.enum_SubType.ch2_24bit;
			else
				return PDaq55.enum_SubType.ch2_24bit;
		}

		/// <summary>
		/// MP9401 has only one recognised subtype, so every input gives ch2_24bit.
		/// </summary>
		public MP9401.enum_SubType Get_enum_SubType_MP9401(string subType)
		{
			if(subType == GetPhrase_enum_SubType_MP9401(MP9401.enum_SubType.ch2_24bit))
				return MP9401.enum_SubType.ch2_24bit;
			else 
				return MP9401.enum_SubType.ch2_24bit;
		}

		/// <summary>
		/// Unmatched text falls back to SubType_1_4.
		/// </summary>
		public Valrovel_Prep.enum_SubType Get_enum_SubType_Valrovel_Prep(string subType)
		{
			if(subType == GetPhrase_enum_SubType_Valrovel_Prep(Valrovel_Prep.enum_SubType.SubType_1_4))
				return Valrovel_Prep.enum_SubType.SubType_1_4;
			else if(subType == GetPhrase_enum_SubType_Valrovel_Prep(Valrovel_Prep.enum_SubType.SubType_1_8))
				return Valrovel_Prep.enum_SubType.SubType_1_8;
			else 
				return Valrovel_Prep.enum_SubType.SubType_1_4;
		}

		public string GetPhrase_enum_Usage_Standards(Standards.enum_Usage usage)
		{
			if(usage == Standards.enum_Usage.GPC)
				return this["GPC"];
			else if(usage == Standards.enum_Usage.LCGC)
				return this["LCGC"];
			else 
				return usage.ToString();
		}
		public string GetPhrase_enum_GPCCaliType_Standards(Standards.enum_GPCCaliType gPCCaliType)
		{
			if(gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_PeakPosition)
				return this["GPCCaliType_PeakPosition"];
			else if(gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_Universal)
				return this["GPCCaliType_Universal"];
			else
				return gPCCaliType.ToString();
		}
		public string GetPhrase_enum_Usage_Calculations(Calculations.enum_Usage usage)
		{
			if(usage == Calculations.enum_Usage.Standard)
				return this["Standard"];
			else if(usage == Calculations.enum_Usage.Unknown)
				return this["Unknown"];
			else 
				return usage.ToString();
		}

		/// <summary>
		/// Values without a case here show the "Linear" text, so the display cannot tell them apart
		/// from Linear.
		/// </summary>
		public string GetPhrase_enum_RegressionFunction(RegressionMethod.enum_RegressionFunction regressionFunction)
		{
			if(regressionFunction == RegressionMethod.enum_RegressionFunction.Linear)
				return this["Linear"];
			else if(regressionFunction == RegressionMethod.enum_RegressionFunction.Qurdratic)
				return this["Quardratic"];
			else if(regressionFunction == RegressionMethod.enum_RegressionFunction.Spline)
				return this["Spline"];
			else
				return this["Linear"];
		}

		public string GetPhrase_CaliCurve_DetectorData_enum_Update_caliCurveData_ByArea_ByHeight(CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight byArea_ByHeight)
		{
			// Any value other than ByHeight displays as "By Area".
			if(byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
				return this["By Area"];
			else if(byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByHeight)
				return this["By Height"];
			else
				return this["By Area"];
		}

		/// <summary>
		/// Round-trip of the display text produced above; unmatched text falls back to ByArea.
		/// </summary>
		public CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight Get_enum_CaliCurve_DetectorData_enum_Update_caliCurveData_ByArea_ByHeight(string byArea_ByHeight)
		{
			if(byArea_ByHeight == this.GetPhrase_CaliCurve_DetectorData_enum_Update_caliCurveData_ByArea_ByHeight(CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea))
				return CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea;
			else if(byArea_ByHeight == this.GetPhrase_CaliCurve_DetectorData_enum_Update_caliCurveData_ByArea_ByHeight(CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByHeight))
				return CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByHeight;
			else
				return CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea;
		}

		/// <summary>
		/// Any value other than Valley displays as "Baseline".
		/// </summary>
		public string GetPhrase_enum_BaseLineType(StdComponet.enum_BaseLineType baseLineType)
		{
			if(baseLineType == StdComponet.enum_BaseLineType.Baseline)
				return this["Baseline"];
			else if(baseLineType == StdComponet.enum_BaseLineType.Valley)
				return this["Valley"];
			else
				return this["Baseline"];
		}
        /// <summary>
        /// Round-trips the apply-type text through GetPhrase_enum_ApplyType_CalcFactor for each of
        /// the eight values; unmatched text falls back to ToOneLevelsOfOneStdComponet.
        /// </summary>
        public CalcFactor.enum_ApplyType Get_enum_CalcFactor_enum_ApplyType(string applyType)
        {
            if (applyType == GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToOneLevelsOfOneStdComponet))
                return CalcFactor.enum_ApplyType.ToOneLevelsOfOneStdComponet;
            else if (applyType == GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToOneLevelOfAllStdComponets))
                return CalcFactor.enum_ApplyType.ToOneLevelOfAllStdComponets;
            else if (applyType == GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToAllLevelsOfOneStdComponet))
                return CalcFactor.enum_ApplyType.ToAllLevelsOfOneStdComponet;
            else if (applyType == GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToAllLevelsOfAllStdComponets))
                return CalcFactor.enum_ApplyType.ToAllLevelsOfAllStdComponets;

            else if (applyType == GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToOneStdComponetOfOneUnknowns))
                return CalcFactor.enum_ApplyType.ToOneStdComponetOfOneUnknowns;
            else if (applyType == GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToOneStdComponetOfAllUnknowns))
                return CalcFactor.enum_ApplyType.ToOneStdComponetOfAllUnknowns;
            else if (applyType == GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToAllStdComponetsOfOneUnknown))
                return CalcFactor.enum_ApplyType.ToAllStdComponetsOfOneUnknown;
            else if (applyType == GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToAllStdComponetsOfAllUnknowns))
                return CalcFactor.enum_ApplyType.ToAllStdComponetsOfAllUnknowns;

            else
                return CalcFactor.enum_ApplyType.ToOneLevelsOfOneStdComponet;
        }
        /// <summary>
        /// Each apply type uses its own enum name as the key, so its text is the enum name unless
        /// the table holds a translation for that name.
        /// </summary>
        public string GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType applyType)
		{
            if (applyType == CalcFactor.enum_ApplyType.ToOneLevelsOfOneStdComponet)
                return this["ToOneLevelsOfOneStdComponet"];
            else if (applyType == CalcFactor.enum_ApplyType.ToOneLevelOfAllStdComponets)
                return this["ToOneLevelOfAllStdComponets"];
            else if (applyType == CalcFactor.enum_ApplyType.ToAllLevelsOfOneStdComponet)
                return this["ToAllLevelsOfOneStdComponet"];
            else if (applyType == CalcFactor.enum_ApplyType.ToAllLevelsOfAllStdComponets)
                return this["ToAllLevelsOfAllStdComponets"];

            else if (applyType == CalcFactor.enum_ApplyType.ToOneStdComponetOfOneUnknowns)
                return this["ToOneStdComponetOfOneUnknowns"];
            else if (applyType == CalcFactor.enum_ApplyType.ToOneStdComponetOfAllUnknowns)
                return this["ToOneStdComponetOfAllUnknowns"];
            else if (applyType == CalcFactor.enum_ApplyType.ToAllStdComponetsOfOneUnknown)
                return this["ToAllStdComponetsOfOneUnknown"];
            else if (applyType == CalcFactor.enum_ApplyType.ToAllStdComponetsOfAllUnknowns)
                return this["ToAllStdComponetsOfAllUnknowns"];

            else
                return applyType.ToString();
		}

        /// <summary>
        /// Writes one five-line block per phrase: a key line, a separator, an editable phrase line,
        /// and two more separators. ImportData depends on exactly this shape. FileMode.Create
        /// overwrites any existing file.
        /// </summary>
        public void ExportData(string filePathName)
        {
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

            Stream stream = null;
            StreamWriter sw = null;

            stream = new FileStream(filePathName, FileMode.Create, FileAccess.Write, FileShare.Read);
            sw = new StreamWriter(stream);
            for (int i = 0; i < this.Count; i++)
			{
				// The marker prefixes are the anchors ImportData searches for, so they must stay
				// byte-identical to the strings declared there.
				sw.WriteLine("{0}", "(Do not change this key line):"+this[i].Name);
				sw.WriteLine("{0}", "------------------------------------------------------------------------------------------------");
				sw.WriteLine("{0}", "(Replace this line with your phrase):" + this[i].DefinedPhrase);
				sw.WriteLine("{0}", "------------------------------------------------------------------------------------------------");
				sw.WriteLine("{0}", "------------------------------------------------------------------------------------------------");
			}

            sw.Close();
            stream.Close();
		}	
		
		/// <summary>
		/// Raw export writes a separator line followed by the bare Name for each entry. A
		/// translator edits a copy of this file, and ImportData_Raw pairs the two files line block
		/// by line block.
		/// </summary>
		public void ExportData_Raw(string filePathName)
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

			Stream stream = null;
			StreamWriter sw = null;


			stream = new FileStream(filePathName, FileMode.Create, FileAccess.Write, FileShare.Read);
			sw = new StreamWriter(stream);
			for (int i = 0; i < this.Count; i++)
			{
				sw.WriteLine("{0}", "------------------------------------------------------------------------------------------------");
				sw.WriteLine("{0}", this[i].Name);
			}

			sw.Close();
			stream.Close();
		}
		/// <summary>
		/// Parses a file written by ExportData after editing. For each block it takes the text
		/// after the key marker as the name and the text after the replace marker as the new
		/// phrase. Lines are split on "\r\n", which is what StreamWriter.WriteLine produces on
		/// Windows. A matching entry is updated; an unknown name is appended at the end without
		/// sorting. A block that fails to parse throws inside the try, and the exception is
		/// swallowed.
		/// </summary>
		public void ImportData(string filePathName_Translated)
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

			FileStream fileStream_AfterTranslated = new FileStream(filePathName_Translated, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
			StreamReader streamReader_AfterTranslated = new StreamReader(fileStream_AfterTranslated);
			String allData = streamReader_AfterTranslated.ReadToEnd();
			streamReader_AfterTranslated.Close();
			fileStream_AfterTranslated.Close();

			String startSign = "(Do not change this key line):";
			int startIndex = allData.IndexOf(startSign);
			// Drops any text before the first key marker. If no marker exists, startIndex stays -1
			// and the loop stops on its first pass, so nothing is imported.
			if(startIndex > -1)
				allData = allData.Remove(0, startIndex);

			String keyLineStart = "(Replace this line with your phrase):";
			String endSign_1 = "------------------------------------------------------------------------------------------------";
			String endSign_2 = "\r\n";

			String name = "";
			String definedPhrase = "";
			
			while(allData.Length > 0)
			{
				name = "";
				definedPhrase = "";

				// startIndex is tested before it is refreshed below. The pass that no longer finds
				// a marker still parses what text remains, and the following pass stops.
				if (startIndex <= -1)
					break;
				try
				{
					// Each strip below removes a fixed length from the front. This relies on the
					// marker, separator or line break found by IndexOf sitting at position 0,
					// which holds for text written by ExportData.
					startIndex = allData.IndexOf(startSign);
					if(startIndex > -1)
						allData = allData.Remove(0, startSign.Length);

					int endIndex = allData.IndexOf(endSign_2);
					// The name runs to the next line break. With no line break left, Substring
					// throws and the catch skips the rest of this pass.
					name = allData.Substring(0, endIndex);
					allData = allData.Remove(0, name.Length + endSign_2.Length);

					int endIndex_1 = allData.IndexOf(endSign_1);
					if(endIndex_1 > -1)
						allData = allData.Remove(0, endSign_1.Length + endSign_2.Length);

					endIndex = allData.IndexOf(endSign_2);
					int indexOfKeyLine = allData.IndexOf(keyLineStart);
					// The replace marker is stripped only if it lies on the current line. If a
					// translator deleted it, the whole line is taken as the phrase.
					if(indexOfKeyLine > -1 && indexOfKeyLine < endIndex)
						allData = allData.Remove(0, keyLineStart.Length);

					endIndex = allData.IndexOf(endSign_2);
					definedPhrase = allData.Substring(0, endIndex);
					allData = allData.Remove(0, definedPhrase.Length + endSign_2.Length);

					// Consumes the two trailing separators of the block, so the next pass starts
					// at the next key marker.
					endIndex_1 = allData.IndexOf(endSign_1);
					if(endIndex_1 > -1)
						allData = allData.Remove(0, endSign_1.Length + endSign_2.Length);

					endIndex_1 = allData.IndexOf(endSign_1);
					if(endIndex_1 > -1)
						allData = allData.Remove(0, endSign_1.Length + endSign_2.Length);

					// An existing name only gets its text replaced and is marked activated; an
					// unknown name becomes a new activated entry.
					if(!RedefineOnePhrase(name, definedPhrase))
					{
						Phrase aPhrase = new Phrase(this, name, definedPhrase);
						aPhrase.activated = true;
						aPhrase.Name = name;
						aPhrase.definedPhrase = definedPhrase;
						this.Add(aPhrase);
					}
				}
				catch
				{
				}
			}
		}		

		/// <summary>
		/// Rebuilds the table from a raw source file and its translated copy, pairing the n-th name
		/// with the n-th translation. Both files must keep the same entry order and count. Entries
		/// that the files do not mention are removed at the end.
		/// </summary>
		public void ImportData_Raw(string filePathName_BeforeTranslated, string filePathName_Translated)
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

			this.allData_BT = "";
			this.allData = "";

			FileStream fileStream_BeforeTranslated = new FileStream(filePathName_BeforeTranslated, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
			StreamReader streamReader_BeforeTranslated = new StreamReader(fileStream_BeforeTranslated);
			this.allData_BT = streamReader_BeforeTranslated.ReadToEnd();
			streamReader_BeforeTranslated.Close();
			fileStream_BeforeTranslated.Close();

			FileStream fileStream_AfterTranslated = new FileStream(filePathName_Translated, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
			StreamReader streamReader_AfterTranslated = new StreamReader(fileStream_AfterTranslated);
			this.allData = streamReader_AfterTranslated.ReadToEnd();
			streamReader_AfterTranslated.Close();
			fileStream_AfterTranslated.Close();

			// Clearing activated first lets the final pass find the entries that this import did
			// not touch.
			for(int i=0; i<this.Count; i++)
				this[i].activated = false;

			String name = "";
			String definedPhrase = "";
			
			// Stops at the first empty result from either file. An empty line in either file
			// therefore ends the import early, and later pairs are not read.
			while(true)
			{
				name = GetNextPhrase_ImportData_Raw_allData_BT();
				if(name == "")
					break;
				definedPhrase = GetNextPhrase_ImportData_Raw_allData();
				if(definedPhrase == "")
					break;

				if(!RedefineOnePhrase(name, definedPhrase))
				{
					Phrase aPhrase = new Phrase(this, name, definedPhrase);
					aPhrase.activated = true;
					this.Add(aPhrase);
				}
			}
			// Entries left inactive are deleted. i-- makes the loop re-check the element that
			// shifted into slot i; for example, with [a inactive, b active], a is removed and b is
			// then tested at index 0.
			for(int i=0; i<this.Count; i++)
				if(! this[i].activated)
				{
					this.RemoveAt(i);
					i--;
				}
		}

		/// <summary>
		/// Consumes one block from allData_BT: it discards everything through the first line break
		/// (the separator line), then returns the following line, or the whole remainder if no line
		/// break is left. Returns "" once no separator pattern remains. This shorter dash pattern
		/// also occurs inside the longer separator that ExportData_Raw writes.
		/// </summary>
		public string GetNextPhrase_ImportData_Raw_allData_BT()
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

			String phrase="";
			String KeyLine = "--------------------------------------------------";
			String returnSign = "\r\n";
			int indexOfKeyLine = -1, indexOfReturnSign = -1;

			while(this.allData_BT.Length > 0)
			{
				phrase = "";
				try
				{
					indexOfKeyLine = this.allData_BT.IndexOf(KeyLine);
					// This strip assumes the separator is the first line. Any text before the
					// first line break is thrown away even when the separator appears further
					// down.
					if(indexOfKeyLine > -1)
					{
						indexOfReturnSign = this.allData_BT.IndexOf(returnSign);
						this.allData_BT = this.allData_BT.Remove(0, indexOfReturnSign + returnSign.Length);
					}
					else
						break;

					indexOfReturnSign = this.allData_BT.IndexOf(returnSign);
					if(indexOfReturnSign > -1)
					{
						phrase = this.allData_BT.Substring(0, indexOfReturnSign);
						this.allData_BT = this.allData_BT.Remove(0, phrase.Length + returnSign.Length);
					}
					else
					{
						phrase = this.allData_BT;
						this.allData_BT = this.allData_BT.Remove(0, this.allData_BT.Length);
					}
					return phrase;
				}
				catch
				{
					MessageBox.Show("exception catched in GetNextPhrase_ImportData_Raw");
				}
			}
			return "";
		}

		/// <summary>
		/// Identical to GetNextPhrase_ImportData_Raw_allData_BT but reads the translated text in
		/// allData. ImportData_Raw calls the two alternately, so they advance together one block at
		/// a time.
		/// </summary>
		public string GetNextPhrase_ImportData_Raw_allData()
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

			String phrase="";
			String KeyLine = "--------------------------------------------------";
			String returnSign = "\r\n";
			int indexOfKeyLine = -1, indexOfReturnSign = -1;

			while(this.allData.Length > 0)
			{
				phrase = "";
				try
				{
					indexOfKeyLine = this.allData.IndexOf(KeyLine);
					if(indexOfKeyLine > -1)
					{
						indexOfReturnSign = this.allData.IndexOf(returnSign);
						this.allData = this.allData.Remove(0, indexOfReturnSign + returnSign.Length);
					}
					else
						break;

					indexOfReturnSign = this.allData.IndexOf(returnSign);
					if(indexOfReturnSign > -1)
					{
						phrase = this.allData.Substring(0, indexOfReturnSign);
						this.allData = this.allData.Remove(0, phrase.Length + returnSign.Length);
					}
					else
					{
						phrase = this.allData;
						this.allData = this.allData.Remove(0, this.allData.Length);
					}
					return phrase;
				}
				catch
				{
					MessageBox.Show("exception catched in GetNextPhrase_ImportData_Raw");
				}
			}
			return "";
		}

		/// <summary>
		/// Updates only the first entry whose name field equals name exactly and marks it
		/// activated. Returns false when no entry matches so the caller can add one. Later
		/// duplicates of the same name are left untouched.
		/// </summary>
		public bool RedefineOnePhrase(String name, String definedPhrase)
		{
			for(int i=0; i<this.Count; i++)
				if(this[i].name == name)
				{
					this[i].definedPhrase = definedPhrase;
					this[i].activated = true;
					return true;
				}
			return false;
		}
	}
}
