/*
 * Defines a list of horizontal time axes and the axis itself, which maps a displayed time range
 * onto a pixel rectangle and draws ticks, labels and a title there. Each axis stores begin/end
 * times and derives a linear factor and offset from them; drawing, mouse tips, range selection,
 * zoom buttons and the scroll bar all convert between time and x through that pair. Changing the
 * range through DisplayedBegin/DisplayedEnd raises an ItemChanged notification through the owning
 * list, which relays it to ListChanged subscribers. Both classes write fields through an
 * IFormatter in a fixed order that their DeSerialize methods read back in the same order.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading;
using ChromManager;
using DevExpress.XtraEditors;

namespace CaliCurve
{
	//-------------------------------------------
	//---  DisplayedTimeAxisList
	//-------------------------------------------
	[Serializable()]

	public class DisplayedTimeAxisList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		//-------------------------------------------
		//---  PRIVATE EVENTS - Raised internally
		//-------------------------------------------

		//-------------------------
		//---  ListChanged
		//-------------------------
		private ListChangedEventHandler listChanged;

		//---------------------------------
		//---  DisplayedTimeAxisList
		//---------------------------------
		public DisplayedTimeAxisList
			(
			object parent
			)
			: base(parent)
		{
		}

		//------------------------------------------------------------
		//---  Custom IFormatter SERIALIZATION Support
		//------------------------------------------------------------

		//---------------------------------
		//---  Serialize
		//---------------------------------
		public override void Serialize
			(
			Stream stream,
			IFormatter formatter
			)
		{
			//-----------------------
			//---  Call the base
			//-----------------------
			base.Serialize(stream, formatter);

			//------------------------------------------
			//---  Serialize the number of embedded items
			//------------------------------------------
			formatter.Serialize(stream, Count);

			//----------------------------------
			//---  Loop through the items
			//----------------------------------
			DisplayedTimeAxis displayedTimeAxis;
			// The item count is written before the items so DeSerialize knows how many axis
			// records to read back.
			for (int i = 0; i < Count; i++)
			{
				// Each axis appends its own base data and eight fields, in the order its
				// DeSerialize expects.
				displayedTimeAxis = this[i];
				displayedTimeAxis.Serialize(stream, formatter);
			}
		}

		//---------------------------------
		//---  DeSerialize
		//---------------------------------
		public bool DeSerialize
			(
			Stream stream,
			IFormatter formatter
			)
		{
			//-----------------------
			//---  Call the base
			//-----------------------
			base.DeSerialize(stream, formatter);

			//--------------------------
			//---  Clear the collection
			//--------------------------
			Clear();

			//----------------------------
			//---  Create and Deserialize
			//----------------------------
			DisplayedTimeAxis displayedTimeAxis;
			// The count read here must be the one written by Serialize; each loop pass consumes
			// exactly one axis record.
			int itemCount = (int)formatter.Deserialize(stream);
			for (int i = 0; i < itemCount; i++)
			{
				//----------------------------------------------------
				//---  Create & Deserialize the collection element item.
				//----------------------------------------------------
				displayedTimeAxis = new DisplayedTimeAxis(this);
				// Adding before reading fields makes OnInsertComplete set OwnerList and raise
				// ItemAdded, and places the new axis under this list, so the DisplayedCurveList
				// lookup inside the axis DeSerialize can reach it through the parent chain.
				Add(displayedTimeAxis);
				displayedTimeAxis.DeSerialize(stream, formatter);
			}

			// Clear and Add above set the modified flag; a freshly loaded list is reset to
			// unmodified here.
			MemberModified = false;
			return true;
		}

		//---------------------------------
		//---  OnInsertComplete
		//---------------------------------
		protected override void OnInsertComplete
			(
			int index,
			object value
			)
		{
			// Called after an item enters the list through List.Add or List.Insert, so every
			// inserted axis learns its owner and can report its own changes.
			base.OnInsertComplete(index, value);
			DisplayedTimeAxis displayedTimeAxis;
			displayedTimeAxis = value as DisplayedTimeAxis;
			if (displayedTimeAxis != null)
				displayedTimeAxis.OwnerList = this;
			// Subscribers get ItemAdded with the index the item now occupies.
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));

			MemberModified = true;
		}

		//---------------------------------
		//---  OnRemoveComplete
		//---------------------------------
		protected override void OnRemoveComplete
			(
			int index,
			object value
			)
		{
			// Only an ItemDeleted notification is raised; the removed axis keeps its OwnerList
			// reference.
			base.OnRemoveComplete(index, value);

			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));

			MemberModified = true;
		}

		//---------------------------------
		//---  OnRecordChanged
		//---------------------------------
		protected internal void OnRecordChanged
			(
			ListChangedEventArgs e
			)
		{
			// With no subscribers the notification is dropped silently.
			if (listChanged != null)
				listChanged(this, e);
		}

		//---------------------------------
		//---  ListChanged
		//---------------------------------
		public event ListChangedEventHandler ListChanged
		{
			// Synchronized accessors lock the list instance, so concurrent subscribe and
			// unsubscribe calls do not lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				listChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				listChanged -= value;
			}
		}

		//---------------------------------
		//---  Add
		//---------------------------------
		public int Add
			(
			DisplayedTimeAxis displayedTimeAxis
			)
		{
			// The flag is set before adding; the returned value is the index the axis landed at.
			MemberModified = true;
			return (List.Add(displayedTimeAxis));
		}

		//---------------------------------
		//---  Contains
		//---------------------------------
		public bool Contains
			(
			DisplayedTimeAxis displayedTimeAxis
			)
		{
			// Membership is checked by the underlying list, so the same axis instance or one equal
			// to it counts.
			return (List.Contains(displayedTimeAxis));
		}

		//---------------------------------
		//---  Remove
		//---------------------------------
		public void Remove
			(
			DisplayedTimeAxis displayedTimeAxis
			)
		{
			// Removing an axis that is not in the list still marks the list modified.
			List.Remove(displayedTimeAxis);
			//---------------------------
			//---  Set modified flag
			//---------------------------
			MemberModified = true;
		}

		//---------------------------------
		//---  Clear
		//---------------------------------
		public void Clear()
		{
			// Clearing an already empty list still marks it modified, which is why DeSerialize
			// resets the flag afterwards.
			List.Clear();
			//---------------------------
			//---  Set modified flag
			//---------------------------
			MemberModified = true;
		}

		//---------------------------------
		//---  Insert
		//---------------------------------
		public void Insert
			(
			int index,
			DisplayedTimeAxis displayedTimeAxis
			)
		{
			// Insertion goes through the same OnInsertComplete path as Add, so the owner is set
			// and ItemAdded raised.
			List.Insert(index, displayedTimeAxis);
			//---------------------------
			//---  Set modified flag
			//---------------------------
			MemberModified = true;
		}

		//---------------------------------
		//---  IndexOf
		//---------------------------------
		public int IndexOf
			(
			object value
			)
		{
			// Returns -1 when the value is absent; the navigation methods below rely on that.
			return (List.IndexOf(value));
		}

		//---------------------------------
		//---  this
		//---------------------------------
		public DisplayedTimeAxis this[int index]
		{
			get
			{
				// The cast assumes only DisplayedTimeAxis items are stored; the typed Add and
				// Insert keep it so.
				return ((DisplayedTimeAxis)List[index]);
			}
			set
			{
				// Assigning through the indexer does not set the modified flag.
				List[index] = value;
			}
		}

		//-------------------------------------------
		//---  NextDisplayedTimeAxis
		//-------------------------------------------
		public DisplayedTimeAxis NextDisplayedTimeAxis
			(
			DisplayedTimeAxis displayedTimeAxis
			)
		{
			// Finds the axis after the given one in list order.
			int index = IndexOf(displayedTimeAxis);
			if (index >= 0)
			{
				// The last axis has no successor, so null is returned; an axis not in the list
				// also yields null.
				if (index + 1 < Count)
				{
					return this[index + 1];
				}
				else
					return null;
			}

			return null;
		}

		//-------------------------------------------
		//---  PreviousDisplayedTimeAxis
		//-------------------------------------------
		public DisplayedTimeAxis PreviousDisplayedTimeAxis
			(
			DisplayedTimeAxis displayedTimeAxis
			)
		{
			// For an axis at index 0, or one absent from the list (index -1), index - 1 is
			// negative and null is returned.
			int index = IndexOf(displayedTimeAxis);
			if (index - 1 >= 0)
			{
				return this[index - 1];
			}

			return null;
		}

	}

	//-------------------------------------------
	//---  DisplayedTimeAxis - Horizontal time axis of a displayed curve
	//-------------------------------------------
	[Serializable()]

	public class DisplayedTimeAxis : MBRObj
	{
		//-------------------------------------------
		//---  DisplayedTimeAxis - Nested member data objects
		//-------------------------------------------
		public Mutex tobeExclusivelyUsed;

		/// <summary>
		/// When set, range changes refresh this detector picture box; otherwise displayedObject is
		/// asked to update.
		/// </summary>
		public PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag;
		public DisplayedObject displayedObject;

		/// <summary>
		/// Small box that shows the time under the mouse pointer, drawn by Display_PositionTip.
		/// </summary>
		public System.Windows.Forms.PictureBox pictureBox_Slider;
		public Font pictureBox_Slider_Font;
		public HScrollBar hScrollBar;
		public SimpleButton simpleButton_ZoomIn;
		public SimpleButton simpleButton_ZoomOut;
		public object sourceObject;
		/// <summary>
		/// Pixel area of the axis; only its width and height are used for drawing, and its left and
		/// top offset pointer positions.
		/// </summary>
		public Rectangle locatedRectangle;
		/// <summary>
		/// Transform applied while drawing so the axis can be drawn in local coordinates starting
		/// at 0,0.
		/// </summary>
		public Matrix translateMatrix;
		public string sourceObjectTypeName;
		public int sourceIndex;

		//*** SERIALIZE ***
		public string axisText;

		//*** SERIALIZE ***
		public Color axisColor;
		//*** SERIALIZE ***
		public float displayedBegin;
		//*** SERIALIZE ***
		public float displayedEnd;

		//*** SERIALIZE ***
		public float mappingFactor;
		//*** SERIALIZE ***
		public float mappingDisplace;
		/// <summary>
		/// History of drawn ranges, filled by DisplayAxis and popped by
		/// BackToPreviuosDisplayedDataRanges; both lists grow and shrink together.
		/// </summary>
		public IndexedFloatValueList displayedBegin_RecentList;
		public IndexedFloatValueList displayedEnd_RecentList;

		/// <summary>
		/// Bounds used for scroll bar limits and for range clamping; minimum stays at its default
		/// of 0 unless set elsewhere.
		/// </summary>
		public float maximum;
		public float minimum;

		private DisplayedTimeAxisList ownerList;
		/// <summary>
		/// Time of the last handled scroll event, used to skip events arriving within 10 ms.
		/// </summary>
		public DateTime prev_hScrollBar_Scroll;

		/// <summary>
		/// A new axis shows 0..10 in black and has its own drawing mutex.
		/// </summary>
		public DisplayedTimeAxis(object parent) : base(parent)
		{
			// The mutex is held for the whole of DisplayAxis, so draws of the same axis from
			// different threads do not interleave.
			tobeExclusivelyUsed = new Mutex();
			axisText = "";
			sourceObjectTypeName = "";
			axisColor = Color.Black;
			maximum = 10;
			displayedEnd = 10;
		}

		//---------------------------------
		//---  OnRecordChanged
		//---------------------------------
		public void OnRecordChanged()
		{
			// An axis that is not in any list raises nothing.
			if (OwnerList != null)
			{
				OwnerList.OnRecordChanged(new ListChangedEventArgs(
					ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
			}
		}

		//---------------------------------
		//---  CopyFrom
		//---------------------------------
		public void CopyFrom
			(
			DisplayedTimeAxis displayedTimeAxis
			)
		{
			// Copies only the source identity and the persisted display fields; controls, limits,
			// mutex, history and owner are left as they are.
			sourceObjectTypeName = displayedTimeAxis.sourceObjectTypeName;
			sourceIndex = displayedTimeAxis.sourceIndex;
			axisText = displayedTimeAxis.axisText;
			axisColor = displayedTimeAxis.axisColor;
			displayedBegin = displayedTimeAxis.displayedBegin;
			displayedEnd = displayedTimeAxis.displayedEnd;
			mappingFactor = displayedTimeAxis.mappingFactor;
			mappingDisplace = displayedTimeAxis.mappingDisplace;
		}

		//-------------------------------------------
		//---  Serialize
		//-------------------------------------------
		public override void Serialize
			(
			Stream stream,
			IFormatter formatter
			)
		{
			//-----------------------
			//---  Call the base
			//-----------------------
			base.Serialize(stream, formatter);

			//-------------------------------------------
			//---  Serialize members
			//-------------------------------------------
			formatter.Serialize(stream, sourceObjectTypeName);
			// This order must match the reads in DeSerialize field for field, or every later value
			// is read as the wrong type.
			formatter.Serialize(stream, sourceIndex);
			formatter.Serialize(stream, axisText);
			formatter.Serialize(stream, axisColor);
			formatter.Serialize(stream, displayedBegin);
			formatter.Serialize(stream, displayedEnd);
			formatter.Serialize(stream, mappingFactor);
			formatter.Serialize(stream, mappingDisplace);
		}

		//-------------------------------------------
		//---  DeSerialize
		//-------------------------------------------
		public override bool DeSerialize
			(
			Stream stream,
			IFormatter formatter
			)
		{
			//-----------------------
			//---  Call the base
			//-----------------------
			base.DeSerialize(stream, formatter);

			//-------------------------------------------
			//---  DeSerialize members
			//-------------------------------------------
			sourceObjectTypeName = (string)formatter.Deserialize(stream);
			// Reads mirror the order written in Serialize.
			sourceIndex = (int)formatter.Deserialize(stream);
			axisText = (string)formatter.Deserialize(stream);
			axisColor = (Color)formatter.Deserialize(stream);

			// The owning DisplayedCurveList is found through the parent chain.
			DisplayedCurveList displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");
			// The range values are in the stream either way; when ranges are not kept, they are
			// read and discarded so the following mapping values are read from the right position.
			if (displayedCurveList.DisplayedRangeSaved)
			{
				displayedBegin = (float)formatter.Deserialize(stream);
				displayedEnd = (float)formatter.Deserialize(stream);
			}
			else
			{
				float ignore = (float)formatter.Deserialize(stream);
				ignore = (float)formatter.Deserialize(stream);
			}

			// The stored mapping is restored, but DisplayAxis and the range-changing methods
			// recompute it before use.
			mappingFactor = (float)formatter.Deserialize(stream);
			mappingDisplace = (float)formatter.Deserialize(stream);

			MemberModified = false;
			return true;
		}

		//---------------------------------
		//---  OwnerList
		//---------------------------------
		internal DisplayedTimeAxisList OwnerList
		{
			get
			{
				return (ownerList);
			}
			set
			{
				ownerList = value;
			}
		}

		//---------------------------------
		//---  AxisColor
		//---------------------------------
		public Color AxisColor
		{
			get
			{
				return (axisColor);
			}
			set
			{
				// Assigning the same color does nothing, so no notification is raised and the
				// modified flag is untouched.
				if (AxisColor == value)
					return;

				//---------------------------
				//---  Set
				//---------------------------
				axisColor = value;

				//---------------------------
				//---  Notifying a change
				//---------------------------
				OnRecordChanged();

				//---------------------------
				//---  Set modified flag
				//---------------------------
				MemberModified = true;
			}
		}

		//---------------------------------
		//---  IndexInList
		//---------------------------------
		public int IndexInList
		{
			get
			{
				// The cast assumes the constructor parent is a DisplayedTimeAxisList, as it is for
				// axes created by the list's DeSerialize.
				return (((DisplayedTimeAxisList)parent).IndexOf(this));
			}
		}


		//---------------------------------
		//---  DisplayedBegin
		//---------------------------------
		public float DisplayedBegin
		{
			get
			{
				return (displayedBegin);
			}
			set
			{
				// Unchanged values return early, so repeated assignments raise no ItemChanged.
				if (DisplayedBegin == value)
					return;

				displayedBegin = value;

				//---------------------------
				//---  Notifying a change
				//---------------------------
				OnRecordChanged();

				// A range change marks the axis modified only when the curve list keeps displayed
				// ranges, matching the condition DeSerialize uses to restore them.
				DisplayedCurveList displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");
				if (displayedCurveList.DisplayedRangeSaved)
				{
					//---------------------------
					//---  Set modified flag
					//---------------------------
					MemberModified = true;
				}
			}
		}

		//---------------------------------
		//---  DisplayedEnd
		//---------------------------------
		public float DisplayedEnd
		{
			get
			{
				return (displayedEnd);
			}
			set
			{
				// Same rules as DisplayedBegin: no-op on an equal value, notification always,
				// modified flag only when ranges are kept.
				if (DisplayedEnd == value)
					return;

				displayedEnd = value;

				//---------------------------
				//---  Notifying a change
				//---------------------------
				OnRecordChanged();

				DisplayedCurveList displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");
				if (displayedCurveList.DisplayedRangeSaved)
				{
					//---------------------------
					//---  Set modified flag
					//---------------------------
					MemberModified = true;
				}
			}
		}

		public void DisposeZommingAndScrollingControls()
		{
			// Each control is disposed and its field cleared, so calling this twice does nothing
			// the second time.
			if (hScrollBar != null)
			{
				hScrollBar.Dispose();
				hScrollBar = null;
			}
			if (pictureBox_Slider != null)
			{
				pictureBox_Slider.Dispose();
				pictureBox_Slider = null;
			}
			if (simpleButton_ZoomIn != null)
			{
				simpleButton_ZoomIn.Dispose();
				simpleButton_ZoomIn = null;
			}
			if (simpleButton_ZoomOut != null)
			{
				simpleButton_ZoomOut.Dispose();
				simpleButton_ZoomOut = null;
			}
		}

		//---------------------------------------
		//---  DisplayAxis
		//---------------------------------------
		public bool DisplayAxis
			(
			Graphics gf,
			DetectorData detectorData
			)
		{
			// Draws tick marks, tick labels and a title in the axis rectangle; returns false when
			// labels repeat and the range was reset, true otherwise.
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");

			// Every return path below releases this mutex before leaving.
			tobeExclusivelyUsed.WaitOne();

			DisplayedCurveList displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");

			Pen pen_Black = new Pen(new SolidBrush(Color.Black), 1.0f);

			// Recomputed first so ticks use the current range and width.
			UpdateMappingData();
			Rectangle locatedRectangle_Temp = new Rectangle(0, 0,
				locatedRectangle.Width, locatedRectangle.Height);

			// Clip and transform are saved here and put back on both return paths, so the caller's
			// Graphics state is unchanged afterwards.
			Region saveRegion = gf.Clip;

			Matrix saveMatrix = gf.Transform;
			gf.Transform = translateMatrix;

			// One extra pixel in each direction keeps lines drawn on the right and bottom edges
			// inside the clip.
			gf.Clip = new Region(new Rectangle(locatedRectangle_Temp.Left, locatedRectangle_Temp.Top,
				locatedRectangle_Temp.Width + 1, locatedRectangle_Temp.Height + 1));

			int axisTop = locatedRectangle_Temp.Top;
			// Layout uses the upper half for ticks and tick labels and the lower half for the
			// title; for a height of 100: tick height 10, label top 15, label and title font
			// limits 40, title top 55.
			int axisHeight = locatedRectangle_Temp.Height / 2 * 2 / 10;
			int abscissaTop = axisTop;
			int abscissaHeight = locatedRectangle_Temp.Height / 2 * 8 / 10;
			int axisTextTop = abscissaTop + axisHeight + locatedRectangle_Temp.Height / 2 / 10;
			int axisTextHeight = locatedRectangle_Temp.Height / 2 * 8 / 10;
			int abscissaTextTop = locatedRectangle_Temp.Height
				- locatedRectangle_Temp.Height / 2 * 9 / 10;

			Font font = null;
			SizeF sizeF;
			string drawedString;
			SolidBrush black = new SolidBrush(Color.Black);

			//---------------------------
			//---  Self Axis Text
			//---------------------------
			int fontSize = 72;
			drawedString = axisText;
			// Shrinks a 72-pixel Arial font one pixel at a time until the title text fits the
			// height limit, stopping at size 1.
			while (true)
			{
				font = new Font("Arial", fontSize, FontStyle.Regular,
					GraphicsUnit.Pixel, ((System.Byte)(136)));
				if (fontSize == 1)
					break;
				sizeF = gf.MeasureString(drawedString, font);
				if (sizeF.Height < axisTextHeight)
					break;
				fontSize--;
			}

			//---------------------------
			//---  Axis Abscissa Text
			//---------------------------
			fontSize = 72;
			Font abscissaFont = null;
			string previousDrawedString = "";
			// Same shrinking search for the tick-label font against its own height limit.
			while (true)
			{
				abscissaFont = new Font("Arial", fontSize, FontStyle.Regular,
					GraphicsUnit.Pixel, ((System.Byte)(136)));
				if (fontSize == 1)
					break;
				sizeF = gf.MeasureString(drawedString, abscissaFont);
				if (sizeF.Height < abscissaHeight)
					break;
				fontSize--;
			}

			SolidBrush solidBrush = new SolidBrush(Color.Black);
			Pen pen = new Pen(Color.Black);

			//---------
			//---  dt
			//---------
			float absTimeExtent = Math.Abs(displayedEnd - displayedBegin);
			// A zero-width range is treated as width 1 to keep the decade search below finite.
			if (absTimeExtent == 0.0f)
				absTimeExtent = 1.0f;

			float magnify = 1.0f;
			double digit;
			// Finds a power of ten for the tick spacing: for a width of 250, 250/10 and 250/100
			// are non-zero and 250/1000 is zero, so magnify is 0.01 and ticks fall every 100; for
			// a width of 5, magnify is 1.
			if (absTimeExtent > 1.0f)
			{
				digit = 1.0f;
				while (true)
				{
					if ((int)absTimeExtent / (int)(Math.Pow(10, digit)) == 0)
					{
						magnify = (float)(1.0f / Math.Pow(10, digit - 1.0f));
						break;
					}
					digit += 1.0f;
				}
			}
			else
			{
				digit = 1.0f;
				while (true)
				{
					// For widths up to 1, the smallest power of ten making the width exceed 1 is
					// used: width 0.5 gives magnify 10 and ticks every 0.1; width 0.05 gives
					// magnify 100.
					if (absTimeExtent * Math.Pow(10, digit) > 1.0f)
					{
						magnify = (float)Math.Pow(10, digit);
						break;
					}
					digit += 1.0f;
				}
			}

			// Tick indices in scaled units; the loop runs one index beyond each end so truncation
			// does not lose an edge tick.
			int beginInt = (int)(displayedBegin * magnify);
			int endInt = (int)(displayedEnd * magnify);
			int intUnit = 1;

			// Union of the widened rectangles of labels already drawn, used to skip labels that
			// would crowd them.
			Region lastRegion = new Region();
			lastRegion.MakeEmpty();
			int textCount = 0;
			float displace = 0.0f;
			bool doneDisplace = false;
			int subDivideStep = 1;
			int displaceN = 0;
			// Repeated passes add ticks at fractional offsets of the step: the first two passes
			// use offset 0, later ones use 0.1, 0.2 ... 0.9 of a step, stopping after 0.9 or once
			// at least 61 labels exist.
			for (; ; )
			{
				for (int i = beginInt - intUnit; i <= endInt + intUnit; i++)
				{
					float counter = (i + displace) / magnify;

					// Ticks outside the displayed range are skipped.
					if (counter < displayedBegin || counter > displayedEnd)
						continue;

					float mappedTime = GetMappedDisplayedValue(counter);

					float realValue = 0.0f;
					int roundDigit = 2;
					// Rounds to 2 decimals, then 4, 6 and so on until the result is non-zero; for
					// 0.0003, rounding to 2 gives 0, so 4 decimals give 0.0003.
					while (counter != 0)
					{
						realValue = (float)Math.Round(counter, roundDigit);
						if (realValue != 0)
							break;
						roundDigit = roundDigit + 2;
					}
					drawedString = realValue.ToString();
					SizeF stringSize = gf.MeasureString(drawedString, abscissaFont);
					RectangleF rectangleF;
					// Labels are centered on their tick but pushed inside the axis: one passing
					// the right edge is right-aligned to the width, one starting left of 0 is
					// placed at 0.
					if ((int)(mappedTime - stringSize.Width / 2.0f + stringSize.Width)
						> locatedRectangle_Temp.Width)
					{
						rectangleF = new RectangleF(
							(float)(locatedRectangle_Temp.Width - stringSize.Width),
							axisTextTop, (float)(stringSize.Width), stringSize.Height);
					}
					else if ((int)(mappedTime - stringSize.Width / 2.0f) < 0.0f)
					{
						rectangleF = new RectangleF(0.0f,
							axisTextTop, (float)(stringSize.Width), stringSize.Height);
					}
					else
					{
						rectangleF = new RectangleF(
							(float)(mappedTime - stringSize.Width / 2.0f),
							axisTextTop, (float)(stringSize.Width), stringSize.Height);
					}

					//-------------------------------
					//---  DoublePerimeterRectangle
					//-------------------------------
					RectangleF rectangleF2 = rectangleF;
					// The test rectangle is the label doubled in width about its center; a 20-wide
					// label at x 100 tests x 90 to 130, so neighboring labels keep at least half a
					// label width apart.
					float width = rectangleF2.Width;
					float centerX = rectangleF2.Left + rectangleF2.Width / 2.0f;
					width *= 2;
					rectangleF2.X = centerX - width / 2.0f;
					rectangleF2.Width = width;
					Region newRegion = new Region(rectangleF2);

					bool haveToDraw = false;
					// The first label drawn has nothing to collide with.
					if (lastRegion.IsEmpty(gf) == true)
					{
						gf.DrawString(drawedString, abscissaFont, solidBrush, rectangleF);
						lastRegion = newRegion;
						textCount = textCount + 1;
						// The same label twice in a row means rounding can no longer tell ticks
						// apart; the range is reset to full extent, a redraw is requested, and
						// false is returned after putting back the clip and transform and freeing the mutex.
						if (drawedString == previousDrawedString)
						{
							DisplayedBegin = minimum;
							DisplayedEnd = maximum;
							if (pictureBox_DetectorCurve_Tag != null)
							{
								pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
								pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
							}
							gf.Clip = saveRegion;
							gf.Transform = saveMatrix;
							tobeExclusivelyUsed.ReleaseMutex();
							return false;
						}
						previousDrawedString = drawedString;

						haveToDraw = true;
					}
					else
					{
						// Intersect changes newRegion in place; it is only used afterwards for the
						// emptiness test.
						newRegion.Intersect(lastRegion);
						if (newRegion.IsEmpty(gf) == true)
						{
							gf.DrawString(drawedString, abscissaFont, solidBrush, rectangleF);
							// The union gains a new region built from the widened rectangle,
							// because newRegion now holds only the intersection.
							lastRegion.Union(new Region(rectangleF2));
							textCount = textCount + 1;
							// Same repeated-label reset as for the first label, with the same
							// restoring of state and release of the mutex before returning false.
							if (drawedString == previousDrawedString)
							{
								DisplayedBegin = minimum;
								DisplayedEnd = maximum;
								if (pictureBox_DetectorCurve_Tag != null)
								{
									pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
									pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
								}
								gf.Clip = saveRegion;
								gf.Transform = saveMatrix;
								tobeExclusivelyUsed.ReleaseMutex();
								return false;
							}
							previousDrawedString = drawedString;
							haveToDraw = true;
						}
					}

					// A tick mark is drawn only where its label was drawn.
					if (haveToDraw)
					{
						gf.DrawLine(new Pen(new SolidBrush(Color.Black), 1.0f),
							mappedTime, axisTop, mappedTime, axisTop + axisHeight);
					}
				}

				// Stops adding subdivisions once at least 61 labels are on the axis.
				if (textCount >= 61)
					break;
				if (doneDisplace == false)
				{
					subDivideStep *= 10;
					displaceN = 0;
					doneDisplace = true;
				}
				else
				{
					displaceN++;
					displace = (1.0f / subDivideStep) * displaceN;
					if (displaceN == subDivideStep)
						break;
				}
			}

			// Base line along the top of the axis across its full width.
			gf.DrawLine(new Pen(new SolidBrush(Color.Black), 1.0f),
				0, axisTop, locatedRectangle_Temp.Width, axisTop);

			// The title depends on the sequence usage: the axis text for LCGC, or the phrase
			// looked up under GPC_Mp wrapped as Log10(...) for GPC.
			if (sequence.standards.usage == Standards.enum_Usage.LCGC)
			{
				drawedString = axisText;
			}
			else if (sequence.standards.usage == Standards.enum_Usage.GPC)
			{
				MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
				drawedString = mainForm.phraseList["GPC_Mp"];
				drawedString = "Log10(" + drawedString + ")";
			}

			sizeF = gf.MeasureString(drawedString, font);

			// The title is centered horizontally at the lower-half position computed above.
			RectangleF abscissaRectangleF = new RectangleF(
				(float)(locatedRectangle_Temp.Width / 2 - sizeF.Width / 2.0f),
				abscissaTextTop, (float)(sizeF.Width), sizeF.Height);

			gf.DrawString(drawedString, font, black, abscissaRectangleF);


			gf.Clip = saveRegion;
			gf.Transform = saveMatrix;

			//----------------------------
			//---  For Back to Previous
			//----------------------------
			if (displayedBegin_RecentList == null)
			{
				// The history lists are created on the first completed draw.
				displayedBegin_RecentList = new IndexedFloatValueList(null);
				displayedEnd_RecentList = new IndexedFloatValueList(null);
			}

			// The drawn range is recorded after every completed draw, so the latest entry always
			// equals the range now shown.
			displayedBegin_RecentList.Add(
				new IndexedFloatValue(displayedBegin_RecentList, DisplayedBegin), 5);
			displayedEnd_RecentList.Add(
				new IndexedFloatValue(displayedEnd_RecentList, DisplayedEnd), 5);

			tobeExclusivelyUsed.ReleaseMutex();

			return true;
		}

		//---------------------------------------
		//---  BackToPreviuosDisplayedDataRanges
		//---------------------------------------
		public bool BackToPreviuosDisplayedDataRanges()
		{
			// The latest entry is the range now shown, so it is dropped first; the one beneath it
			// becomes the range to restore.
			if (displayedBegin_RecentList.Count > 0)
			{
				displayedBegin_RecentList.RemoveAt(displayedBegin_RecentList.Count - 1);
				displayedEnd_RecentList.RemoveAt(displayedEnd_RecentList.Count - 1);
			}

			// For history 0–10 then 0–5 while 0–5 is shown, 0–5 is dropped and 0–10 restored; with
			// one or no entries nothing is restored and false is returned.
			if (displayedBegin_RecentList.Count > 0)
			{
				DisplayedBegin = displayedBegin_RecentList[displayedBegin_RecentList.Count - 1].FloatValue;
				DisplayedEnd = displayedEnd_RecentList[displayedEnd_RecentList.Count - 1].FloatValue;
				return true;
			}

			return false;
		}


		//---------------------------------
		//---  Display_PositionTip
		//---------------------------------
		public void Display_PositionTip
			(
			Point point
			)
		{
			// Returns only when both display targets are missing; otherwise the slider box must
			// already exist.
			if (pictureBox_DetectorCurve_Tag == null
				&& displayedObject == null)
				return;

			pictureBox_Slider.Visible = true;
			// The tip box sits 2 pixels right of the pointer in the upper half of the axis, 50
			// pixels wide.
			pictureBox_Slider.Location = new Point(point.X + 2, locatedRectangle.Top + 1);
			pictureBox_Slider.Size = new Size(50, locatedRectangle.Height / 2 - 1);
			// Refresh clears the previous tip before the border and value are drawn directly
			// through CreateGraphics.
			pictureBox_Slider.Refresh();
			Graphics gfc = pictureBox_Slider.CreateGraphics();

			Rectangle rectangle = new Rectangle(0, 0,
				pictureBox_Slider.ClientRectangle.Width - 1,
				pictureBox_Slider.ClientRectangle.Height - 1);
			SolidBrush solidBrush = new SolidBrush(AxisColor);
			Pen linePen = new Pen(solidBrush, 1.0f);
			gfc.DrawRectangle(linePen, rectangle);

			// Pointer x is made relative to the axis left edge before conversion to time.
			float value = GetPointedValue(point.X - locatedRectangle.Left);

			float transedValue = value;
			int roundDigit = 2;
			// Same increasing-precision rounding as the tick labels, so small values do not show
			// as 0.
			while (value != 0)
			{
				transedValue = (float)Math.Round(value, roundDigit);
				if (transedValue != 0)
					break;
				roundDigit = roundDigit + 2;
			}

			gfc.DrawString(transedValue.ToString(),
				pictureBox_Slider_Font, solidBrush, rectangle);
		}

		//---------------------------------
		//---  Invisible_PositionTip
		//---------------------------------
		public void Invisible_PositionTip()
		{
			// This check differs from Display_PositionTip: with only displayedObject set, the tip
			// is left visible.
			if (pictureBox_DetectorCurve_Tag == null)
				return;

			pictureBox_Slider.Visible = false;
		}

		//---------------------------------
		//---  UpdateDisplayedDataRange
		//---------------------------------
		public void UpdateDisplayedDataRange
			(
			Rectangle selectedRectangle
			)
		{
			// Both selection edges are converted to times with the current mapping; assigning
			// begin first notifies with the new begin and old end.
			DisplayedBegin = GetPointedValue(selectedRectangle.Left - locatedRectangle.Left);
			DisplayedEnd = GetPointedValue(selectedRectangle.Right - locatedRectangle.Left);
		}
		//---------------------------------
		//---  ExpandDisplayedDataRange
		//---------------------------------
		public void ExpandDisplayedDataRange
			(
			float factor
			)
		{
			//---------------------------
			//---  Expand
			//---------------------------
			float range = displayedEnd - displayedBegin;
			// Factor below 1 keeps the begin and shortens the range: 0–10 with 0.5 becomes 0–5;
			// factor above 1 adds the scaled width to the end: 0–10 with 2 becomes 0–30; factor 1
			// changes nothing.
			range *= factor;
			if (factor < 1.0f)
				DisplayedEnd = displayedBegin + range;
			else if (factor > 1.0f)
				DisplayedEnd = displayedEnd + range;

			//---------------------------
			//---  Update mapping data
			//---------------------------
			UpdateMappingData();
		}

		//---------------------------------
		//---  TranslateDisplayedDataRange
		//---------------------------------
		public void TranslateDisplayedDataRange
			(
			float displacement
			)
		{
			//---------------------------
			//---  Translate
			//---------------------------
			DisplayedBegin = displayedBegin + displacement;
			// Both ends move by the same amount, so the displayed width is kept.
			DisplayedEnd = displayedEnd + displacement;

			//---------------------------
			//---  Update mapping data
			//---------------------------
			UpdateMappingData();
		}

		//---------------------------------
		//---  UpdateMappingData
		//---------------------------------
		public void UpdateMappingData()
		{
			Rectangle rectangle = new Rectangle(0, 0,
				locatedRectangle.Width, locatedRectangle.Height);

			if (displayedEnd - displayedBegin != 0)
			{
				// Width divided by the time span gives pixels per time unit; for width 400 and
				// range 2–10 the factor is 50.
				mappingFactor = locatedRectangle.Width / (displayedEnd - displayedBegin);
			}
			else
			{
				// A zero-width range would divide by zero, so a factor of 1 is used instead.
				mappingFactor = 1.0f;
			}
			// The offset makes displayedEnd map to the right edge; with factor 50, width 400 and
			// end 10 it is -100, so time 2 maps to 0 and 6 to 200.
			mappingDisplace = locatedRectangle.Width - mappingFactor * displayedEnd;
		}

		//---------------------------------
		//---  GetMappedDisplayedValue
		//---------------------------------
		public float GetMappedDisplayedValue
			(
			float rawTime
			)
		{
			DisplayedCurveList displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");

			// Converts a time to an x offset inside the axis rectangle using the last computed
			// mapping.
			return (mappingFactor * rawTime + mappingDisplace);
		}

		//-------------------------------------------
		//---  GetPointedValue
		//-------------------------------------------
		public float GetPointedValue
			(
			float pointed_X
			)
		{
			if (mappingFactor != 0)
			{
				// Inverse of GetMappedDisplayedValue: x 200 with factor 50 and offset -100 gives
				// time 6.
				return ((pointed_X - mappingDisplace) / mappingFactor);
			}

			// A zero factor cannot be inverted, so 0 is returned.
			return (0);
		}

		//-------------------------------------------
		//---  SetData_hScrollBar
		//-------------------------------------------
		public bool SetData_hScrollBar()
		{
			// The upper limit follows the largest time in the detector data when a detector
			// picture box is attached.
			if (pictureBox_DetectorCurve_Tag != null)
				maximum = pictureBox_DetectorCurve_Tag.detectorData.detectorPointList.GetMaximumTime();

			// Limits are kept at least 1 and never below the current end, so the scroll bar range
			// always covers the shown range.
			if (maximum < 1.0f)
				maximum = 1.0f;

			if (displayedEnd > maximum)
				maximum = displayedEnd;

			hScrollBar.Maximum = (int)maximum;
			hScrollBar.Minimum = (int)minimum;

			// The shown width, capped at the full extent, is kept when the begin is moved back
			// inside the limits.
			float dif = displayedEnd - displayedBegin;
			if (dif > maximum - minimum)
				dif = maximum - minimum;

			// Each out-of-range case corrects one thing and returns false without updating the
			// scroll bar; a later call finds the corrected range.
			if (displayedBegin < minimum)
			{
				DisplayedBegin = minimum;
				DisplayedEnd = displayedBegin + dif;
				return false;
			}
			if (displayedBegin > maximum)
			{
				DisplayedBegin = maximum;
				DisplayedEnd = displayedBegin + dif;
				return false;
			}
			if (displayedEnd < displayedBegin)
			{
				DisplayedEnd = displayedBegin;
				return false;
			}
			if (displayedEnd > maximum)
			{
				DisplayedEnd = maximum;
				return false;
			}

			// Only when the range is valid does the bar thumb move to the begin, truncated to an
			// integer.
			hScrollBar.Value = (int)displayedBegin;

			dif = displayedEnd - displayedBegin;
			// Small step is a tenth of the width and large step a third, each at least 1: width 50
			// gives 5 and 16, width 15 gives 1 and 5.
			if ((int)(dif / 10.0f) > 1)
				hScrollBar.SmallChange = (int)(dif / 10.0f);
			else
				hScrollBar.SmallChange = 1;

			if ((int)(dif / 3.0f) > 1)
				hScrollBar.LargeChange = (int)(dif / 3.0f);
			else
				hScrollBar.LargeChange = 1;

			return true;
		}

		//---------------------------------
		//---  hScrollBar_Scroll
		//---------------------------------
		public void hScrollBar_Scroll
			(
			object sender,
			ScrollEventArgs e
			)
		{
			TimeSpan timeSpan = DateTime.Now - prev_hScrollBar_Scroll;
			// Events arriving within 10 ms of the last handled one are ignored to limit redraws.
			if (timeSpan.TotalMilliseconds < 10)
				return;

			prev_hScrollBar_Scroll = DateTime.Now;

			float dif = displayedEnd - displayedBegin;
			// The new begin comes from the scroll position and the end follows at the previous
			// width.
			DisplayedBegin = hScrollBar.Value;
			DisplayedEnd = displayedBegin + dif;

			if (pictureBox_DetectorCurve_Tag != null)
			{
				// Setting the re-layout signal before Refresh makes the detector picture box
				// rebuild its layout on the repaint.
				pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
				pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
			}
			else if (displayedObject != null)
			{
				displayedObject.UpdateDislay();
			}
		}

		//---------------------------------
		//---  simpleButton_ZoomIn_Click
		//---------------------------------
		public void simpleButton_ZoomIn_Click
			(
			object sender,
			EventArgs e
			)
		{
			// Halves the displayed width while keeping the begin, then redraws through whichever
			// display target is present.
			ExpandDisplayedDataRange(1.0f / 2.0f);

			if (pictureBox_DetectorCurve_Tag != null)
			{
				pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
				pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
			}
			else if (displayedObject != null)
			{
				displayedObject.UpdateDislay();
			}
		}

		//---------------------------------
		//---  simpleButton_ZoomOut_Click
		//---------------------------------
		public void simpleButton_ZoomOut_Click
			(
			object sender,
			EventArgs e
			)
		{
			// Calls ExpandDisplayedDataRange with 2, which widens the range to three times its
			// width with the begin kept, then redraws.
			ExpandDisplayedDataRange(2.0f);

			if (pictureBox_DetectorCurve_Tag != null)
			{
				pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
				pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
			}
			else if (displayedObject != null)
			{
				displayedObject.UpdateDislay();
			}
		}
	}
}
