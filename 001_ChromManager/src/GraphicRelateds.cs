/*
 * Provides static helpers for detector curve views: rectangle and font fitting, layout that splits
 * a view into axis strips, a plot area and a time-axis strip, zooming and panning of displayed
 * ranges, painting, and forwarding of peak actions to each shown curve. Layout writes
 * locatedRectangle and a translate matrix onto the curves, the curve list and the time axis, and
 * places scroll bars, tip boxes and zoom buttons on a host picture box. Painting tests the clip
 * against those rectangles, so layout must run first. Many methods hold the parent
 * DetectorDataList's tobeExclusivelyUsed mutex while they touch curves.
 */
using System;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing; //PaperSize

namespace ChromManager
{
	public class GraphicRelateds
	{
        public enum enum_CEO_CopyFormat
        {
            DetectorData,
            DetectorData_MultiSelected
        }

		public GraphicRelateds()
		{
		}

 		/// <summary>
 		/// Orders each coordinate pair so the result has its top-left at the smaller values and a
 		/// width and height of zero or more, whichever corner a drag started from. For example,
 		/// (10, 40) and (5, 20) give X 5, Y 20, width 5, height 20; two equal points give an empty
 		/// rectangle at that point.
 		/// </summary>
 		public static System.Drawing.Rectangle GetNormalizedRectangle(int point0_X, int point0_Y, int point1_X, int point1_Y)
		{
			int start_X, start_Y, end_X, end_Y;

			if(point0_X < point1_X)
			{
				start_X = point0_X;
				end_X = point1_X;
			}
			else
			{
				start_X = point1_X;
				end_X = point0_X;
			}

			if(point0_Y < point1_Y)
			{
				start_Y = point0_Y;
				end_Y = point1_Y;
			}
			else
			{
				start_Y = point1_Y;
				end_Y = point0_Y;
			}

			return new Rectangle(start_X, start_Y, end_X - start_X, end_Y - start_Y);
		}

 		/// <summary>
 		/// Fits a rectangle of the given width-to-height ratio inside drawedRectangle and centres
 		/// it along the side with room to spare. If the source is proportionally wider than the
 		/// box, the full width is kept and the height derived; otherwise the full height is kept
 		/// and the width derived. Example: ratio 2 in (0, 0, 100, 100) gives width 100, height 50
 		/// and Y 25, which the last step turns into (0, 26, 100, 49).
 		/// </summary>
 		public static System.Drawing.Rectangle MaintainRectangleReatioFromProvidedRectangle(float sourceRectangleReatio, Rectangle drawedRectangle)
		{
			Rectangle usedDrawedRectangle = new Rectangle(drawedRectangle.Left, drawedRectangle.Top, 
																			drawedRectangle.Width, drawedRectangle.Height);
		
			float drawedRectangleRatio = (float)drawedRectangle.Width / (float)drawedRectangle.Height;
		
			if(sourceRectangleReatio > drawedRectangleRatio)
			{
				usedDrawedRectangle.Width = drawedRectangle.Width;
				// The casts truncate, so the derived side rounds down, and the centring offset is
				// half the leftover with integer division.
				usedDrawedRectangle.Height = (int)(drawedRectangle.Width / sourceRectangleReatio);
				usedDrawedRectangle.Y = usedDrawedRectangle.Top + (int)((drawedRectangle.Height 
																			- usedDrawedRectangle.Height) / 2);
			}
			else
			{
				usedDrawedRectangle.Height = (int)((double)drawedRectangle.Height);
				usedDrawedRectangle.Width = (int)(drawedRectangle.Height * sourceRectangleReatio);
				usedDrawedRectangle.X = usedDrawedRectangle.Left + (int)((drawedRectangle.Width 
																		- usedDrawedRectangle.Width) / 2);
			}

			// Moving the top down one row while shortening by one keeps the bottom edge where it
			// was.
			usedDrawedRectangle.Height -= 1;
			usedDrawedRectangle.Y += 1;

			return usedDrawedRectangle;
		}

		/// <summary>
		/// Turns a fractional placement into pixels inside boundingRectangle. The RectangleF is
		/// read as left, top, right and bottom fractions, not as position and size, which is the
		/// form SetLocationRatio_RectangleF produces. Example: bounds (10, 20, 200, 100) with
		/// fractions (0.1, 0.2, 0.6, 0.7) give left 30, top 40, right 130, bottom 90, so (30, 40,
		/// 100, 50).
		/// </summary>
		public static System.Drawing.Rectangle GetLocationRectangle(Rectangle boundingRectangle, RectangleF rectangleF_LocationRatio)
		{
			float new_left   = boundingRectangle.Left 
										+ boundingRectangle.Width * rectangleF_LocationRatio.Left;
			float new_top    = boundingRectangle.Top + boundingRectangle.Height 
										* rectangleF_LocationRatio.Top;
			float new_right  = boundingRectangle.Left 
										+ boundingRectangle.Width * rectangleF_LocationRatio.Width;
			float new_bottom = boundingRectangle.Top + boundingRectangle.Height 
										* rectangleF_LocationRatio.Height;
			
			// Left and top are truncated on their own and the size from the unrounded difference,
			// so the right or bottom edge can land a pixel short of the truncated right or bottom
			// value.
			return new Rectangle((int)new_left, (int)new_top, (int)(new_right - new_left),  (int)(new_bottom - new_top));
		}

		/// <summary>
		/// Inverse of GetLocationRectangle: records where newLocationRectangle sits within
		/// boundingRectangle as fractions of its width and height, putting the right and bottom
		/// fractions into the Width and Height slots. With bounds (10, 20, 200, 100), the rectangle
		/// (30, 40, 100, 50) gives back (0.1, 0.2, 0.6, 0.7), so the two methods round-trip.
		/// </summary>
		public static RectangleF SetLocationRatio_RectangleF(Rectangle boundingRectangle, Rectangle newLocationRectangle)
		{
			float new_left   = (float)(newLocationRectangle.Left - boundingRectangle.Left) 
										/ (float)boundingRectangle.Width;
			float new_top    = (float)(newLocationRectangle.Top - boundingRectangle.Top) 
										/ (float)boundingRectangle.Height;
			float new_right  = (float)(newLocationRectangle.Right - boundingRectangle.Left) 
										/ (float)boundingRectangle.Width;
			float new_bottom = (float)(newLocationRectangle.Bottom - boundingRectangle.Top) 
										/ (float)boundingRectangle.Height;

			return new RectangleF(new_left, new_top, new_right, new_bottom);
		}

		public enum enum_RegardedStringLength_For_RezingFont {Full, Half}

		/// <summary>
		/// With Half, only half of the string's length has to fit the rectangle's width, so the
		/// font may be larger than the full string would allow.
		/// </summary>
		public static Font GetFont(Graphics gf, Rectangle rectangle, string drawedString, enum_RegardedStringLength_For_RezingFont regardedStringLength, Font referencedFont)
		{
			if(regardedStringLength == enum_RegardedStringLength_For_RezingFont.Half)
				rectangle = new Rectangle(rectangle.Left, rectangle.Top, rectangle.Width * 2, rectangle.Height);
			// A minimum of 0 lets the search go down to a 2-pixel font before it gives up
			// measuring.
			return GetFont(gf, rectangle, drawedString, 0, referencedFont);
		}

		// The family of the Arial fonts that GetFont (without a referenced font) and the axis
		// painters try, made once.
		internal static FontFamily arialFontFamily = new FontFamily("Arial");

		/// <summary>
		/// Finds the largest font, counting down from 72 in steps of one, whose measured
		/// drawedString is both narrower and lower than rectangle, using referencedFont's family
		/// and style or Arial Regular when it is null. Sizes are in pixels because every font is
		/// built with GraphicsUnit.Pixel. The caller owns the returned font.
		/// </summary>
		public static Font GetFont(Graphics gf, Rectangle rectangle, string drawedString, int minFontHeight, Font referencedFont)
		{
			int allowedWidth = rectangle.Width * 10 / 10;
			int allowedHeight = rectangle.Height * 10 / 10;
			int fontSizeInPoints = 72;
			Font returnFont = null;

			for( ; ; )
			{
				if(referencedFont != null)
					returnFont = new Font(referencedFont.FontFamily, fontSizeInPoints, 
															referencedFont.Style, GraphicsUnit.Pixel, ((System.Byte)(136)));
				else
					returnFont = new Font(arialFontFamily, fontSizeInPoints, 
						FontStyle.Regular, GraphicsUnit.Pixel, ((System.Byte)(136)));

				// Once the size is within two of minFontHeight the font is returned unmeasured, so
				// the search stops at minFontHeight + 2 at the lowest. Example: with a minimum of
				// 2, a text that never fits ends at a 4-pixel font.
				if(fontSizeInPoints <= minFontHeight + 2)
					return returnFont; 

				SizeF sizeF = gf.MeasureString(drawedString, returnFont);
				
				// Both measured sides must be strictly less than the allowed ones; a text exactly
				// as wide as the rectangle is rejected and the next smaller size is tried.
				if((sizeF.Width < allowedWidth && sizeF.Height < allowedHeight)
					 || fontSizeInPoints <= minFontHeight)
					return returnFont;
				// A font that does not fit is freed here, not left to the finalizer thread.
				returnFont.Dispose();
					fontSizeInPoints --;
			}
		}

