/*
 * Holds the drawing and mouse state for one detector-curve picture box and handles its paint,
 * resize, data-update and mouse events. Two ManualResetEvents act as non-blocking flags, tested
 * with a zero timeout. The first, haveToReArrangeLayOut, is set by resizing, wheel zoom, rectangle
 * zoom and axis scrolling; On_Paint or On_DaqUpdate then run
 * GraphicRelateds.ReArrangeLayOut_DisplayedCurveList and reset it. The second, inMouseProcessing,
 * is set on mouse-down and during wheel handling, and On_DaqUpdate returns early while it is set.
 * On_DaqUpdate repaints only the strip of newly acquired data, or scrolls the time axis once data
 * passes its right edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Threading /*         多 線 程       */;
using CaliCurve;
using ChromManager;

namespace CaliCurve
{
	/// <summary>
	/// Summary description for PictureBox_DetectorCurve_Tag.
	/// </summary>
	public class PictureBox_DetectorCurve_Tag
	{
		/// <summary>
		/// Within this class only Pointer (the initial value), AfterLButtomDown and SelectRect are
		/// assigned or tested.
		/// </summary>
		public  enum 	enum_MouseStatus
		{
			Pointer,
			AfterLButtomDown,	SelectRect,
			MoveCursor,			MoveBaseLine,		NewPeak,	AddRemark,
			AddImage,
			Move_DisplayedObject_graphicsPath,
			Move_DisplayedObject_graphicsPath_Left,
			Move_DisplayedObject_graphicsPath_Top,
			Move_DisplayedObject_graphicsPath_Right,
			Move_DisplayedObject_graphicsPath_Bottom,
			Move_DisplayedObject_graphicsPath_LeftTop,
			Move_DisplayedObject_graphicsPath_RightTop,
			Move_DisplayedObject_graphicsPath_LeftBottom,
			Move_DisplayedObject_graphicsPath_RightBottom
		}
		public System.Windows.Forms.PictureBox 	pictureBox_DetectorCurve = null ;
		
		public DetectorCurve_UserControl		detectorCurve_UserControl = null ;
		public DetectorData	detectorData = null ;
		/// <summary>
		/// Starts signalled, so the first paint after loading performs a layout.
		/// </summary>
		public System.Threading.ManualResetEvent haveToReArrangeLayOut = new System.Threading.ManualResetEvent(true) ; 
		/// <summary>
		/// Flipped after every mouse move, so successive Display_PositionTips calls receive
		/// alternating values.
		/// </summary>
		public bool		displayedCurveList_or_displayedTimeAxis = true ;
		public System.DateTime latestTime_Display_PositionTips = System.DateTime.Now ;
		
