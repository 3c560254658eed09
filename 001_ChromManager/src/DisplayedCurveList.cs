/*
 * Holds an ordered list of DisplayedCurve items together with plot-wide settings: potential limits
 * and scan rate, background color, label font, show flags and a time axis. Property setters and
 * list changes raise MemberModified. CopyFrom and DeSerialize assign the backing fields directly
 * and then rebuild the curves, so only their Clear and Add calls mark the list as modified.
 * Serialize and DeSerialize must write and read the same fields in the same order, ending with the
 * curve count and then each curve. Inserts and removals are reported through ListChanged, and
 * helper methods reach the owning MainForm, SampleRun or plate tag by parent-object name.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChromManager
{
	[Serializable]
    public class DisplayedCurveList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		public System.Drawing.Rectangle locatedRectangle;

        /// <summary>
        /// Starts as a new Matrix, which is the identity transform.
        /// </summary>
        public System.Drawing.Drawing2D.Matrix translateMatrix;

        /// <summary>
        /// Built in the constructor with this list as its parent. It is copied and serialized
        /// together with the curves.
        /// </summary>
        public DisplayedTimeAxis displayedTimeAxis;

        /// <summary>
        /// Replaced by a new Font instance in CopyFrom and DeSerialize rather than shared with the
        /// source.
        /// </summary>
        public System.Drawing.Font font;

        /// <summary>
        /// A new list has its time axis, a white background, the time axis and remarks shown and
        /// a 9 pt label font.
        /// </summary>
        public DisplayedCurveList(object parent) : base(parent)
        {
            displayedTimeAxis = new DisplayedTimeAxis(this);
            translateMatrix = new System.Drawing.Drawing2D.Matrix();
            font = new System.Drawing.Font("Arial", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 136);
            backColor = System.Drawing.Color.White;
            timeAxisDisplayed = true;
            remarksDisplayed = true;
        }//of public DisplayedCurveList(object parent)

        /// <summary>
        /// Gives the potential span divided by the scan rate, then divided by 60. For example,
        /// High_E 1.0, Low_E -1.0 and ScanRate 0.1 give 2 / 0.1 / 60 ≈ 0.333. Because these are
        /// floats, a ScanRate of zero yields Infinity, or NaN when the span is also zero, instead
        /// of throwing.
        /// </summary>
        public float EqRunime_Cyclic
        {
            get
            {
                return (High_E - Low_E) / ScanRate / 60;
            }
        }//of public float EqRunime_Cyclic
        public float initial_E;
        public float Initial_E
        {
            get
            {
                return initial_E;
            }//of get
            set
            {
                // The setter compares through the getter and returns early, so MemberModified is
                // raised only on a real change. The other setters below follow the same pattern.
                if (Initial_E == value)
                    return;
                initial_E = value;
                MemberModified = true;
            }//of set
        }//of public float Initial_E
        public float high_E;
        public float High_E
        {
            get
            {
                return high_E;
            }//of get
            set
            {
                if (High_E == value)
                    return;
                high_E = value;
                MemberModified = true;
            }//of set
        }//of public float High_E
        public float low_E;
        public float Low_E
        {
            get
            {
                return low_E;
            }//of get
            set
            {
                if (Low_E == value)
                    return;
                low_E = value;
                MemberModified = true;
            }//of set
        }//of public float Low_E
        public float scanRate;
        public float ScanRate
        {
            get
            {
                return scanRate;
            }//of get
            set
            {
                if (ScanRate == value)
                    return;
                scanRate = value;
                MemberModified = true;
            }//of set
        }//of public float ScanRate
        public bool displayedRangeSaved;
        public bool DisplayedRangeSaved
        {
            get
            {
                return displayedRangeSaved;
            }//of get
            set
            {
                if (DisplayedRangeSaved == value)
                    return;
                displayedRangeSaved = value;
                MemberModified = true;
            }//of set
        }//of public bool DisplayedRangeSaved

        public System.Drawing.Color backColor;
        public System.Drawing.Color BackColor
        {
            get
            {
                return backColor;
            }//of get
            set
            {
                if (BackColor == value)
                    return;
                backColor = value;
                MemberModified = true;
            }//of set
        }//of public System.Drawing.Color BackColor

        public bool timeAxisDisplayed;
        public bool TimeAxisDisplayed
        {
            get
            {
                return timeAxisDisplayed;
            }//of get
            set
            {
                if (TimeAxisDisplayed == value)
                    return;
                timeAxisDisplayed = value;
                MemberModified = true;
            }//of set
        }//of public bool TimeAxisDisplayed
        public bool remarksDisplayed; 
        public bool RemarksDisplayed
        {
            get
            {
                return remarksDisplayed;
            }//of get
            set
            {
                if (RemarksDisplayed == value)
                    return;
                remarksDisplayed = value;
                MemberModified = true;
            }//of set
        }//of public bool RemarksDisplayed
        /// <summary>
        /// Assigns the backing fields directly, so none of those assignments marks the list as
        /// modified. The later Clear and Add calls do set MemberModified, though.
        /// </summary>
        public void CopyFrom(DisplayedCurveList displayedCurveList)
        {
            initial_E = displayedCurveList.initial_E;
            high_E = displayedCurveList.high_E;
            low_E = displayedCurveList.low_E;
            scanRate = displayedCurveList.scanRate;
            displayedRangeSaved = displayedCurveList.displayedRangeSaved;
            backColor = displayedCurveList.backColor;
            timeAxisDisplayed = displayedCurveList.timeAxisDisplayed;
            remarksDisplayed = displayedCurveList.remarksDisplayed;
            // Builds a new Font from the source font's family, point size and style, so later
            // changes to the source font do not reach this list.
            font = new System.Drawing.Font(displayedCurveList.font.FontFamily, displayedCurveList.font.SizeInPoints, displayedCurveList.font.Style, System.Drawing.GraphicsUnit.Point, 136);

            displayedTimeAxis.CopyFrom(displayedCurveList.displayedTimeAxis);
            // The curve list is emptied before copying, so after the copy it holds exactly the
            // source's curves in the source's order. Each curve is a new DisplayedCurve parented
            // to this list and filled before it is added.
            Clear();
            for (int i = 0; i < displayedCurveList.Count; i++)
            {
                DisplayedCurve displayedCurve = new DisplayedCurve(this);

                displayedCurve.CopyFrom(displayedCurveList[i]);

                Add(displayedCurve);
            }//of for (int i = 
        }//of public void CopyFrom(DisplayedCurveList displayedCurveList)
        /// <summary>
        /// Tells the second CopyFrom and IsEqual_DisplayedRange which caller is copying, and so
        /// which show flags to apply and whether to compare ranges at all.
        /// </summary>
        public enum enum_Purposes_CopyFrom
        {
            Generic,
            pictureBox_OpenedFormList_Plate_Paint,
            InitialDisplayedRanges,
            Update_displayedCurveList_pictureBox_HoveredStep,
            bitmap_Contained_Step,
        }//of public enum enum_Purposes_CopyFrom
        /// <summary>
        /// Works like CopyFrom above, but always marks the displayed range as saved and sets the
        /// show flags from the purpose instead of the source.
        /// </summary>
        public void CopyFrom(DisplayedCurveList displayedCurveList, enum_Purposes_CopyFrom purposes_CopyFrom)
        {
            initial_E = displayedCurveList.initial_E;
            high_E = displayedCurveList.high_E;
            low_E = displayedCurveList.low_E;
            scanRate = displayedCurveList.scanRate;
            displayedRangeSaved = true;
            backColor = displayedCurveList.backColor;
            // Generic copies the source's flags, and the hovered-step case shows both. Plate paint
            // and step bitmaps hide both. InitialDisplayedRanges matches none of these branches,
            // so this list keeps its own flags.
            if (purposes_CopyFrom == enum_Purposes_CopyFrom.Generic)
            {
                timeAxisDisplayed = displayedCurveList.timeAxisDisplayed;
                remarksDisplayed = displayedCurveList.remarksDisplayed;
            }//of if (purposes_CopyFrom == enum_Purposes_CopyFrom.Generic)
            else if (purposes_CopyFrom == enum_Purposes_CopyFrom.Update_displayedCurveList_pictureBox_HoveredStep)
            {
                timeAxisDisplayed = true;
                remarksDisplayed = true;
            }//of if (purposes_CopyFrom == enum_Purposes_CopyFrom.Update_displayedCurveList_pictureBox_HoveredStep)
            else if (purposes_CopyFrom == enum_Purposes_CopyFrom.pictureBox_OpenedFormList_Plate_Paint ||
                purposes_CopyFrom == enum_Purposes_CopyFrom.bitmap_Contained_Step)
            {
                timeAxisDisplayed = false;
                remarksDisplayed = false;
            }//of if (purposes_CopyFrom == enum_Purposes_CopyFrom.pictureBox_OpenedFormList_Plate_Paint ||

            displayedTimeAxis.CopyFrom(displayedCurveList.displayedTimeAxis);
            // Each curve is added before it is filled. Because the list was just cleared, this[i]
            // is always the curve added in the same pass, and the curve can see its owner while
            // copying.
            Clear();
            for (int i = 0; i < displayedCurveList.Count; i++)
            {
                DisplayedCurve displayedCurve = new DisplayedCurve(this);
                Add(displayedCurve);

                this[i].CopyFrom(displayedCurveList[i], purposes_CopyFrom);
            }//of for (int i = 
        }//of public void CopyFrom
        /// <summary>
        /// Compares ranges only for the hovered-step purpose; every other purpose returns true
        /// without checking. The loop stops at the shorter list, so lists of different length whose
        /// shared curves match still count as equal. For example, 3 curves against 2 compares only
        /// the first 2.
        /// </summary>
        public bool IsEqual_DisplayedRange(DisplayedCurveList displayedCurveList, enum_Purposes_CopyFrom purposes_CopyFrom)
        {
            if (purposes_CopyFrom == enum_Purposes_CopyFrom.Update_displayedCurveList_pictureBox_HoveredStep)
            {
                if (!displayedTimeAxis.IsEqual_DisplayedRange(displayedCurveList.displayedTimeAxis))
                    return false;
                for (int i = 0; i < displayedCurveList.Count && i < this.Count; i++)
                {
                    DisplayedCurve displayedCurve = this[i];
                    if (!displayedCurve.IsEqual_DisplayedRange(displayedCurveList[i], purposes_CopyFrom))
                        return false;
                }//of for (int i
            }//if (purposes_CopyFrom == enum_Purposes_CopyFrom.Update_displayedCurveList_pictureBox_HoveredStep)
            return true;
        }//of public bool IsEqual_DisplayedRange
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            //Hold the number of items in the collection
            //so we'll know how many to deserialize back
            //in DeSerialize().
            base.Serialize(stream, formatter);
            // The field order from here to the end must match the reads in DeSerialize exactly,
            // since the formatter stream carries no field names.
            formatter.Serialize(stream, Initial_E);
            formatter.Serialize(stream, high_E);
            formatter.Serialize(stream, low_E);
            formatter.Serialize(stream, scanRate);
            formatter.Serialize(stream, DisplayedRangeSaved);
            formatter.Serialize(stream, backColor);
            formatter.Serialize(stream, timeAxisDisplayed);
            formatter.Serialize(stream, remarksDisplayed);
            formatter.Serialize(stream, font);
            displayedTimeAxis.Serialize(stream, formatter);
            // The count is written after the time axis and just before the curves, so DeSerialize
            // knows how many curves follow.
            formatter.Serialize(stream, this.Count);

            for (int i = 0; i < Count; i++)
            {
                this[i].Serialize(stream, formatter);
            }
        }//of public override void Serialize
        public bool DeSerialize(Stream stream, IFormatter formatter)
        {
            //Read back the number of list items
            //we saved in Serialize(),
            //so we'll know how many to read.
            base.DeSerialize(stream, formatter);
            // The MainForm is looked up by parent name before reading, because it is needed to
            // adjust the font right after the font is read.
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

            initial_E = (float)formatter.Deserialize(stream);
            high_E = (float)formatter.Deserialize(stream);
            low_E = (float)formatter.Deserialize(stream);
            scanRate = (float)formatter.Deserialize(stream);
            displayedRangeSaved = (bool)formatter.Deserialize(stream);
			backColor = (Color)formatter.Deserialize(stream);
            timeAxisDisplayed = (bool)formatter.Deserialize(stream);
            remarksDisplayed = (bool)formatter.Deserialize(stream);
            font = (System.Drawing.Font)formatter.Deserialize(stream);
            // The font is passed by ref, so the call can replace it before the list uses it.
            mainForm.CheckToAdjustToSystemFont(ref font);

            displayedTimeAxis.DeSerialize(stream, formatter);

            //Lets deserialize the number of items, and add them back to the list
            Clear();
            int itemsDeserialized = (int)formatter.Deserialize(stream);
            for (int i = 0; i < itemsDeserialized; i++)
            {
                // Each curve is added before it reads its own data, so it already belongs to this
                // list while it deserializes.
                Add(new DisplayedCurve(this));
                this[i].DeSerialize(stream, formatter);
            }//of for (int i
            // Clear and Add set MemberModified during loading. Resetting it here makes a freshly
            // loaded list count as unmodified.
            MemberModified = false;

            // Always returns true; read errors surface as exceptions from the formatter or from
            // the casts.
            return true;
        }//of public bool DeSerialize
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            // Curves added through List.Add or List.Insert get their OwnerList set here, in
            // addition to being reported as ItemAdded.
            DisplayedCurve displayedCurve = value as DisplayedCurve;
            if (displayedCurve != null)
                displayedCurve.OwnerList = this;            

            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));            
            MemberModified = true;
        }//of protected override void OnInsertComplete(int index, object value)

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            MemberModified = true;
        }//of protected override void OnRemoveComplete(int index, object value)

        public event ListChangedEventHandler ListChanged;
        /// <summary>
        /// Raises ListChanged only if there are subscribers; with none attached it does nothing.
        /// </summary>
        protected internal void OnRecordChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            if (ListChanged != null)
                ListChanged(this, e);
        }//of public void OnRecordChanged()

        /// <summary>
        /// Marks the list as modified before adding, and returns the index that List.Add gives
        /// back.
        /// </summary>
        public int Add(DisplayedCurve displayedCurve)
        {
            MemberModified = true;
            return List.Add(displayedCurve);
        }//of public int Add(DisplayedCurve displayedCurve)

        public bool Contains(DisplayedCurve displayedCurve)
        {
            return List.Contains(displayedCurve);
        }//of public bool Contains(DisplayedCurve displayedCurve)

        public void Remove(DisplayedCurve displayedCurve)
        {
            List.Remove(displayedCurve);
            MemberModified = true;
        }//of public void Remove(DisplayedCurve displayedCurve)
        
        public void Clear()
        {
            List.Clear();
            MemberModified = true;
        }//of public void Clear()

        public void Insert(int index, DisplayedCurve displayedCurve)
        {
            List.Insert(index, displayedCurve);
            MemberModified = true;
        }//of public void Insert(int index, DisplayedCurve displayedCurve)
        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }//of public int IndexOf(object value)
        
        public DisplayedCurve this[int index]
        {
            get
            {
                return ((DisplayedCurve)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }//of public DisplayedCurve this

        /// <summary>
        /// Returns null both when the curve is the last one and when it is not in the list, because
        /// IndexOf then gives -1.
        /// </summary>
        public DisplayedCurve NextDisplayedCurve(DisplayedCurve displayedCurve)
        {
            int index = IndexOf(displayedCurve);
            if (0 <= index && index + 1 < Count)
                return this[index + 1]; 
            return null;
        }//of public DisplayedCurve NextDisplayedCurve(DisplayedCurve displayedCurve)
        public DisplayedCurve PreviousDisplayedCurve(DisplayedCurve displayedCurve)
        {
            int index = IndexOf(displayedCurve);
            // When the curve is not found, index is -1 and index - 1 is -2, so this returns null,
            // just as it does for the first curve.
            if (index-1 >= 0 )
                return this[index - 1];
            return null;
        }//of public DisplayedCurve PreviousDisplayedCurve(DisplayedCurve displayedCurve)

        /// <summary>
        /// Counts only curves that are shown and also have their axis shown. For example, with
        /// three curves where only the second has both flags set, the result is 1.
        /// </summary>
        public int DisplayedAxisesCount
        {
            get
            {
                int displayedAxisesCount = 0;
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].CurveDisplayed && this[i].AxisDisplayed)
                        displayedAxisesCount++;
                }//of for (int i 
                return displayedAxisesCount;
            }//of get
        }//of public int DisplayedAxisesCount
        /// <summary>
        /// Disposes each curve's controls first and then the time axis's controls.
        /// </summary>
        public void DisposeZommingAndScrollingControls()
        {
            for (int i = 0; i < Count; i++)
                this[i].DisposeZommingAndScrollingControls();
            displayedTimeAxis.DisposeZommingAndScrollingControls();
        }//of public void DisposeZommingAndScrollingControls()
        /// <summary>
        /// Tries three owners in order: a SampleRun parent, then the obj of an OpenedForm parent,
        /// then the first run of the sample hovered on a plate tag. It returns null when none of
        /// these applies.
        /// </summary>
        public SampleRun Get_SampleRun()
        {
            SampleRun sampleRun = (SampleRun)Get_ParentObject("SampleRun");
            if (sampleRun != null)
                return sampleRun;

            OpenedForm openedForm = (OpenedForm)Get_ParentObject("OpenedForm");
            if (openedForm != null)
                return (SampleRun)openedForm.obj;

            PictureBox_SamplePlate_Tag pictureBox_SamplePlate_Tag = (PictureBox_SamplePlate_Tag)Get_ParentObject("PictureBox_SamplePlate_Tag");
            if (pictureBox_SamplePlate_Tag != null && pictureBox_SamplePlate_Tag.hoveredStep != null)
            {
                // The hovered step is cast to Sample and its first entry in sampleRunList is
                // returned, so that list must hold at least one run.
                Sample sample = (Sample)pictureBox_SamplePlate_Tag.hoveredStep;
                return sample.sampleRunList[0];
            }//of if (pictureBox_SamplePlate_Tag != null && pictureBox_SamplePlate_Tag.hoveredStep != null)
            return null;
        }//of public SampleRun Get_SampleRun
        public void SetAll_haveToFillGraphPathOfPeaks()
        {
            // Calls Set on every curve's haveToFillGraphPathOfPeaks so that each curve's peak path
            // is flagged to be filled again.
            for (int i = 0; i < Count; i++)
                this[i].haveToFillGraphPathOfPeaks.Set();
        }//of public void SetAll_haveToFillGraphPathOfPeaks()
	}//of public class DisplayedCurveList : CC_CollectionBase
}//of namespace ChromManager
