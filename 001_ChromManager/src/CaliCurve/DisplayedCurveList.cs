/*
 * Holds an ordered list of DisplayedCurve items along with the display settings they share:
 * background color, label font, time axis, and whether the axis and remarks are shown. Property
 * setters, Add, Remove, Insert, Clear and the insert and remove hooks all set MemberModified.
 * DeSerialize clears MemberModified when it finishes. Serialize and DeSerialize handle the fields
 * in one fixed order, followed by the curve count and then each curve, so the two must always
 * change together. The CopyFrom overloads rebuild the curves from another list, and the purpose
 * value decides which settings are carried over.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using ChromManager;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace CaliCurve
{
	[Serializable()]
	public	class DisplayedCurveList : ChromManager.CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
        /// <summary>
        /// The mutex has a fixed name and is created without being owned, so every instance opens
        /// the same operating-system mutex instead of getting its own. Nothing in this class waits
        /// on it.
        /// </summary>
        public System.Threading.Mutex tobeExclusivelyUsed = new System.Threading.Mutex(false, "tobeExclusivelyUsed");
        public Rectangle locatedRectangle;
        public Matrix translateMatrix = new Matrix();


        public DisplayedTimeAxis displayedTimeAxis;
        public bool displayedRangeSaved = false;
        public Color backColor;
        public bool timeAxisDisplayed = false;
        public bool remarksDisplayed = true;

        public Font font;

        private ListChangedEventHandler listChanged;

        /// <summary>
        /// A new list has its time axis, a white background and a 9 pt label font.
        /// </summary>
        public DisplayedCurveList(object parent) : base(parent)
        {
            displayedTimeAxis = new DisplayedTimeAxis(this);
            backColor = Color.White;
            // The last argument is the GDI character set, and CopyFrom passes the same value when
            // it rebuilds the font.
            font = new Font("Arial", 9, FontStyle.Regular, GraphicsUnit.Point, 136);
        }

        public bool DisplayedRangeSaved
        {
            get { return displayedRangeSaved; }
            set
            {
                // Returning early when the value is unchanged keeps a repeated assignment from
                // marking the list as modified. The other setters below follow the same pattern.
                if (DisplayedRangeSaved == value)
                    return;
                displayedRangeSaved = value;
                MemberModified = true;
            }
        }

        public Color BackColor
        {
            get { return backColor; }
            set
            {
                if (BackColor == value)
                    return;
                backColor = value;
                MemberModified = true;
            }
        }

        public bool TimeAxisDisplayed
        {
            get { return timeAxisDisplayed; }
            set
            {
                if (TimeAxisDisplayed == value)
                    return;
                timeAxisDisplayed = value;
                MemberModified = true;
            }
        }

        public bool RemarksDisplayed
        {
            get { return remarksDisplayed; }
            set
            {
                if (RemarksDisplayed == value)
                    return;
                remarksDisplayed = value;
                MemberModified = true;
            }
        }


        /// <summary>
        /// Copies every setting and rebuilds the curves, so the result does not depend on what this
        /// list held before. Each new curve is created with this list as its parent and then copied
        /// from the matching source curve.
        /// </summary>
        public void CopyFrom(DisplayedCurveList displayedCurveList)
        {
            displayedRangeSaved = displayedCurveList.displayedRangeSaved;
            backColor = displayedCurveList.backColor;
            timeAxisDisplayed = displayedCurveList.timeAxisDisplayed;
            remarksDisplayed = displayedCurveList.remarksDisplayed;
            // A new Font is built from the source's family, size and style, measured in points, so
            // the two lists never share one Font instance.
            font = new Font(displayedCurveList.font.FontFamily, displayedCurveList.font.SizeInPoints, displayedCurveList.font.Style, GraphicsUnit.Point, 136);
            displayedTimeAxis.CopyFrom(displayedCurveList.displayedTimeAxis);


            Clear();
            for (int i = 0; i < displayedCurveList.Count; i++)
            {
                DisplayedCurve displayedCurve = new DisplayedCurve(this);
                displayedCurve.CopyFrom(displayedCurveList[i]);
                Add(displayedCurve);
            }
        }

        /// <summary>
        /// Write order matters: DeSerialize reads the same values back in exactly this sequence,
        /// then the count, then each curve.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);

            formatter.Serialize(stream, displayedRangeSaved);
            formatter.Serialize(stream, backColor);
            formatter.Serialize(stream, timeAxisDisplayed);
            formatter.Serialize(stream, remarksDisplayed);
            formatter.Serialize(stream, font);
            displayedTimeAxis.Serialize(stream, formatter);
            formatter.Serialize(stream, Count);
            for (int i = 0; i < Count; i++)
                this[i].Serialize(stream, formatter);

        }
        public bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            // The parent form is looked up here so that the font read below can be checked against
            // it.
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

            displayedRangeSaved = (bool)formatter.Deserialize(stream);
            backColor = (Color)formatter.Deserialize(stream);
            timeAxisDisplayed = (bool)formatter.Deserialize(stream);
            remarksDisplayed = (bool)formatter.Deserialize(stream);
            font = (Font)formatter.Deserialize(stream);
            mainForm.CheckToAdjustToSystemFont(ref font);
            displayedTimeAxis.DeSerialize(stream, formatter);

            Clear();
            int count = (int)formatter.Deserialize(stream);
            for (int i = 0; i < count; i++)
            {
                // Each curve is added before it reads its own data, so it already belongs to this
                // list and sits at index i.
                Add(new DisplayedCurve(this));
                this[i].DeSerialize(stream, formatter);
            }

            // Clear and Add set the flag to true while loading, so it is reset here and a freshly
            // loaded list reads as unmodified. The method always returns true.
            MemberModified = false;

            return true;
        }

        public enum enum_Purposes_CopyFrom { Generic, pictureBox_OpenedFormList_Plate_Paint, InitialDisplayedRanges, Update_displayedCurveList_pictureBox_HoveredStep };

        public void CopyFrom(DisplayedCurveList displayedCurveList, enum_Purposes_CopyFrom purposes_CopyFrom)
        {
            // Only the time axis and the curves are updated here, and the curves are updated in
            // place by index. Background, flags and font stay as they are. For example, with 3
            // curves here and 5 in the source, the first 3 are updated with this purpose and 2 new
            // ones are copied with Generic. With 5 here and 3 in the source, the last 2 are left
            // untouched.
            if (purposes_CopyFrom == enum_Purposes_CopyFrom.InitialDisplayedRanges)
            {
                displayedRangeSaved = true;
                displayedTimeAxis.CopyFrom(displayedCurveList.displayedTimeAxis);
                for (int indexCaliText = 0; indexCaliText < displayedCurveList.Count; indexCaliText++)
                {

                    if (indexCaliText < Count)
                    {
                        this[indexCaliText].CopyFrom(displayedCurveList[indexCaliText], purposes_CopyFrom);

                    }
                    else
                    {
                        Add(new DisplayedCurve(this));
                        this[indexCaliText].CopyFrom(displayedCurveList[indexCaliText], enum_Purposes_CopyFrom.Generic);
                    }
                }
            }
            else
            {
                displayedRangeSaved = true;
                backColor = displayedCurveList.backColor;
                // For Update_displayedCurveList_pictureBox_HoveredStep, neither branch runs, so
                // timeAxisDisplayed and remarksDisplayed keep their current values. This overload
                // never copies the font.
                if (purposes_CopyFrom == enum_Purposes_CopyFrom.Generic)
                {
                    timeAxisDisplayed = displayedCurveList.timeAxisDisplayed;
                    remarksDisplayed = displayedCurveList.remarksDisplayed;
                }
                else if (purposes_CopyFrom == enum_Purposes_CopyFrom.pictureBox_OpenedFormList_Plate_Paint)
                {                  
                    timeAxisDisplayed = false;
                    remarksDisplayed = false;
                }


                displayedTimeAxis.CopyFrom(displayedCurveList.displayedTimeAxis);


                // Unlike the branch above, this path discards the existing curves and copies each
                // source curve with the same purpose.
                Clear();
                for (int i = 0; i < displayedCurveList.Count; i++)
                {
                    Add(new DisplayedCurve(this));
                    this[i].CopyFrom(displayedCurveList[i], purposes_CopyFrom);
                }

            }

        }

        /// <summary>
        /// After an insertion completes, the curve is tied back to this list through OwnerList, and
        /// listeners receive ItemAdded with the insertion index.
        /// </summary>
        protected override void OnInsertComplete(int index, Object value)
        {
            base.OnInsertComplete(index, value);
            DisplayedCurve displayedCurve = value as DisplayedCurve;
            if (displayedCurve != null)
                displayedCurve.OwnerList = this;

            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            MemberModified = true;
        }

        /// <summary>
        /// Listeners receive ItemDeleted with the index the item occupied before it was removed.
        /// </summary>
        protected override void OnRemoveComplete(int index, Object value)
        {
            base.OnRemoveComplete(index, value);
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            MemberModified = true;
        }



        
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (listChanged != null)
                listChanged(this, e);
        }

        /// <summary>
        /// Returns the index that the inner list assigns to the new curve.
        /// </summary>
        public int Add(DisplayedCurve displayedCurve)
        {
            MemberModified = true;
            return List.Add(displayedCurve);
        }

        public bool Contains(DisplayedCurve displayedCurve)
        {
            return List.Contains(displayedCurve);
        }

        public void Remove(DisplayedCurve displayedCurve)
        {
            List.Remove(displayedCurve);
            MemberModified = true;
        }

        public void Clear()
        {
            List.Clear();
            MemberModified = true;
        }

        public void Insert(int index, DisplayedCurve displayedCurve)
        {
            List.Insert(index, displayedCurve);
            MemberModified = true;

        }

        public int IndexOf(Object value)
        {
            return List.IndexOf(value);
        }



        public DisplayedCurve this[int index]
        {
            get { return (DisplayedCurve)List[index]; }
            set { List[index] = value; }
        }


        /// <summary>
        /// Returns null when the curve is not in the list (IndexOf gives -1) or when it is the last
        /// one.
        /// </summary>
        public DisplayedCurve NextDisplayedCurve(DisplayedCurve displayedCurve)
        {
            int index = IndexOf(displayedCurve);
            if ((index >= 0) && (index + 1 < Count))
                return this[index + 1];

            return null;

        }

        public DisplayedCurve PreviousDisplayedCurve(DisplayedCurve displayedCurve)
        {
            int index = IndexOf(displayedCurve);
            // A missing curve gives -1 - 1 = -2 and the first curve gives -1, so both of those
            // cases return null.
            if ((index - 1) >= 0)
                return this[index - 1];

            return null;

        }


        /// <summary>
        /// Counts only curves where both the curve and its axis are shown. A hidden curve's axis
        /// does not count, even if its axis flag is set.
        /// </summary>
        public int DisplayedAxisesCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < Count; i++)
                    if ((this[i].CurveDisplayed) && (this[i].AxisDisplayed))
                        count++;

                return count;
            }
        }




        //////// Start --- implementation of IXtraListNotify members

        public event ListChangedEventHandler ListChanged
        {
            
            // Synchronized locks on this instance during add and remove. OnRecordChanged reads the
            // delegate without taking that lock.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]// sychronizing += or -= statements
            add { listChanged += value; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]// sychronizing += or -= statements
            remove { listChanged -= value; }
        }

        //////// End --- implementation of IXtraListNotify members

        public void DisposeZommingAndScrollingControls()
        {
            // Releases the zooming and scrolling controls on every curve and then on the shared
            // time axis.
            for (int i = 0; i < Count; i++)
                this[i].DisposeZommingAndScrollingControls();
            displayedTimeAxis.DisposeZommingAndScrollingControls();

        }

	}
}