		//		mouse
		public PictureBox_DetectorCurve_Tag.enum_MouseStatus mouseStatus = PictureBox_DetectorCurve_Tag.enum_MouseStatus.Pointer ;
		public System.Windows.Forms.Cursor		cursor_Default = null ;
		public System.Windows.Forms.Cursor		cursor_Move = null ;
		public System.Drawing.Point				point_PreviousMoveCursor = new Point();
		public System.Windows.Forms.Cursor		cursor_Current = null ;
		/// <summary>
		/// The setter also assigns the global Cursor.Current, so the change takes effect
		/// immediately and not only for this control.
		/// </summary>
		public System.Windows.Forms.Cursor Cursor_Current 
		{ 
			get {return cursor_Current ;}
			set  { cursor_Current = value ;
				System.Windows.Forms.Cursor.Current = cursor_Current ;
			} 
		}
		public System.Windows.Forms.Cursor cursor_NewPeak = null ;
		public System.Windows.Forms.Cursor cursor_TRCKWE =  null ;
		public System.Windows.Forms.Cursor cursor_TRCKNS =  null ;
		public System.Windows.Forms.Cursor cursor_TRCKNWSE =  null ;
		public System.Windows.Forms.Cursor cursor_TRCKNESW =  null ;
		/// <summary>
		/// This getter and the five below share one pattern. Each cursor file is loaded from the
		/// Icons folder under MainForm.systemDirectory on first access and then cached. A MainForm
		/// must be reachable from detectorData, which must already be assigned.
		/// </summary>
		public System.Windows.Forms.Cursor Cursor_Move 
		{ 
			get {
				if (cursor_Move == null )
				{
					
					ChromManager.MainForm mainForm = (ChromManager.MainForm) detectorData.Get_ParentObject ( "MainForm") ;
					cursor_Move = new System.Windows.Forms.Cursor ( mainForm.systemDirectory + "\\Icons\\lmove.cur") ;
				}
				return cursor_Move ;
			}
		}
		public System.Windows.Forms.Cursor Cursor_NewPeak 
		{ 
			get {
				if (cursor_NewPeak == null )
				{
					
					ChromManager.MainForm mainForm = (ChromManager.MainForm) detectorData.Get_ParentObject ( "MainForm") ;
					cursor_NewPeak = new System.Windows.Forms.Cursor ( mainForm.systemDirectory + "\\Icons\\NewPeak.cur") ;
				}
				return cursor_NewPeak ;
			}
		}
		public System.Windows.Forms.Cursor Cursor_TRCKWE
		{ 
			get {
				if (cursor_TRCKWE == null )
				{
					
					ChromManager.MainForm mainForm = (ChromManager.MainForm) detectorData.Get_ParentObject ( "MainForm") ;
					cursor_TRCKWE = new System.Windows.Forms.Cursor ( mainForm.systemDirectory + "\\Icons\\TRCKWE.cur") ;
				}
				return cursor_TRCKWE ;
			}
		}
		public System.Windows.Forms.Cursor Cursor_TRCKNS
		{ 
			get {
				if (cursor_TRCKNS == null )
				{
					
					ChromManager.MainForm mainForm = (ChromManager.MainForm) detectorData.Get_ParentObject ( "MainForm") ;
					cursor_TRCKNS = new System.Windows.Forms.Cursor ( mainForm.systemDirectory + "\\Icons\\TRCKNS.cur") ;
				}
				return cursor_TRCKNS ;
			}
		}
		public System.Windows.Forms.Cursor Cursor_TRCKNWSE
		{ 
			get {
				if (cursor_TRCKNWSE == null )
				{
					
					ChromManager.MainForm mainForm = (ChromManager.MainForm) detectorData.Get_ParentObject ( "MainForm") ;
					cursor_TRCKNWSE = new System.Windows.Forms.Cursor ( mainForm.systemDirectory + "\\Icons\\TRCKNWSE.cur") ;
				}
				return cursor_TRCKNWSE ;
			}
		}
		public System.Windows.Forms.Cursor Cursor_TRCKNESW
		{ 
			get {
				if (cursor_TRCKNESW == null )
				{
					
					ChromManager.MainForm mainForm = (ChromManager.MainForm) detectorData.Get_ParentObject ( "MainForm") ;
					cursor_TRCKNESW = new System.Windows.Forms.Cursor ( mainForm.systemDirectory + "\\Icons\\TRCKNESW.cur") ;
				}
				return cursor_TRCKNESW ;
			}
		}
		public System.Drawing.Point				mouseDownPoint = new System.Drawing.Point() ;
		public System.Drawing.Drawing2D.GraphicsPath selectRectGraphicsPath = new System.Drawing.Drawing2D.GraphicsPath() ;
		/// <summary>
		/// Starts unsignalled. It stays set from mouse-down until mouse-up, and for the length of a
		/// wheel zoom.
		/// </summary>
		public System.Threading.ManualResetEvent   inMouseProcessing = new System.Threading.ManualResetEvent (false) ;
		/// <summary>
		/// The end time of the last strip drawn by On_DaqUpdate, which uses it as the starting
		/// point for the next strip.
		/// </summary>
		public  float      		latest_endTime_detectorPoint = (float)0.0 ;
		
		public PictureBox_DetectorCurve_Tag(  System.Windows.Forms.PictureBox pictureBox_DetectorCurve)
		{
			this.pictureBox_DetectorCurve = pictureBox_DetectorCurve ;
		}
		/// <summary>
		/// The layout is only flagged here. The real rearrangement happens on the next paint or
		/// data update, where a Graphics object is available.
		/// </summary>
		public void		On_SizeChanged(object sender, System.EventArgs e)
		{
			this.haveToReArrangeLayOut.Set() ;
		}
		public void        On_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Nothing is drawn until the user control reports that it has loaded.
			if   (! detectorCurve_UserControl.loaded )
			{
				return ;
			}
						// The cursor active at the first paint after loading is kept as the
						// default.
						if (cursor_Default == null )
			{
				cursor_Default = System.Windows.Forms.Cursor.Current ;
			}
			if (cursor_Move == null )
			{

				ChromManager.MainForm mainForm = (ChromManager.MainForm) detectorData.Get_ParentObject ( "MainForm") ;
				cursor_Move = new System.Windows.Forms.Cursor ( mainForm.systemDirectory + "\\Icons\\lmove.cur") ;
			}

