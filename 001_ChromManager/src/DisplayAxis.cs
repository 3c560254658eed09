/*
 * Keeps the horizontal time axes of a curve display and draws them. DisplayedTimeAxisList holds
 * the axes, gives each inserted axis a back link through OwnerList, and raises ListChanged for
 * adds and removals, and, through DisplayedTimeAxis.OnRecordChanged, for edits. Each
 * DisplayedTimeAxis holds its shown range DisplayedBegin..DisplayedEnd and turns it into a linear
 * value-to-pixel mapping in UpdateMappingData. DisplayAxis uses that mapping to paint ticks,
 * labels and the title, and it records a short range history. The zoom buttons and the scroll bar
 * change the range and then ask the owning picture box or displayed object to redraw; a selected
 * rectangle can also set the range. Both classes write and read their fields to a stream in one
 * fixed order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;

using System.Runtime.Serialization;
using System.Xml.Serialization;



using DevExpress.XtraEditors;
using DevExpress.XtraBars;

using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Repository;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using DevExpress.Data;

using DevExpress.Utils;



using ChromManager;

namespace ChromManager
{
	/// <summary>
	/// Ordered list of time axes with change notification. Every axis inserted through the
	/// collection gets this list as its OwnerList, so the axis can report its own edits as
	/// ItemChanged events.
	/// </summary>
	[Serializable ()]
  public class DisplayedTimeAxisList : CC_CollectionBase, IXtraListNotify
  {
    private ListChangedEventHandler ListChangedEvent;

    public DisplayedTimeAxisList ( object parent ) : base ( parent )
      {}

    /// <summary>
    /// The layout is the base data, then the axis count, then each axis's own fields. DeSerialize
    /// must read back in exactly this order.
    /// </summary>
    public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
    {
      base.Serialize(stream, formatter);
      formatter.Serialize(stream, this.Count);
      for ( int i = 0; i < this.Count; i++ )
        this[i].Serialize(stream,formatter);
    }

    public bool DeSerialize (System.IO.Stream stream, IFormatter formatter)
      {
      base.DeSerialize(stream, formatter);

      // The list is emptied first, so that after each Add the new axis sits at index i and this[i]
      // refers to it.
      this.Clear();
      int count = (int)formatter.Deserialize(stream);
      for ( int i = 0; i < count; i++ )
        {
        // Each axis is created with this list as its parent before its fields are read. Its
        // DeSerialize looks up the DisplayedCurveList through that parent chain.
        this.Add(new DisplayedTimeAxis(this));
        this[i].DeSerialize(stream,formatter);
        }

      // A freshly loaded list counts as unmodified, even though the Clear and Add calls above set
      // the flag.
      this.MemberModified = false;
      return true;
      }

    /// <summary>
    /// Runs after every insertion into the underlying list. It links the axis back to this list and
    /// tells listeners where the item was added.
    /// </summary>
    protected override void OnInsertComplete ( int index, Object value )
      {
      base.OnInsertComplete ( index, value );
      DisplayedTimeAxis displayedTimeAxis = value as DisplayedTimeAxis;
      if ( displayedTimeAxis != null )
        displayedTimeAxis.OwnerList = this;
      this.OnRecordChanged ( new ListChangedEventArgs ( ListChangedType.ItemAdded, index ) );

      this.MemberModified = true;
      }

    protected override void OnRemoveComplete ( int index, Object value )
      {
      base.OnRemoveComplete ( index, value );
      this.OnRecordChanged ( new ListChangedEventArgs ( ListChangedType.ItemDeleted, index ) );

      this.MemberModified = true;
      }

    /// <summary>
    /// Shared entry point for all list events. Axes call it with ItemChanged, and the insert and
    /// remove hooks call it with ItemAdded and ItemDeleted.
    /// </summary>
    protected internal void OnRecordChanged ( ListChangedEventArgs e )
      {
      if ( this.ListChangedEvent != null )
        ListChangedEvent ( this, e );
      }

    public int Add ( DisplayedTimeAxis displayedTimeAxis )
      { 
      this.MemberModified = true;
      return List.Add ( displayedTimeAxis ); }

    public bool Contains ( DisplayedTimeAxis displayedTimeAxis )
      {
      return List.Contains ( displayedTimeAxis );
      }

    public void Remove ( DisplayedTimeAxis displayedTimeAxis )
      {
      List.Remove ( displayedTimeAxis );
      this.MemberModified = true;
      }

    public void Clear ()
      { 
      this.List.Clear();
      this.MemberModified = true;
      }

    public void Insert ( int index, DisplayedTimeAxis displayedTimeAxis )
      {
      List.Insert ( index, displayedTimeAxis );
      this.MemberModified = true;
      }

    public int IndexOf(object value)
      {
      return List.IndexOf(value);
      }

    public DisplayedTimeAxis this [int index]
      { 
      get { return (DisplayedTimeAxis) List [index]; }
      set { List [index] = value; } 
      }

    /// <summary>
    /// Returns null when the axis is not in the list or is the last one. For example, with 3 axes,
    /// asking for index 2 finds that 3 is not below Count.
    /// </summary>
    public DisplayedTimeAxis NextDisplayedTimeAxis ( DisplayedTimeAxis displayedTimeAxis )
      {
      int n_index = this.IndexOf ( displayedTimeAxis );

      if ( n_index >= 0 && ( n_index + 1 ) < this.Count )
        return this [n_index + 1];

      return null;
      }

    /// <summary>
    /// IndexOf gives -1 for an axis that is not in the list, so both that case and index 0 fail the
    /// check and return null.
    /// </summary>
    public DisplayedTimeAxis PreviousDisplayedTimeAxis ( DisplayedTimeAxis displayedTimeAxis )
      {
      int n_index = this.IndexOf ( displayedTimeAxis );

      if ( ( n_index - 1 ) >= 0 )
        return this [n_index - 1];

      return null;
      }

    /// <summary>
    /// Explicit accessors store handlers in the private ListChangedEvent delegate, which
    /// OnRecordChanged invokes.
    /// </summary>
    public event ListChangedEventHandler ListChanged
      {
      add
        {
        this.ListChangedEvent += value;
        }
      remove
        {
        this.ListChangedEvent -= value;
        }
      }
	  }

	/// <summary>
	/// One time axis: its shown range, its pixel mapping, its title and color, and the scroll and
	/// zoom controls that act on it. It finds its DisplayedCurveList and MainForm through the
	/// parent chain.
	/// </summary>
	[Serializable ()]
  public class DisplayedTimeAxis : MBRObj
  {
    /// <summary>
    /// Does nothing unless the axis belongs to a DisplayedTimeAxisList. It reports the axis's
    /// current position in that list.
    /// </summary>
    public void OnRecordChanged()
      {
      if ( this.OwnerList != null )
        this.OwnerList.OnRecordChanged ( new ListChangedEventArgs ( ListChangedType.ItemChanged, this.OwnerList.IndexOf(this) ) );
      }

    /// <summary>
    /// Copies range, limits, mapping and appearance. It leaves the owner list, controls, screen
    /// rectangle, transform and range history of this axis unchanged.
    /// </summary>
    public void CopyFrom ( DisplayedTimeAxis displayedTimeAxis )
      {
      this.sourceObjectTypeName = displayedTimeAxis.sourceObjectTypeName;
      this.sourceIndex = displayedTimeAxis.sourceIndex;
      this.axisText = displayedTimeAxis.axisText;
      this.axisColor = displayedTimeAxis.axisColor;
      this.displayedBegin = displayedTimeAxis.displayedBegin;
      this.displayedEnd = displayedTimeAxis.displayedEnd;

      this.minimum = displayedTimeAxis.minimum;
      this.maximum = displayedTimeAxis.maximum;

      this.mappingFactor = displayedTimeAxis.mappingFactor;
      this.mappingDisplace = displayedTimeAxis.mappingDisplace;
      }

    /// <summary>
    /// Compares the floats exactly, so ranges that differ only by rounding count as different.
    /// </summary>
    public bool IsEqual_DisplayedRange ( DisplayedTimeAxis displayedTimeAxis )
      {
      if ( this.displayedBegin != displayedTimeAxis.displayedBegin )
        return false;

      if ( this.displayedEnd != displayedTimeAxis.displayedEnd )
        return false;

      return true;
      }

    /// <summary>
    /// Writes eight fields after the base data. minimum and maximum are not stored, so a loaded
    /// axis keeps its constructor values 0 and 10.
    /// </summary>
    public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
    {
			base.Serialize(stream,formatter);

      formatter.Serialize(stream,this.sourceObjectTypeName);
      formatter.Serialize(stream,this.sourceIndex);
      formatter.Serialize(stream,this.axisText);
      formatter.Serialize(stream,this.axisColor);
      formatter.Serialize(stream,this.displayedBegin);
      formatter.Serialize(stream,this.displayedEnd);
      formatter.Serialize(stream,this.mappingFactor);
      formatter.Serialize(stream,this.mappingDisplace);
    }

		public override bool DeSerialize ( Stream stream, IFormatter formatter )
      {
      base.DeSerialize(stream, formatter);

      this.sourceObjectTypeName = (string)formatter.Deserialize(stream);
      this.sourceIndex = (int)formatter.Deserialize(stream);
      this.axisText = (string)formatter.Deserialize(stream);
      this.axisColor = (Color)formatter.Deserialize(stream);
      // The owning DisplayedCurveList is found through the parent chain, so an axis of a
      // DisplayedTimeAxisList reads the same way as the curve list's own axis.
      DisplayedCurveList displayedCurveList = (DisplayedCurveList)this.Get_ParentObject("DisplayedCurveList");
      if ( displayedCurveList.DisplayedRangeSaved )
        {
        this.displayedBegin = (float)formatter.Deserialize(stream);
        this.displayedEnd = (float)formatter.Deserialize(stream);
        }
      else
        {
        // When ranges are not kept, the two stored floats are still read and thrown away so the
        // stream stays aligned for mappingFactor and mappingDisplace.
        float n = (float)formatter.Deserialize(stream);
        n = (float)formatter.Deserialize(stream);
        }
      this.mappingFactor = (float)formatter.Deserialize(stream);
      this.mappingDisplace = (float)formatter.Deserialize(stream);

      // Loading is not an edit, so the axis is marked unmodified even though fields were assigned.
      this.MemberModified = false;
      return true;
      }

    #region 프로퍼티

    /// <summary>
    /// Set by DisplayedTimeAxisList.OnInsertComplete; it stays null for an axis that is not in such
    /// a list.
    /// </summary>
    internal DisplayedTimeAxisList OwnerList
      {
      get { return this.ownerList; }
      set {this.ownerList = value; }
      }

    /// <summary>
    /// At most one of these owners is expected to be used. Every redraw request checks the detector
    /// tag first, then the device monitor tag, then displayedObject.
    /// </summary>
    public PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag;
    public PictureBox_DeviceMonitorCurve_Tag pictureBox_DeviceMonitorCurve_Tag;
    public DisplayedObject displayedObject;

    //----------------------------------------

    public System.Windows.Forms.PictureBox pictureBox_Slider;
    public System.Drawing.Font pictureBox_Slider_Font;

    public System.Windows.Forms.HScrollBar hScrollBar;

    public DevExpress.XtraEditors.SimpleButton 
      simpleButton_ZoomIn,simpleButton_ZoomOut;

    //-------------------------------------------------

    public object sourceObject;
    /// <summary>
    /// Position and size of the axis in the owner's coordinates. Only its width and height drive
    /// the mapping; its Left and Top place the position tip and convert mouse X.
    /// </summary>
    public Rectangle          locatedRectangle;
    /// <summary>
    /// Applied while DisplayAxis paints, so that drawing can use coordinates starting at (0,0)
    /// inside the axis.
    /// </summary>
    public Matrix             translateMatrix;
    public string             sourceObjectTypeName;
    public int                sourceIndex;
    public string             axisText;
    public Color              axisColor;
    public float              displayedBegin;
    public float              displayedEnd;

    /// <summary>
    /// Pixel x = mappingFactor * value + mappingDisplace. Both are recalculated by
    /// UpdateMappingData and are also serialized.
    /// </summary>
    public float              mappingFactor;
    public float              mappingDisplace;
    /// <summary>
    /// Parallel lists of the last shown ranges, holding at most five pairs. They stay null until
    /// DisplayAxis first completes.
    /// </summary>
    public IndexedFloatValueList displayedBegin_RecentList;
    public IndexedFloatValueList displayedEnd_RecentList;

    /// <summary>
    /// Limits used to clamp the range for the scroll bar and to reset the view when labels repeat.
    /// The detector branch of SetData_hScrollBar recalculates maximum.
    /// </summary>
    public float              maximum;
    public float              minimum;

    public Color AxisColor
      {
      get {return this.axisColor; }
      set 
        {
        // Assigning the same color raises no event and leaves the modified flag alone.
        if ( this.AxisColor == value )
          return;

        this.axisColor = value;

        this.OnRecordChanged();
        base.MemberModified = true;
        }
      }

    public int IndexInList
      {
      get 
        {
        // Uses the parent given at construction, not OwnerList, and assumes that parent is a
        // DisplayedTimeAxisList.
        return ((DisplayedTimeAxisList)this.parent).IndexOf ( this );
        }
      }

    public float DisplayedBegin
      {
      get { return this.displayedBegin; }
      set 
        {
        if ( this.DisplayedBegin == value )
          return;

        this.displayedBegin = value;

        // Listeners are always told of a range change. The object is marked modified only when the
        // curve list saves ranges, because otherwise the range is not part of the stored data.
        this.OnRecordChanged();

        DisplayedCurveList displayedCurveList = (DisplayedCurveList)this.Get_ParentObject("DisplayedCurveList");
        if ( displayedCurveList.DisplayedRangeSaved )
          base.MemberModified = true;
        }
      }

    public float DisplayedEnd
      {
      get {return this.displayedEnd; }
      set 
        {
        if ( this.DisplayedEnd == value )
          return;

        this.displayedEnd = value;

        this.OnRecordChanged();

        DisplayedCurveList displayedCurveList = (DisplayedCurveList)this.Get_ParentObject("DisplayedCurveList");
        if ( displayedCurveList.DisplayedRangeSaved )
          base.MemberModified = true;
        }
      }

    #endregion

    private DisplayedTimeAxisList ownerList;

    /// <summary>
    /// A new axis shows 0..10 min in black; its title is the phrase "time(min)".
    /// </summary>
    public DisplayedTimeAxis ( object parent ) : base ( parent )
      {
      // Defaults give a 0..10 range. minimum and maximum match it, so a reset to the limits shows
      // the same view.
      this.axisColor = Color.Black;
      this.minimum = 0;
      this.maximum = 10;
      this.displayedBegin = 0;
      this.displayedEnd = 10;
      this.axisText = "time(min)";
      this.sourceObjectTypeName = "";
      // The title is replaced by the translated phrase only when a MainForm is found up the parent
      // chain; otherwise the literal text stays.
      MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
      if ( mainForm != null )
        this.axisText = mainForm.phraseList["time(min)"];
      }

    /// <summary>
    /// Each control is disposed and its field nulled, so a second call finds nothing to dispose.
    /// </summary>
    public void DisposeZommingAndScrollingControls()
      {
      if ( this.hScrollBar != null )
        {
        this.hScrollBar.Dispose();
        this.hScrollBar = null;
        }

      if ( this.pictureBox_Slider != null )
        {
        this.pictureBox_Slider.Dispose();
        this.pictureBox_Slider = null;
        }

      if ( this.simpleButton_ZoomIn != null )
        {
        this.simpleButton_ZoomIn.Dispose();
        this.simpleButton_ZoomIn = null;
        }

      if ( this.simpleButton_ZoomOut != null )
        {
        this.simpleButton_ZoomOut.Dispose();
        this.simpleButton_ZoomOut = null;
        }
      }

    /// <summary>
    /// Paints the axis into gf and returns true. It returns false when two neighbouring labels come
    /// out identical: it then resets the range to minimum..maximum, asks the owner to lay out and
    /// refresh, and stops drawing. The caller's clip and transform are restored on every return
    /// path.
    /// </summary>
    public bool DisplayAxis ( 
      Graphics gf, 
      DetectorData detectorData  
      )
      {
      DisplayedCurveList displayedCurveList = (DisplayedCurveList)this.Get_ParentObject("DisplayedCurveList");
      SampleRun run = displayedCurveList.Get_SampleRun();

      Pen pen = new Pen ( new SolidBrush ( Color.Black ), 1 );

      // The mapping is recalculated from the current range and width before any tick is placed, so
      // ticks match the range set by the latest zoom or scroll.
      this.UpdateMappingData();

      Rectangle rectangle = 
        new Rectangle ( 0, 0, this.locatedRectangle.Width, this.locatedRectangle.Height );

      Region origin_clip = gf.Clip;
      Matrix origin_transform = gf.Transform;

      gf.Transform = this.translateMatrix;
      // The clip is one pixel larger than the axis, so a line on the right or bottom edge is not
      // cut off.
      gf.Clip = 
        new Region ( new Rectangle ( rectangle.Left, rectangle.Top, rectangle.Width + 1, rectangle.Height + 1 ) );

      // The gradient starts above the axis by the curve list's height, so the axis continues the
      // white-to-BackColor shading of the curve area above it.
      LinearGradientBrush linearGradientBrush = new LinearGradientBrush (
        new Point ( rectangle.Left, rectangle.Top - displayedCurveList.locatedRectangle.Height ),
        new Point ( rectangle.Left, rectangle.Bottom ),
        System.Drawing.Color.FromArgb((int)(255), Color.White),
        System.Drawing.Color.FromArgb((int)(255), displayedCurveList.BackColor)
        );

      gf.FillRectangle( linearGradientBrush, rectangle );

      int axisLine_Y = rectangle.Top;

      // Layout from the upper half of the height. For a height of 40: ticks are 4 px tall, labels
      // are 16 px tall and start at y 6, and the title starts at y 22.
      int symbolLocated_Height = rectangle.Height / 2 * 2 / 10;
      int symbolLocated_Top = axisLine_Y;
      int valueText_Height = rectangle.Height / 2 * 8 / 10;
      int valueLocated_Top = symbolLocated_Top + symbolLocated_Height + rectangle.Height / 2 / 10;
      int valueLocated_Height = rectangle.Height / 2 * 8 / 10;

      int axisTextLocated_Top = rectangle.Height - rectangle.Height / 2 * 9 / 10;

      SizeF sizeF;
      int m_fontSize = 72;
      Font font_axisText = null;
      string display_axisText = this.axisText;
      // The font is shrunk from 72 px one pixel at a time until the text fits, and the loop stops
      // at 1 px even if nothing fits. Each font that does not fit is freed here, not left to the
      // finalizer thread.
      while (true)
        {
        font_axisText = new Font ( GraphicRelateds.arialFontFamily, m_fontSize, FontStyle.Regular, GraphicsUnit.Pixel, (byte)(0x88) );

        if ( m_fontSize == 1 )
          break;

        sizeF = gf.MeasureString ( display_axisText, font_axisText );
        if ( sizeF.Height < valueLocated_Height ) 
          break;

        font_axisText.Dispose ();
        m_fontSize = m_fontSize - 1;
        }

      // The label font is chosen the same way, from 72 px down until the measured height is below
      // valueText_Height.
      m_fontSize = 72;
      Font font_valueText = null;
      string display_valueText = "";
      while (true)
        {
        font_valueText = new Font ( GraphicRelateds.arialFontFamily, m_fontSize, FontStyle.Regular, GraphicsUnit.Pixel, (byte)(0x88) );

        if ( m_fontSize == 1 )
          break;

        sizeF = gf.MeasureString ( display_axisText, font_valueText );
        if ( sizeF.Height < valueText_Height ) 
          break;

        font_valueText.Dispose ();
        m_fontSize = m_fontSize - 1;
        }

      SolidBrush brush = new SolidBrush ( Color.Black );
      Pen oriPen = new Pen ( Color.Black );

      // With a zero-width range nothing is scaled, and the method returns before ticks, axis line
      // or title are drawn, with the caller's clip and transform put back.
      float diff = Math.Abs((float)(displayedEnd - displayedBegin));
      if ( diff == 0 )
        {
        gf.Clip = origin_clip;
        gf.Transform = origin_transform;
        return true;
        }

      // convert is a power of ten that turns the range width into a small whole number of steps.
      // For diff 250: 250/10 is 25, 250/100 is 2, 250/1000 is 0, so n is 3 and convert is 0.01,
      // giving one step per 100. For diff 0.5: 0.5*10 > 1, so convert is 10 and steps are 0.1.
      float convert = 1;
      if ( diff > 1 )
        {
        double n = 1;
        while (true)
          {
          if (( (int)diff )/((int)(Math.Pow(10,n)))==0)
            {
            convert = (float)(1/((float)Math.Pow(10,n-1)));
            break;
            }
          else
            n = n + 1;
          }
        }
      else 
        {
        double  n;
        for ( n = 1;; n = n + 1 )
          {
          if (diff * Math.Pow(10,n) > 1)
            {
            convert = (float)(Math.Pow(10,n));
            break;
            }
          }
        }

      // Step numbers of the range ends. The loop below also tries one step beyond each end, so
      // edge ticks are not lost to truncation.
      int iniX = (int)(displayedBegin*convert);
      int finX = (int)(displayedEnd*convert);

      // region collects the widened boxes of every label drawn so far, and a label is drawn only
      // where its box touches none of them. n_depth counts the drawn labels.
      Region region = new Region();
      region.MakeEmpty();
      int n_depth = 0;
      float new_diff = 0;
      bool b_first = false;
      int radix = 1;
      int radix_addOrder = 0;

      // The first pass tries whole steps. After a second pass at the same offsets, passes try
      // offsets of 0.1 to 0.9 of a step. Finer ticks are added wherever their labels still fit.
      while ( true )
        {
        for ( int j = iniX - 1; j <= finX + 1; j++ )
          {
          // Step j plus the current fractional offset, turned back into a time value. Values
          // outside the shown range are skipped.
          float raw = ((float)(j+new_diff) / convert);
          if ( raw < displayedBegin || raw > displayedEnd )
            continue;

          float dX = GetMappedDisplayedValue ( raw );

          string str = "";
          float value = 0;

          // The label is rounded to 2, then 4, then 6 decimals until it is not zero. For example,
          // 0.00003 gives 0 at 2 and 4 decimals and 3E-05 at 6. A value of exactly 0 stays "0".
          int decimals = 2;
          while ( raw != 0 )
            {
            value = (float)Math.Round(raw,decimals);
            if ( value != 0 )
              break;
            else
              decimals = decimals + 2;
            }
          str = value.ToString();
          sizeF = gf.MeasureString(str,font_valueText);

          RectangleF bounds;
          // The label is centred on its tick but moved back inside the axis when it would cross
          // the right or the left edge.
          if ((int)(dX - sizeF.Width/2 + sizeF.Width) > rectangle.Width)
            bounds = new RectangleF(rectangle.Width-sizeF.Width,valueLocated_Top,sizeF.Width,sizeF.Height);
          else if ((int)(dX - sizeF.Width/2) < 0)
            bounds = new RectangleF(0,valueLocated_Top,sizeF.Width,sizeF.Height);
          else 
            bounds = new RectangleF(dX-sizeF.Width/2,valueLocated_Top,sizeF.Width,sizeF.Height);		

          //계산할 사각형의 영역을 조금 넓힌다
          RectangleF origin_bounds = bounds;

          float def_width = bounds.Width;
          float def_center = bounds.Left + bounds.Width/2;
          // For overlap testing, the box is twice the label's width around the same centre, so
          // drawn labels keep at least half a label width between them.
          def_width = def_width * 2f;

          origin_bounds.X = def_center - def_width/2;
          origin_bounds.Width = def_width;

          Region myRegion = new Region(origin_bounds);

          bool bDraw = false; 
          //초기화면일때 
          if (region.IsEmpty(gf))
            {
            gf.DrawString(str,font_valueText,brush,bounds);
            //첨 초점영역을 얻는다 
            region = myRegion;
            n_depth = n_depth + 1;
            bDraw = true;
            // A label equal to the last drawn one means the range is too narrow for the rounding
            // to tell the ticks apart. The view is reset to the full limits instead.
            if ( str == display_valueText )
              {
              this.DisplayedBegin = minimum;
              this.DisplayedEnd = maximum;

              if ( this.pictureBox_DetectorCurve_Tag != null )
                {
                this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
                this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
                }
              else if ( this.pictureBox_DeviceMonitorCurve_Tag != null )
                {
                this.pictureBox_DeviceMonitorCurve_Tag.haveToReArrangeLayOut.Set();
                this.pictureBox_DeviceMonitorCurve_Tag.pictureBox_DeviceMonitorCurve.Refresh();
                }
              gf.Clip = origin_clip;
              gf.Transform = origin_transform;
              return false;
              }
            else
              {
              display_valueText = str;
              }
            }
          else
            {
            //이전의 초점 영역과 계산될 초점영역이 교집합을 구한다 
            Region myRegion2 = new Region();
            // The overlap test uses a copy, so region itself is not reduced by the intersection.
            myRegion2 = myRegion.Clone();
            myRegion2.Intersect(region);
            //서로다를경우 pixel에 맞는 초점을 그린다
            if ( myRegion2.IsEmpty(gf) )
              {
              gf.DrawString(str,font_valueText,brush,bounds);
              //이전 영역을 합친다 
              region.Union(new Region(origin_bounds));
              n_depth = n_depth + 1;
              bDraw = true;
              // Same reset as for the first label, for a later label that repeats the previous
              // one.
              if ( str == display_valueText )
                {
                this.DisplayedBegin = minimum;
                this.DisplayedEnd = maximum;

                if ( this.pictureBox_DetectorCurve_Tag != null )
                  {
                  this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
                  this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
                  }
                else if ( this.pictureBox_DeviceMonitorCurve_Tag != null )
                  {
                  this.pictureBox_DeviceMonitorCurve_Tag.haveToReArrangeLayOut.Set();
                  this.pictureBox_DeviceMonitorCurve_Tag.pictureBox_DeviceMonitorCurve.Refresh();
                  }

                gf.Clip = origin_clip;
                gf.Transform = origin_transform;
                return false;
                }
              else
                {
                display_valueText = str;
                }
              }
            }

          // Only ticks whose labels were drawn get a tick mark, running down from the axis line.
          if ( bDraw )
            gf.DrawLine ( new Pen ( new SolidBrush ( Color.Black ), 1 ), dX, symbolLocated_Top, dX, symbolLocated_Top + symbolLocated_Height );
          }

        // Caps the number of drawn labels at 61.
        if ( n_depth >= 61 )
          break;

        //이전 점보다 작은점 또 한번 찍고
        if ( !b_first )
          {
          radix = radix * 10;
          radix_addOrder = 0;
          b_first = true;
          }
        else
          {
          radix_addOrder = radix_addOrder + 1;
          // With radix 10 this gives offsets 0.1, 0.2 ... 0.9 of a step. The loop ends when the
          // offset would reach a whole step, which the first pass already covered.
          new_diff = 1f/radix*radix_addOrder;
          if ( radix_addOrder == radix )
            break;
          }
        }

      // The axis line and the title are drawn last, after all the labels.
      gf.DrawLine ( new Pen ( new SolidBrush ( Color.Black ), 1 ), 0, axisLine_Y, rectangle.Width, axisLine_Y );

      display_axisText = this.axisText;
      sizeF = gf.MeasureString ( display_axisText, font_axisText );
      RectangleF bounds_axisText = new RectangleF ( rectangle.Width / 2 - sizeF.Width / 2, axisTextLocated_Top, sizeF.Width, sizeF.Height );
      gf.DrawString ( display_axisText, font_axisText, brush, bounds_axisText );

      gf.Clip = origin_clip;
      gf.Transform = origin_transform;

      // The recent-range lists are created on the first successful draw, and every draw keeps
      // the current range, so BackToPreviuosDisplayedDataRanges can step back to the one before.
      if ( this.displayedBegin_RecentList == null )
        {
        this.displayedBegin_RecentList = new IndexedFloatValueList(null);
        this.displayedEnd_RecentList = new IndexedFloatValueList(null);
        }
      // Begin and end are kept as pairs (at most 5), a pair equal to the last one is not kept again.
      int n_recent = this.displayedBegin_RecentList.Count;
      if ( n_recent == 0 || this.displayedBegin_RecentList[n_recent-1].FloatValue != this.displayedBegin || this.displayedEnd_RecentList[n_recent-1].FloatValue != this.displayedEnd )
        {
        this.displayedBegin_RecentList.Add ( new IndexedFloatValue ( this.displayedBegin_RecentList, this.displayedBegin ) );
        this.displayedEnd_RecentList.Add ( new IndexedFloatValue ( this.displayedEnd_RecentList, this.displayedEnd ) );
        if ( n_recent + 1 > 5 )
          {
          this.displayedBegin_RecentList.RemoveAt(0);
          this.displayedEnd_RecentList.RemoveAt(0);
          }
        }

      return true;
      }

    /// <summary>
    /// Drops the newest pair, which is the range now shown, and applies the one before it. Returns
    /// false when no older range remains. It needs DisplayAxis to have run once, since the lists
    /// are created there. With history A, B, C, it shows B; the next draw does not add B again
    /// because it equals the last pair.
    /// </summary>
    public bool BackToPreviuosDisplayedDataRanges ()
      {
      if ( this.displayedBegin_RecentList.Count > 0 )
        {
        this.displayedBegin_RecentList.RemoveAt(this.displayedBegin_RecentList.Count-1);
        this.displayedEnd_RecentList.RemoveAt(this.displayedEnd_RecentList.Count-1);
        }

      if ( this.displayedBegin_RecentList.Count > 0 )
        {
        this.DisplayedBegin = this.displayedBegin_RecentList[this.displayedBegin_RecentList.Count-1].FloatValue;
        this.DisplayedEnd = this.displayedEnd_RecentList[this.displayedEnd_RecentList.Count-1].FloatValue;

        return true;
        }

      return false;
      }

    /// <summary>
    /// Shows a small box next to the pointer with the time under point.X. Point is in the owner's
    /// coordinates, so the axis Left is subtracted before mapping.
    /// </summary>
    public void Display_PositionTip ( Point point )
      {

      if ( 
        this.pictureBox_DetectorCurve_Tag == null && 
        this.pictureBox_DeviceMonitorCurve_Tag == null && 
        this.displayedObject == null )
        return;

      this.pictureBox_Slider.Visible = true;
      // The box sits 2 px right of the pointer, in the upper half of the axis, and is 50 px wide.
      this.pictureBox_Slider.Location = new Point ( point.X + 2, this.locatedRectangle.Top + 1 );
      this.pictureBox_Slider.Size = new Size ( 50, this.locatedRectangle.Height / 2 - 1 );
      this.pictureBox_Slider.Refresh();

      Graphics gf = this.pictureBox_Slider.CreateGraphics ();

      Rectangle rectangle = 
        new Rectangle ( 0, 0, this.pictureBox_Slider.ClientRectangle.Width - 1, this.pictureBox_Slider.ClientRectangle.Height - 1 );

      SolidBrush brush = new SolidBrush ( this.AxisColor );
      Pen pen = new Pen ( brush, 1 );

      gf.DrawRectangle ( pen, rectangle );

      float display_X = this.GetPointedValue ( (float)(point.X - this.locatedRectangle.Left) );

      // Rounded the same way as the tick labels, so the tip reads like them.
      int decimals = 2;
      float value = 0;

      value = display_X;
      float str_value = value;
      while ( value != 0 )
        {
        str_value = (float)Math.Round(value,decimals);
        if ( str_value != 0 )
          break;
        else
          decimals = decimals + 2;
        }

      gf.DrawString ( str_value.ToString(), this.pictureBox_Slider_Font, brush, rectangle );
      }

    public void Invisible_PositionTip()
      {
      if ( 
        this.pictureBox_DetectorCurve_Tag == null && 
        this.pictureBox_DeviceMonitorCurve_Tag == null && 
        this.displayedObject == null )
        return;

      if ( this.pictureBox_Slider != null )
        this.pictureBox_Slider.Visible = false;
      }

    #region 맵핑 함수

    /// <summary>
    /// Maps the selected rectangle's left and right edges through the current mapping. A begin
    /// below 0 is raised to 0; the end is not clamped.
    /// </summary>
    public void UpdateDisplayedDataRange ( Rectangle selectedRectangle )
      {
      this.DisplayedBegin = this.GetPointedValue(selectedRectangle.Left - this.locatedRectangle.Left);
      this.DisplayedEnd = this.GetPointedValue(selectedRectangle.Right - this.locatedRectangle.Left);
      if ( this.DisplayedBegin < 0 )
        this.DisplayedBegin = 0;
      }

    /// <summary>
    /// A factor below 1 keeps the begin and shrinks the width: 0..10 with 0.5 becomes 0..5. A
    /// factor above 1 adds factor times the width to the end: 0..10 with 2 becomes 0..30. A factor
    /// of exactly 1 changes nothing.
    /// </summary>
    public void ExpandDisplayedDataRange ( float factor )
      {
      float interval;
      interval = this.displayedEnd - this.displayedBegin;
      interval = interval * factor;
      if ( factor < 1 )
        this.DisplayedEnd = this.DisplayedBegin + interval;
      else if ( factor > 1 )
        this.DisplayedEnd = this.DisplayedEnd + interval;

      this.UpdateMappingData();
      }

    public void TranslateDisplayedDataRange ( float displacement )
      {
      this.DisplayedBegin = this.displayedBegin + displacement;
      this.DisplayedEnd = this.displayedEnd + displacement;
      this.UpdateMappingData();
      }

    /// <summary>
    /// Chooses the factor and offset so begin maps to pixel 0 and end to the axis width. For width
    /// 500 and range 2..12, the factor is 50 and the offset is 500 - 600 = -100, so 2 maps to 0. A
    /// zero-width range uses factor 1.
    /// </summary>
    public void UpdateMappingData()
      {
      Rectangle rectangle = new Rectangle ( 0, 0, this.locatedRectangle.Width, this.locatedRectangle.Height );

      if ( this.displayedEnd - this.displayedBegin != 0 )
        this.mappingFactor = (float)(rectangle.Width ) / ( this.displayedEnd - this.displayedBegin );
      else
        this.mappingFactor = 1;

      this.mappingDisplace = 
        ( rectangle.Width ) - this.mappingFactor * ( this.displayedEnd );
      }

    public float GetMappedDisplayedValue ( float rawTime )
      {
      return
        this.mappingFactor * rawTime + this.mappingDisplace;
      }

    public float GetTime_CyclicVotamentry ( float rawTime )
      {
      return rawTime;
      }

    /// <summary>
    /// Straight line from High_E at time 0 to Low_E at time EqRunime_Cyclic: the slope is (Low_E -
    /// High_E)/EqRunime_Cyclic, and the intercept equals High_E.
    /// </summary>
    public float GetVotage_CyclicVotamentry ( float rawTime )
      {
      float time = this.GetTime_CyclicVotamentry(rawTime);

      DisplayedCurveList displayedCurveList = (DisplayedCurveList)this.Get_ParentObject("DisplayedCurveList");

      float slope = (displayedCurveList.Low_E-displayedCurveList.High_E)/(displayedCurveList.EqRunime_Cyclic);
      float interspect = displayedCurveList.Low_E-slope*displayedCurveList.EqRunime_Cyclic;

      return slope * time + interspect;
      }

    /// <summary>
    /// Inverse of GetMappedDisplayedValue; it returns 0 while the factor is 0.
    /// </summary>
    public float GetPointedValue ( float pointed_X )
      {
      if ( this.mappingFactor != 0 )
        return (float)(( pointed_X - this.mappingDisplace )/ this.mappingFactor);
      else
        return 0;
      }

    #endregion

    /// <summary>
    /// Pulls the range inside minimum..maximum and then fits the scroll bar to it. Each call
    /// applies at most one correction and returns false after it. True means the range was already
    /// valid and the bar was updated, or that no tag is set.
    /// </summary>
    public bool SetData_hScrollBar ()
      {
      if ( this.pictureBox_DetectorCurve_Tag != null )
        {
        DetectorData detectorData = 
          this.pictureBox_DetectorCurve_Tag.detectorData;

        // Data shorter than 1 minute still gets a limit of 5, so the bar always has some span.
        this.maximum = detectorData.GetMaximumTime_In_displayedCurveList_detectorPointList_Conditioned ( null, true );
        if ( this.maximum < 1 )
          this.maximum = 5;

        this.hScrollBar.Maximum = (int)this.maximum;
        this.hScrollBar.Minimum = (int)this.minimum;

        // The kept width is cut to the limits, so moving the begin cannot push the end past the
        // full span.
        float interval = displayedEnd - displayedBegin;
        if ( interval > this.maximum - this.minimum )
          interval = this.maximum - this.minimum; 

        if ( displayedBegin < minimum )
          {
          this.DisplayedBegin = minimum;
          this.DisplayedEnd = this.displayedBegin + interval;
          return false;
          }
        else if ( displayedBegin > maximum )
          {
          this.DisplayedBegin = maximum;
          this.DisplayedEnd = this.displayedBegin + interval;
          return false;
          }
        else if ( displayedEnd < displayedBegin )
          {
          this.DisplayedEnd = displayedBegin;
          return false;
          }
        else if ( displayedEnd > maximum )
          {
          this.DisplayedEnd = maximum;
          return false;
          }
        else 
          {
          this.hScrollBar.Value = (int)this.displayedBegin;
          interval = displayedEnd - displayedBegin;

          // Arrow steps are a tenth of the width and page steps a third, each at least 1. A width
          // of 30 gives 3 and 10.
          if ((int)(interval/10) > 1)
            this.hScrollBar.SmallChange = (int)(interval/10);
          else
            this.hScrollBar.SmallChange = 1;

          if ((int)(interval/3) > 1)
            this.hScrollBar.LargeChange = (int)(interval/3);
          else
            this.hScrollBar.LargeChange = 1;

          float max = -1;

          max = detectorData.GetMaximumTime_In_displayedCurveList_detectorPointList_Conditioned ( null, true );

          // The bar is disabled when the whole data time already fits in the view.
          if ( this.displayedBegin <= 0 && this.displayedEnd >= max )
            this.hScrollBar.Enabled = false;
          else
            this.hScrollBar.Enabled = true;
          }

        }
      else if ( this.pictureBox_DeviceMonitorCurve_Tag != null )
        {
        // Same clamping as above, but maximum is taken as it is, and the bar stays enabled.
        float interval = displayedEnd - displayedBegin;
        if ( interval > this.maximum - this.minimum )
          interval = this.maximum - this.minimum; 

        if ( displayedBegin < minimum )
          {
          this.DisplayedBegin = minimum;
          this.DisplayedEnd = this.displayedBegin + interval;
          return false;
          }
        else if ( displayedBegin > maximum )
          {
          this.DisplayedBegin = maximum;
          this.DisplayedEnd = this.displayedBegin + interval;
          return false;
          }
        else if ( displayedEnd < displayedBegin )
          {
          this.DisplayedEnd = displayedBegin;
          return false;
          }
        else if ( displayedEnd > maximum )
          {
          this.DisplayedEnd = maximum;
          return false;
          }
        else 
          {
          this.hScrollBar.Value = (int)this.displayedBegin;
          interval = displayedEnd - displayedBegin;

          if ((int)(interval/10) > 1)
            this.hScrollBar.SmallChange = (int)(interval/10);
          else
            this.hScrollBar.SmallChange = 1;

          if ((int)(interval/3) > 1)
            this.hScrollBar.LargeChange = (int)(interval/3);
          else
            this.hScrollBar.LargeChange = 1;
          }
        }

      return true;
      }

    public DateTime prev_hScrollBar_Scroll;
    /// <summary>
    /// Events closer than 10 ms to the last handled one are ignored.
    /// </summary>
    public void hScrollBar_Scroll ( object sender, ScrollEventArgs e )
      {
      if ( (DateTime.Now - this.prev_hScrollBar_Scroll).TotalMilliseconds < 10 )
        return;

      this.prev_hScrollBar_Scroll = DateTime.Now;

      float interval = 
        this.displayedEnd - this.displayedBegin;

      // max stays -1 when neither picture box tag is set.
      float max = -1;
      if ( this.pictureBox_DetectorCurve_Tag != null )
        {
        max = this.pictureBox_DetectorCurve_Tag.detectorData.GetMaximumTime_In_displayedCurveList_detectorPointList_Conditioned ( null, true );
        }
      else if ( this.pictureBox_DeviceMonitorCurve_Tag != null )
        {
        max = this.pictureBox_DeviceMonitorCurve_Tag.detectorData.GetMaximumTime_In_displayedCurveList_detectorPointList_Conditioned ( null, true );
        }

      // The visible width is kept. If it would run past the last data time, the window is moved
      // back so its end sits on that time, but not before the bar's minimum.
      float value = this.hScrollBar.Value + interval;
      // For width 10, max 25 and a bar value of 20, the end would be 30, so the range becomes
      // 15..25 and the bar moves to 15.
      if ( value > max )
        {
        this.DisplayedBegin = Math.Max ( max - interval, this.hScrollBar.Minimum );
        this.DisplayedEnd = this.displayedBegin + interval;

        this.hScrollBar.Value = (int)(this.DisplayedBegin);
        }
      else
        {
        this.DisplayedBegin = this.hScrollBar.Value;
        this.DisplayedEnd = displayedBegin + interval;
        }

      if ( this.pictureBox_DetectorCurve_Tag != null )
        {
        // The layout flag is set before Refresh, so the repaint recalculates positions for the new
        // range.
        this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
        this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
        }
      else if ( this.pictureBox_DeviceMonitorCurve_Tag != null )
        {
        this.pictureBox_DeviceMonitorCurve_Tag.haveToReArrangeLayOut.Set();
        this.pictureBox_DeviceMonitorCurve_Tag.pictureBox_DeviceMonitorCurve.Refresh();;
        }
      else if ( this.displayedObject != null )
        this.displayedObject.UpdateDislay();
      }

    /// <summary>
    /// Halves the shown width, keeping the begin, and then requests a redraw from whichever owner
    /// is set.
    /// </summary>
    public void simpleButton_ZoomIn_Click ( object sender, System.EventArgs e )
      {
      this.ExpandDisplayedDataRange ( 0.5f );

      if ( this.pictureBox_DetectorCurve_Tag != null )
        {
        this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
        this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
        }
      else if ( this.pictureBox_DeviceMonitorCurve_Tag != null )
        {
        this.pictureBox_DeviceMonitorCurve_Tag.haveToReArrangeLayOut.Set();
        this.pictureBox_DeviceMonitorCurve_Tag.pictureBox_DeviceMonitorCurve.Refresh();;
        }
      else if ( this.displayedObject != null )
        this.displayedObject.UpdateDislay();
      }

    /// <summary>
    /// Calls ExpandDisplayedDataRange with 2, so the end moves out by twice the width, and then
    /// requests the same redraw.
    /// </summary>
    public void simpleButton_ZoomOut_Click ( object sender, System.EventArgs e )
      {
      this.ExpandDisplayedDataRange ( 2f );

      if ( this.pictureBox_DetectorCurve_Tag != null )
        {
        this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
        this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
        }
      else if ( this.pictureBox_DeviceMonitorCurve_Tag != null )
        {
        this.pictureBox_DeviceMonitorCurve_Tag.haveToReArrangeLayOut.Set();
        this.pictureBox_DeviceMonitorCurve_Tag.pictureBox_DeviceMonitorCurve.Refresh();;
        }
      else if ( this.displayedObject != null )
        this.displayedObject.UpdateDislay();
      }
    }
	}
