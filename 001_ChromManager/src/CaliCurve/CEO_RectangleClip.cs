/*
 * Clips line segments to a stored rectangle and draws the visible part with GDI+.
 * GetClippedLineToDraw and the private ClipSegment both use the parametric Liang-Barsky method:
 * each of the four edges narrows the parameter interval [t0, t1] of the segment. DrawLine first
 * tests which ends lie inside. With both ends inside it draws the segment as is; with one end
 * inside it asks GetFirstInterceptedPointF for the edge crossing, found from the line equation y =
 * Kx + B; with both ends outside it uses ClipSegment. The only state the methods share is
 * clipRectangleF, which the constructor sets.
 */
using System;
using System.Drawing;

namespace CaliCurve
{
    /// <summary>
    /// The MBRObj base is given null as its parent argument.
    /// </summary>
    public class CEO_RectangleClip:ChromManager.MBRObj
    {
        public enum enum_GetClippedLineToDraw_Usages
        {
            Generics,
            BaseLineSection_Left,
            BaseLineSection_Right,
        }

        /// <summary>
        /// Every clip and inside test in this class is measured against this rectangle; points
        /// lying exactly on its edges count as inside.
        /// </summary>
        public RectangleF clipRectangleF;

        public CEO_RectangleClip(float x, float y, float width, float height) : base(null)
        {
            clipRectangleF = new RectangleF(x, y, width, height);
        }

        /// <summary>
        /// Clips the segment pt1-pt2 in place to the clip rectangle (Liang-Barsky). Returns true,
        /// and sets lineIgnored, when no part of it lies inside, so there is nothing to draw;
        /// clippedEndPointF gets the clipped second end.
        /// </summary>
        public bool GetClippedLineToDraw(ref PointF pt1, ref PointF pt2, ref bool lineIgnored, ref PointF clippedEndPointF, enum_GetClippedLineToDraw_Usages usage)
        {
            float dx = pt2.X - pt1.X, dy = pt2.Y - pt1.Y;
            float t0 = 0, t1 = 1;
            // Entries are for the left, right, top and bottom edges. The point at parameter t lies
            // on the inner side of edge i when t * p[i] <= q[i].
            float[] p = { -dx, dx, -dy, dy };
            float[] q = { pt1.X - clipRectangleF.Left, clipRectangleF.Right - pt1.X, pt1.Y - clipRectangleF.Top, clipRectangleF.Bottom - pt1.Y };
            lineIgnored = false;
            for (int i = 0; i < 4 && !lineIgnored; i++)
            {
                // A zero p means the segment runs parallel to this edge. A negative q then puts
                // the whole segment outside; otherwise this edge does not limit t.
                if (p[i] == 0)
                {
                    if (q[i] < 0) lineIgnored = true;
                    continue;
                }
                float t = q[i] / p[i];
                // A negative p marks an entering edge, which can only raise t0; a positive p marks
                // a leaving edge, which can only lower t1. Crossing the other bound means nothing
                // is visible. Example: segment (-10,5)-(10,5) in rectangle (0,0,20,20) gives t0 =
                // -10/-20 = 0.5 and t1 = 1, so the result is (0,5)-(10,5).
                if (p[i] < 0) { if (t > t1) lineIgnored = true; else if (t > t0) t0 = t; }
                else { if (t < t0) lineIgnored = true; else if (t < t1) t1 = t; }
            }
            if (lineIgnored)
                return true;
            // Both new ends are computed from the original pt1, so pt1 is overwritten only after
            // pt2. A zero-length segment inside the rectangle comes back unchanged.
            PointF start = new PointF(pt1.X + t0 * dx, pt1.Y + t0 * dy);
            pt2 = new PointF(pt1.X + t1 * dx, pt1.Y + t1 * dy);
            pt1 = start;
            clippedEndPointF = pt2;
            return false;
        }

        /// <summary>
        /// Draws only the part of the segment between the given points that lies within
        /// clipRectangleF.
        /// </summary>
        public void DrawLine(Graphics gf, Pen pen, float x1, float y1, float x2, float y2)
        {
            PointF pt1 = new PointF(x1, y1);
            PointF pt2 = new PointF(x2, y2);

            // Segments with both ends outside the clip area are drawn only over the part that
            // crosses it.
            bool intercepted = true;

            if (PointF_Inside_RectangleF(pt1, clipRectangleF))
            {
                if (PointF_Inside_RectangleF(pt2, clipRectangleF))
                {
                    gf.DrawLine(pen, pt1, pt2);
                }
                else
                {
                    // Here pt1 is inside and pt2 is outside, so the crossing found becomes the far
                    // end of the drawn line.
                    PointF interceptPointF = GetFirstInterceptedPointF(pt1, pt2, ref intercepted);
                    gf.DrawLine(pen, pt1, interceptPointF);

                }
            }
            else
            {
                if (PointF_Inside_RectangleF(pt2, clipRectangleF))
                {
                    // Here pt2 is inside, so the crossing becomes the near end and the line is
                    // drawn from it to pt2.
                    PointF interceptPointF = GetFirstInterceptedPointF(pt1, pt2, ref intercepted);
                    gf.DrawLine(pen, interceptPointF, pt2);
                }
                else
                {
                    // Copies are passed so ClipSegment's ref writes leave pt1 and pt2 untouched;
                    // nothing is drawn when it finds no visible part.
                    PointF clipped1 = pt1, clipped2 = pt2;
                    if (ClipSegment(ref clipped1, ref clipped2))
                        gf.DrawLine(pen, clipped1, clipped2);
                }
            }
        }