			try  
			{
				// A zero timeout makes this a non-blocking test of the flag.
				if (this.haveToReArrangeLayOut.WaitOne (0 , true) ) 
				{
					ChromManager.Sequence sequence = (ChromManager.Sequence) detectorData.Get_ParentObject("Sequence" ) ;
					// In LCGC usage the top dock bar of the calibration-curve control covers part
					// of the picture box, so the layout area is shortened by the bar's height. A
					// 400-pixel-high client area with a 25-pixel bar gives a 375-pixel layout
					// area.
					if (sequence.standards.usage == Standards.enum_Usage.LCGC)
					{
						Size stringSize = detectorCurve_UserControl.caliCurves_UserControl.barDockControlTop.Size ;
						int top_new = stringSize.Height ;
						Rectangle location_new = new Rectangle(pictureBox_DetectorCurve.ClientRectangle.Left ,
							pictureBox_DetectorCurve.ClientRectangle.Top,
							pictureBox_DetectorCurve.ClientRectangle.Width ,
							pictureBox_DetectorCurve.ClientRectangle.Height - top_new) ;
						GraphicRelateds.ReArrangeLayOut_DisplayedCurveList (
							null, this, null, e.Graphics, null, location_new, detectorData);

					}
					else
						GraphicRelateds.ReArrangeLayOut_DisplayedCurveList (
							null, this, null, e.Graphics, null, pictureBox_DetectorCurve.ClientRectangle, detectorData);
					// Reached only if the layout call did not throw. An exception is swallowed by
					// the empty catch and leaves the flag set, so the next paint tries the layout
					// again.
					this.haveToReArrangeLayOut.Reset() ;
				}
			}
			catch
			{
			}

			Rectangle rectangle = new Rectangle(detectorData.displayedCurveList.locatedRectangle.Left+1,
				detectorData.displayedCurveList.locatedRectangle.Top,
				detectorData.displayedCurveList.locatedRectangle.Width-2,
				detectorData.displayedCurveList.locatedRectangle.Height-1);
			Rectangle rectangle_clip = new Rectangle(e.ClipRectangle.Left ,
				e.ClipRectangle.Top,
				e.ClipRectangle.Width,
				e.ClipRectangle.Height) ;