		/// <summary>
		/// Lays out a device monitor view: strips for shown axes along the left and right edges of
		/// providedRectangle, the plot area between them and a time-axis strip along the bottom.
		/// With a tag, each shown axis and the time axis also get a scroll bar, a hidden tip box
		/// and zoom buttons on the tag's picture box. A curve whose curve or axis is hidden loses
		/// its controls and gets neither a strip nor a new matrix.
		/// </summary>
		public static void ReArrangeLayOut_DisplayedCurveList(PictureBox_DeviceMonitorCurve_Tag pictureBox_DeviceMonitorCurve_Tag, Graphics gf, 
																						Rectangle providedRectangle, DetectorData detectorData)
		{
			// The main form is needed only for the systemDirectory from which the zoom button
			// images are loaded.
			MainForm mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
			int actuallyDisplayedAxisesCount = detectorData.displayedCurveList.DisplayedAxisesCount;
			
			int minWidth = 8; 

			if(actuallyDisplayedAxisesCount > 4)
				minWidth = 25;
			else
				minWidth = 8;

			minWidth = 18;

			// Each strip starts at a tenth of the width, capped at 40, and shrinks by a tenth
			// while all strips together exceed a fifth of the width, stopping at the minimum.
			// Example: 500 pixels and 6 axes go 40, 36, 32, 28, 25, 22, 19, then 17, which is
			// raised to 18.
			int width = providedRectangle.Width / 10; 
			if(width > 40)
				width = 40;
			int scrBarWidth = 0;

			scrBarWidth = actuallyDisplayedAxisesCount * width;
			while(scrBarWidth > providedRectangle.Width / 5)
			{
				width = width * 9 / 10; 
				scrBarWidth = actuallyDisplayedAxisesCount * width;

				if(width < minWidth)
				{
					width = minWidth; 
					break;
				}
			}

			scrBarWidth = actuallyDisplayedAxisesCount * width;
			
			int minHeight = 8;
			int scrBarHeight = 50;
			// The time-axis strip is as tall as an axis strip is wide, at least 8 pixels; the
			// width can stay below 18 when the shrink loop never runs, as with a 100-pixel view
			// giving 10.
			scrBarHeight = width;

			if(scrBarHeight < minHeight)				
				scrBarHeight = minHeight; 

			// Running offsets from each edge: left axes stack inward from the left and right axes
			// inward from the right, in list order.
			int start_leftHorPosition = 0;
			int start_rightHorPosition = 0;

			Rectangle locatedRectangle;

			for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
			{
				DisplayedCurve displayedCurve = detectorData.displayedCurveList[index];

				// Controls of a hidden curve or axis are disposed and their fields cleared, so a
				// later layout builds new ones once it is shown again.
				if(! displayedCurve.CurveDisplayed || ! displayedCurve.AxisDisplayed)
				{
					if(displayedCurve.vScrollBar != null)
					{
						displayedCurve.vScrollBar.Dispose();
						displayedCurve.vScrollBar = null;
					}

					if(displayedCurve.pictureBox_Slider != null)
					{
						displayedCurve.pictureBox_Slider.Dispose();
						displayedCurve.pictureBox_Slider = null;
					}

					if(displayedCurve.simpleButton_ZoomIn != null)
					{
						displayedCurve.simpleButton_ZoomIn.Dispose();
						displayedCurve.simpleButton_ZoomIn = null;
					}

					if(displayedCurve.simpleButton_ZoomOut != null)
					{
						displayedCurve.simpleButton_ZoomOut.Dispose();
						displayedCurve.simpleButton_ZoomOut = null;
					}

					continue;
				}

				if(displayedCurve.AxisLocatedLeft)
				{
                    locatedRectangle = new Rectangle(providedRectangle.Left + start_leftHorPosition, 
																						 providedRectangle.Top,
																						 width, providedRectangle.Height - scrBarHeight);
                    displayedCurve.locatedRectangle = locatedRectangle;
					start_leftHorPosition += width;
				}
				else
				{
					// The first right-hand axis sits flush with the right edge and each further
					// one goes to the left of the previous.
					locatedRectangle = new Rectangle(providedRectangle.Right - start_rightHorPosition - width, 
																						 providedRectangle.Top,
																						 width, providedRectangle.Height - scrBarHeight);
                    displayedCurve.locatedRectangle = locatedRectangle;
					start_rightHorPosition += width;
				}

				if(pictureBox_DeviceMonitorCurve_Tag != null)
				{
					displayedCurve.pictureBox_DeviceMonitorCurve_Tag = pictureBox_DeviceMonitorCurve_Tag;

					// Controls are created once per curve and afterwards only moved and resized,
					// so their Scroll and Click handlers are attached a single time.
					if(displayedCurve.vScrollBar == null)
					{
                        displayedCurve.vScrollBar = new VScrollBar();
						pictureBox_DeviceMonitorCurve_Tag.pictureBox_DeviceMonitorCurve.Controls.Add(displayedCurve.vScrollBar);
						displayedCurve.vScrollBar.Scroll += new ScrollEventHandler(displayedCurve.vScrollBar_Scroll);
					}

					if(displayedCurve.AxisLocatedLeft)
					{
						// The scroll bar takes the lower fifth of the strip, in the left half for
						// a left axis and in the right half for a right axis, two pixels narrower
						// than that half.
						displayedCurve.vScrollBar.Location = new Point(locatedRectangle.Left + 1,  locatedRectangle.Bottom - locatedRectangle.Height / 5);
					}
					else
					{
						displayedCurve.vScrollBar.Location = new Point(locatedRectangle.Left + locatedRectangle.Width / 2 + 1,  locatedRectangle.Bottom - locatedRectangle.Height / 5);
					}

					displayedCurve.vScrollBar.Size = new Size(locatedRectangle.Width / 2 - 2,  locatedRectangle.Height / 5);

					// When the scroll bar cannot take its data, the whole layout is run again from
					// the start with the same arguments and this pass returns, so nothing after
					// this point is done here for the remaining curves.
					if(! displayedCurve.SetData_vScrollBar())
					{
						ReArrangeLayOut_DisplayedCurveList(pictureBox_DeviceMonitorCurve_Tag, gf, 
																							 providedRectangle, detectorData);
						return;
					}

					if(displayedCurve.pictureBox_Slider == null)
					{
						displayedCurve.pictureBox_Slider = new PictureBox();
						pictureBox_DeviceMonitorCurve_Tag.pictureBox_DeviceMonitorCurve.Controls.Add(displayedCurve.pictureBox_Slider);
						displayedCurve.pictureBox_Slider.BackColor = Color.LightYellow;
						displayedCurve.pictureBox_Slider.Visible = false;
					}

					// Tries Arial from 16 pixels down to 3 and keeps the first whose sample text
					// is lower than half the strip width minus one; when none fits, the 3-pixel
					// font made last stays on the curve.
					int stepPixelIndex = 16;
					do
					{ 
						displayedCurve.pictureBox_Slider_Font = new Font("Arial", stepPixelIndex, 
							0, GraphicsUnit.Pixel, ((System.Byte)(136)));
 						SizeF sizeF = gf.MeasureString("TestStr",
							displayedCurve.pictureBox_Slider_Font);
						if(sizeF.Height < locatedRectangle.Width / 2 - 1)
							break;
						stepPixelIndex -= 1;

					}while( stepPixelIndex >= 3);

					if(displayedCurve.simpleButton_ZoomIn == null)
					{
						displayedCurve.simpleButton_ZoomIn = new DevExpress.XtraEditors.SimpleButton();
						displayedCurve.simpleButton_ZoomIn.Image = MainForm.Image_FromFile(mainForm.systemDirectory + @"\Images\CEO_ZoomIn.bmp");
						pictureBox_DeviceMonitorCurve_Tag.pictureBox_DeviceMonitorCurve.Controls.Add(displayedCurve.simpleButton_ZoomIn);
						displayedCurve.simpleButton_ZoomIn.Click += new EventHandler(displayedCurve.simpleButton_ZoomIn_Click);
					}
					
					if(displayedCurve.AxisLocatedLeft)
					{
						displayedCurve.simpleButton_ZoomIn.Location = new Point(locatedRectangle.Left + 1, locatedRectangle.Top);
					}
					else
					{
						displayedCurve.simpleButton_ZoomIn.Location = new Point(locatedRectangle.Left + locatedRectangle.Width / 2 + 1, locatedRectangle.Top);
					}

					// Zoom-in sits at the top of the control half, half the strip wide minus 2 and
					// a tenth of the strip high, made square when taller than wide. Example: a 40
					// by 300 strip gives 18 by 30, squared to 18 by 18.
					displayedCurve.simpleButton_ZoomIn.Size = new Size(locatedRectangle.Width / 2 - 2, locatedRectangle.Height / 10);

					if(displayedCurve.simpleButton_ZoomIn.Size.Height > displayedCurve.simpleButton_ZoomIn.Size.Width)
						displayedCurve.simpleButton_ZoomIn.Size = new Size(displayedCurve.simpleButton_ZoomIn.Size.Width, displayedCurve.simpleButton_ZoomIn.Size.Width);

					if(displayedCurve.simpleButton_ZoomOut == null)
					{
						displayedCurve.simpleButton_ZoomOut = new DevExpress.XtraEditors.SimpleButton();
						displayedCurve.simpleButton_ZoomOut.Image = MainForm.Image_FromFile(mainForm.systemDirectory + @"\Images\CEO_ZoomOut.bmp");
						pictureBox_DeviceMonitorCurve_Tag.pictureBox_DeviceMonitorCurve.Controls.Add(displayedCurve.simpleButton_ZoomOut);
						displayedCurve.simpleButton_ZoomOut.Click += new EventHandler(displayedCurve.simpleButton_ZoomOut_Click);
					}
					
					if(displayedCurve.AxisLocatedLeft)
					{
						// Zoom-out goes directly below zoom-in, so it is placed only after
						// zoom-in's final size is known, and then takes the same size.
						displayedCurve.simpleButton_ZoomOut.Location = new Point(locatedRectangle.Left + 1,  locatedRectangle.Top + displayedCurve.simpleButton_ZoomIn.Size.Height);
					}
					else
					{
						displayedCurve.simpleButton_ZoomOut.Location = new Point(locatedRectangle.Left + locatedRectangle.Width / 2 + 1,  locatedRectangle.Top + displayedCurve.simpleButton_ZoomIn.Size.Height);
					}

					displayedCurve.simpleButton_ZoomOut.Size = displayedCurve.simpleButton_ZoomIn.Size; 
				}

                // Every shown curve gets a matrix that moves the origin to its strip's top-left
                // corner, also when no tag is given.
                displayedCurve.translateMatrix = new Matrix();
                displayedCurve.translateMatrix.Translate(locatedRectangle.Left, locatedRectangle.Top);
			}

			//"compressing" labour...
			locatedRectangle = new Rectangle(providedRectangle.Left + start_leftHorPosition, providedRectangle.Top,
				providedRectangle.Right - start_rightHorPosition - (providedRectangle.Left + start_leftHorPosition), providedRectangle.Height - scrBarHeight);
			// The plot area spans the gap between the left and right strips and ends above the
			// time-axis strip; its matrix moves the origin to that area's corner.
			detectorData.displayedCurveList.locatedRectangle = locatedRectangle;
			detectorData.displayedCurveList.translateMatrix = new Matrix();
			detectorData.displayedCurveList.translateMatrix.Translate(
				locatedRectangle.Left, locatedRectangle.Top);
			
			locatedRectangle = new Rectangle(providedRectangle.Left + start_leftHorPosition, providedRectangle.Bottom - scrBarHeight,
				providedRectangle.Right - start_rightHorPosition - (providedRectangle.Left + start_leftHorPosition), scrBarHeight);
			// The time-axis strip has the same horizontal span as the plot area and fills the
			// bottom scrBarHeight rows of the view.
			detectorData.displayedCurveList.displayedTimeAxis.locatedRectangle = locatedRectangle;
			DisplayedTimeAxis displayedTimeAxis = detectorData.displayedCurveList.displayedTimeAxis;

			displayedTimeAxis.translateMatrix = new Matrix();
			displayedTimeAxis.translateMatrix.Translate(locatedRectangle.Left, locatedRectangle.Top);

			if(pictureBox_DeviceMonitorCurve_Tag != null)
			{
				displayedTimeAxis.pictureBox_DeviceMonitorCurve_Tag = pictureBox_DeviceMonitorCurve_Tag;

				if(displayedTimeAxis.hScrollBar == null)
				{
                    displayedTimeAxis.hScrollBar = new HScrollBar();
					pictureBox_DeviceMonitorCurve_Tag.pictureBox_DeviceMonitorCurve.Controls.Add(displayedTimeAxis.hScrollBar);
					displayedTimeAxis.hScrollBar.Scroll += new ScrollEventHandler(displayedTimeAxis.hScrollBar_Scroll);
				}

				// The horizontal scroll bar takes the right tenth of the strip's lower half, two
				// pixels shorter than that half.
				displayedTimeAxis.hScrollBar.Location = new Point(locatedRectangle.Right - locatedRectangle.Width / 10,  
														locatedRectangle.Top + locatedRectangle.Height / 2 + 1);
				displayedTimeAxis.hScrollBar.Size = new Size(locatedRectangle.Width / 10,  
														locatedRectangle.Height / 2 - 2);

				// As with a curve's scroll bar, a failed data set restarts the whole layout and
				// this pass ends.
				if(! displayedTimeAxis.SetData_hScrollBar())
				{
					ReArrangeLayOut_DisplayedCurveList(pictureBox_DeviceMonitorCurve_Tag, gf, 
																						providedRectangle, detectorData);
					return;
				}

				if(displayedTimeAxis.pictureBox_Slider == null)
				{
					displayedTimeAxis.pictureBox_Slider = new PictureBox();
					pictureBox_DeviceMonitorCurve_Tag.pictureBox_DeviceMonitorCurve.Controls.Add(displayedTimeAxis.pictureBox_Slider);
					displayedTimeAxis.pictureBox_Slider.BackColor = Color.LightYellow;
					displayedTimeAxis.pictureBox_Slider.Visible = false;
				}

				// Same font search as for the curves, measured against half the time-axis strip's
				// height instead of half a strip's width.
				int stepPixelIndex = 16;

				do
				{ 
					displayedTimeAxis.pictureBox_Slider_Font = new Font("Arial", stepPixelIndex, 
						0, GraphicsUnit.Pixel, ((System.Byte)(136)));
					SizeF sizeF = gf.MeasureString("TestStr",
						displayedTimeAxis.pictureBox_Slider_Font);
					if(sizeF.Height < locatedRectangle.Height / 2 - 1)
						break;

					stepPixelIndex -= 1;

				}while( stepPixelIndex >= 3);

				if(displayedTimeAxis.simpleButton_ZoomIn == null)
				{
					displayedTimeAxis.simpleButton_ZoomIn = new DevExpress.XtraEditors.SimpleButton();
					displayedTimeAxis.simpleButton_ZoomIn.Image = MainForm.Image_FromFile(mainForm.systemDirectory + @"\Images\CEO_ZoomIn.bmp");
					pictureBox_DeviceMonitorCurve_Tag.pictureBox_DeviceMonitorCurve.Controls.Add(displayedTimeAxis.simpleButton_ZoomIn);
					displayedTimeAxis.simpleButton_ZoomIn.Click += new EventHandler(displayedTimeAxis.simpleButton_ZoomIn_Click);
				}
					
				displayedTimeAxis.simpleButton_ZoomIn.Location = new Point(locatedRectangle.Left, locatedRectangle.Top + locatedRectangle.Height / 2 + 1);
					
				// Zoom-in is a twentieth of the strip wide and half its height minus 2, made
				// square when wider than tall, with zoom-out right after it. Example: a 600 by 40
				// strip gives 30 by 18, squared to 18 by 18.
				displayedTimeAxis.simpleButton_ZoomIn.Size = new Size(locatedRectangle.Width / 20, locatedRectangle.Height / 2 - 2);

				if(displayedTimeAxis.simpleButton_ZoomIn.Size.Width > displayedTimeAxis.simpleButton_ZoomIn.Size.Height)
					displayedTimeAxis.simpleButton_ZoomIn.Size = new Size(displayedTimeAxis.simpleButton_ZoomIn.Size.Height, displayedTimeAxis.simpleButton_ZoomIn.Size.Height);

				if(displayedTimeAxis.simpleButton_ZoomOut == null)
				{
					displayedTimeAxis.simpleButton_ZoomOut = new DevExpress.XtraEditors.SimpleButton();
					displayedTimeAxis.simpleButton_ZoomOut.Image = MainForm.Image_FromFile(mainForm.systemDirectory + @"\Images\CEO_ZoomOut.bmp");
					pictureBox_DeviceMonitorCurve_Tag.pictureBox_DeviceMonitorCurve.Controls.Add(displayedTimeAxis.simpleButton_ZoomOut);
					displayedTimeAxis.simpleButton_ZoomOut.Click += new EventHandler(displayedTimeAxis.simpleButton_ZoomOut_Click);
				}
					
				displayedTimeAxis.simpleButton_ZoomOut.Location = new Point(locatedRectangle.Left + 
					displayedTimeAxis.simpleButton_ZoomIn.Size.Width,  locatedRectangle.Top + locatedRectangle.Height / 2 + 1);

				displayedTimeAxis.simpleButton_ZoomOut.Size = displayedTimeAxis.simpleButton_ZoomIn.Size; 
			}
		}

