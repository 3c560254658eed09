/*
 * Keeps the view state of one vertical value axis and its curve: the shown value range, colours,
 * icon types and which peak details are visible. UpdateMappingData turns the range into a linear
 * value-to-pixel mapping that DisplayAxis, DisplayCurve and the pointer helpers all share, so it
 * must run after any range change and before drawing. Zoom, scroll, rubber-band selection and the
 * range history only change DisplayedBegin/DisplayedEnd; the owning picture box or DisplayedObject
 * is then told to repaint. DisplayCurve plots the matching DetectorData's points as a polyline,
 * draws standard points and one unknown point as calibration icons, and records each painted range
 * for BackToPreviuosDisplayedDataRanges. Serialize and DeSerialize write and read the persisted
 * fields in one fixed order.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceProcess;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraEditors;
using Microsoft.Win32;
using ChromManager;


namespace CaliCurve
{
	/// <summary>
	/// One curve in a DisplayedCurveList. Its position in that list also picks the DetectorData and
	/// the standard component that it draws.
	/// </summary>
	[Serializable]	public class DisplayedCurve : MBRObj
	{
		/// <summary>
		/// List that is told of this curve's changes. It is kept apart from the base-class parent,
		/// which IndexInList and the range setters use instead.
		/// </summary>
		private DisplayedCurveList			ownerList;
		internal DisplayedCurveList			OwnerList 					{get{return ownerList;} 				set{ownerList=value;}}		
		/// <summary>
		/// Each styling setter follows the same pattern. An equal value returns early, so no change
		/// event fires. Otherwise the field is stored, the owner list gets an ItemChanged event and
		/// the object is flagged as modified.
		/// </summary>
		public string						AxisText					{get{return axisText;} 					set{if(AxisText==value){return;} axisText=value; OnRecordChanged(); MemberModified=true;}}
		public Color						AxisColor					{get{return axisColor;} 				set{if(AxisColor==value){return;} axisColor=value; OnRecordChanged(); MemberModified=true;}}
		public int							CurveLineWidth				{get{return curveLineWidth;} 			set{if(CurveLineWidth==value){return;} curveLineWidth=value; OnRecordChanged(); MemberModified=true;}}
		public enum_CaliIconType			CaliIconType_ForStdPoints	{get{return caliIconType_ForStdPoints;} set{if(CaliIconType_ForStdPoints==value){return;} caliIconType_ForStdPoints=value; OnRecordChanged(); MemberModified=true;}}
		public enum_CaliIconType			CaliIconType_ForUnkownPoints{get{return caliIconType_ForUnkownPoints;} set{if(CaliIconType_ForUnkownPoints==value){return;} caliIconType_ForUnkownPoints=value; OnRecordChanged(); MemberModified=true;}}
		public bool							AxisLocatedLeft				{get{return axisLocatedLeft;} 			set{if(AxisLocatedLeft==value){return;} axisLocatedLeft=value; OnRecordChanged(); MemberModified=true;}}
		public bool							CurveDisplayed				{get{return curveDisplayed;} 			set{if(CurveDisplayed==value){return;} curveDisplayed=value; OnRecordChanged(); MemberModified=true;}}
		public bool							AxisDisplayed				{get{return axisDisplayed;} 			set{if(AxisDisplayed==value){return;} axisDisplayed=value;	OnRecordChanged(); MemberModified=true;}}
		public bool							PeakBaseLineDisplayed		{get{return peakBaseLineDisplayed;} 	set{if(PeakBaseLineDisplayed==value){return;} peakBaseLineDisplayed=value; OnRecordChanged(); MemberModified=true;}}		
		public bool							PeakDataDisplayed			{get{return peakDataDisplayed;} 		set{if(PeakDataDisplayed==value){return;} peakDataDisplayed=value; OnRecordChanged(); MemberModified=true;}}		
		/// <summary>
		/// Index within the parent list, which is cast to DisplayedCurveList. DisplayCurve uses it
		/// to pick the detector data and the standard component.
		/// </summary>
		public int							IndexInList					{get{return ((DisplayedCurveList)parent).IndexOf(this);}}
		public int							IndexInList_1_Based			{get{return ((DisplayedCurveList)parent).IndexOf(this)+1;}}		
		/// <summary>
		/// Unlike the other setters, a range change marks the object modified only when the parent
		/// list saves displayed ranges. Zooming and scrolling therefore do not dirty the object
		/// unless ranges are persisted.
		/// </summary>
		public float						DisplayedBegin				{get{return displayedBegin;} 			set{if(DisplayedBegin==value){return;} displayedBegin=value; OnRecordChanged(); DisplayedCurveList displayedCurveList=(DisplayedCurveList)Get_ParentObject("DisplayedCurveList"); if(displayedCurveList.DisplayedRangeSaved){MemberModified=true;}}}
		public float						DisplayedEnd				{get{return displayedEnd;} 				set{if(DisplayedEnd==value){return;} displayedEnd=value; OnRecordChanged(); DisplayedCurveList displayedCurveList=(DisplayedCurveList)Get_ParentObject("DisplayedCurveList"); if(displayedCurveList.DisplayedRangeSaved){MemberModified=true;}}}

		/// <summary>
		/// Does nothing when no owner list is set. Otherwise it reports this curve's current index
		/// as an ItemChanged entry.
		/// </summary>
		public void		OnRecordChanged()
		{
			if(OwnerList!=null) OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged,OwnerList.IndexOf(this)));
		}
		/// <summary>
		/// Lists the six drawable icon shapes for a combo box and leaves out NotDefined.
		/// </summary>
		public static enum_CaliIconType[]	Get_enum_CaliIconTypes_ForComboList()
		{
			enum_CaliIconType[]  e={enum_CaliIconType.Cicle,enum_CaliIconType.FilledCicle,enum_CaliIconType.Triangular,enum_CaliIconType.FilledTriangular,enum_CaliIconType.Square,enum_CaliIconType.FilledSquare}; return e;
		}
		public enum enum_Purposes        : int	{Generic=0, Compared=1, GPC_CaliCurve=2}
		public enum enum_CaliIconType	 : int	{NotDefined=0, Cicle=1, FilledCicle=2, Triangular=3, FilledTriangular=4, Square=5, FilledSquare=6}
		public enum enum_CaliIconUsage	 : int	{NotDefined=0, ForStdPoints=1}
		/// <summary>
		/// The numeric values are not contiguous and are written to the stream by Serialize, so
		/// existing members must keep their numbers.
		/// </summary>
		public enum	enum_Usages                : int	{	Generic                    = 0,
														DetectorCurve              = 1,
														PumpTotalFlowRate          =	3,
														PumpFlowRate_Ratio         = 4,
														GPC_MolecularWeight        = 20,
														CE_Voltage				   = 40,
														CE_Current				   = 41,
			}

		/// <summary>
		/// Held for the whole of DisplayCurve so that two paints of this curve do not overlap.
		/// Mutex ownership belongs to a thread, so the release must happen on the thread that
		/// waited.
		/// </summary>
		public System.Threading.Mutex		tobeExclusivelyUsed;

		/// <summary>
		/// A new curve is shown with its axis on the left, has its own drawing mutex and a range of
		/// 0..100.
		/// </summary>
		public DisplayedCurve(DisplayedCurveList displayedCurveList) : base(displayedCurveList)
		{
			tobeExclusivelyUsed = new System.Threading.Mutex();
			curveDisplayed = true;
			axisDisplayed = true;
			axisLocatedLeft = true;
			axisText = "";
			axisColor = Color.Blue;
			curveLineWidth = 1;
			caliIconType_ForStdPoints = enum_CaliIconType.FilledCicle;
			caliIconType_ForUnkownPoints = enum_CaliIconType.Triangular;
			displayedEnd = 100;
			// Outer limits of the range, plus or minus ten million. The scroll bar uses them as
			// its bounds, and DisplayAxis resets the range to them when labels repeat.
			maximum = 10000000;
			minimum = -10000000;
		}
		/// <summary>
		/// Picture-box host. When it is set, repaints go through its layout event and Refresh
		/// rather than through a DisplayedObject.
		/// </summary>
		public PictureBox_DetectorCurve_Tag	pictureBox_DetectorCurve_Tag;
		public ChromManager.DisplayedObject	displayedObject;
		public PictureBox				pictureBox_Slider;
		public Font						pictureBox_Slider_Font;
		public VScrollBar				vScrollBar;
		public SimpleButton				simpleButton_ZoomIn;
		public SimpleButton				simpleButton_ZoomOut;
		public object					sourceObject;
		/// <summary>
		/// Area of the axis in its host's coordinates. Its height is the pixel span of the value
		/// mapping, and its Top is subtracted from pointer Y values.
		/// </summary>
		public Rectangle				locatedRectangle;
		/// <summary>
		/// Transform set on the Graphics while the axis is drawn, so the axis can draw from a local
		/// origin of 0,0.
		/// </summary>
		public Matrix					translateMatrix;
		public string					sourceObjectTypeName;
		public int						sourceIndex;
		public int						sourceRandomID;
		public enum_Usages				usage;						
		public enum_Purposes			purpose;					
		public bool						curveDisplayed;			
		public bool						axisDisplayed;			
		public bool						peakBaseLineDisplayed;	
		public bool						peakDataDisplayed;		
		public bool						peakNumberDisplayed;	
		public bool						peakTimeDisplayed;		
		public bool						peakNameDisplayed;		
		public bool						peakAreaDisplayed;		
		public bool						peakHeightDisplayed;	
		public bool						peakConcentrationDisplayed;	
		public bool						axisLocatedLeft;		
		public	string					axisText;				
		public Color 					axisColor;				
		public int 						curveLineWidth;			
		public enum_CaliIconType 		caliIconType_ForStdPoints;	
		public enum_CaliIconType 		caliIconType_ForUnkownPoints;	
		public float					displayedBegin;			
		public float					displayedEnd;			
		/// <summary>
		/// Linear mapping pixelY = mappingFactor*value + mappingDisplace, recomputed by
		/// UpdateMappingData.
		/// </summary>
		public float					mappingFactor;			
		public float					mappingDisplace;		
		/// <summary>
		/// Histories of painted ranges. DisplayCurve creates them on first paint and adds to them,
		/// and BackToPreviuosDisplayedDataRanges pops from them.
		/// </summary>
		public IndexedFloatValueList	displayedBegin_RecentList;
		public IndexedFloatValueList	displayedEnd_RecentList;
		public float					maximum;				
		public float					minimum;				
										
		/// <summary>
		/// Disposes each control that exists and nulls it, so calling this again is harmless.
		/// </summary>
		public void DisposeZommingAndScrollingControls()
		{		
			if(vScrollBar!=null)							{vScrollBar.Dispose(); 				vScrollBar=null;}			
			if(pictureBox_Slider!=null)						{pictureBox_Slider.Dispose(); 		pictureBox_Slider=null;}				
			if(simpleButton_ZoomIn!=null)					{simpleButton_ZoomIn.Dispose(); 		simpleButton_ZoomIn=null;}				
			if(simpleButton_ZoomOut!=null)					{simpleButton_ZoomOut.Dispose(); 	simpleButton_ZoomOut=null;}			
		}
		/// <summary>
		/// Draws the ruler line, the tick labels and the axis title for the current range. It
		/// returns false when two neighbouring drawn labels print the same text. In that case it
		/// has reset the range to the outer limits and asked for a relayout, and it does not finish
		/// drawing.
		/// </summary>
		public bool DisplayAxis(Graphics gf, DetectorData detectorData)
		{
			DisplayedCurveList				mainDisplayedCurveList		 = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");
			float					displayedRange = System.Math.Abs(displayedEnd-displayedBegin);
			
			// Works in local coordinates; the mapping is refreshed before any tick is placed.
			System.Drawing.Pen 		rulerPen = new System.Drawing.Pen(new SolidBrush(Color.Black),1);				Rectangle				drawingRectangle=new Rectangle(0,0,locatedRectangle.Width,locatedRectangle.Height);	UpdateMappingData();
			Region					originalClip = gf.Clip;																Matrix					originalTransformMatrix =gf.Transform;	gf.Transform = translateMatrix;
			// The clip is the axis area widened by 20 px on each side, joined with a strip under
			// it as tall as the time axis. This lets labels run slightly past the axis edges.
			Rectangle				timeAxis_rect=mainDisplayedCurveList.displayedTimeAxis.locatedRectangle;			Region					sRgn0 = new Region(new RectangleF(drawingRectangle.Left-20,drawingRectangle.Top,drawingRectangle.Width+40,drawingRectangle.Height));			
			Rectangle				timeAxis_drawingRect=new Rectangle(0,0,timeAxis_rect.Width,timeAxis_rect.Height);	Rectangle				sRctd1=new Rectangle(0, drawingRectangle.Bottom, drawingRectangle.Width, timeAxis_drawingRect.Height);sRgn0.Union(sRctd1);
			gf.Clip=sRgn0;
			
			int				rulerLeft,rulerLeftZoom,rulerLeftMaximum,charPixel,txtLeftRegion,txtWidthRegion,txtHeightRegion;
			// Layout for a width of 100: tick length 10 and label font height limit 40. On a left
			// axis the ruler sits at x=100 and labels start at x=50. On a right axis the ruler
			// sits at x=0, labels start at x=15 and the title sits at x=55.
			if(AxisLocatedLeft){rulerLeft=drawingRectangle.Left+drawingRectangle.Width;		rulerLeftZoom=drawingRectangle.Width/2*2/10;	rulerLeftMaximum=rulerLeft-rulerLeftZoom;	charPixel=drawingRectangle.Width/2;	txtLeftRegion=drawingRectangle.Width/2*8/10;	txtHeightRegion=drawingRectangle.Width/2*8/10;	txtWidthRegion=drawingRectangle.Width/2/10;}
			else				{rulerLeft=drawingRectangle.Left;				rulerLeftZoom=drawingRectangle.Width/2*2/10;	rulerLeftMaximum=rulerLeft;					charPixel=rulerLeft+rulerLeftZoom+drawingRectangle.Width/2/10;	txtLeftRegion=drawingRectangle.Width/2*8/10;	txtHeightRegion=drawingRectangle.Width/2*8/10;	txtWidthRegion=drawingRectangle.Width-drawingRectangle.Width/2*9/10;}
			
			SizeF					recordSize;
			int						sizeF=72; Font txtDrawer_1=null;	string showingText = this.axisText;	
			// Steps the title font down from 72 pt until the measured text height fits the limit,
			// stopping at 1 pt. The text is drawn vertically, so this height is the horizontal
			// extent on screen.
			while(true)	{txtDrawer_1=new Font("Arial",sizeF,FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(136)));	if(sizeF==1) break;	recordSize = gf.MeasureString(showingText,txtDrawer_1); if(recordSize.Height<txtHeightRegion)break;	sizeF--;	}
			sizeF=72; Font txtDrawer_2=null;
			// Sizes the tick-label font the same way against the label limit. It also measures the
			// axis title, because showingText still holds that title here.
			while(true)	{txtDrawer_2=new Font("Arial",sizeF,FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(136)));	if(sizeF==1) break;	recordSize = gf.MeasureString(showingText,txtDrawer_2); if(recordSize.Height<txtLeftRegion)break;	sizeF--;	}
			SolidBrush txtBrush=new SolidBrush(AxisColor);	Pen	rulerBorderPen=new Pen(AxisColor);
			

			float						maxCtrl=1;
			// maxCtrl turns values into integer tick steps. For a range of 350, 10^3 is the first
			// power of ten above 350, so maxCtrl is 0.01 and ticks fall on multiples of 100. For a
			// range of 0.05, 0.05*100 > 1, so maxCtrl is 100 and ticks fall on multiples of 0.01.
			// A zero range gives 10.
			if(displayedRange>1) {double p=1; while(true){if( ((int)displayedRange)/((int)System.Math.Pow(10,p))==0){maxCtrl=(float)1/(float)System.Math.Pow(10,p-1); break;} p=p+1;}}
			else				 {double p=1; while(true){if( displayedRange==0 || displayedRange*System.Math.Pow(10,p)>1)			  {maxCtrl=(float)System.Math.Pow(10,p); break;}         p=p+1;}}
			// Both ends are truncated toward zero, which is why the loop below runs one step past
			// each end.
			int					currentValue=(int)(displayedBegin*maxCtrl),maxNumber=(int)(displayedEnd*maxCtrl)+0;

			SizeF				txtSize;
			Region				txtRegion=new Region(); txtRegion.MakeEmpty();
			int scaleCount=0; float scaleFactorX=0;
			bool scaleFactorDividerUsed=false; int scaleFactorDivider=1,scaleFactorDividerCount=0;
			string currentText="";
			// The first passes try whole steps. Later passes try offsets of 0.1 to 0.9 of a step,
			// so finer ticks fill gaps where labels fit. The loop stops after more than 60 labels
			// or after the 0.9 offset.
			while(true)
			{
				for(int i=currentValue-1; i<=maxNumber+1; i++)	
				{
					float iD=(float)((float)i+scaleFactorX)/(float)maxCtrl;
					if(iD>=displayedBegin && iD<=displayedEnd)
					{
						float testValue=GetMappedDisplayedValue(iD);
						float roundingValue=iD;
						int    digitsRoundUp=3;
						// Rounds to 3 decimals. If that rounds a non-zero value to 0, it adds two
						// more digits each time, so 0.00004 is shown with 5 decimals instead of as
						// 0.
						while(iD!=0)	{roundingValue=(float)Math.Round(iD,digitsRoundUp); if(roundingValue!=0){break;} digitsRoundUp=digitsRoundUp+2;}
						showingText=roundingValue.ToString();
						recordSize=gf.MeasureString(showingText,txtDrawer_2);
						// The label box is the measured size swapped, for vertical text, and
						// centred on the tick's Y. It is pushed back inside when it would pass the
						// bottom or the top.
						RectangleF	txtRectangle; if((int)(testValue-recordSize.Width/2+recordSize.Width)	>drawingRectangle.Height)	{txtRectangle=new RectangleF(charPixel,drawingRectangle.Height-recordSize.Width,recordSize.Height,recordSize.Width);}
						else if(	 (int)(testValue-recordSize.Width/2)								<0)							{txtRectangle=new RectangleF(charPixel,0,				  recordSize.Height,recordSize.Width);}
						else																										{txtRectangle=new RectangleF(charPixel,testValue-recordSize.Width/2,recordSize.Height,recordSize.Width);}
						RectangleF labelRectangle=txtRectangle;	float labelHeight=labelRectangle.Height; float labelCenterY=labelRectangle.Top+labelRectangle.Height/2;labelRectangle.Y=labelCenterY-labelHeight/2; labelRectangle.Height=labelHeight;
						Region labelRegion=new Region(labelRectangle);
						bool labelRegionUsed=false;
						// A label is drawn only if its box does not touch any label drawn so far.
						// txtRegion collects the boxes of all drawn labels.
						if(txtRegion.IsEmpty(gf))
						{
							// Matching text from the previous drawn label means the range is too
							// narrow to tell ticks apart. The setters raise change events here,
							// and the relayout and refresh ask for a new paint.
							gf.DrawString(showingText,txtDrawer_2,txtBrush,txtRectangle,new StringFormat(StringFormatFlags.DirectionVertical));txtRegion=labelRegion;scaleCount=scaleCount+1; if(showingText==currentText)	{	this.DisplayedBegin=minimum; this.DisplayedEnd=maximum; if(pictureBox_DetectorCurve_Tag!=null){pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set(); pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();}	return false;}currentText=showingText;labelRegionUsed=true;
						}
						else
						{
							// Intersect changes labelRegion in place, so the union below uses a
							// fresh region built from the rectangle.
							labelRegion.Intersect(txtRegion);
							if(labelRegion.IsEmpty(gf))
							{
								gf.DrawString(showingText,txtDrawer_2,txtBrush,txtRectangle,new StringFormat(StringFormatFlags.DirectionVertical));txtRegion.Union(new Region(labelRectangle));scaleCount=scaleCount+1;if(showingText==currentText)	{this.DisplayedBegin=minimum; this.DisplayedEnd=maximum; if(pictureBox_DetectorCurve_Tag!=null){pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set(); pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();}	return false;}currentText=showingText;labelRegionUsed=true;
							}
						}
						if(labelRegionUsed)
						{
							// Tick marks are drawn only for labels that were placed, and they
							// point toward the labels' side.
							if(this.AxisLocatedLeft) {gf.DrawLine(new Pen(new SolidBrush(AxisColor),1), rulerLeft-rulerLeftZoom, testValue, rulerLeft,testValue);}
							else					 {gf.DrawLine(new Pen(new SolidBrush(AxisColor),1), rulerLeft, testValue, rulerLeft+rulerLeftZoom,testValue);}
						}
					}
				}
				// More than 60 labels is enough to stop refining.
				if(scaleCount>60) break;
				// The first time through, this only sets up tenths, so the next pass repeats the
				// whole-step offset. Each later pass moves to the next tenth.
				if(!scaleFactorDividerUsed)	{scaleFactorDivider=scaleFactorDivider*10; scaleFactorDividerCount=0; scaleFactorDividerUsed=true;}
				else						{scaleFactorDividerCount++; scaleFactorX=(float)1/(float)scaleFactorDivider*(float)scaleFactorDividerCount;  if(scaleFactorDividerCount==scaleFactorDivider) break;}
			}
			// Ruler line over the full height of the axis area.
			gf.DrawLine(new Pen(new SolidBrush(AxisColor),1),rulerLeft,0,rulerLeft,drawingRectangle.Height);
			showingText=this.axisText;	recordSize = gf.MeasureString(showingText,txtDrawer_1);
			// The title is centred vertically and uses the font sized for the title.
			RectangleF					txt3Rectangle=new RectangleF(txtWidthRegion, drawingRectangle.Height/2-recordSize.Width/2 ,recordSize.Height,recordSize.Width);
			gf.DrawString(showingText,txtDrawer_1,txtBrush,txt3Rectangle,new StringFormat(StringFormatFlags.DirectionVertical));
			
			// Restores the caller's clip and transform before the normal return.
			gf.Clip=originalClip;			gf.Transform =originalTransformMatrix;

			return true;
		}
		/// <summary>
		/// Shows the value under the pointer in the slider box. The box is half the axis width wide
		/// and 50 px tall, and ends at the pointer's height. Any exception is caught and ignored.
		/// </summary>
		public void	Display_PositionTip(Point point)
		{
			try
			{			
				if(pictureBox_DetectorCurve_Tag==null && displayedObject==null) return;	
				pictureBox_Slider.Visible=true;
				// On a left axis the box sits in the right half next to the ruler; on a right axis
				// it sits in the left half.
				if(this.AxisLocatedLeft)	{pictureBox_Slider.Location = new Point(locatedRectangle.Left+locatedRectangle.Width/2+1,point.Y-50);}
				else						{pictureBox_Slider.Location = new Point(locatedRectangle.Left+1,point.Y-50);}
				pictureBox_Slider.Size = new System.Drawing.Size(locatedRectangle.Width/2-1, 50);
				// Refresh repaints the box first, then the border and the value are drawn over it
				// straight away with CreateGraphics.
				pictureBox_Slider.Refresh();
				Rectangle drawingRectangle=new Rectangle(0,0,pictureBox_Slider.ClientRectangle.Width-1, pictureBox_Slider.ClientRectangle.Height-1);
				Graphics gf=pictureBox_Slider.CreateGraphics();
				SolidBrush txtBrush=new SolidBrush(AxisColor);
				Pen	rulerBorderPen=new Pen(txtBrush,1);				
				gf.DrawRectangle(rulerBorderPen,drawingRectangle);
				// The pointer Y is made relative to the axis top and run through the inverse
				// mapping. It is then rounded in the same way as the tick labels.
				float pointedValue=GetPointedValue(point.Y-locatedRectangle.Top);float roundingValue=pointedValue; int digitsRoundUp=3; while(pointedValue!=0){roundingValue=(float)Math.Round(pointedValue,digitsRoundUp); if(roundingValue!=0){break;} digitsRoundUp=digitsRoundUp+2;}
				gf.DrawString( roundingValue.ToString(),pictureBox_Slider_Font, txtBrush, drawingRectangle, new StringFormat(StringFormatFlags.DirectionVertical));
			}
			catch(Exception ex){}
		}
		/// <summary>
		/// Hides the slider only when a picture-box host is set. Exceptions are caught and ignored.
		/// </summary>
		public void	Invisible_PositionTip()
		{
			try
			{			
				if(pictureBox_DetectorCurve_Tag==null) return;				
				pictureBox_Slider.Visible=false;
			}
			catch(Exception ex){}
		}
		/// <summary>
		/// Screen Y grows downward, so the selection's bottom edge sets the new begin (lower value)
		/// and its top edge sets the new end.
		/// </summary>
		public void	UpdateDisplayedDataRange(System.Drawing.Rectangle selectedRectangle)
		{
			this.DisplayedBegin=GetPointedValue(selectedRectangle.Bottom-locatedRectangle.Top);
			this.DisplayedEnd=GetPointedValue(selectedRectangle.Top-locatedRectangle.Top);
		}
		/// <summary>
		/// A factor below 1 keeps begin and shrinks the span, so 0..100 with 0.5 becomes 0..50. A
		/// factor above 1 adds factor times the span to the end, so 0..100 with 2 becomes 0..300. A
		/// factor of exactly 1 changes nothing.
		/// </summary>
		public void	ExpandDisplayedDataRange(float factor)
		{
			float gap=displayedEnd-displayedBegin;
			gap=gap*factor;
			if(factor<1)	this.DisplayedEnd=this.DisplayedBegin+gap;
			else if(factor>1)this.DisplayedEnd=this.DisplayedEnd+gap;
			UpdateMappingData();
		}
		/// <summary>
		/// Shifts both ends by the same amount, so the span stays the same.
		/// </summary>
		public void	TranslateDisplayedDataRange(float displacement)
		{
			this.DisplayedBegin=displayedBegin+displacement;
			this.DisplayedEnd=displayedEnd+displacement;
			UpdateMappingData();
		}
		/// <summary>
		/// Maps begin to the bottom (pixel Y equal to the height) and end to the top (Y 0). With
		/// height 200 and range 0..100, the factor is -2 and the displacement is 200, so the value
		/// 50 lands at Y 100.
		/// </summary>
		public void	UpdateMappingData()
		{
			Rectangle						drawingRectangle=new Rectangle(0,0,locatedRectangle.Width,locatedRectangle.Height);			
			// The factor is negative for begin < end, so higher values are drawn higher. An empty
			// range falls back to a factor of 1 to avoid dividing by zero.
			if(displayedEnd-displayedBegin!=0) mappingFactor=		locatedRectangle.Height	/(displayedBegin-displayedEnd);
			else							   mappingFactor=1;
			mappingDisplace  =locatedRectangle.Height-mappingFactor*displayedBegin;
		}
		/// <summary>
		/// Value to pixel. It is valid only after UpdateMappingData has run for the current range
		/// and rectangle.
		/// </summary>
		public float GetMappedDisplayedValue(float rawValue)
		{
			return mappingFactor*rawValue+mappingDisplace;
		}
		/// <summary>
		/// Pixel to value, the inverse of GetMappedDisplayedValue. Y 100 gives (100-200)/-2 = 50
		/// for the example mapping. A zero factor returns 0.
		/// </summary>
		public float GetPointedValue(float pointed_Y)
		{
			if(mappingFactor!=0)
				return (pointed_Y-mappingDisplace)/mappingFactor;
			else
				return 0;
		}
		/// <summary>
		/// Paints the part of the curve inside clippedRectangle, which is in the same coordinates
		/// as the curve list's locatedRectangle. It locks this curve's mutex, then the detector
		/// data's mutex, and releases them in reverse order.
		/// </summary>
		public void DisplayCurve(Graphics gf, Rectangle clippedRectangle,DetectorData mainDetectorData, Rectangle primaryScreen_Bounds)
		{
			tobeExclusivelyUsed.WaitOne();
			try{
			// This local hides the displayedObject field for the rest of the method. Here it is
			// the DisplayedObject found among the parents, not the field.
			DisplayedObject			displayedObject = (DisplayedObject)Get_ParentObject("DisplayedObject");
			DisplayedCurveList								mainDisplayedCurveList		 = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");
			System.Drawing.Pen 		linePen = new System.Drawing.Pen(new SolidBrush(AxisColor),this.CurveLineWidth);			System.Drawing.Pen 		linePen_Detected_CaliIcon	= new System.Drawing.Pen(new SolidBrush(Color.Red),1);			
			// drawingBoundsRectangle is the repaint area in list-local coordinates.
			System.Drawing.Pen 		caliIconPen		 = new System.Drawing.Pen(new SolidBrush(AxisColor),1);												Rectangle drawingBoundsRectangle=new Rectangle(clippedRectangle.Left-mainDisplayedCurveList.locatedRectangle.Left,clippedRectangle.Top-mainDisplayedCurveList.locatedRectangle.Top,clippedRectangle.Width,clippedRectangle.Height);
			UpdateMappingData();																								mainDisplayedCurveList.displayedTimeAxis.UpdateMappingData();
			// Both mappings are refreshed first. Then the repaint area's left and right edges are
			// turned into the time window that the segment loop uses for culling.
			float cellBoundValue_Begin=mainDisplayedCurveList.displayedTimeAxis.GetPointedValue(drawingBoundsRectangle.Left);			float cellBoundValue_End=mainDisplayedCurveList.displayedTimeAxis.GetPointedValue(drawingBoundsRectangle.Left+drawingBoundsRectangle.Width);		

			Region					originalClip=gf.Clip;																		Matrix					originalTransformMatrix =gf.Transform;	gf.Transform = mainDisplayedCurveList.translateMatrix;

			// Clamps the repaint area to the list's rectangle, then sets the clip in list-local
			// coordinates. The same rectangle is used for point tests and line clipping.
			if(clippedRectangle.X<mainDisplayedCurveList.locatedRectangle.Left)								{clippedRectangle.X = mainDisplayedCurveList.locatedRectangle.Left;}
			if(clippedRectangle.X+clippedRectangle.Width>mainDisplayedCurveList.locatedRectangle.Right)		{clippedRectangle.Width=mainDisplayedCurveList.locatedRectangle.Right-clippedRectangle.Left;}
			if(clippedRectangle.Y<mainDisplayedCurveList.locatedRectangle.Top)								{clippedRectangle.Y = mainDisplayedCurveList.locatedRectangle.Top;}
			if(clippedRectangle.Y+clippedRectangle.Height>mainDisplayedCurveList.locatedRectangle.Bottom)	{clippedRectangle.Height=mainDisplayedCurveList.locatedRectangle.Bottom-clippedRectangle.Top;}
			gf.Clip = new Region(new Rectangle(clippedRectangle.Left-mainDisplayedCurveList.locatedRectangle.Left,clippedRectangle.Top-mainDisplayedCurveList.locatedRectangle.Top,clippedRectangle.Width,clippedRectangle.Height));
			CEO_RectangleClip	clippingObject=new CEO_RectangleClip(clippedRectangle.Left-mainDisplayedCurveList.locatedRectangle.Left,clippedRectangle.Top-mainDisplayedCurveList.locatedRectangle.Top,clippedRectangle.Width,clippedRectangle.Height);

			DetectorDataList					detectorDataList=(DetectorDataList)mainDetectorData.Get_ParentObject("DetectorDataList");
			// The curve at index n draws the detector data at index n of the same list as
			// mainDetectorData.
			DetectorData	detectorData=detectorDataList[IndexInList];	sourceObject=detectorData;
			detectorData.tobeExclusivelyUsed.WaitOne();
			try{
			DetectorPointList detectorPointList=detectorData.detectorPointList;
			DetectorPoint	previous_detectorPoint=null,detectorPoint=null;
			PointF					point_DetectorCurve_Previous=new PointF();		PointF					point_DetectorCurve=new PointF();
			bool					bool_Line_Ignored=false;						bool					visible_DetectorCurve=false;
			// Standard points are drawn only as icons, in the axis colour, and only when their
			// mapped spot lies inside the clip rectangle.
			for(int i=0; i<detectorPointList.Count;i++)
			{
				detectorPoint=detectorPointList[i];
				if(detectorPoint.caliIconUsage!=enum_CaliIconUsage.NotDefined 
					&&
					detectorPoint.caliIconUsage==enum_CaliIconUsage.ForStdPoints
				  )
				{
					PointF currentSpot=new PointF(mainDisplayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(detectorPoint.Time),this.GetMappedDisplayedValue(detectorPoint.Response)); 
					if(CEO_RectangleClip.PointF_Inside_RectangleF(currentSpot,clippingObject.clipRectangleF))
					{
						Rectangle CaliIcon_MBR=new Rectangle(0,0,0,0);
						// The icon size is taken from the picture box when there is no
						// DisplayedObject parent, and from the DisplayedObject's location
						// rectangle otherwise.
						if(displayedObject==null)	{CaliIcon_MBR=GraphicRelateds.Calc_CaliIcon_Rectangle(currentSpot,pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.ClientRectangle);}
						else						{CaliIcon_MBR=GraphicRelateds.Calc_CaliIcon_Rectangle(currentSpot,displayedObject.locationRectangle);}
						GraphicRelateds.DrawIcon_CaliIcon(gf,CaliIcon_MBR,this.CaliIconType_ForStdPoints, this.AxisColor);
					}
				}
			}
			bool			lastVisible=false;			bool visible=false;
			// Builds the polyline from the points that are not standard points, one segment from
			// the previous such point to the current one.
			for(int i=0; i<detectorPointList.Count;i++)
			{
				detectorPoint=detectorPointList[i];if(detectorPoint.caliIconUsage==enum_CaliIconUsage.ForStdPoints) continue;
				if(previous_detectorPoint==null) {previous_detectorPoint=detectorPoint;}
				else
				{
					// Segments wholly before the time window are skipped. The previous point still
					// advances, so the first visible segment starts at the right place.
					if(previous_detectorPoint.Time<cellBoundValue_Begin && detectorPoint.Time<cellBoundValue_Begin)	{previous_detectorPoint=detectorPoint; continue;}
					// Once a segment lies wholly after the window, drawing stops. Points are
					// therefore taken to be in increasing time order.
					if(detectorPoint.Time>cellBoundValue_End && previous_detectorPoint.Time>cellBoundValue_End)		{break;}
					PointF					point_DetectorCurve_Previous_Adjusted=new PointF(mainDisplayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(previous_detectorPoint.Time),this.GetMappedDisplayedValue(previous_detectorPoint.Response));
					PointF					point_DetectorCurve_Adjusted=new PointF(mainDisplayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(detectorPoint.Time),this.GetMappedDisplayedValue(detectorPoint.Response));
					// The segment ends are passed by ref and come back clipped to the repaint
					// rectangle. The line is drawn from those ends, depending on this call's
					// result and the previous one's as the next condition states.
					visible=clippingObject.GetClippedLineToDraw(ref point_DetectorCurve_Previous_Adjusted, ref point_DetectorCurve_Adjusted, ref	bool_Line_Ignored,			ref	point_DetectorCurve, CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.Generics);
					if(!lastVisible && !visible || lastVisible!=visible)	{gf.DrawLine(linePen,point_DetectorCurve_Previous_Adjusted.X,point_DetectorCurve_Previous_Adjusted.Y,point_DetectorCurve_Adjusted.X,point_DetectorCurve_Adjusted.Y);}
					lastVisible=visible;
					previous_detectorPoint=detectorPoint;
				}
			}
			// The unknown sample's point is drawn only when the curve is hosted by a picture box
			// or sits under a DisplayedObject.
			if(pictureBox_DetectorCurve_Tag!=null || displayedObject !=null)
			{
				Sequence			Sequence				= (Sequence)Get_ParentObject("Sequence");
				ChromManager.CaliCurves_UserControl	caliCurves_UserControl = null; 
				Sample							sample = null; 
				if(pictureBox_DetectorCurve_Tag!=null)
				{
					caliCurves_UserControl=pictureBox_DetectorCurve_Tag.detectorCurve_UserControl.caliCurves_UserControl;
					sample=caliCurves_UserControl.sample;
				}
				else
				if(displayedObject !=null)
				{
					// An ID of -1 means the sample is a parent of this curve; any other ID is
					// looked up in the Sequence.
					if(displayedObject.randomID_DisplayedObject_Sample_CaliCurve==-1)
					{sample=(Sample)Get_ParentObject("Sample");}
					else
					{sample=Sequence.Get_Sample(displayedObject.randomID_DisplayedObject_Sample_CaliCurve);}
				}
				if(sample!=null)
				{
					// Calculations are loaded before the peak is read and their large arrays are
					// released afterwards, so this order has to be kept.
					sample.CheckToCreateDefaultMembers();
					sample.calculations.CheckToDeSerializeFromIdle(Sequence.Name);
					Peak peak=null;
					if(displayedObject!=null) 
					{
						// The peak comes from the standard component at this curve's index and the
						// chosen channel. Its assay value gives X and its result as an unknown
						// gives Y, both by area or by height as chosen.
						peak=sample.calculations.stdComponetList[IndexInList].peakList[displayedObject.DisplayedChannel_CaliCurve];
						PointF currentSpot; 
						if(displayedObject.ByArea_ByHeight_CaliCurve==DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea){currentSpot=new PointF(mainDisplayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(peak.Assay_ByArea),this.GetMappedDisplayedValue(peak.metaData_AsUnkown_ByArea));}
						else																							 {currentSpot=new PointF(mainDisplayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(peak.Assay_ByHeight),this.GetMappedDisplayedValue(peak.metaData_AsUnkown_ByHeight));}
						if(CEO_RectangleClip.PointF_Inside_RectangleF(currentSpot,clippingObject.clipRectangleF))
						{
							Rectangle CaliIcon_MBR=new Rectangle(0,0,0,0);
							CaliIcon_MBR=GraphicRelateds.Calc_CaliIcon_Rectangle(currentSpot,displayedObject.locationRectangle);
							GraphicRelateds.DrawIcon_CaliIcon(gf,CaliIcon_MBR,this.CaliIconType_ForUnkownPoints, Color.Red);
						}


					}
					else
					if(pictureBox_DetectorCurve_Tag!=null)
					{
						peak=sample.calculations.stdComponetList[IndexInList].peakList[caliCurves_UserControl.displayedChannel];
						PointF currentSpot; 
						if(caliCurves_UserControl.byArea_ByHeight==DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)	{currentSpot=new PointF(mainDisplayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(peak.Assay_ByArea),this.GetMappedDisplayedValue(peak.metaData_AsUnkown_ByArea));}
						else																							{currentSpot=new PointF(mainDisplayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(peak.Assay_ByHeight),this.GetMappedDisplayedValue(peak.metaData_AsUnkown_ByHeight));}
						if(CEO_RectangleClip.PointF_Inside_RectangleF(currentSpot,clippingObject.clipRectangleF))
						{					
							Rectangle CaliIcon_MBR=new Rectangle(0,0,0,0);
							CaliIcon_MBR=GraphicRelateds.Calc_CaliIcon_Rectangle(currentSpot,pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.ClientRectangle);
							GraphicRelateds.DrawIcon_CaliIcon(gf,CaliIcon_MBR,this.caliIconType_ForUnkownPoints, Color.Red);
						}

						
					}
					// Releases what CheckToDeSerializeFromIdle loaded, once the peak has been
					// read.
					sample.calculations.CheckToReleaseLargeArrayForIdle();
				}
			}
			}finally{detectorData.tobeExclusivelyUsed.ReleaseMutex();}
			gf.Clip = originalClip;		gf.Transform =originalTransformMatrix;

			// Every paint adds the range it just used, so the newest entry always matches what is
			// on screen.
			if(this.displayedBegin_RecentList==null) {displayedBegin_RecentList=new IndexedFloatValueList(null); displayedEnd_RecentList=new IndexedFloatValueList(null);}
			displayedBegin_RecentList.Add(new IndexedFloatValue(displayedBegin_RecentList,this.DisplayedBegin),5);
			displayedEnd_RecentList.Add(new IndexedFloatValue(displayedEnd_RecentList,this.DisplayedEnd),5);
			
			}finally{tobeExclusivelyUsed.ReleaseMutex();}
		}
		/// <summary>
		/// Drops the newest entry, which is the range now on screen, and goes back to the one
		/// before it. After ranges 0..100 then 0..50 were painted, it restores 0..100. It returns
		/// true when either history still has entries. DisplayCurve must have run once first,
		/// because that is where the lists are created.
		/// </summary>
		public bool BackToPreviuosDisplayedDataRanges()
		{
			if(displayedBegin_RecentList.Count>0)	{displayedBegin_RecentList.RemoveAt(displayedBegin_RecentList.Count-1);}
			if(displayedEnd_RecentList.Count>0)		{displayedEnd_RecentList.RemoveAt(displayedEnd_RecentList.Count-1);}		
			if(displayedBegin_RecentList.Count>0)	{this.DisplayedBegin=displayedBegin_RecentList[displayedBegin_RecentList.Count-1].FloatValue;}
			if(displayedEnd_RecentList.Count>0)		{this.DisplayedEnd=displayedEnd_RecentList[displayedEnd_RecentList.Count-1].FloatValue;}		
			if(displayedBegin_RecentList.Count>0 || displayedEnd_RecentList.Count>0)	{return true;}
			return false;
		}
		/// <summary>
		/// Fills the scroll bar from the limits and the current range. If begin lies outside the
		/// limits, it moves the range inside while keeping its span, sets no scroll value and
		/// returns false.
		/// </summary>
		public bool SetData_vScrollBar()
		{
			vScrollBar.Maximum=(int)maximum;
			vScrollBar.Minimum=(int)minimum;
			// A span wider than the limits is cut to their width.
			float displayedGap=displayedEnd-displayedBegin;if(displayedGap>(float)(maximum-minimum)) displayedGap=(float)(maximum-minimum);
			if((int)displayedBegin<vScrollBar.Minimum)	{	this.DisplayedBegin=vScrollBar.Minimum;this.DisplayedEnd=displayedBegin+displayedGap; return false; }
			else if((int)displayedBegin>vScrollBar.Maximum)	{	this.DisplayedBegin=vScrollBar.Maximum;this.DisplayedEnd=displayedBegin+displayedGap; return false; }
			// The scrollbar value holds begin mirrored within the limits. vScrollBar_Scroll mirrors
			// it back, so both places must keep the same mapping.
			vScrollBar.Value=vScrollBar.Minimum+vScrollBar.Maximum-(int)displayedBegin;
			displayedGap=displayedEnd-displayedBegin;
			// A span of 100 gives a small step of 10 and a large step of 33. Spans under 20 give a
			// small step of 1, and spans under 6 give a large step of 1.
			if((int)(displayedGap/10)>1){vScrollBar.SmallChange=(int)(displayedGap/10);} else {vScrollBar.SmallChange=1;}	
			if((int)(displayedGap/3)>1){vScrollBar.LargeChange=(int)(displayedGap/3);}	else {vScrollBar.LargeChange=1;}	
			return true;
		}
		/// <summary>
		/// Scrolling keeps the span and moves begin to the mirrored scroll value, then asks the
		/// host to repaint.
		/// </summary>
		public void vScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			float gap; gap=displayedEnd-displayedBegin;
			// Begin is updated before end is computed, so end uses the new begin.
			this.DisplayedBegin=vScrollBar.Minimum+vScrollBar.Maximum-vScrollBar.Value;
			this.DisplayedEnd=displayedBegin+gap;
			if(pictureBox_DetectorCurve_Tag!=null) {pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set(); pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();}
			else {if(displayedObject !=null) displayedObject.UpdateDislay();}
		}
		/// <summary>
		/// Halves the span, keeping begin.
		/// </summary>
		public void simpleButton_ZoomIn_Click(object sender, System.EventArgs e)
		{
			ExpandDisplayedDataRange(0.5f);
			if(pictureBox_DetectorCurve_Tag!=null) {pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set(); pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();}
			else {if(displayedObject !=null) displayedObject.UpdateDislay();}
		}
		/// <summary>
		/// Triples the span, keeping begin.
		/// </summary>
		public void simpleButton_ZoomOut_Click(object sender, System.EventArgs e)
		{
			ExpandDisplayedDataRange(2);
			if(pictureBox_DetectorCurve_Tag!=null) {pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set(); pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();}
			else {if(displayedObject !=null) displayedObject.UpdateDislay();}
		}
        /// <summary>
        /// The write order here must match the read order in DeSerialize exactly. Limits, controls,
        /// histories and the mutex are not written.
        /// </summary>
        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter) 
        {
			base.Serialize(stream, formatter);
			formatter.Serialize(stream,sourceObjectTypeName);
			formatter.Serialize(stream,sourceIndex);
			formatter.Serialize(stream,sourceRandomID);
			formatter.Serialize(stream,this.usage);
			formatter.Serialize(stream,this.purpose);
			formatter.Serialize(stream,this.curveDisplayed);
			formatter.Serialize(stream,this.axisDisplayed);
			formatter.Serialize(stream,this.peakBaseLineDisplayed);
			formatter.Serialize(stream,this.peakDataDisplayed);
			formatter.Serialize(stream,this.peakNumberDisplayed);
			formatter.Serialize(stream,this.peakTimeDisplayed);
			formatter.Serialize(stream,this.peakNameDisplayed);
			formatter.Serialize(stream,this.peakAreaDisplayed);
			formatter.Serialize(stream,this.peakHeightDisplayed);
			formatter.Serialize(stream,this.peakConcentrationDisplayed);
			formatter.Serialize(stream,this.axisLocatedLeft);
			formatter.Serialize(stream,this.axisText);
			formatter.Serialize(stream,this.axisColor);
			formatter.Serialize(stream,this.curveLineWidth);
			formatter.Serialize(stream,this.caliIconType_ForStdPoints);
			formatter.Serialize(stream,this.caliIconType_ForUnkownPoints);
			formatter.Serialize(stream,this.displayedBegin);
			formatter.Serialize(stream,this.displayedEnd);
			formatter.Serialize(stream,this.mappingFactor);
			formatter.Serialize(stream,this.mappingDisplace);
		}
        /// <summary>
        /// Reads the fields back in Serialize's order. The fields are set directly, so no change
        /// events fire.
        /// </summary>
        public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
			base.DeSerialize(stream, formatter);
			sourceObjectTypeName=(string)formatter.Deserialize(stream);
			sourceIndex=(int)formatter.Deserialize(stream);
			sourceRandomID=(int)formatter.Deserialize(stream);
			this.usage=(enum_Usages)formatter.Deserialize(stream);
			this.purpose=(enum_Purposes)formatter.Deserialize(stream);
			this.curveDisplayed=(bool)formatter.Deserialize(stream);
			this.axisDisplayed=(bool)formatter.Deserialize(stream);
			this.peakBaseLineDisplayed=(bool)formatter.Deserialize(stream);
			this.peakDataDisplayed=(bool)formatter.Deserialize(stream);
			this.peakNumberDisplayed=(bool)formatter.Deserialize(stream);
			this.peakTimeDisplayed=(bool)formatter.Deserialize(stream);
			this.peakNameDisplayed=(bool)formatter.Deserialize(stream);
			this.peakAreaDisplayed=(bool)formatter.Deserialize(stream);
			this.peakHeightDisplayed=(bool)formatter.Deserialize(stream);
			this.peakConcentrationDisplayed=(bool)formatter.Deserialize(stream);
			this.axisLocatedLeft=(bool)formatter.Deserialize(stream);
			this.axisText=(string)formatter.Deserialize(stream);
			this.axisColor=(Color)formatter.Deserialize(stream);
			this.curveLineWidth=(int)formatter.Deserialize(stream);
			this.caliIconType_ForStdPoints=(enum_CaliIconType)formatter.Deserialize(stream);
			this.caliIconType_ForUnkownPoints=(enum_CaliIconType)formatter.Deserialize(stream);
			DisplayedCurveList parentList=(DisplayedCurveList)this.parent;
			// The two range values are always in the stream. When ranges are not saved they are
			// still read and thrown away, so the mapping values after them line up.
			if(parentList.DisplayedRangeSaved)
			{
				this.displayedBegin=(float)formatter.Deserialize(stream);
				this.displayedEnd=(float)formatter.Deserialize(stream);
			}
			else
			{
				float dummy=(float)formatter.Deserialize(stream);
				dummy=(float)formatter.Deserialize(stream);
			}
			this.mappingFactor=(float)formatter.Deserialize(stream);
			this.mappingDisplace=(float)formatter.Deserialize(stream);
			// The object matches what was just loaded, so it is marked unmodified.
			this.MemberModified=false;
			return true;
		}
		/// <summary>
		/// Copies every persisted field straight to the fields. No change events fire and the
		/// modified flag is not touched.
		/// </summary>
		public void CopyFrom(DisplayedCurve displayedCurve)
		{
			this.sourceObjectTypeName=displayedCurve.sourceObjectTypeName;						
			this.sourceIndex=displayedCurve.sourceIndex;						
			this.sourceRandomID=displayedCurve.sourceRandomID;						
			this.usage=displayedCurve.usage;						
			this.purpose=displayedCurve.purpose;						
			this.curveDisplayed=displayedCurve.curveDisplayed;		
			this.axisDisplayed=displayedCurve.axisDisplayed;		
			this.peakBaseLineDisplayed=displayedCurve.peakBaseLineDisplayed;
			this.peakDataDisplayed=displayedCurve.peakDataDisplayed;	
			this.peakNumberDisplayed=displayedCurve.peakNumberDisplayed;
			this.peakTimeDisplayed=displayedCurve.peakTimeDisplayed;	
			this.peakNameDisplayed=displayedCurve.peakNameDisplayed;	
			this.peakAreaDisplayed=displayedCurve.peakAreaDisplayed;	
			this.peakHeightDisplayed=displayedCurve.peakHeightDisplayed;
			this.peakConcentrationDisplayed=displayedCurve.peakConcentrationDisplayed;
			this.axisLocatedLeft=displayedCurve.axisLocatedLeft;		
			this.axisText=displayedCurve.axisText;
			this.axisColor=displayedCurve.axisColor;					
			this.curveLineWidth=displayedCurve.curveLineWidth;			
			this.caliIconType_ForStdPoints=displayedCurve.caliIconType_ForStdPoints;		
			this.caliIconType_ForUnkownPoints=displayedCurve.caliIconType_ForUnkownPoints;  
			this.displayedBegin=displayedCurve.displayedBegin;			
			this.displayedEnd=displayedCurve.displayedEnd;				
			this.mappingFactor=displayedCurve.mappingFactor;			
			this.mappingDisplace=displayedCurve.mappingDisplace;
		}
		/// <summary>
		/// InitialDisplayedRanges copies only the range and mapping. Otherwise the source and style
		/// are copied, and the visibility flags are copied for Generic or set to a fixed pattern
		/// for the plate-paint purpose. Any other purpose leaves the visibility flags as they are.
		/// </summary>
		public void CopyFrom(DisplayedCurve displayedCurve, DisplayedCurveList.enum_Purposes_CopyFrom purposes_CopyFrom)
		{
			if(purposes_CopyFrom==DisplayedCurveList.enum_Purposes_CopyFrom.InitialDisplayedRanges)
			{
				this.displayedBegin=displayedCurve.displayedBegin;					
				this.displayedEnd=displayedCurve.displayedEnd;				
				this.mappingFactor=displayedCurve.mappingFactor;			
				this.mappingDisplace=displayedCurve.mappingDisplace;
				return;
			}
			this.sourceObjectTypeName=displayedCurve.sourceObjectTypeName;						
			this.sourceIndex=displayedCurve.sourceIndex;						
			this.sourceRandomID=displayedCurve.sourceRandomID;						
			this.usage=displayedCurve.usage;						
			this.purpose=displayedCurve.purpose;						
			if(purposes_CopyFrom==DisplayedCurveList.enum_Purposes_CopyFrom.Generic)
			{
				this.curveDisplayed=displayedCurve.curveDisplayed;		
				this.axisDisplayed=displayedCurve.axisDisplayed;		
				this.peakBaseLineDisplayed=displayedCurve.peakBaseLineDisplayed;
				this.peakDataDisplayed=displayedCurve.peakDataDisplayed;	
				this.peakNumberDisplayed=displayedCurve.peakNumberDisplayed;
				this.peakTimeDisplayed=displayedCurve.peakTimeDisplayed;	
				this.peakNameDisplayed=displayedCurve.peakNameDisplayed;	
				this.peakAreaDisplayed=displayedCurve.peakAreaDisplayed;	
				this.peakHeightDisplayed=displayedCurve.peakHeightDisplayed;
				this.peakConcentrationDisplayed=displayedCurve.peakConcentrationDisplayed;
			}
			else
			if(purposes_CopyFrom==DisplayedCurveList.enum_Purposes_CopyFrom.pictureBox_OpenedFormList_Plate_Paint)
			{
				// Fixed pattern for that purpose: curve, baseline, peak numbers and times on,
				// everything else off.
				this.curveDisplayed=true;		
				this.axisDisplayed=false;		
				this.peakBaseLineDisplayed=true;
				this.peakDataDisplayed=false;	
				this.peakNumberDisplayed=true;
				this.peakTimeDisplayed=true;	
				this.peakNameDisplayed=false;	
				this.peakAreaDisplayed=false;	
				this.peakHeightDisplayed=false;
				this.peakConcentrationDisplayed=false;
			}
			// Copied for every purpose except InitialDisplayedRanges, which returned earlier.
			this.axisLocatedLeft=displayedCurve.axisLocatedLeft;		
			this.axisText=displayedCurve.axisText;
			this.axisColor=displayedCurve.axisColor;					
			this.curveLineWidth=displayedCurve.curveLineWidth;			
			this.caliIconType_ForStdPoints=displayedCurve.caliIconType_ForStdPoints;		
			this.caliIconType_ForUnkownPoints=displayedCurve.caliIconType_ForUnkownPoints;  
			this.displayedBegin=displayedCurve.displayedBegin;			
			this.displayedEnd=displayedCurve.displayedEnd;				
			this.mappingFactor=displayedCurve.mappingFactor;			
			this.mappingDisplace=displayedCurve.mappingDisplace;
		}
	}
}