			try
			{
				// If PaintObjects_DisplayedCurveList returns false, the control is invalidated so
				// that a later paint tries again.
				if (! GraphicRelateds.PaintObjects_DisplayedCurveList ( 	null ,this, e.Graphics , 
					e.ClipRectangle, detectorData ,
					System.Windows.Forms.Screen.PrimaryScreen.Bounds ) )
				{
					// The control is invalidated so that a later paint tries again.
					this.pictureBox_DetectorCurve.Invalidate() ;
				}
			}
			catch ( System.OverflowException )
			{
				// On overflow, On_DaqUpdate is called with -1 for both times. That value resets
				// the time axis to its full minimum-to-maximum range and redraws the whole client
				// area.
				On_DaqUpdate(pictureBox_DetectorCurve.ClientRectangle, pictureBox_DetectorCurve.CreateGraphics(), -1 , -1 , detectorData) ;
			}
		}
		public void On_DaqUpdate(System.Drawing.Rectangle providedRectangle, System.Drawing.Graphics gf, float beginTime_detectorPoint, float endTime_detectorPoint, DetectorData detectorData)
		{
			// The new strip is pulled back to start where the previous one ended, so no gap is
			// left unpainted. With a previous end of 12.0 and an update for 12.5 to 13.0, the
			// strip drawn covers 12.0 to 13.0.
			if (beginTime_detectorPoint > latest_endTime_detectorPoint)
			{
				beginTime_detectorPoint = latest_endTime_detectorPoint ;
			} 
			if ( this.pictureBox_DetectorCurve.Disposing ) return ;
			// Updates are skipped during mouse interaction. Because latest_endTime_detectorPoint
			// does not advance, the next update's begin is clamped back and the skipped interval
			// is repainted then.
			if (this.inMouseProcessing.WaitOne (0, true))
			{
				return ;
			}
			GraphicRelateds.Invisible_PositionTips (detectorData) ;
			if (this.haveToReArrangeLayOut.WaitOne (0, true))
			{
				GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(
					null, this, null, gf, null, providedRectangle, detectorData);

				haveToReArrangeLayOut.Reset() ;
			}
			Rectangle updateRectangle = pictureBox_DetectorCurve.ClientRectangle ;
			// A pair of -1 values requests a full redraw over the axis' whole range. Any other
			// pair requests an incremental strip.
			if ( beginTime_detectorPoint != -1 && endTime_detectorPoint != -1 ) 
			{
				// Times are converted to pixels through the time axis mapping, then offset by the
				// left edge of the curve list.
				int left =	(int) detectorData.displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue (beginTime_detectorPoint) 
					+ detectorData.displayedCurveList.locatedRectangle.Left ;
				int right =	(int) detectorData.displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue (endTime_detectorPoint) 
					+ detectorData.displayedCurveList.locatedRectangle.Left ;
				// A strip with no width needs no repaint, and the end time is not recorded.
				if ( left == right ) return ;
				Rectangle displayedTimeAxisRectangle = detectorData.displayedCurveList.displayedTimeAxis.locatedRectangle ;
				// If the new data passes the right edge of the axis, the visible window keeps its
				// width and jumps so that it starts at the new begin time. A window of 0 to 10
				// with an update from 9.5 to 10.2 becomes 9.5 to 19.5, followed by a relayout and
				// a full refresh.
				if ( right > displayedTimeAxisRectangle.Right )
				{
					float displayedWidth = 	detectorData.displayedCurveList.displayedTimeAxis.displayedEnd -
						detectorData.displayedCurveList.displayedTimeAxis.displayedBegin ;
					detectorData.displayedCurveList.displayedTimeAxis.displayedBegin = beginTime_detectorPoint ;
					detectorData.displayedCurveList.displayedTimeAxis.displayedEnd = beginTime_detectorPoint + displayedWidth ;
					this.haveToReArrangeLayOut.Set();
					this.pictureBox_DetectorCurve.Refresh();
					updateRectangle = pictureBox_DetectorCurve.ClientRectangle ;
				}
				else
				{
					// Only the vertical band of the curve list between the two mapped x positions
					// is marked for repaint.
					updateRectangle = new System.Drawing.Rectangle(
						left, 
						detectorData.displayedCurveList.locatedRectangle.Top, 
						right - left,
						detectorData.displayedCurveList.locatedRectangle.Height) ;
				}
				latest_endTime_detectorPoint = endTime_detectorPoint ;
			}
			else
			{
			
				// The whole control is refreshed, and the displayed window is set back to the
				// axis' full minimum-to-maximum range.
				this.pictureBox_DetectorCurve.Refresh();
				detectorData.displayedCurveList.displayedTimeAxis.displayedBegin = detectorData.displayedCurveList.displayedTimeAxis.minimum ;
				detectorData.displayedCurveList.displayedTimeAxis.displayedEnd = detectorData.displayedCurveList.displayedTimeAxis.maximum ;
				updateRectangle = pictureBox_DetectorCurve.ClientRectangle ;
			}
			// The invalidated band extends 15 pixels beyond each side of the strip. A strip from
			// x=200 to x=230 invalidates x=185 to x=245. Update then paints it synchronously.
			Rectangle updateRectangle_enlarged = new System.Drawing.Rectangle(updateRectangle.Left - 15 ,
				updateRectangle.Top ,
				updateRectangle.Width + 30,
				updateRectangle.Height )  ;
			this.pictureBox_DetectorCurve.Invalidate(updateRectangle_enlarged) ;
			this.pictureBox_DetectorCurve.Update() ;
		}

		public void		On_DetectorCurve_UserControl_Disposed ( )
		{
			GraphicRelateds.On_DetectorCurve_UserControl_Disposed(this, detectorData ) ;
		}
		public void		On_MouseEnter(object sender, System.EventArgs e)
		{
			// Taking focus on mouse enter lets the picture box receive MouseWheel events, which
			// Windows Forms delivers to the focused control.
			this.pictureBox_DetectorCurve.Focus() ;
		}
		public void		On_MouseLeave(object sender, System.EventArgs e)
		{
			GraphicRelateds.Invisible_PositionTips(detectorData) ;
		}
		public void		On_DoubleClick(object sender, System.EventArgs e)	
		{	
			detectorCurve_UserControl.UpdateUsedDetectorData () ;
		}
		public void		On_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			// This flag blocks On_DaqUpdate until On_MouseUp resets it, whichever button was
			// pressed.
			this.inMouseProcessing.Set() ; 
		