		/// <summary>
		/// Layout of a detector curve list in a sample run's picture box, a printed page object or a
		/// thumbnail: axis strips of the shown axes left and right, the plot area between them and
		/// the time-axis strip below (when shown), starting topStartsFrom pixels down the
		/// rectangle. With a tag, each shown axis gets its scroll bar, position tip and zoom buttons
		/// on the tag's picture box (their fonts are kept when gf is null, as after a copy to the
		/// clipboard). Returns false when the rectangle or the time range leaves nothing to lay out.
		/// </summary>
		public static bool ReArrangeLayOut_DisplayedCurveList(ref int topStartsFrom, DisplayedCurveList displayedCurveList,
			PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag, PictureBox pictureBox_ToDisplay, Graphics gf,
			DisplayedObject displayedObject, Rectangle providedRectangle, DetectorData detectorData)
		{
			// The explicit list is used when given, otherwise the detector's own list.
			DisplayedCurveList usedDisplayedCurveList = displayedCurveList != null ? displayedCurveList : detectorData.displayedCurveList;
			DisplayedTimeAxis displayedTimeAxis = usedDisplayedCurveList.displayedTimeAxis;
			// The top topStartsFrom pixels are taken off the rectangle before anything is placed.
			providedRectangle = new Rectangle(providedRectangle.Left, providedRectangle.Top + topStartsFrom, providedRectangle.Width, providedRectangle.Height - topStartsFrom);
			// Nothing is changed when the remaining rectangle is under 20 pixels either way, or
			// when the time axis has no positive span, equal ends included.
			if(providedRectangle.Width < 20 || providedRectangle.Height < 20 || !(displayedTimeAxis.displayedEnd > displayedTimeAxis.displayedBegin))
				return false;
			MainForm mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
			// Controls are made only when a tag supplies a host picture box; without one only
			// rectangles, matrices and mapping data are set.
			PictureBox host = pictureBox_DetectorCurve_Tag != null ? pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve : null;

			// Strip widths as for the device monitor: a tenth of the width, at most 40, shrunk
			// until all strips take at most a fifth of the width, but not below 18.
			int actuallyDisplayedAxisesCount = usedDisplayedCurveList.DisplayedAxisesCount;
			int width = providedRectangle.Width / 10;
			if(width > 40)
				width = 40;
			while(actuallyDisplayedAxisesCount * width > providedRectangle.Width / 5 && width > 18)
				width = width * 9 / 10;
			if(width < 18)
				width = 18;
			// No bottom strip is kept when the time axis is hidden, so curve strips then run the
			// full height.
			int scrBarHeight = usedDisplayedCurveList.TimeAxisDisplayed ? width : 0;

			int start_leftHorPosition = 0;
			int start_rightHorPosition = 0;
			Rectangle locatedRectangle;
			for(int index = 0; index < usedDisplayedCurveList.Count; index ++)
			{
				DisplayedCurve displayedCurve = usedDisplayedCurveList[index];
				// The tag is set on every curve, shown or not, so a call without a tag also clears
				// one left by an earlier layout.
				displayedCurve.pictureBox_DetectorCurve_Tag = pictureBox_DetectorCurve_Tag;
				if(! displayedCurve.CurveDisplayed || ! displayedCurve.AxisDisplayed)
					displayedCurve.DisposeZommingAndScrollingControls();
				if(! displayedCurve.CurveDisplayed)
					continue;
				// A shown curve whose axis is hidden takes no strip; its values map onto the
				// height a strip would have.
				if(! displayedCurve.AxisDisplayed)
					locatedRectangle = new Rectangle(providedRectangle.Left, providedRectangle.Top, width, providedRectangle.Height - scrBarHeight);
				else if(displayedCurve.AxisLocatedLeft)
				{
					locatedRectangle = new Rectangle(providedRectangle.Left + start_leftHorPosition, providedRectangle.Top, width, providedRectangle.Height - scrBarHeight);
					start_leftHorPosition += width;
				}
				else
				{
					locatedRectangle = new Rectangle(providedRectangle.Right - start_rightHorPosition - width, providedRectangle.Top, width, providedRectangle.Height - scrBarHeight);
					start_rightHorPosition += width;
				}
				displayedCurve.locatedRectangle = locatedRectangle;
				displayedCurve.translateMatrix = new Matrix();
				displayedCurve.translateMatrix.Translate(locatedRectangle.Left, locatedRectangle.Top);
				// Mapping data is refreshed only after the curve's rectangle and matrix have been
				// replaced.
				displayedCurve.UpdateMappingData();
				if(host == null || ! displayedCurve.AxisDisplayed)
					continue;

				// The curve's controls take the half of the strip away from its ruler.
				int controlsLeft = displayedCurve.AxisLocatedLeft ? locatedRectangle.Left + 1 : locatedRectangle.Left + locatedRectangle.Width / 2 + 1;
				if(displayedCurve.vScrollBar == null)
				{
					displayedCurve.vScrollBar = new VScrollBar();
					host.Controls.Add(displayedCurve.vScrollBar);
					displayedCurve.vScrollBar.Scroll += new ScrollEventHandler(displayedCurve.vScrollBar_Scroll);
				}
				displayedCurve.vScrollBar.Location = new Point(controlsLeft, locatedRectangle.Bottom - locatedRectangle.Height / 5);
				displayedCurve.vScrollBar.Size = new Size(locatedRectangle.Width / 2 - 2, locatedRectangle.Height / 5);
				// A failed data set is tried once more here instead of redoing the whole layout; a
				// second failure is let pass.
				if(! displayedCurve.SetData_vScrollBar())
					displayedCurve.SetData_vScrollBar();
				if(displayedCurve.pictureBox_Slider == null)
				{
					displayedCurve.pictureBox_Slider = new PictureBox();
					host.Controls.Add(displayedCurve.pictureBox_Slider);
					displayedCurve.pictureBox_Slider.BackColor = Color.LightYellow;
					displayedCurve.pictureBox_Slider.Visible = false;
				}
				if(gf != null)
					displayedCurve.pictureBox_Slider_Font = GetFont(gf, new Rectangle(0, 0, 1000, locatedRectangle.Width / 2 - 1), "TestStr", 2, null);
				if(displayedCurve.simpleButton_ZoomIn == null)
				{
					displayedCurve.simpleButton_ZoomIn = new DevExpress.XtraEditors.SimpleButton();
					displayedCurve.simpleButton_ZoomIn.Image = ZoomImage(mainForm, "CEO_ZoomIn.bmp");
					host.Controls.Add(displayedCurve.simpleButton_ZoomIn);
					displayedCurve.simpleButton_ZoomIn.Click += new EventHandler(displayedCurve.simpleButton_ZoomIn_Click);
				}
				// Both zoom buttons are squares with the smaller of half the strip width minus 2
				// and a tenth of its height; zoom-out sits directly below zoom-in. Example: a 40
				// by 300 strip gives 18-pixel buttons.
				int buttonSide = Math.Min(locatedRectangle.Width / 2 - 2, locatedRectangle.Height / 10);
				displayedCurve.simpleButton_ZoomIn.Location = new Point(controlsLeft, locatedRectangle.Top);
				displayedCurve.simpleButton_ZoomIn.Size = new Size(buttonSide, buttonSide);
				if(displayedCurve.simpleButton_ZoomOut == null)
				{
					displayedCurve.simpleButton_ZoomOut = new DevExpress.XtraEditors.SimpleButton();
					displayedCurve.simpleButton_ZoomOut.Image = ZoomImage(mainForm, "CEO_ZoomOut.bmp");
					host.Controls.Add(displayedCurve.simpleButton_ZoomOut);
					displayedCurve.simpleButton_ZoomOut.Click += new EventHandler(displayedCurve.simpleButton_ZoomOut_Click);
				}
				displayedCurve.simpleButton_ZoomOut.Location = new Point(controlsLeft, locatedRectangle.Top + buttonSide);
				displayedCurve.simpleButton_ZoomOut.Size = new Size(buttonSide, buttonSide);
			}

			// The plot area is what remains between the left and right strips, above the time-axis
			// strip.
			locatedRectangle = new Rectangle(providedRectangle.Left + start_leftHorPosition, providedRectangle.Top,
				providedRectangle.Width - start_leftHorPosition - start_rightHorPosition, providedRectangle.Height - scrBarHeight);
			usedDisplayedCurveList.locatedRectangle = locatedRectangle;
			usedDisplayedCurveList.translateMatrix = new Matrix();
			usedDisplayedCurveList.translateMatrix.Translate(locatedRectangle.Left, locatedRectangle.Top);

			// The time-axis strip lies under the plot area with the same left edge and width; its
			// height is 0 when the time axis is hidden.
			locatedRectangle = new Rectangle(locatedRectangle.Left, providedRectangle.Bottom - scrBarHeight, locatedRectangle.Width, scrBarHeight);
			displayedTimeAxis.locatedRectangle = locatedRectangle;
			displayedTimeAxis.translateMatrix = new Matrix();
			displayedTimeAxis.translateMatrix.Translate(locatedRectangle.Left, locatedRectangle.Top);
			displayedTimeAxis.pictureBox_DetectorCurve_Tag = pictureBox_DetectorCurve_Tag;
			// Mapping data is refreshed on every layout, also when no controls follow.
			displayedTimeAxis.UpdateMappingData();

			// Without a host there are no controls to dispose; with a host and a hidden time axis,
			// the time axis's controls are dropped.
			if(host == null || ! usedDisplayedCurveList.TimeAxisDisplayed)
			{
				if(host != null)
					displayedTimeAxis.DisposeZommingAndScrollingControls();
				return true;
			}
			// The time axis gets its scroll bar in the right tenth of the lower half of its strip
			// and its zoom buttons at the left of that half.
			if(displayedTimeAxis.hScrollBar == null)
			{
				displayedTimeAxis.hScrollBar = new HScrollBar();
				host.Controls.Add(displayedTimeAxis.hScrollBar);
				displayedTimeAxis.hScrollBar.Scroll += new ScrollEventHandler(displayedTimeAxis.hScrollBar_Scroll);
			}
			displayedTimeAxis.hScrollBar.Location = new Point(locatedRectangle.Right - locatedRectangle.Width / 10, locatedRectangle.Top + locatedRectangle.Height / 2 + 1);
			displayedTimeAxis.hScrollBar.Size = new Size(locatedRectangle.Width / 10, locatedRectangle.Height / 2 - 2);
			// Setting the scroll bar data is tried up to three times before going on.
			if(! displayedTimeAxis.SetData_hScrollBar())
				if(! displayedTimeAxis.SetData_hScrollBar())
					displayedTimeAxis.SetData_hScrollBar();
			// Mapping data is refreshed a second time, now after the scroll bar data are set.
			displayedTimeAxis.UpdateMappingData();
			if(displayedTimeAxis.pictureBox_Slider == null)
			{
				displayedTimeAxis.pictureBox_Slider = new PictureBox();
				host.Controls.Add(displayedTimeAxis.pictureBox_Slider);
				displayedTimeAxis.pictureBox_Slider.BackColor = Color.LightYellow;
				displayedTimeAxis.pictureBox_Slider.Visible = false;
			}
			if(gf != null)
				displayedTimeAxis.pictureBox_Slider_Font = GetFont(gf, new Rectangle(0, 0, 1000, locatedRectangle.Height / 2 - 1), "TestStr", 2, null);
			// Both time-axis zoom buttons are squares of half the strip height minus 2, placed
			// side by side at the left of the lower half.
			int side = locatedRectangle.Height / 2 - 2;
			if(displayedTimeAxis.simpleButton_ZoomIn == null)
			{
				displayedTimeAxis.simpleButton_ZoomIn = new DevExpress.XtraEditors.SimpleButton();
				displayedTimeAxis.simpleButton_ZoomIn.Image = ZoomImage(mainForm, "CEO_ZoomIn.bmp");
				host.Controls.Add(displayedTimeAxis.simpleButton_ZoomIn);
				displayedTimeAxis.simpleButton_ZoomIn.Click += new EventHandler(displayedTimeAxis.simpleButton_ZoomIn_Click);
			}
			displayedTimeAxis.simpleButton_ZoomIn.Location = new Point(locatedRectangle.Left, locatedRectangle.Top + locatedRectangle.Height / 2 + 1);
			displayedTimeAxis.simpleButton_ZoomIn.Size = new Size(side, side);
			if(displayedTimeAxis.simpleButton_ZoomOut == null)
			{
				displayedTimeAxis.simpleButton_ZoomOut = new DevExpress.XtraEditors.SimpleButton();
				displayedTimeAxis.simpleButton_ZoomOut.Image = ZoomImage(mainForm, "CEO_ZoomOut.bmp");
				host.Controls.Add(displayedTimeAxis.simpleButton_ZoomOut);
				displayedTimeAxis.simpleButton_ZoomOut.Click += new EventHandler(displayedTimeAxis.simpleButton_ZoomOut_Click);
			}
			displayedTimeAxis.simpleButton_ZoomOut.Location = new Point(locatedRectangle.Left + side, locatedRectangle.Top + locatedRectangle.Height / 2 + 1);
			displayedTimeAxis.simpleButton_ZoomOut.Size = new Size(side, side);
			return true;
		}