        /// <summary>
        /// Bounds are inclusive on all four sides.
        /// </summary>
        public static bool PointF_Inside_RectangleF(PointF pointF, RectangleF rectangleF)
        {
            if (pointF.X >= rectangleF.Left && pointF.X <= rectangleF.Right &&
                pointF.Y >= rectangleF.Top && pointF.Y <= rectangleF.Bottom)
                return true;

            return false;
        }

        /// <summary>
        /// Expects pt1.X &lt;= pt2.X. With the ends the other way round the result is false for any
        /// pt.
        /// </summary>
        public static bool IsPointF_Between_PointFs_X_Range(PointF pt, PointF pt1, PointF pt2)
        {
            if (pt.X >= pt1.X && pt.X <= pt2.X)
                return true;

            return false;
        }

        /// <summary>
        /// checkX picks the X or the Y coordinate for the range test. Min and Max accept the ends
        /// in either order, and the point must also lie inside the clip rectangle.
        /// </summary>
        private bool IsPointF_On_Segment_In_Clip(PointF pt, PointF pt1, PointF pt2, bool checkX)
        {
            float v = checkX ? pt.X : pt.Y, v1 = checkX ? pt1.X : pt1.Y, v2 = checkX ? pt2.X : pt2.Y;
            return v >= Math.Min(v1, v2) && v <= Math.Max(v1, v2) && PointF_Inside_RectangleF(pt, clipRectangleF);
        }

        /// <summary>
        /// Same Liang-Barsky edge test as GetClippedLineToDraw, but it returns true when part of
        /// the segment is visible and decides only after all four edges, by comparing t0 with t1.
        /// </summary>
        private bool ClipSegment(ref PointF pt1, ref PointF pt2)
        {
            float dx = pt2.X - pt1.X, dy = pt2.Y - pt1.Y;
            float t0 = 0f, t1 = 1f;
            float[] p = { -dx, dx, -dy, dy };
            float[] q = { pt1.X - clipRectangleF.Left, clipRectangleF.Right - pt1.X, pt1.Y - clipRectangleF.Top, clipRectangleF.Bottom - pt1.Y };
            for (int i = 0; i < 4; i++)
            {
                if (p[i] == 0f)
                {
                    if (q[i] < 0f) return false;
                    continue;
                }
                float t = q[i] / p[i];
                if (p[i] < 0f) { if (t > t0) t0 = t; }
                else if (t < t1) t1 = t;
            }
            if (t0 > t1) return false;
            PointF start = pt1;
            pt1 = new PointF(start.X + t0 * dx, start.Y + t0 * dy);
            pt2 = new PointF(start.X + t1 * dx, start.Y + t1 * dy);
            return true;
        }

        /// <summary>
        /// Tries the left, right, top and bottom edges in that order and returns the first crossing
        /// that lies within the segment's range and inside the rectangle. Example: pt1 (5,5), pt2
        /// (30,15), rectangle (0,0,20,20) gives K = 0.4 and B = 3. The left point (0,3) is outside
        /// X 5..30; the right point (20,11) is returned.
        /// </summary>
        public PointF GetFirstInterceptedPointF(PointF pt1, PointF pt2, ref bool intercepted)
        {
            // For a vertical segment K is infinite or NaN under float division, so the left and
            // right candidates fail the test and the top and bottom candidates, computed without
            // K, decide.
            float K = (pt2.Y - pt1.Y) / (pt2.X - pt1.X);

            float B = pt2.Y - K * pt2.X;

            intercepted = true;

            PointF interceptedPointF_Left = new PointF(clipRectangleF.Left, K * clipRectangleF.Left + B);
            // An edge point is accepted only when it lies within the segment's range, in either
            // direction, and inside the clip area.
            if (IsPointF_On_Segment_In_Clip(interceptedPointF_Left, pt1, pt2, true))
                return interceptedPointF_Left;

            PointF interceptedPointF_Right = new PointF(clipRectangleF.Right, K * clipRectangleF.Right + B);
            if (IsPointF_On_Segment_In_Clip(interceptedPointF_Right, pt1, pt2, true))
                return interceptedPointF_Right;

            PointF interceptedPointF_Top = new PointF(pt1.X + (clipRectangleF.Top - pt1.Y) / (pt2.Y - pt1.Y) * (pt2.X - pt1.X), clipRectangleF.Top);
            if (IsPointF_On_Segment_In_Clip(interceptedPointF_Top, pt1, pt2, false))
                return interceptedPointF_Top;

            PointF interceptedPointF_Bottom = new PointF(pt1.X + (clipRectangleF.Bottom - pt1.Y) / (pt2.Y - pt1.Y) * (pt2.X - pt1.X), clipRectangleF.Bottom);
            if (IsPointF_On_Segment_In_Clip(interceptedPointF_Bottom, pt1, pt2, false))
                return interceptedPointF_Bottom;

            // When no edge qualifies, intercepted is set to false and the left-edge candidate is
            // returned anyway.
            intercepted = false;
            return interceptedPointF_Left;
        }

        /// <summary>
        /// Returns where the infinite line through pt1 and pt2 meets x = Left, with no range or
        /// inside test. Example: (10,10)-(20,30) with Left 0 gives K = 2, B = -10 and the point
        /// (0,-10).
        /// </summary>
        public PointF GetLeftAxisInterceptedPointF(PointF pt1, PointF pt2)
        {
            float K = (pt2.Y - pt1.Y) / (pt2.X - pt1.X);
            float B = pt2.Y - K * pt2.X;

            return new PointF(clipRectangleF.Left, K * clipRectangleF.Left + B);
        }

    }

}