			this.selectRectGraphicsPath.Reset();
			this.mouseDownPoint.X = e.X ;
			this.mouseDownPoint.Y = e.Y ;
			// Only the left button starts a possible rectangle selection. Other buttons leave
			// mouseStatus unchanged.
			if ( e.Button == System.Windows.Forms.MouseButtons.Left )
				this.mouseStatus = PictureBox_DetectorCurve_Tag.enum_MouseStatus.AfterLButtomDown ;
		} 

		public void		On_LostFocus(object sender, System.EventArgs e ) 
		{
		}

		public void		On_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e ) 
		{
			Graphics gf = pictureBox_DetectorCurve.CreateGraphics();
			if ( e.Button == System.Windows.Forms.MouseButtons.Left )
			{
				System.Drawing.Rectangle rect = GraphicRelateds.GetNormalizedRectangle ( mouseDownPoint.X , 
					mouseDownPoint.Y ,
					e.X , 
					e.Y ) ;

				// A drag counts as a selection once it exceeds 2 pixels in either direction.
				// Smaller jitters after a click are ignored.
				if (rect.Width > 2 || rect.Height > 2)
				{
					if ( this.mouseStatus == PictureBox_DetectorCurve_Tag.enum_MouseStatus.AfterLButtomDown )
						this.mouseStatus = PictureBox_DetectorCurve_Tag.enum_MouseStatus.SelectRect ;
			
					if ( this.mouseStatus == PictureBox_DetectorCurve_Tag.enum_MouseStatus.SelectRect )
					{

						// The previous path is drawn once more before it is reset, and only then
						// is the path for the current rectangle drawn.
						ChromManager.MainForm.Win32_DrawGraphicsPath(gf,
							selectRectGraphicsPath , true , "" , "PS_SOLID" , 1) ;
						selectRectGraphicsPath.Reset() ;
						rect = ChromManager.MainForm.GetNormalizedRectangle ( mouseDownPoint.X , 
							mouseDownPoint.Y ,
							e.X , 
							e.Y ) ;
						selectRectGraphicsPath.AddRectangle ( rect) ;		    	
						ChromManager.MainForm.Win32_DrawGraphicsPath(gf, selectRectGraphicsPath , 
							true , "" , "PS_SOLID" , 1) ;
					}
				}
			} // if ( e.Button == System.Windows.Forms.MouseButtons.Left )
			gf.Dispose() ;

			System.TimeSpan span = System.DateTime.Now - this.latestTime_Display_PositionTips;

			// Position tips are shown on every move, whether or not a button is held.
			GraphicRelateds.Display_PositionTips(this.detectorData,
				new System.Drawing.Point(e.X, e.Y) , true ,  this.displayedCurveList_or_displayedTimeAxis) ;
			this.displayedCurveList_or_displayedTimeAxis = ! this.displayedCurveList_or_displayedTimeAxis ;
			this.latestTime_Display_PositionTips = System.DateTime.Now ;
		}	
		public void		On_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			this.inMouseProcessing.Set() ; 
			// A positive delta, meaning the wheel rolled away from the user, passes a factor of
			// 0.5. A negative delta passes a factor of 2.
			if (e.Delta > 0 )
			{
				GraphicRelateds.ExpandDisplayedDataRanges (this , 0.5f) ;
			}
			else
			{
				GraphicRelateds.ExpandDisplayedDataRanges (this , 2f) ;
			}
			this.haveToReArrangeLayOut.Set() ;
			this.pictureBox_DetectorCurve.Refresh() ; 
			this.inMouseProcessing.Reset() ; 
		}
		public void		On_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			// Only a drag that went into SelectRect mode can change the displayed ranges. A plain
			// click only clears the inMouseProcessing flag.
			if ( this.mouseStatus == PictureBox_DetectorCurve_Tag.enum_MouseStatus.SelectRect  )
			{
				Graphics gf = pictureBox_DetectorCurve.CreateGraphics();
				// The last rubber-band path is drawn once more before it is discarded.
				ChromManager.MainForm.Win32_DrawGraphicsPath(gf,
					selectRectGraphicsPath , true , "" , "PS_SOLID" , 1) ;
			    selectRectGraphicsPath.Reset() ;
			    System.Drawing.Rectangle rect = ChromManager.MainForm.GetNormalizedRectangle ( mouseDownPoint.X , 
					mouseDownPoint.Y ,
					e.X , 
					e.Y ) ;
				// The selection must exceed 10 pixels in both width and height, which is stricter
				// than the 2-pixel drag threshold. A 5-by-50 drag draws a band but does not change
				// the displayed ranges.
				if (rect.Width > 10 && rect.Height > 10)
				{
					GraphicRelateds.UpdateDisplayedDataRanges (this, rect) ; 
					this.haveToReArrangeLayOut.Set();
					this.pictureBox_DetectorCurve.Refresh();
				}
			}
			// Data updates are allowed again from here on.
			this.inMouseProcessing.Reset() ; 
		}
	}
}
