/*
 * Static geometry, layout, paint and interaction helpers for the detector-curve display:
 * normalizing rectangles, fitting aspect ratios, converting between ratio and pixel rectangles,
 * and picking fonts. ReArrangeLayOut_DisplayedCurveList assigns locatedRectangle and
 * translateMatrix to each shown curve axis, the plot area and the time axis. The paint, tip and
 * range methods then test against those rectangles, so layout must run before them. Several
 * methods walk detectorData.displayedCurveList while holding the
 * tobeExclusivelyUsed_displayedCurveList mutex and handle the time axis after releasing it. The
 * disposal helper nulls the controls that the layout creates, so a later layout builds them again.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CaliCurve
{
    /// <summary>
    /// Summary description for GraphicRelateds.
    /// </summary>
    public class GraphicRelateds
    {
        public GraphicRelateds()
        {
        }

        public enum enum_CEO_CopyFormat
        {
            DetectorData,
            DetectorData_MultiSelected,
        }

        /// <summary>
        /// 计算并按大小排序用指定两点所确定的矩形
        /// </summary>
        static public Rectangle GetNormalizedRectangle(int point0_X, int point0_Y, int point1_X, int point1_Y)
        {
            int left, top, right, buttom;

            // Example: (30,5) and (10,20) give left 10, right 30, top 5 and bottom 20, so the
            // result is Rectangle(10,5,20,15). Equal coordinates give a zero width or height.
            if (point0_X < point1_X)
            {
                left = point0_X; right = point1_X;
            }
            else
            {
                left = point1_X; right = point0_X;
            }

            if (point0_Y < point1_Y)
            {
                top = point0_Y; buttom = point1_Y;
            }
            else
            {
                top = point1_Y; buttom = point0_Y;
            }

            return new Rectangle(left, top, right - left, buttom - top);
        }

        /// <summary>
        /// 满足画 线性图片 之纵横比
        /// </summary>
        static public Rectangle MaintainRectangleReatioFromProvidedRectangle(float sourceRectangleReatio, Rectangle drawedRectangle)
        {
            Rectangle retangle = new Rectangle(drawedRectangle.Left, drawedRectangle.Top,
                drawedRectangle.Width, drawedRectangle.Height);

            // A zero Height makes this ratio infinite or NaN.
            float provided_ReatioValue = (float)drawedRectangle.Width / (float)drawedRectangle.Height;

            // Example: ratio 2 in a 100×100 rectangle fits the width, giving height 50, and moves
            // Y down by (100-50)/2 = 25.
            if (sourceRectangleReatio > provided_ReatioValue)
            {
                retangle.Width = drawedRectangle.Width;
                retangle.Height = (int)((Single)drawedRectangle.Width / sourceRectangleReatio);
                // retangle.Top still equals drawedRectangle.Top here, so the offset is measured
                // from the original top.
                retangle.Y = retangle.Top + (int)((drawedRectangle.Height - retangle.Height) / 2);
            }
            else
            {
                retangle.Height = drawedRectangle.Height;
                retangle.Width = (int)((Single)drawedRectangle.Height * sourceRectangleReatio);
                retangle.X = retangle.Left + (int)((drawedRectangle.Width - retangle.Width) / 2);
            }

            // Both branches end with Y one pixel lower than the centered position.
            retangle.Y = retangle.Y + 1;

            return retangle;
        }

        /// <summary>
        /// Get Rectangle from RectangleF_LocationRatio
        /// </summary>
        static public Rectangle GetLocationRectangle(Rectangle boundingRectangle, RectangleF rectangleF_LocationRatio)
        {
            float left_Float =
                (Single)boundingRectangle.Left + boundingRectangle.Width * rectangleF_LocationRatio.Left;
            float top_Float =
                (Single)boundingRectangle.Top + boundingRectangle.Height * rectangleF_LocationRatio.Top;

            float right_Float =
                (Single)boundingRectangle.Left + boundingRectangle.Width * rectangleF_LocationRatio.Width;
            float buttom_Float =
                (Single)boundingRectangle.Top + boundingRectangle.Height * rectangleF_LocationRatio.Height;

            // Casting to int truncates toward zero, so fractional pixels are dropped from each
            // edge separately.
            return new Rectangle((int)left_Float, (int)top_Float,
                (int)(right_Float - left_Float), (int)(buttom_Float - top_Float));
        }

        /// <summary>
        /// Get LocationRatio from locationRectangle
        /// </summary>
        static public RectangleF SetLocationRatio_RectangleF(Rectangle boundingRectangle, Rectangle newLocationRectangle)
        {
            Single left = (Single)(newLocationRectangle.Left - boundingRectangle.Left) / boundingRectangle.Width;
            Single top = (Single)(newLocationRectangle.Top - boundingRectangle.Top) / boundingRectangle.Height;

            Single right = (Single)(newLocationRectangle.Right - boundingRectangle.Left) / boundingRectangle.Width;
            Single buttom = (Single)(newLocationRectangle.Bottom - boundingRectangle.Top) / boundingRectangle.Height;

            return new RectangleF(left, top, right, buttom);
        }

        /// <summary>
        /// 获得能够载入给定区域的最大的 字体
        /// <para>根据给定区域与字符所占区域的比例</para>
        /// 默认字体使用的是 Arial 字体
        /// </summary>
        static public Font GetFont(Graphics gf, Rectangle rectangle, string drawedString, int minFontHeight, Font referencedFont)
        {
            int fontHeight = 72;

            Font font = null;
            while (true)
            {
                if (referencedFont != null)
                    font = new Font(referencedFont.FontFamily.Name, fontHeight, referencedFont.Style,
                        GraphicsUnit.Pixel, 136);
                else
                    font = new Font("Arial", fontHeight, FontStyle.Regular, GraphicsUnit.Pixel, 136);

                // When minFontHeight is 72 or more, the 72-pixel font is returned without
                // measuring.
                if (fontHeight <= minFontHeight)
                    return font;

                SizeF drawedStringDimension_Size = gf.MeasureString(drawedString, font);

                if ((drawedStringDimension_Size.Width < rectangle.Width &&
                   drawedStringDimension_Size.Height < rectangle.Height) || fontHeight <= minFontHeight)
                    return font;

                // A new Font object is created on each pass, so the cost grows with the gap
                // between 72 and the fitting size.
                fontHeight -= 1;
            }
        }



        /// <summary>
        /// Lays out a calibration curve list: axis strips of the shown axes left and right (each
        /// as wide as GetWidthOfOneAxis gives for a 12 px font), the plot area between them and
        /// the time (x) axis strip below. With a tag, each shown axis gets its scroll bar, position
        /// tip and zoom buttons on the tag's picture box; with a display object, the curves and
        /// the time axis refer to it for redrawing.
        /// </summary>
        static public void ReArrangeLayOut_DisplayedCurveList(DisplayedCurveList displayedCurveList,
            PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag, System.Windows.Forms.PictureBox pictureBox_ToDisplay, Graphics gf,
            ChromManager.DisplayedObject displayedObject, Rectangle providedRectangle, DetectorData detectorData)
        {
            // With no list passed, detectorData's list is used, so detectorData must then be
            // non-null.
            DisplayedCurveList usedDisplayedCurveList = displayedCurveList != null ? displayedCurveList : detectorData.displayedCurveList;
            // Without a tag there is no host picture box. Rectangles and matrices are still set,
            // but no controls are created or moved.
            System.Windows.Forms.PictureBox host = pictureBox_DetectorCurve_Tag != null ? pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve : null;
            // Example: a measured axis width of 40 in a 150-pixel-wide area is capped at 150/5 =
            // 30.
            int width = GetWidthOfOneAxis(gf, 12);
            if (width > providedRectangle.Width / 5)
                width = providedRectangle.Width / 5;
            // The time axis strip below the plot is as tall as one vertical axis strip is wide.
            int timeAxisHeight = width;
            // These totals count the width already taken by axis strips on each side.
            int left = 0, right = 0;
            for (int i = 0; i < usedDisplayedCurveList.Count; i++)
            {
                DisplayedCurve displayedCurve = usedDisplayedCurveList[i];
                displayedCurve.pictureBox_DetectorCurve_Tag = pictureBox_DetectorCurve_Tag;
                displayedCurve.displayedObject = displayedObject;
                // A curve whose line or axis is hidden loses its controls and takes no strip
                // width.
                if (!displayedCurve.CurveDisplayed || !displayedCurve.AxisDisplayed)
                {
                    displayedCurve.DisposeZommingAndScrollingControls();
                    continue;
                }
                Rectangle located;
                // Left axes stack inward from the left edge and right axes inward from the right
                // edge, and each strip stops above the time strip. Example: two left axes 30 wide
                // starting at x 0 sit at x 0 and x 30, leaving left at 60.
                if (displayedCurve.AxisLocatedLeft) { located = new Rectangle(providedRectangle.Left + left, providedRectangle.Top, width, providedRectangle.Height - timeAxisHeight); left += width; }
                else { located = new Rectangle(providedRectangle.Right - right - width, providedRectangle.Top, width, providedRectangle.Height - timeAxisHeight); right += width; }
                displayedCurve.locatedRectangle = located;
                // The matrix shifts drawing in strip-local coordinates to the strip's top-left
                // corner.
                displayedCurve.translateMatrix = new Matrix();
                displayedCurve.translateMatrix.Translate(located.Left, located.Top);
                // Runs after locatedRectangle is set, so the mapping uses the new strip.
                displayedCurve.UpdateMappingData();
                if (host == null)
                    continue;
                // Controls sit at the inner edge of a left axis and in the right half of a right
                // axis.
                int controlsLeft = displayedCurve.AxisLocatedLeft ? located.Left + 1 : located.Left + located.Width / 2 + 1;
                // Example: a strip 30 wide and 200 tall gives min(30/2-2, 200/10) = 13 for the
                // button side; the side is never below 2.
                int side = Math.Max(2, Math.Min(located.Width / 2 - 2, located.Height / 10));
                // Controls are created only once, while the field is null, and later layouts just
                // move them; handlers are attached only at creation.
                if (displayedCurve.vScrollBar == null)
                {
                    displayedCurve.vScrollBar = new System.Windows.Forms.VScrollBar();
                    host.Controls.Add(displayedCurve.vScrollBar);
                    displayedCurve.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(displayedCurve.vScrollBar_Scroll);
                }
                // The vertical scroll bar fills the bottom fifth of the strip.
                displayedCurve.vScrollBar.Location = new Point(controlsLeft, located.Bottom - located.Height / 5);
                displayedCurve.vScrollBar.Size = new Size(side, located.Height / 5);
                // The setup is called a second time when the first call returns false; the second
                // result is not checked.
                if (!displayedCurve.SetData_vScrollBar())
                    displayedCurve.SetData_vScrollBar();
                if (displayedCurve.pictureBox_Slider == null)
                {
                    displayedCurve.pictureBox_Slider = new System.Windows.Forms.PictureBox();
                    displayedCurve.pictureBox_Slider.BackColor = Color.LightYellow;
                    displayedCurve.pictureBox_Slider.Visible = false;
                    host.Controls.Add(displayedCurve.pictureBox_Slider);
                }
                // The tip font is rebuilt on every layout at a quarter of the strip width, with a
                // minimum of 3 pixels.
                displayedCurve.pictureBox_Slider_Font = new Font("Arial", Math.Max(3, located.Width / 4), FontStyle.Regular, GraphicsUnit.Pixel, 136);
                if (displayedCurve.simpleButton_ZoomIn == null)
                {
                    displayedCurve.simpleButton_ZoomIn = NewZoomButton(host, "CEO_ZoomIn.bmp", detectorData);
                    displayedCurve.simpleButton_ZoomIn.Click += new EventHandler(displayedCurve.simpleButton_ZoomIn_Click);
                }
                // Zoom-in sits at the top of the strip and zoom-out directly below it, both
                // squares of the computed side.
                displayedCurve.simpleButton_ZoomIn.Bounds = new Rectangle(controlsLeft, located.Top, side, side);
                if (displayedCurve.simpleButton_ZoomOut == null)
                {
                    displayedCurve.simpleButton_ZoomOut = NewZoomButton(host, "CEO_ZoomOut.bmp", detectorData);
                    displayedCurve.simpleButton_ZoomOut.Click += new EventHandler(displayedCurve.simpleButton_ZoomOut_Click);
                }
                displayedCurve.simpleButton_ZoomOut.Bounds = new Rectangle(controlsLeft, located.Top + side, side, side);
            }
            // The plot takes the width left between the strips. Example: width 400 with 60 on the
            // left and 30 on the right gives a plot 310 wide starting 60 pixels in.
            Rectangle plot = new Rectangle(providedRectangle.Left + left, providedRectangle.Top, providedRectangle.Width - left - right, providedRectangle.Height - timeAxisHeight);
            usedDisplayedCurveList.locatedRectangle = plot;
            usedDisplayedCurveList.translateMatrix = new Matrix();
            usedDisplayedCurveList.translateMatrix.Translate(plot.Left, plot.Top);
            DisplayedTimeAxis displayedTimeAxis = usedDisplayedCurveList.displayedTimeAxis;
            // The time strip lies directly under the plot and has the same left edge and width.
            Rectangle timeRectangle = new Rectangle(plot.Left, plot.Bottom, plot.Width, timeAxisHeight);
            displayedTimeAxis.locatedRectangle = timeRectangle;
            displayedTimeAxis.translateMatrix = new Matrix();
            displayedTimeAxis.translateMatrix.Translate(timeRectangle.Left, timeRectangle.Top);
            displayedTimeAxis.pictureBox_DetectorCurve_Tag = pictureBox_DetectorCurve_Tag;
            displayedTimeAxis.displayedObject = displayedObject;
            displayedTimeAxis.UpdateMappingData();
            if (host == null)
                return;
            // The side is half the time strip height minus 2, and at least 2.
            int sideT = Math.Max(2, timeRectangle.Height / 2 - 2);
            if (displayedTimeAxis.hScrollBar == null)
            {
                displayedTimeAxis.hScrollBar = new System.Windows.Forms.HScrollBar();
                host.Controls.Add(displayedTimeAxis.hScrollBar);
                displayedTimeAxis.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(displayedTimeAxis.hScrollBar_Scroll);
            }
            // The horizontal scroll bar takes the rightmost tenth of the strip, in its lower half.
            displayedTimeAxis.hScrollBar.Bounds = new Rectangle(timeRectangle.Right - timeRectangle.Width / 10, timeRectangle.Top + timeRectangle.Height / 2 + 1, timeRectangle.Width / 10, sideT);
            if (!displayedTimeAxis.SetData_hScrollBar())
                displayedTimeAxis.SetData_hScrollBar();
            if (displayedTimeAxis.pictureBox_Slider == null)
            {
                displayedTimeAxis.pictureBox_Slider = new System.Windows.Forms.PictureBox();
                displayedTimeAxis.pictureBox_Slider.BackColor = Color.LightYellow;
                displayedTimeAxis.pictureBox_Slider.Visible = false;
                host.Controls.Add(displayedTimeAxis.pictureBox_Slider);
            }
            displayedTimeAxis.pictureBox_Slider_Font = new Font("Arial", Math.Max(3, timeRectangle.Height / 4), FontStyle.Regular, GraphicsUnit.Pixel, 136);
            if (displayedTimeAxis.simpleButton_ZoomIn == null)
            {
                displayedTimeAxis.simpleButton_ZoomIn = NewZoomButton(host, "CEO_ZoomIn.bmp", detectorData);
                displayedTimeAxis.simpleButton_ZoomIn.Click += new EventHandler(displayedTimeAxis.simpleButton_ZoomIn_Click);
            }
            // Zoom-in and zoom-out sit side by side at the left end of the lower half of the
            // strip.
            displayedTimeAxis.simpleButton_ZoomIn.Bounds = new Rectangle(timeRectangle.Left, timeRectangle.Top + timeRectangle.Height / 2 + 1, sideT, sideT);
            if (displayedTimeAxis.simpleButton_ZoomOut == null)
            {
                displayedTimeAxis.simpleButton_ZoomOut = NewZoomButton(host, "CEO_ZoomOut.bmp", detectorData);
                displayedTimeAxis.simpleButton_ZoomOut.Click += new EventHandler(displayedTimeAxis.simpleButton_ZoomOut_Click);
            }
            displayedTimeAxis.simpleButton_ZoomOut.Bounds = new Rectangle(timeRectangle.Left + sideT, timeRectangle.Top + timeRectangle.Height / 2 + 1, sideT, sideT);
        }

        /// <summary>
        /// Finds the main form through the detector's parent chain and loads the image from its
        /// Images folder; if no form is found, the button has no image. The button is added to the
        /// host before it is returned.
        /// </summary>
        static DevExpress.XtraEditors.SimpleButton NewZoomButton(System.Windows.Forms.PictureBox host, string imageFileName, DetectorData detectorData)
        {
            ChromManager.MainForm mainForm = (ChromManager.MainForm)detectorData.Get_ParentObject("MainForm");
            DevExpress.XtraEditors.SimpleButton simpleButton = new DevExpress.XtraEditors.SimpleButton();
            if (mainForm != null)
                simpleButton.Image = ChromManager.MainForm.Image_FromFile(mainForm.systemDirectory + @"\Images\" + imageFileName);
            host.Controls.Add(simpleButton);
            return simpleButton;
        }

        /// <summary>
        /// 获得显示一个坐标轴所需要占用的水平线空间
        /// <para>第一个参数是 Graphics，用来担保测量所使用的 字体尺寸 参考的是同一 Graphics</para>
        /// 默认字体使用的是 Arial 字体
        /// </summary>
        static public int GetWidthOfOneAxis(Graphics gf, int fontHeight)
        {
            Font font = null;
            string testString = "test";

            font = new Font("Arial", fontHeight, FontStyle.Regular, GraphicsUnit.Pixel, 136);

            SizeF drawedStringDimension_Size = gf.MeasureString(testString, font);

            Single fontHeightFound = drawedStringDimension_Size.Height;

            return (int)(((fontHeightFound * 10) / 8) * 2);
        }



        /// <summary>
        /// 更新屏幕表格区所选定的新区域所导致的 所有 DisplayedCurve 坐标轴刻度
        /// </summary>
        static public void UpdateDisplayedDataRanges(PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag,
            Rectangle selectedRectangle)
        {
            DetectorData detectorData = pictureBox_DetectorCurve_Tag.detectorData;

            detectorData.tobeExclusivelyUsed_displayedCurveList.WaitOne();
            for (int i = 0; i < detectorData.displayedCurveList.Count; i++)
            {
                DisplayedCurve displayedCurve = detectorData.displayedCurveList[i];
                if (displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed)
                {
                    displayedCurve.UpdateDisplayedDataRange(selectedRectangle);
                }
            }
            detectorData.tobeExclusivelyUsed_displayedCurveList.ReleaseMutex();
            detectorData.displayedCurveList.displayedTimeAxis.UpdateDisplayedDataRange(selectedRectangle);
        }

        /// <summary>
        /// 里外所有轴向上向下扩展指定倍数
        /// </summary>
        static public void ExpandDisplayedDataRanges(PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag, float factor)
        {
            DetectorData detectorData = pictureBox_DetectorCurve_Tag.detectorData;

            detectorData.tobeExclusivelyUsed_displayedCurveList.WaitOne();
            for (int i = 0; i < detectorData.displayedCurveList.Count; i++)
            {
                DisplayedCurve displayedCurve = detectorData.displayedCurveList[i];
                if (displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed)
                {
                    displayedCurve.ExpandDisplayedDataRange(factor);
                }
            }
            detectorData.tobeExclusivelyUsed_displayedCurveList.ReleaseMutex();
            detectorData.displayedCurveList.displayedTimeAxis.ExpandDisplayedDataRange(factor);
        }

        /// <summary>
        /// 里外所有轴向移动指定长度
        /// </summary>
        static public void TranslateDisplayedDataRanges(PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag, float x_displacement,
            float y_displacement)
        {
            DetectorData detectorData = pictureBox_DetectorCurve_Tag.detectorData;

            detectorData.tobeExclusivelyUsed_displayedCurveList.WaitOne();
            for (int i = 0; i < detectorData.displayedCurveList.Count; i++)
            {
                DisplayedCurve displayedCurve = detectorData.displayedCurveList[i];
                if (displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed)
                {
                    displayedCurve.TranslateDisplayedDataRange(y_displacement);
                }
            }
            detectorData.tobeExclusivelyUsed_displayedCurveList.ReleaseMutex();

            detectorData.displayedCurveList.displayedTimeAxis.TranslateDisplayedDataRange(x_displacement);
        }

        /// <summary>
        /// 所有 Displayed 坐标轴 均 未定稿的 前一次刻度值
        /// </summary>
        static public bool BackToPreviuosDisplayedDataRanges(DisplayedCurveList displayedCurveList)
        {
            bool inSecondBack = false;

            for (int i = 0; i < displayedCurveList.Count; i++)
            {
                DisplayedCurve displayedCurve = displayedCurveList[i];
                if (displayedCurve.CurveDisplayed)
                {
                    if (!displayedCurve.BackToPreviuosDisplayedDataRanges())
                        inSecondBack = true;
                }
            }

            if (displayedCurveList.TimeAxisDisplayed)
            {
                if (!displayedCurveList.displayedTimeAxis.BackToPreviuosDisplayedDataRanges())
                    inSecondBack = true;
            }

            if (inSecondBack)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Dispose the scroll bars, sliders and zoom buttons of all displayed curves and of the time axis
        /// </summary>
        static public void On_DetectorCurve_UserControl_Disposed(PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag,
            DetectorData detectorData)
        {
            try
            {
                detectorData.tobeExclusivelyUsed_displayedCurveList.WaitOne();
                for (int i = 0; i < detectorData.displayedCurveList.Count; i++)
                {
                    DisplayedCurve displayedCurve = detectorData.displayedCurveList[i];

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
                    if (displayedCurve.simpleButton_ZoomIn != null)
                    {
                        displayedCurve.simpleButton_ZoomIn.Dispose();
                        displayedCurve.simpleButton_ZoomIn = null;
                    }
                    if (displayedCurve.simpleButton_ZoomOut != null)
                    {
                        displayedCurve.simpleButton_ZoomOut.Dispose();
                        displayedCurve.simpleButton_ZoomOut = null;
                    }
                }
                detectorData.tobeExclusivelyUsed_displayedCurveList.ReleaseMutex();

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
                if (displayedTimeAxis.simpleButton_ZoomIn != null)
                {
                    displayedTimeAxis.simpleButton_ZoomIn.Dispose();
                    displayedTimeAxis.simpleButton_ZoomIn = null;
                }
                if (displayedTimeAxis.simpleButton_ZoomOut != null)
                {
                    displayedTimeAxis.simpleButton_ZoomOut.Dispose();
                    displayedTimeAxis.simpleButton_ZoomOut = null;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 面板显示 displayedCurveList 所有对象
        /// </summary>
        static public bool PaintObjects_DisplayedCurveList(DisplayedCurveList displayedCurveList,
            PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag, Graphics gf,
            Rectangle clippedRectangle, DetectorData detectorData, Rectangle primaryScreen_Bounds)
        {
            DetectorData _detectorData = detectorData;
            DisplayedCurveList _displayedCurveList = null;
            bool curveListLocked = false;
            if (displayedCurveList != null)
            {
                _displayedCurveList = displayedCurveList;
            }
            else
            {
                _displayedCurveList = _detectorData.displayedCurveList;
            }

            try
            {
                // The background fills clippedRectangle only when it overlaps the plot area.
                if (clippedRectangle.IntersectsWith(_displayedCurveList.locatedRectangle))
                    gf.FillRectangle(new SolidBrush(_displayedCurveList.BackColor), clippedRectangle); //backgroud

                DisplayedCurve displayedCurve = null;
                _detectorData.tobeExclusivelyUsed_displayedCurveList.WaitOne();
                curveListLocked = true;
                for (int i = 0; i < _displayedCurveList.Count; i++)
                {
                    displayedCurve = _displayedCurveList[i];

                    // A curve's axis is drawn only when its strip overlaps the clip area.
                    if (displayedCurve.CurveDisplayed && displayedCurve.AxisDisplayed &&
                        clippedRectangle.IntersectsWith(displayedCurve.locatedRectangle))
                        if (!displayedCurve.DisplayAxis(gf, _detectorData))
                        {
                            _detectorData.tobeExclusivelyUsed_displayedCurveList.ReleaseMutex();
                            return false;
                        }

                    // A curve's line is drawn whenever it is shown and the plot overlaps the clip
                    // area, even when its axis is hidden.
                    if (displayedCurve.CurveDisplayed)
                    {
                        displayedCurve.pictureBox_DetectorCurve_Tag = pictureBox_DetectorCurve_Tag;
                        if (clippedRectangle.IntersectsWith(_displayedCurveList.locatedRectangle))
                            displayedCurve.DisplayCurve(gf, clippedRectangle, _detectorData, primaryScreen_Bounds);
                    }
                }
                _detectorData.tobeExclusivelyUsed_displayedCurveList.ReleaseMutex();
                curveListLocked = false;

                // The time axis is drawn after the mutex is released.
                if (_displayedCurveList.TimeAxisDisplayed &&
                    clippedRectangle.IntersectsWith(_displayedCurveList.displayedTimeAxis.locatedRectangle))
                {
                    if (!_displayedCurveList.displayedTimeAxis.DisplayAxis(gf, _detectorData))
                        return false;
                }
            }
            catch (Exception)
            {
                if (curveListLocked)
                    _detectorData.tobeExclusivelyUsed_displayedCurveList.ReleaseMutex();
            }

            return true;
        }

        /// <summary>
        /// With partialDisplay false, tips are shown on both the curve axes and the time axis. With
        /// partialDisplay true, the flag picks the curve axes (true) or the time axis (false).
        /// </summary>
        static public void Display_PositionTips(DetectorData detectorData, Point point, bool partialDisplay,
            bool displayedCurveList_or_displayedTimeAxis)
        {
            bool curveListLocked = false;
            try
            {
                if (!partialDisplay || displayedCurveList_or_displayedTimeAxis)
                {
                    detectorData.tobeExclusivelyUsed_displayedCurveList.WaitOne();
                    curveListLocked = true;
                    for (int i = 0; i < detectorData.displayedCurveList.Count; i++)
                    {
                        if (detectorData.displayedCurveList[i].CurveDisplayed &&
                            detectorData.displayedCurveList[i].AxisDisplayed)
                        {
                            detectorData.displayedCurveList[i].Display_PositionTip(point);
                        }
                    }
                    detectorData.tobeExclusivelyUsed_displayedCurveList.ReleaseMutex();
                    curveListLocked = false;
                }

                if (!partialDisplay || !displayedCurveList_or_displayedTimeAxis)
                {
                    if (detectorData.displayedCurveList.TimeAxisDisplayed)
                    {
                        detectorData.displayedCurveList.displayedTimeAxis.Display_PositionTip(point);
                    }
                }
            }
            catch (Exception)
            {
                if (curveListLocked)
                    detectorData.tobeExclusivelyUsed_displayedCurveList.ReleaseMutex();
            }
        }

        /// <summary>
        /// Hides the tips on the same axes that Display_PositionTips shows them on; there is no try
        /// block here.
        /// </summary>
        static public void Invisible_PositionTips(DetectorData detectorData)
        {
            detectorData.tobeExclusivelyUsed_displayedCurveList.WaitOne();
            for (int i = 0; i < detectorData.displayedCurveList.Count; i++)
            {
                if (detectorData.displayedCurveList[i].CurveDisplayed &&
                    detectorData.displayedCurveList[i].AxisDisplayed)
                {
                    detectorData.displayedCurveList[i].Invisible_PositionTip();
                }
            }
            detectorData.tobeExclusivelyUsed_displayedCurveList.ReleaseMutex();

            if (detectorData.displayedCurveList.TimeAxisDisplayed)
            {
                detectorData.displayedCurveList.displayedTimeAxis.Invisible_PositionTip();
            }
        }

        static public void DrawIcon_CaliIcon(Graphics gf, Rectangle bounds,
            DisplayedCurve.enum_CaliIconType caliIconType, Color color)
        {
            // The icon area comes from ChromManager.GraphicRelateds and is shrunk by one pixel on
            // each side.
            Rectangle caliIcon_Rectangle = ChromManager.GraphicRelateds.MaintainRectangleReatioFromProvidedRectangle(1, bounds);
            caliIcon_Rectangle = new Rectangle(caliIcon_Rectangle.Left + 1, caliIcon_Rectangle.Top + 1,
                caliIcon_Rectangle.Width - 2, caliIcon_Rectangle.Height - 2);

            switch (caliIconType)
            {
                // Icon types not listed draw nothing.
                default:
                    break;
                case DisplayedCurve.enum_CaliIconType.Cicle:
                    gf.DrawEllipse(new Pen(color, 2), caliIcon_Rectangle.Left, caliIcon_Rectangle.Top,
                        caliIcon_Rectangle.Width, caliIcon_Rectangle.Height);
                    break;
                case DisplayedCurve.enum_CaliIconType.FilledCicle:
                    gf.FillEllipse(new SolidBrush(color), caliIcon_Rectangle.Left, caliIcon_Rectangle.Top,
                        caliIcon_Rectangle.Width, caliIcon_Rectangle.Height);
                    break;
                case DisplayedCurve.enum_CaliIconType.Triangular:
                    {
                        GraphicsPath graphicsPath = new GraphicsPath();
                        // Triangles have their apex at the top middle and their base along the
                        // bottom edge; outline shapes use a 2-pixel pen.
                        Point top = new Point((int)(caliIcon_Rectangle.Left + caliIcon_Rectangle.Width / 2f), caliIcon_Rectangle.Top);
                        graphicsPath.AddLine(top,
                            new Point(caliIcon_Rectangle.Left, caliIcon_Rectangle.Bottom));
                        graphicsPath.AddLine(new Point(caliIcon_Rectangle.Left, caliIcon_Rectangle.Bottom),
                            new Point(caliIcon_Rectangle.Right, caliIcon_Rectangle.Bottom));
                        graphicsPath.AddLine(new Point(caliIcon_Rectangle.Right, caliIcon_Rectangle.Bottom), top);

                        gf.DrawPath(new Pen(color, 2), graphicsPath);
                    }

                    break;
                case DisplayedCurve.enum_CaliIconType.FilledTriangular:
                    {
                        GraphicsPath graphicsPath = new GraphicsPath();
                        Point top = new Point((int)(caliIcon_Rectangle.Left + caliIcon_Rectangle.Width / 2f), caliIcon_Rectangle.Top);
                        graphicsPath.AddLine(top,
                            new Point(caliIcon_Rectangle.Left, caliIcon_Rectangle.Bottom));
                        graphicsPath.AddLine(new Point(caliIcon_Rectangle.Left, caliIcon_Rectangle.Bottom),
                            new Point(caliIcon_Rectangle.Right, caliIcon_Rectangle.Bottom));
                        graphicsPath.AddLine(new Point(caliIcon_Rectangle.Right, caliIcon_Rectangle.Bottom), top);

                        gf.FillPath(new SolidBrush(color), graphicsPath);
                    }
                    break;
                case DisplayedCurve.enum_CaliIconType.Square:
                    gf.DrawRectangle(new Pen(color, 2), caliIcon_Rectangle.Left, caliIcon_Rectangle.Top,
                        caliIcon_Rectangle.Width, caliIcon_Rectangle.Height);
                    break;
                case DisplayedCurve.enum_CaliIconType.FilledSquare:
                    gf.FillRectangle(new SolidBrush(color), caliIcon_Rectangle.Left, caliIcon_Rectangle.Top,
                        caliIcon_Rectangle.Width, caliIcon_Rectangle.Height);
                    break;
            }
        }

        static public Image GetSmallCaliIconImage(DisplayedCurve.enum_CaliIconType caliIconType)
        {
            // The icon is drawn in blue into a 46-pixel square inset 2 pixels inside the 50×50
            // bitmap.
            Bitmap bitmap = new Bitmap(50, 50);
            Graphics gf = Graphics.FromImage(bitmap);
            DrawIcon_CaliIcon(gf, new Rectangle(2, 2, 46, 46), caliIconType, System.Drawing.Color.Blue);

            return bitmap;
        }

        /// <summary>
        /// The square fitted by MaintainRectangleReatioFromProvidedRectangle has a side equal to
        /// the smaller dimension. The icon is 5% of that side, at least 5 pixels, and centered on
        /// center. Example: a 400×300 box gives 300×5/100 = 15, and center (100,100) gives
        /// Rectangle(92,92,15,15) after truncation.
        /// </summary>
        static public Rectangle Calc_CaliIcon_Rectangle(PointF center, Rectangle pictureBoxRectangle)
        {
            Rectangle pictureBox_DetectorCurve_Rectangle = MaintainRectangleReatioFromProvidedRectangle(1,
                pictureBoxRectangle);

            int caliIcon_Rect_Size = -1;
            if (pictureBox_DetectorCurve_Rectangle.Size.Width * 5 / 100f >= 5)
                caliIcon_Rect_Size = (int)(pictureBox_DetectorCurve_Rectangle.Size.Width * 5 / 100f);
            else
                caliIcon_Rect_Size = 5;

            return new Rectangle((int)(center.X - caliIcon_Rect_Size / 2f),
                (int)(center.Y - caliIcon_Rect_Size / 2f),
                caliIcon_Rect_Size, caliIcon_Rect_Size);
        }
    }
}