		/// <summary>
		/// Loads a zoom button image from the Images folder under the main form's systemDirectory;
		/// with no main form the button gets no image instead of failing on a null form.
		/// </summary>
		static Image ZoomImage(MainForm mainForm, string imageFileName)
		{
			if(mainForm == null)
				return null;
			return MainForm.Image_FromFile(mainForm.systemDirectory + @"\Images\" + imageFileName);
		}

		/// <summary>
		/// Scales every shown curve axis and the time axis by the factor (0.5 halves the ranges,
		/// 2 triples them), under the detector list's mutex.
		/// </summary>
		public static void ExpandDisplayedDataRanges(PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag, float factor)
		{
			DetectorData detectorData = pictureBox_DetectorCurve_Tag.detectorData;
			DetectorDataList detectorDataList = (DetectorDataList)detectorData.parent;
			// Holding the same mutex that painting takes means a paint sees all axes either before
			// or after the scaling, never part-way.
			detectorDataList.tobeExclusivelyUsed.WaitOne();
			for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
			{
				DisplayedCurve displayedCurve = detectorData.displayedCurveList[index];
				if(displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed)
					displayedCurve.ExpandDisplayedDataRange(factor);
			}
			// The time axis is scaled even when hidden, while curves whose axis is hidden keep
			// their range.
			detectorData.displayedCurveList.displayedTimeAxis.ExpandDisplayedDataRange(factor);
			detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
		}


		/// <summary>
		/// Narrows every shown curve axis and the time axis to selectedRectangle, under the
		/// detector list's mutex so that a paint, which takes the same mutex, sees either all old
		/// or all new ranges.
		/// </summary>
		public static void UpdateDisplayedDataRanges(PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag, 
																									Rectangle selectedRectangle)
		{
			DetectorData detectorData = pictureBox_DetectorCurve_Tag.detectorData;
			
			DetectorDataList detectorDataList = (DetectorDataList)detectorData.parent;
			detectorDataList.tobeExclusivelyUsed.WaitOne();

			for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
			{
				DisplayedCurve displayedCurve = detectorData.displayedCurveList[index];

				if(displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed)
				{
					displayedCurve.UpdateDisplayedDataRange(selectedRectangle);
				}
			}

			// The time axis takes the selection even when it is hidden.
			detectorData.displayedCurveList.displayedTimeAxis.UpdateDisplayedDataRange(selectedRectangle);
			detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
		}

		/// <summary>
		/// Same as the tag overload but for an explicitly given curve list, while the mutex still
		/// comes from detectorData's parent list.
		/// </summary>
		public static void UpdateDisplayedDataRanges(DetectorData detectorData, 
													DisplayedCurveList usedDisplayedCurveList,	Rectangle selectedRectangle)
		{
			DetectorDataList detectorDataList = (DetectorDataList)detectorData.parent;
			detectorDataList.tobeExclusivelyUsed.WaitOne();

			for(int index = 0; index < usedDisplayedCurveList.Count; index ++)
			{
				DisplayedCurve displayedCurve = usedDisplayedCurveList[index];

				if(displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed)
				{
					displayedCurve.UpdateDisplayedDataRange(selectedRectangle);	
				}
			}

			usedDisplayedCurveList.displayedTimeAxis.UpdateDisplayedDataRange(selectedRectangle);

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
		}

		/// <summary>
		/// Device monitor form of the same range update, again under the detector list's mutex.
		/// </summary>
		public static void UpdateDisplayedDataRanges(PictureBox_DeviceMonitorCurve_Tag pictureBox_DeviceMonitorCurve_Tag, 
			Rectangle selectedRectangle)
		{
			DetectorData detectorData = pictureBox_DeviceMonitorCurve_Tag.detectorData;
			
			DetectorDataList detectorDataList = (DetectorDataList)detectorData.parent;
			detectorDataList.tobeExclusivelyUsed.WaitOne();

			for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
			{
				DisplayedCurve displayedCurve = detectorData.displayedCurveList[index];

				if(displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed)
				{
					displayedCurve.UpdateDisplayedDataRange(selectedRectangle);	
				}
			}

			detectorData.displayedCurveList.displayedTimeAxis.UpdateDisplayedDataRange(selectedRectangle);
			detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
		}

		/// <summary>
		/// Like ExpandDisplayedDataRanges but only for shown curve axes; the time axis keeps its
		/// range.
		/// </summary>
		public static void ExpandDisplayedDataRanges_Vertically(
			PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag, float factor)
		{
			DetectorData detectorData = pictureBox_DetectorCurve_Tag.detectorData;

			DetectorDataList detectorDataList = (DetectorDataList)detectorData.parent;
			detectorDataList.tobeExclusivelyUsed.WaitOne();

			for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
			{
				DisplayedCurve displayedCurve = detectorData.displayedCurveList[index];

				if(displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed)
				{
					displayedCurve.ExpandDisplayedDataRange(factor);
				}
			}
			
			detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
		}

        /// <summary>
        /// Device monitor form of the vertical-only scaling.
        /// </summary>
        public static void ExpandDisplayedDataRanges_Vertically(
            PictureBox_DeviceMonitorCurve_Tag pictureBox_DeviceMonitorCurve_Tag, float factor)
        {
            DetectorData detectorData = pictureBox_DeviceMonitorCurve_Tag.detectorData;

            DetectorDataList detectorDataList = (DetectorDataList)detectorData.parent;
            detectorDataList.tobeExclusivelyUsed.WaitOne();

            for (int index = 0; index < detectorData.displayedCurveList.Count; index++)
            {
                DisplayedCurve displayedCurve = detectorData.displayedCurveList[index];

                if (displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed)
                {
                    displayedCurve.ExpandDisplayedDataRange(factor);
                }
            }

            detectorDataList.tobeExclusivelyUsed.ReleaseMutex();

        }

        /// <summary>
        /// Scales the ranges of a printed-page curve list; any other usage leaves the object
        /// unchanged. No mutex is taken here.
        /// </summary>
        public static void ExpandDisplayedDataRanges(DisplayedObject displayedObject, float factor)
        {
            if (displayedObject.usage == DisplayedObject.enum_Usage.DisplayedCurveList_PrintedPage)
            {
                for (int index = 0; index < displayedObject.displayedCurveList.Count; index++)
                {
                    DisplayedCurve displayedCurve = displayedObject.displayedCurveList[index];

                    if (displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed)
                    {
                        displayedCurve.ExpandDisplayedDataRange(factor);
                    }
                }

                displayedObject.displayedCurveList.displayedTimeAxis.ExpandDisplayedDataRange(factor);
            }
        }

		/// <summary>
		/// Pans the view: the vertical shift goes to each shown curve axis and the horizontal shift
		/// to the time axis, which moves even when hidden.
		/// </summary>
		public static void TranslateDisplayedDataRanges(
			PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag, 
				float x_displacement, float y_displacement)
		{
			DetectorData detectorData = pictureBox_DetectorCurve_Tag.detectorData;

			DetectorDataList detectorDataList = (DetectorDataList)detectorData.parent;
			detectorDataList.tobeExclusivelyUsed.WaitOne();

			for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
			{
				DisplayedCurve displayedCurve = detectorData.displayedCurveList[index];

                if (displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed)
                {
                    displayedCurve.TranslateDisplayedDataRange(y_displacement);
                }
			}

            detectorData.displayedCurveList.displayedTimeAxis.TranslateDisplayedDataRange(x_displacement);
			detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
		}

		/// <summary>
		/// Device monitor form of the same pan, under the detector list's mutex.
		/// </summary>
		public static void TranslateDisplayedDataRanges(
			PictureBox_DeviceMonitorCurve_Tag pictureBox_DeviceMonitorCurve_Tag, 
				float x_displacement, float y_displacement)
		{
			DetectorData detectorData = pictureBox_DeviceMonitorCurve_Tag.detectorData;

			DetectorDataList detectorDataList = (DetectorDataList)detectorData.parent;
			detectorDataList.tobeExclusivelyUsed.WaitOne();

			for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
			{
				DisplayedCurve displayedCurve = detectorData.displayedCurveList[index];

                if (displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed)
                {
                    displayedCurve.TranslateDisplayedDataRange(y_displacement);
                }
			}

			detectorData.displayedCurveList.displayedTimeAxis.TranslateDisplayedDataRange(x_displacement);
			detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
		}

		/// <summary>
		/// Steps every shown curve, whether or not its axis shows, and the shown time axis back to
		/// their previous ranges. Each one is asked even after another fails; the result is true
		/// only when none reported false, so an empty list with a hidden time axis gives true.
		/// </summary>
		public static bool BackToPreviuosDisplayedDataRanges(DisplayedCurveList displayedCurveList)
		{
			bool returnValueBool = false;
			
			for(int index = 0; index < displayedCurveList.Count; index ++)
			{
				DisplayedCurve displayedCurve = displayedCurveList[index];

				if(displayedCurve.CurveDisplayed)
				{
					if(! displayedCurve.BackToPreviuosDisplayedDataRanges())
						returnValueBool = true;
				}
			}

			if(displayedCurveList.TimeAxisDisplayed)
				if(! displayedCurveList.displayedTimeAxis.BackToPreviuosDisplayedDataRanges())
					returnValueBool = true;

			if(returnValueBool) 
			{
				return false;
			}
			else
				return true; 


		}

		/// <summary>
		/// Drops every curve's and the time axis's scroll bar, tip box, tip font and zoom buttons,
		/// shown or not, nulling each field so a later layout builds new ones. Runs under the
		/// detector list's mutex; an exception ends the disposing early and is swallowed, and the
		/// mutex is released afterwards either way.
		/// </summary>
		public static void On_DetectorCurve_UserControl_Disposed(
			PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag, DetectorData detectorData)
		{
			DetectorDataList detectorDataList = (DetectorDataList)detectorData.parent;

			detectorDataList.tobeExclusivelyUsed.WaitOne();

			try
			{
				for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
				{
					DisplayedCurve displayedCurve = detectorData.displayedCurveList[index];

					if (displayedCurve.vScrollBar != null)
					{
						displayedCurve.vScrollBar.Dispose();
						displayedCurve.vScrollBar = null;
					}

					if (displayedCurve.pictureBox_Slider != null)
					{
						displayedCurve.pictureBox_Slider.Dispose();
						displayedCurve.pictureBox_Slider = null;
					}

					if (displayedCurve.pictureBox_Slider_Font != null)
					{
						displayedCurve.pictureBox_Slider_Font.Dispose();
						displayedCurve.pictureBox_Slider_Font = null;
					}

					if(displayedCurve.simpleButton_ZoomIn != null)
					{
						displayedCurve.simpleButton_ZoomIn.Dispose();
						displayedCurve.simpleButton_ZoomIn = null;
					}

					if(displayedCurve.simpleButton_ZoomOut != null)
					{
						displayedCurve.simpleButton_ZoomOut.Dispose();
						displayedCurve.simpleButton_ZoomOut = null;
					}
				}

				DisplayedTimeAxis displayedTimeAxis = detectorData.displayedCurveList.displayedTimeAxis;

				if (displayedTimeAxis.hScrollBar != null)
				{
					displayedTimeAxis.hScrollBar.Dispose();
					displayedTimeAxis.hScrollBar = null;
				}
				if (displayedTimeAxis.pictureBox_Slider != null)
				{
					displayedTimeAxis.pictureBox_Slider.Dispose();
					displayedTimeAxis.pictureBox_Slider = null;
				}
				if (displayedTimeAxis.pictureBox_Slider_Font != null)
				{
					displayedTimeAxis.pictureBox_Slider_Font.Dispose();
					displayedTimeAxis.pictureBox_Slider_Font = null;
				}
				if(displayedTimeAxis.simpleButton_ZoomIn != null)
				{
					displayedTimeAxis.simpleButton_ZoomIn.Dispose();
					displayedTimeAxis.simpleButton_ZoomIn = null;
				}

				if(displayedTimeAxis.simpleButton_ZoomOut != null)
				{
					displayedTimeAxis.simpleButton_ZoomOut.Dispose();
					displayedTimeAxis.simpleButton_ZoomOut = null;
				}
			}
			catch(Exception)
			{
			}
			detectorDataList.tobeExclusivelyUsed.ReleaseMutex();

		}

		/// <summary>
		/// Same disposal for a device monitor view, without the mutex and without catching
		/// exceptions.
		/// </summary>
		public static void On_DetectorCurve_UserControl_Disposed(
			PictureBox_DeviceMonitorCurve_Tag pictureBox_DeviceMonitorCurve_Tag, DetectorData detectorData)
		{
			for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
			{
				DisplayedCurve displayedCurve = detectorData.displayedCurveList[index];

				if (displayedCurve.vScrollBar != null)
				{
					displayedCurve.vScrollBar.Dispose();
					displayedCurve.vScrollBar = null;
				}

				if (displayedCurve.pictureBox_Slider != null)
				{
					displayedCurve.pictureBox_Slider.Dispose();
					displayedCurve.pictureBox_Slider = null;
				}

				if (displayedCurve.pictureBox_Slider_Font != null)
				{
					displayedCurve.pictureBox_Slider_Font.Dispose();
					displayedCurve.pictureBox_Slider_Font = null;
				}

				if(displayedCurve.simpleButton_ZoomIn != null)
				{
					displayedCurve.simpleButton_ZoomIn.Dispose();
					displayedCurve.simpleButton_ZoomIn = null;
				}

				if(displayedCurve.simpleButton_ZoomOut != null)
				{
					displayedCurve.simpleButton_ZoomOut.Dispose();
					displayedCurve.simpleButton_ZoomOut = null;
				}
			}

			DisplayedTimeAxis displayedTimeAxis = detectorData.displayedCurveList.displayedTimeAxis;

			if (displayedTimeAxis.hScrollBar != null)
			{
				displayedTimeAxis.hScrollBar.Dispose();
				displayedTimeAxis.hScrollBar = null;
			}
			if (displayedTimeAxis.pictureBox_Slider != null)
			{
				displayedTimeAxis.pictureBox_Slider.Dispose();
				displayedTimeAxis.pictureBox_Slider = null;
			}
			if (displayedTimeAxis.pictureBox_Slider_Font != null)
			{
				displayedTimeAxis.pictureBox_Slider_Font.Dispose();
				displayedTimeAxis.pictureBox_Slider_Font = null;
			}
			if(displayedTimeAxis.simpleButton_ZoomIn != null)
			{
				displayedTimeAxis.simpleButton_ZoomIn.Dispose();
				displayedTimeAxis.simpleButton_ZoomIn = null;
			}

			if(displayedTimeAxis.simpleButton_ZoomOut != null)
			{
				displayedTimeAxis.simpleButton_ZoomOut.Dispose();
				displayedTimeAxis.simpleButton_ZoomOut = null;
			}
		}

        /// <summary>
        /// Paints a detector view under the list's mutex: background, each shown axis, each shown
        /// curve, then the time axis. Returns false as soon as an axis fails to draw, having
        /// released the mutex, so the remaining parts are not painted.
        /// </summary>
        public static bool PaintObjects_DisplayedCurveList(DisplayedCurveList displayedCurveList,
            PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag, 
			Graphics gf, Rectangle clippedRectangle, DetectorData detectorData, Rectangle primaryScreen_Bounds) 
		{
			DisplayedCurveList usedDisplayedCurveList = null;

			if(displayedCurveList != null)
				usedDisplayedCurveList = displayedCurveList;
			else
				usedDisplayedCurveList = detectorData.displayedCurveList;


			DetectorDataList detectorDataList = (DetectorDataList)detectorData.parent;
			detectorDataList.tobeExclusivelyUsed.WaitOne();

			if(clippedRectangle.IntersectsWith(usedDisplayedCurveList.locatedRectangle))
			{
				// Fills the clip with a vertical gradient from white at its top to the list's
				// BackColor at its bottom, but only when the clip touches the plot area.
				LinearGradientBrush backBrush = new LinearGradientBrush(
					new Point(clippedRectangle.Left, clippedRectangle.Top),
					new Point(clippedRectangle.Left, clippedRectangle.Bottom),
					Color.FromArgb(255, Color.White),
					Color.FromArgb(255, usedDisplayedCurveList.BackColor));

				if(pictureBox_DetectorCurve_Tag != null)
				{
					gf.FillRectangle(backBrush, clippedRectangle);
				}
				else
				{
					gf.FillRectangle(backBrush, clippedRectangle);
				}
			}

			DisplayedCurve displayedCurve = null;
			
			for(int index = 0; index < usedDisplayedCurveList.Count; index ++)
			{
				displayedCurve = usedDisplayedCurveList[index];

				// An axis is drawn only when both its curve and axis are shown and the clip
				// touches its strip; && stops DisplayAxis from running otherwise.
				if(displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed
					&& clippedRectangle.IntersectsWith(displayedCurve.locatedRectangle)
					&& ! displayedCurve.DisplayAxis(gf, detectorData))
				{
					detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
					return false;
				}

				// A GPC calibration curve is not drawn while the sequence's standards are not
				// ordered by concentration; its axis has already been drawn above.
				if(displayedCurve.purpose == DisplayedCurve.enum_Purposes.GPC_CaliCurve)
				{
					Sequence sequence = (Sequence)detectorData.Get_ParentObject("Sequence");

					if(! sequence.standards.CheckIfConcentrationOrdered_GPC())
						continue;
				}

				if(displayedCurve.CurveDisplayed)
				{
					displayedCurve.pictureBox_DetectorCurve_Tag = pictureBox_DetectorCurve_Tag;

					// Curves are drawn when the clip touches the plot area, not their own strip.
					if(clippedRectangle.IntersectsWith(usedDisplayedCurveList.locatedRectangle))
						displayedCurve.DisplayCurve(gf, clippedRectangle, detectorData, primaryScreen_Bounds);
				}
			}

			// The time axis is painted last and only when shown; a failure releases the mutex
			// before returning false.
			if(usedDisplayedCurveList.TimeAxisDisplayed && clippedRectangle.IntersectsWith(usedDisplayedCurveList.displayedTimeAxis.locatedRectangle)
				&& ! usedDisplayedCurveList.displayedTimeAxis.DisplayAxis(gf, detectorData))
			{
				detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
				return false;
			}

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
			return true;
		}

        /// <summary>
        /// Variant of PaintObjects_DisplayedCurveList with a plain white background instead of the
        /// gradient and without the GPC calibration check; the same mutex is held and released on
        /// each return.
        /// </summary>
        public static bool PaintObjects_DisplayedCurveList_CEO_GraphicsMetafile(DisplayedCurveList displayedCurveList,
            PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag,
            Graphics gf, Rectangle clippedRectangle, DetectorData detectorData, Rectangle primaryScreen_Bounds)
        {
            DisplayedCurveList usedDisplayedCurveList = null;

            if (displayedCurveList != null)
                usedDisplayedCurveList = displayedCurveList;
            else
                usedDisplayedCurveList = detectorData.displayedCurveList;


            DetectorDataList detectorDataList = (DetectorDataList)detectorData.parent;
            detectorDataList.tobeExclusivelyUsed.WaitOne();

            if (clippedRectangle.IntersectsWith(usedDisplayedCurveList.locatedRectangle))
            {
                gf.FillRectangle(new SolidBrush(Color.White), clippedRectangle);
            }

            DisplayedCurve displayedCurve = null;

            for (int index = 0; index < usedDisplayedCurveList.Count; index++)
            {
                displayedCurve = usedDisplayedCurveList[index];

                if (displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed
                    && clippedRectangle.IntersectsWith(displayedCurve.locatedRectangle)
                    && !displayedCurve.DisplayAxis(gf, detectorData))
                {
                    detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                    return false;
                }

                if (displayedCurve.CurveDisplayed)
                {
                    displayedCurve.pictureBox_DetectorCurve_Tag = pictureBox_DetectorCurve_Tag;

                    if (clippedRectangle.IntersectsWith(usedDisplayedCurveList.locatedRectangle))
                        displayedCurve.DisplayCurve(gf, clippedRectangle, detectorData, primaryScreen_Bounds);
                }
            }

            if (usedDisplayedCurveList.TimeAxisDisplayed && clippedRectangle.IntersectsWith(usedDisplayedCurveList.displayedTimeAxis.locatedRectangle)

                && !usedDisplayedCurveList.displayedTimeAxis.DisplayAxis(gf, detectorData))
            {
                detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                return false;
            }

            detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
            return true;
        }

        /// <summary>
        /// Paints a device monitor view without taking the mutex. Each shown axis and curve is
        /// drawn, curves against the primary screen's bounds, then a frame and the time axis, which
        /// is drawn whenever the clip touches its strip regardless of TimeAxisDisplayed.
        /// </summary>
        public static bool PaintObjects_DisplayedCurveList(
            PictureBox_DeviceMonitorCurve_Tag pictureBox_DeviceMonitorCurve_Tag, 
			Graphics gf, Rectangle clippedRectangle, DetectorData detectorData) 
		{
			Pen pen = new Pen(new SolidBrush(Color.Black), 1);

			for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
			{
				DisplayedCurve displayedCurve = detectorData.displayedCurveList[index];

				if( displayedCurve.CurveDisplayed&& displayedCurve.AxisDisplayed 
					&& clippedRectangle.IntersectsWith(displayedCurve.locatedRectangle)
					&& ! displayedCurve.DisplayAxis(gf, detectorData))
					return false;

				if(displayedCurve.CurveDisplayed && clippedRectangle.IntersectsWith(detectorData.displayedCurveList.locatedRectangle))
					displayedCurve.DisplayCurve(gf, clippedRectangle, detectorData, 
										Screen.PrimaryScreen.Bounds);
			}

			// The one-pixel black frame around the plot area is drawn after the curves, so it
			// stays on top of them.
			if(clippedRectangle.IntersectsWith(detectorData.displayedCurveList.locatedRectangle))
				gf.DrawRectangle(pen, detectorData.displayedCurveList.locatedRectangle);

			if(clippedRectangle.IntersectsWith(detectorData.displayedCurveList.displayedTimeAxis.locatedRectangle)
				&& ! detectorData.displayedCurveList.displayedTimeAxis.DisplayAxis(gf, detectorData))
				return false;

			return true;
		}

		/// <summary>
		/// Shows position tips for point. With partialDisplay false both the curve axes and the
		/// time axis get one; with it true the flag picks the curve axes (true) or the time axis
		/// (false). Exceptions are swallowed and the mutex is released after.
		/// </summary>
		public static void Display_PositionTips(DetectorData detectorData, Point point, 
				bool partialDisplay, bool displayedCurveList_or_displayedTimeAxis)
		{
			DetectorDataList detectorDataList = (DetectorDataList)detectorData.parent;
			detectorDataList.tobeExclusivelyUsed.WaitOne();

			try
			{
				if ((!partialDisplay)
					|| displayedCurveList_or_displayedTimeAxis)
				{
					for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
					{
						if(detectorData.displayedCurveList[index].CurveDisplayed
							&& detectorData.displayedCurveList[index].AxisDisplayed)
							
							detectorData.displayedCurveList[index].Display_PositionTip(point);
					}
				}

				if((!partialDisplay)
					|| !displayedCurveList_or_displayedTimeAxis)
				{
					if(detectorData.displayedCurveList.TimeAxisDisplayed)
						detectorData.displayedCurveList.displayedTimeAxis.Display_PositionTip(point);
				}
			}
			catch(Exception)
			{
			}
			detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
		}
		
		/// <summary>
		/// Asks each shown curve whether point hits a peak path to draw; the returned value is the
		/// one from the last curve reached, false when no curve is shown.
		/// </summary>
		public static bool CheckToDisplayPeak_DrawPath(Graphics gf, Rectangle clippedRectangle, 
			DetectorData detectorData, Point point, SelectedObjectList selectedObjectList) 
		{
			bool returnBool = false;

			try
			{
				for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
				{
					if(detectorData.displayedCurveList[index].CurveDisplayed)
						returnBool = detectorData.displayedCurveList[index].CheckToDisplayPeak_DrawPath(gf, 
							clippedRectangle, detectorData, point, selectedObjectList);
				}
			}
			catch(Exception)
			{
			}

			return returnBool;
		}

		/// <summary>
		/// Collects the objects under point into a new list without a parent, which each shown
		/// curve adds to; toToggleSelection is passed on. After an exception the list holds what
		/// was gathered so far.
		/// </summary>
		public static SelectedObjectList CheckToSelectPointedObjects(Graphics gf, Rectangle clippedRectangle, 
			DetectorData detectorData, Point point, bool toToggleSelection) 
		{
			SelectedObjectList selectedObjectList = new SelectedObjectList(null);

			try
			{
				for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
				{
					if(detectorData.displayedCurveList[index].CurveDisplayed)
						detectorData.displayedCurveList[index].CheckToSelectPointedObjects(gf, 
							clippedRectangle, detectorData, point, selectedObjectList, toToggleSelection);
				}
			}
			catch(Exception)
			{
			}
			return selectedObjectList;
		}

		/// <summary>
		/// Passes the changed peak to each shown curve for redrawing; exceptions are swallowed.
		/// </summary>
		public static void CheckToUpdatePeak(Graphics gf, Rectangle clippedRectangle, 
									DetectorData detectorData, Peak peak, Rectangle primaryScreen_Bounds) 
		{
            try
			{
                for (int index = 0; index < detectorData.displayedCurveList.Count; index++)
				{
					if(detectorData.displayedCurveList[index].CurveDisplayed)
						detectorData.displayedCurveList[index].CheckToUpdatePeak(gf, 
							clippedRectangle, detectorData, peak, primaryScreen_Bounds);
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Each shown curve excludes its own selected peaks; an exception stops the loop silently.
		/// </summary>
		public static void CheckToExcludeSelectedPeaks(Graphics gf, Rectangle clippedRectangle, 
			DetectorData detectorData) 
		{
			try
			{
				for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
				{
					if(detectorData.displayedCurveList[index].CurveDisplayed)
						detectorData.displayedCurveList[index].CheckToExcludeSelectedPeaks(gf, 
							clippedRectangle, detectorData);
				}
			}
			catch(Exception)
			{
			}
		}

        /// <summary>
        /// Each shown curve accepts its own selected peaks; an exception stops the loop silently.
        /// </summary>
        public static void CheckToAcceptSelectedPeaks(Graphics gf, Rectangle clippedRectangle,
            DetectorData detectorData)
        {
            try
            {
                for (int index = 0; index < detectorData.displayedCurveList.Count; index++)
                {
                    if (detectorData.displayedCurveList[index].CurveDisplayed)
                        detectorData.displayedCurveList[index].CheckToAcceptSelectedPeaks(gf,
                            clippedRectangle, detectorData);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes peaks through each shown curve while holding the sequence's
        /// usingUserSerialization mutex; exceptions are swallowed and the mutex is released
        /// afterwards.
        /// </summary>
        public static void CheckToRemovePeaks(Graphics gf, Rectangle clippedRectangle,
			DetectorData detectorData) 
		{
			Sequence sequence = (Sequence)detectorData.Get_ParentObject("Sequence");

			sequence.usingUserSerialization.WaitOne();	// ensure that backuping data already all be loaded!!!
			try
			{
				for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
				{
					if(detectorData.displayedCurveList[index].CurveDisplayed)
						detectorData.displayedCurveList[index].CheckToRemovePeaks(gf, 
							clippedRectangle, detectorData);
				}
			}
			catch(Exception)
			{
			}
			sequence.usingUserSerialization.ReleaseMutex();
		}

		/// <summary>
		/// Sums the selected peak counts of the shown curves; no mutex and no exception handling.
		/// </summary>
		public static int GetSelectedPeakCount(DetectorData detectorData) 
		{
			int returnInt = 0;

			for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
			{
				if(detectorData.displayedCurveList[index].CurveDisplayed)
					returnInt += detectorData.displayedCurveList[index].GetSelelectedPeakCount(detectorData);
			}
			return returnInt;
		}

		/// <summary>
		/// Adds selected peaks as standard components through the detector's own curve only: the
		/// condition matches just the shown curve whose index equals detectorData.IndexInList and
		/// whose purpose is 0. The selected peak count and last added component are passed by
		/// reference into that call, which fills the returned list.
		/// </summary>
		public static System.Collections.ArrayList AddToStandardComponentList(Graphics gf, Rectangle clippedRectangle, 
					DetectorData detectorData, ref bool added_stdComponet_fixedTimeRange) 
		{
			// A plain list, so that the sequence's list stays each added component's owner list.
			System.Collections.ArrayList newAddedStdComponetList = new System.Collections.ArrayList();

			try
			{
				int selectedPeakCount = GetSelectedPeakCount(detectorData);
				StdComponet lastAddedStdComponet = null;

                int index;
				// The for has no braces, so only the add call belongs to the loop; the grid
				// refresh below runs once afterwards.
				for( index = 0; index < detectorData.displayedCurveList.Count; index ++)
					if(detectorData.IndexInList == index 
						&& detectorData.displayedCurveList[index].CurveDisplayed
						&& detectorData.displayedCurveList[index].purpose == 0)
							detectorData.displayedCurveList[index].AddToStandardComponentList(gf, 
								clippedRectangle, detectorData, selectedPeakCount, ref lastAddedStdComponet, ref added_stdComponet_fixedTimeRange, ref newAddedStdComponetList);

					Sequence sequence = (Sequence)detectorData.Get_ParentObject("Sequence");

					// The form is recognised by type name before the cast; with any other form or
					// none, no grid is refreshed.
					if(sequence.LinkedForm != null && sequence.LinkedForm.GetType().Name == "Sequence_Form")
					{
						Sequence_Form sequenceForm = (Sequence_Form)sequence.LinkedForm;

						if (sequenceForm.sequence_UserControl.stdComponetList_UserControl != null)
						{
                            sequenceForm.sequence_UserControl.stdComponetList_UserControl.gridControl_StdComponetList.DataSource = null;
							sequenceForm.sequence_UserControl.stdComponetList_UserControl.DO_Load_gridControl_StdComponetList();
						}

						if (sequenceForm.sequence_UserControl.stdLevelList_StdSamples_UserControl != null)
						{
							sequenceForm.sequence_UserControl.stdLevelList_StdSamples_UserControl.gridControl_SampleList.DataSource = null;
							sequenceForm.sequence_UserControl.stdLevelList_StdSamples_UserControl.DO_Load_gridControl_SampleList();
						}
						if (sequenceForm.sequence_UserControl.stdLevelList_StdComponets_UserControl != null)
						{
							sequenceForm.sequence_UserControl.stdLevelList_StdComponets_UserControl.gridControl_StdComponetList.DataSource = null;
							sequenceForm.sequence_UserControl.stdLevelList_StdComponets_UserControl.DO_Load_gridControl_StdComponetList();
						}

                        // Calculations are updated only after all three grids have been reloaded.
                        sequence.CheckToUpdate_stdComponetList_Calculations(sequenceForm.sequence_UserControl);
					}

			}
			catch(Exception)
			{
				// Any failure is shown in a message box and the components added so far are still
				// returned.
				MessageBox.Show("Exception ee  --- public static void AddToStandardComponentList");
			}
			return newAddedStdComponetList;
		}

		/// <summary>
		/// Adds selected peaks as GPC unknown components through every shown curve, collecting each
		/// non-null result; lastAddedStdComponet and the fixed-time-range flag carry from one
		/// curve's call to the next. Only the unknown-component grid is refreshed, and failures go
		/// to a message box.
		/// </summary>
		public static System.Collections.ArrayList AddToGPCUnkownComponentList(Graphics gf, Rectangle clippedRectangle, 
			DetectorData detectorData, ref bool added_stdComponet_fixedTimeRange) 
		{
			System.Collections.ArrayList newAddedStdComponetList = new System.Collections.ArrayList();

			try
			{
				int selectedPeakCount = GetSelectedPeakCount(detectorData);
				StdComponet lastAddedStdComponet = null;

                int index;
                for (index = 0; index < detectorData.displayedCurveList.Count; index++)
                {
                    if (detectorData.displayedCurveList[index].CurveDisplayed )
                    {
                        StdComponet addedStdComponet = detectorData.displayedCurveList[index].AddToGPCUnkownComponentList(
                            gf, clippedRectangle, detectorData, selectedPeakCount, ref lastAddedStdComponet, ref added_stdComponet_fixedTimeRange);

                        if(addedStdComponet != null)
                            newAddedStdComponetList.Add(addedStdComponet);
                    }
                }

                    Sequence sequence = (Sequence)detectorData.Get_ParentObject("Sequence");

					if(sequence.LinkedForm != null && sequence.LinkedForm.GetType().Name == "Sequence_Form")
					{
						Sequence_Form sequenceForm = (Sequence_Form)sequence.LinkedForm;

						if (sequenceForm.sequence_UserControl.stdComponetList_Unkown_UserControl != null)
						{
							sequenceForm.sequence_UserControl.stdComponetList_Unkown_UserControl.gridControl_StdComponetList.DataSource = null;
							sequenceForm.sequence_UserControl.stdComponetList_Unkown_UserControl.DO_Load_gridControl_StdComponetList();
						}
					}

			}
			catch(Exception)
			{
                MessageBox.Show("Exception ee  --- public static void AddToStandardComponentList");
			}
			return newAddedStdComponetList;
		}
		
		/// <summary>
		/// Asks shown curves in order to add a new peak at point. The first true ends the search
		/// with true; a false with something already in selectedObjectList ends it with false;
		/// otherwise the next curve is asked. Exceptions give false.
		/// </summary>
		public static bool CheckToAddNewPeakToPointedDetectorData(Graphics gf, Rectangle clippedRectangle, 
			DetectorData detectorData, Point point, SelectedObjectList selectedObjectList) 
		{
			try
			{
				for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
				{
					if(detectorData.displayedCurveList[index].CurveDisplayed)
					{
						if(detectorData.displayedCurveList[index].
								CheckToAddNewPeakToPointedDetectorData(gf, 
								clippedRectangle, detectorData, point, selectedObjectList))
							return true;
						else
						{
							if(selectedObjectList.Count > 0)
								return false;
						}
					}
				}
			}
			catch(Exception)
			{
			}
			return false;
		}

		/// <summary>
		/// Only the first shown curve is asked; its answer is returned and later curves are never
		/// reached. No shown curve or an exception gives false.
		/// </summary>
		public static bool CheckToAddNewPeak_StartPointMarked(Graphics gf, Rectangle clippedRectangle, 
				DetectorData detectorData, Point point, SelectedObjectList selectedObjectList) 
		{
			try
			{
				for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
				{
					if(detectorData.displayedCurveList[index].CurveDisplayed)
						return detectorData.displayedCurveList[index].CheckToAddNewPeak_StartPointMarked(gf, 
							clippedRectangle, detectorData, point, selectedObjectList);
				}
			}
			catch(Exception)
			{
			}
			return false;
		}

		/// <summary>
		/// As with the start point, only the first shown curve is asked and its answer returned.
		/// </summary>
		public static bool CheckToAddNewPeak_EndPointMarked(Graphics gf, Rectangle clippedRectangle, 
				DetectorData detectorData, Point point, SelectedObjectList selectedObjectList) 
		{
			try
			{
				for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
				{
					if(detectorData.displayedCurveList[index].CurveDisplayed)
						return detectorData.displayedCurveList[index].CheckToAddNewPeak_EndPointMarked(gf, 
							clippedRectangle, detectorData, point, selectedObjectList);
				}
			}
			catch(Exception)
			{
			}
			return false;
		}

		/// <summary>
		/// Each shown curve adds its displayed object for the given usage; exceptions are
		/// swallowed.
		/// </summary>
		public static void AddDisplayedObject(Graphics gf, Rectangle clippedRectangle, 
				DetectorData detectorData, DisplayedObject.enum_Usage usage) 
		{
			try
			{
				for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
				{
					if(detectorData.displayedCurveList[index].CurveDisplayed)
						detectorData.displayedCurveList[index].AddDisplayedObject(gf, 
							clippedRectangle, detectorData, usage);
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Hides position tips on every shown axis and on the shown time axis, under the mutex;
		/// unlike Display_PositionTips no exception is caught.
		/// </summary>
		public static void Invisible_PositionTips(DetectorData detectorData) 
		{
			DetectorDataList detectorDataList = (DetectorDataList)detectorData.parent;
			detectorDataList.tobeExclusivelyUsed.WaitOne();

			for(int index = 0; index < detectorData.displayedCurveList.Count; index ++)
			{
				if(detectorData.displayedCurveList[index].CurveDisplayed
					&& detectorData.displayedCurveList[index].AxisDisplayed)
					
					detectorData.displayedCurveList[index].Invisible_PositionTip();
			}
			
			if(detectorData.displayedCurveList.TimeAxisDisplayed)
				detectorData.displayedCurveList.displayedTimeAxis.Invisible_PositionTip();

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
		}

		/// <summary>
		/// Builds the peak label from the curve's enabled fields and fits it into a band from
		/// startTopPosition_Calculated to bottomPosition, both first clamped to 0..allowedLength.
		/// The band grows first by moving its start towards 0, then by moving its bottom towards
		/// allowedLength; only if the label still does not fit is the font shrunk. The adjusted
		/// band and the label go back through the ref parameters.
		/// </summary>
		public static Font CalculateVerticalFontHeightFrom_PrimaryScreen_Bounds_And_AllowedLength(
			Graphics gf, Peak peak, int allowedLength, ref int startTopPosition_Calculated,
			ref int bottomPosition, Rectangle primaryScreen_Bounds, DisplayedCurve displayedCurve,
			ref string peakDataToDraw)
		{
			DisplayedCurveList displayedCurveList = (DisplayedCurveList)displayedCurve.Get_ParentObject("DisplayedCurveList");

			if(startTopPosition_Calculated<0)
				startTopPosition_Calculated = 0;
			if(startTopPosition_Calculated >  allowedLength)
				startTopPosition_Calculated =  allowedLength;

			if(bottomPosition < 0)
				bottomPosition = 0;
			if(bottomPosition > allowedLength)
				bottomPosition = allowedLength;
			
			// The scaled size is the list font's size times screen height over 768; for example a
			// 9-point font on a 1080-pixel-high screen gives (int)(9 × 1.40625) = 12. It is used
			// only by the shrinking step.
			float zoomValueBasedon_1024_768_Screen = (float)primaryScreen_Bounds.Height / (float)768; 

			if(primaryScreen_Bounds.Height == 1949)
				zoomValueBasedon_1024_768_Screen *= (float)2; 
			
			SizeF sizeF;

			int allowedFontPointSize = (int)(displayedCurveList.font.SizeInPoints * zoomValueBasedon_1024_768_Screen);
			Font returnFont = null;

			// Parts are joined with ", " in a fixed order: number in brackets, time to 2 places,
			// name, area and height to 3 places, then concentration by area and by height joined
			// with " : ". Example: number 3 and time 4.567 give "(3), 4.57".
			peakDataToDraw = "";

			if(displayedCurve.peakNumberDisplayed)
				peakDataToDraw += "(" + peak.IndexInList_Filtered_FromAll_1_Based.ToString() + ")";
			if(displayedCurve.peakTimeDisplayed)
			{
				if(peakDataToDraw != "")
					peakDataToDraw += ", ";
				peakDataToDraw += Math.Round(peak.Time, 2).ToString();
			}
				
			if(displayedCurve.peakNameDisplayed)
			{
				if(peakDataToDraw != "")
					peakDataToDraw += ", ";
				peakDataToDraw += peak.Name.ToString();
			}

			if(displayedCurve.peakAreaDisplayed)
			{
				if(peakDataToDraw != "")
					peakDataToDraw += ", ";
				peakDataToDraw += Math.Round(peak.Area, 3).ToString();
			}
			if(displayedCurve.peakHeightDisplayed)
			{
				if(peakDataToDraw != "")
					peakDataToDraw += ", ";
				peakDataToDraw += Math.Round(peak.Height, 3).ToString();
			}
			if(displayedCurve.peakConcentrationDisplayed)
			{
				if(peakDataToDraw != "")
					peakDataToDraw += ", ";
				peakDataToDraw += Math.Round(peak.Assay_ByArea, 3).ToString();
				peakDataToDraw += " : " + Math.Round(peak.Assay_ByHeight, 3).ToString();
			}

			// The label starts at the list font's family, size and style; only the last step makes
			// smaller fonts.
			returnFont = new Font(displayedCurveList.font.FontFamily, 
					displayedCurveList.font.SizeInPoints, 
					displayedCurveList.font.Style);

			bool bandStillNotFirstEdged = false;

			// Step one moves the start up a pixel at a time until the measured width is under the
			// band's length, or until the start reaches 0.
			for(; ; )
			{
				sizeF = gf.MeasureString(peakDataToDraw, returnFont);

				if(sizeF.Width < bottomPosition - startTopPosition_Calculated)
				{
					// edged by bottomPosition - startTopPosition_Calculated
					bandStillNotFirstEdged = true;
					break;
				}

				if(startTopPosition_Calculated > 0)
				{
					startTopPosition_Calculated = startTopPosition_Calculated - 1;
				}
				else
				{
					break;
				}
			}

			// Step two runs only without a fit, when the start is already 0, and moves the bottom
			// down until the label fits or the bottom reaches allowedLength.
			if(! bandStillNotFirstEdged)
				for(; ; )
				{
					sizeF = gf.MeasureString(peakDataToDraw, returnFont);
                    int delta = (int)(bottomPosition - startTopPosition_Calculated);
					if (sizeF.Width < delta)
					{
						// edged by bottomPosition - startTopPosition_Calculated
						bandStillNotFirstEdged = true;
						break;
					}

					if(bottomPosition < allowedLength)
					{
						bottomPosition = bottomPosition + 1;
					}
					else
					{
						break;
					}
				}

			// Step three uses the whole 0 to allowedLength band and lowers the size from one below
			// the scaled size until the label fits; when the size reaches 1 the loop ends and that
			// font is returned unmeasured.
			if(! bandStillNotFirstEdged)
			{
				// then reduce pointSize
				bottomPosition = allowedLength;
				
				do
				{       

					sizeF = gf.MeasureString(peakDataToDraw, returnFont);
					int delta = (int)(bottomPosition - startTopPosition_Calculated);
					if (sizeF.Width < delta)
					{
						// edged by bottomPosition - startTopPosition_Calculated
						break;
					}
					
					allowedFontPointSize--;

					returnFont = new Font(displayedCurveList.font.FontFamily, 
						allowedFontPointSize, 
						displayedCurveList.font.Style);

				}while(allowedFontPointSize != 1);
			}
			
			return returnFont;
			
		}

 
        /// <summary>
        /// Draws an image into drawedRectangleF for a displayed object, a page index item or a
        /// combined item, told apart by runtime type name. Each fills the rectangle with its own or
        /// its parent DisplayedObject's BackColor, and only a DisplayedObject can ask for a black
        /// frame. The image keeps its aspect ratio; when it cannot be loaded, a red message and a
        /// red frame mark the place.
        /// </summary>
        public static void DisplayImage(object ownerObject, RectangleF drawedRectangleF, Graphics gf, Rectangle primaryScreen_Bounds, 
			Printings.enum_DisplaySurface displaySurface)
		{
			Sequence sequence = null;
			MainForm mainForm = null;
			string imageFileName = "";
			bool needSurroundingRectangle = true;

			if((ownerObject.GetType()).Name == "DisplayedObject")
			{
				DisplayedObject displayedObject = (DisplayedObject)ownerObject;
				sequence = (Sequence)displayedObject.Get_ParentObject("Sequence");
				mainForm = (MainForm)displayedObject.Get_ParentObject("MainForm");
				imageFileName = displayedObject.imageFileName;
				needSurroundingRectangle = displayedObject.NeedSurroundingRectangle;

				gf.FillRectangle(new SolidBrush(displayedObject.BackColor), drawedRectangleF);
			}
			else if((ownerObject.GetType()).Name == "PageIndexItem")
			{
				PageIndexItem pageIndexItem = (PageIndexItem)ownerObject;
				DisplayedObject displayedObject = (DisplayedObject)pageIndexItem.Get_ParentObject("DisplayedObject");
				sequence = (Sequence)pageIndexItem.Get_ParentObject("Sequence");
				mainForm = (MainForm)pageIndexItem.Get_ParentObject("MainForm");
				imageFileName = pageIndexItem.imageFileName;
				needSurroundingRectangle = false;

				gf.FillRectangle(new SolidBrush(displayedObject.BackColor), drawedRectangleF);
			}
			else if((ownerObject.GetType()).Name == "CombinedDisplayedObjectItem")
			{
				CombinedDisplayedObjectItem  combinedDisplayedObjectItem = (CombinedDisplayedObjectItem)ownerObject;
				DisplayedObject displayedObject = (DisplayedObject)combinedDisplayedObjectItem.Get_ParentObject("DisplayedObject");
				sequence = (Sequence)combinedDisplayedObjectItem.Get_ParentObject("Sequence");
				mainForm = (MainForm)combinedDisplayedObjectItem.Get_ParentObject("MainForm");
				imageFileName = combinedDisplayedObjectItem.imageFileName;
				needSurroundingRectangle = false;

				gf.FillRectangle(new SolidBrush(displayedObject.BackColor), drawedRectangleF);
			}

			// The file is looked for in the folder named after the sequence first, then in the
			// Images folder under systemDirectory.
			Image image = MainForm.Image_FromFile(sequence.Name + @"\" + imageFileName);
			
			if(image == null)
				image = MainForm.Image_FromFile(mainForm.systemDirectory + @"\Images\" + imageFileName);

			if(image != null)
			{
				Rectangle imageRectangle = MaintainRectangleReatioFromProvidedRectangle(
					(float)image.Size.Width / (float)image.Size.Height, 
					new Rectangle((int)(drawedRectangleF.Left), 
									(int)(drawedRectangleF.Top), 
									(int)(drawedRectangleF.Width),
									(int)(drawedRectangleF.Height)));
				
				gf.DrawImage(image, imageRectangle);
				if(needSurroundingRectangle)
				{
					Pen pen_surrounding = new Pen(new SolidBrush(Color.Black), 1);
					
					gf.DrawRectangle(pen_surrounding, drawedRectangleF.Left, 
							drawedRectangleF.Top,
							drawedRectangleF.Width, drawedRectangleF.Height);
						
				}
			}
			else
			{
				// Without a file name the placeholder shows the New Image phrase; with one, it
				// names the path that could not be loaded under the sequence folder.
				string outputString = "";
				if(imageFileName != "")
				{
					outputString = "!!! " + mainForm.phraseList["File not available"] + ": " + sequence.Name + @"\" + imageFileName; 
				}
				else
				{
					outputString = mainForm.phraseList["New Image"]; 
				}

				// Arial from 72 pixels down, keeping the first size whose text fits both sides of
				// the rectangle; at 6 the loop stops without measuring.
				int stepPixelIndex = 72;
				Font font = null;

				for(;;)
				{ 
					font = new Font("Arial", stepPixelIndex, 
						0, GraphicsUnit.Pixel, ((System.Byte)(136)));
					if(stepPixelIndex == 6)
						break;
					SizeF sizeF = gf.MeasureString(outputString,
						font);
					if((sizeF.Width < drawedRectangleF.Width 
						 && sizeF.Height < drawedRectangleF.Height))
						break;

					stepPixelIndex -= 1;
				}

				// The text is drawn with a fresh font of the size the search settled on.
				Font font1 = new Font("Arial", stepPixelIndex, 
					0, GraphicsUnit.Pixel, ((System.Byte)(136)));

				gf.DrawString(outputString, font1, 
					new SolidBrush(Color.Red),drawedRectangleF);

				Pen pen = new Pen(new SolidBrush(Color.Red), 1);

				gf.DrawRectangle(pen, drawedRectangleF.Left, 
               drawedRectangleF.Top,
					drawedRectangleF.Width, drawedRectangleF.Height);
			}
		}

		/// <summary>
		/// Draws one calibration marker in a square fitted inside bounds and inset by one pixel;
		/// outlines use a 2-pixel pen, filled shapes a solid brush, and a value outside the switch
		/// draws nothing.
		/// </summary>
		public static void DrawIcon_CaliIcon(Graphics gf, Rectangle bounds, DisplayedCurve.enum_CaliIconType caliIconType, Color color)
		{
			Rectangle rec = MaintainRectangleReatioFromProvidedRectangle(1, bounds);
			rec = new Rectangle(rec.Left + 1, rec.Top + 1, rec.Width - 2, rec.Height - 2);
			GraphicsPath graphicsPath;
			Point point0;
			GraphicsPath filledPath;
			Point point1;

			switch(caliIconType)
			{
				case DisplayedCurve.enum_CaliIconType.Cicle:
					gf.DrawEllipse(new Pen(color, 2), rec.Left, rec.Top, rec.Width, rec.Height);
					break;

				case DisplayedCurve.enum_CaliIconType.FilledCicle:
					gf.FillEllipse(new SolidBrush(color), rec.Left, rec.Top, rec.Width, rec.Height);
					break;

				// The triangle has its apex at the top middle and its base along the bottom edge;
				// the filled case builds the same path.
				case DisplayedCurve.enum_CaliIconType.Triangular:
					graphicsPath = new GraphicsPath();
					point0 = new Point((int)(rec.Left + rec.Width / 2f), rec.Top);
					graphicsPath.AddLine(point0, new Point(rec.Left, rec.Bottom));
					graphicsPath.AddLine(new Point(rec.Left, rec.Bottom), new Point(rec.Right, rec.Bottom));
					graphicsPath.AddLine(new Point(rec.Right, rec.Bottom), point0);
					gf.DrawPath(new Pen(color, 2), graphicsPath);
					break;

				case DisplayedCurve.enum_CaliIconType.FilledTriangular:
					filledPath = new GraphicsPath();
					point1 = new Point((int)(rec.Left + rec.Width / 2f), rec.Top);
					filledPath.AddLine(point1, new Point(rec.Left, rec.Bottom));
					filledPath.AddLine(new Point(rec.Left, rec.Bottom), new Point(rec.Right, rec.Bottom));
					filledPath.AddLine(new Point(rec.Right, rec.Bottom), point1);
					gf.FillPath(new SolidBrush(color), filledPath);
					break;

				case DisplayedCurve.enum_CaliIconType.Square:
					gf.DrawRectangle(new Pen(color, 2), rec.Left, rec.Top, rec.Width, rec.Height);
					break;

				case DisplayedCurve.enum_CaliIconType.FilledSquare:
					gf.FillRectangle(new SolidBrush(color), rec.Left, rec.Top, rec.Width, rec.Height);
					break;
			}
		}

		/// <summary>
		/// Renders a blue marker on a 50 by 50 bitmap. The fitted square for bounds (2, 2, 46, 46)
		/// comes out as (2, 3, 46, 45) and is inset to (3, 4, 44, 43). The caller owns the returned
		/// bitmap.
		/// </summary>
		public static Image GetSmallCaliIconImage(DisplayedCurve.enum_CaliIconType caliIconType)
		{
			Bitmap image = new Bitmap(50, 50);
			Graphics gf = Graphics.FromImage(image);
			DrawIcon_CaliIcon(gf, new Rectangle(2, 2, 46, 46), caliIconType, Color.Blue);

			return image;
		}

		/// <summary>
		/// Sizes a marker at 5 percent of the largest square fitting the picture box, at least 5
		/// pixels, centred on center. Example: a 400 by 300 box fits a 300-wide square, giving 15;
		/// centre (100, 80) yields (92, 72, 15, 15). An 80-wide square would give 4, raised to 5.
		/// </summary>
		public static Rectangle Calc_CaliIcon_Rectangle(PointF center, Rectangle pictureBoxRectangle)
		{
			Rectangle rect = MaintainRectangleReatioFromProvidedRectangle(1, pictureBoxRectangle);
			int guessedHeight = -1;
			if(rect.Size.Width * 5/100.0 >= 5)
				guessedHeight = (int)(rect.Size.Width * 5/100.0);
			else
				guessedHeight = 5;
	
			return new Rectangle((int)(center.X - guessedHeight / 2f),
				(int)(center.Y - guessedHeight / 2f), guessedHeight, guessedHeight);
		
		}

	}
}
