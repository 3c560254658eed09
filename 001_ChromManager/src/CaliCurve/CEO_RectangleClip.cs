using System.Drawing;

namespace CaliCurve
{
    public class CEO_RectangleClip:ChromManager.MBRObj
    {
        public enum enum_GetClippedLineToDraw_Usages
        {
            Generics,
            BaseLineSection_Left,
            BaseLineSection_Right,
        }

        public RectangleF clipRectangleF;

        public void DrawLine(Graphics gf, Pen pen, float x1, float y1, float x2, float y2)
        {
            PointF pt1 = new PointF(x1, y1);
            PointF pt2 = new PointF(x2, y2);

            // Segments with both ends outside the clip area are never drawn, even when they cross
            // it.
            bool intercepted = true;

            if (PointF_Inside_RectangleF(pt1, clipRectangleF))
            {
                if (PointF_Inside_RectangleF(pt2, clipRectangleF))
                {
                    gf.DrawLine(pen, pt1, pt2);
                }
                else
                {
                    PointF interceptPointF = GetFirstInterceptedPointF(pt1, pt2, ref intercepted);
                    gf.DrawLine(pen, pt1, interceptPointF);

                }
            }
            else
            {
                if (PointF_Inside_RectangleF(pt2, clipRectangleF))
                {
                    PointF interceptPointF = GetFirstInterceptedPointF(pt1, pt2, ref intercepted);
                    gf.DrawLine(pen, interceptPointF, pt2);
                }
            }
        }

        public static bool PointF_Inside_RectangleF(PointF pointF, RectangleF rectangleF)
        {
            if (pointF.X >= rectangleF.Left && pointF.X <= rectangleF.Right &&
                pointF.Y >= rectangleF.Top && pointF.Y <= rectangleF.Bottom)
                return true;

            return false;
        }

        public static bool IsPointF_Between_PointFs_X_Range(PointF pt, PointF pt1, PointF pt2)
        {
            if (pt.X >= pt1.X && pt.X <= pt2.X)
                return true;

            return false;
        }

        public PointF GetFirstInterceptedPointF(PointF pt1, PointF pt2, ref bool intercepted)
        {
            // Slope-intercept form: a vertical segment divides by zero and gives an infinite or
            // NaN slope.
            float K = (pt2.Y - pt1.Y) / (pt2.X - pt1.X);

            float B = pt2.Y - K * pt2.X;

            intercepted = true;

            PointF interceptedPointF_Left = new PointF(clipRectangleF.Left, K * clipRectangleF.Left + B);
            // The range check assumes pt1.X is not greater than pt2.X; with reversed points no
            // edge passes and intercepted turns false. It also checks only X, so a point beyond
            // the top or bottom can still be accepted on a left or right edge.
            if (IsPointF_Between_PointFs_X_Range(interceptedPointF_Left, pt1, pt2))
                return interceptedPointF_Left;

            PointF interceptedPointF_Right = new PointF(clipRectangleF.Right, K * clipRectangleF.Right + B);
            if (IsPointF_Between_PointFs_X_Range(interceptedPointF_Right, pt1, pt2))
                return interceptedPointF_Right;

            PointF interceptedPointF_Top = new PointF((clipRectangleF.Top - B) / K, clipRectangleF.Top);
            if (IsPointF_Between_PointFs_X_Range(interceptedPointF_Top, pt1, pt2))
                return interceptedPointF_Top;

            PointF interceptedPointF_Bottom = new PointF((clipRectangleF.Bottom - B) / K, clipRectangleF.Bottom);
            if (IsPointF_Between_PointFs_X_Range(interceptedPointF_Bottom, pt1, pt2))
                return interceptedPointF_Bottom;

            intercepted = false;
            // When no edge matches, the left-edge point is returned anyway and intercepted is
            // false.
            return interceptedPointF_Left;
        }

        public PointF GetLeftAxisInterceptedPointF(PointF pt1, PointF pt2)
        {
            float K = (pt2.Y - pt1.Y) / (pt2.X - pt1.X);
            float B = pt2.Y - K * pt2.X;

            return new PointF(clipRectangleF.Left, K * clipRectangleF.Left + B);
        }

    }

}
