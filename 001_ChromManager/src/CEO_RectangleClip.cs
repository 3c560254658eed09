using System;
using System.Drawing;
using System.Linq;
using System.Drawing.Drawing2D;
using DevExpress.XtraEditors.Controls;

namespace ChromManager
{
	/// <summary>
	/// Clips single line segments to clipRectangleF before drawing them.
	/// </summary>
	public class CEO_RectangleClip : MBRObj
	{
		//##########################################
		//Enums ###################################
		//##########################################
		public enum enum_GetClippedLineToDraw_Usages
		{
			Generics = 0,
			BaseLineSection_Left = 1,
			BaseLineSection_Right = 2
		};

		public RectangleF clipRectangleF;
		/// <summary>
		/// Draws only segments that have at least one end inside the rectangle. A segment with both
		/// ends outside is dropped, even if it crosses the rectangle.
		/// </summary>
		public void DrawLine(Graphics gf, Pen pen, float x1, float y1, float x2, float y2)
		{
			PointF pt1 = new PointF(x1, y1);
			PointF pt2 = new PointF(x2, y2);
			bool intercepted = true;
			if( PointF_Inside_RectangleF(pt1, clipRectangleF) )
			{
				if( PointF_Inside_RectangleF(pt2, clipRectangleF) )
				{
					gf.DrawLine(pen, pt1, pt2);
					return;
				}
				else
				{
					// The intercepted flag is not checked. When no edge is found, the left-edge
					// point is used.
					PointF pt3 = GetFirstInterceptedPointF(pt1, pt2, ref intercepted);
					gf.DrawLine(pen, pt1, pt3);

					return;
				}

			}
			else if( PointF_Inside_RectangleF(pt2, clipRectangleF) )
			{
				PointF pt4 = GetFirstInterceptedPointF(pt1, pt2, ref intercepted);
				gf.DrawLine(pen, pt4, pt2);
				return;
			}
		}

		public static bool PointF_Inside_RectangleF(PointF pointF, RectangleF rectangleF)
		{
			if( pointF.X >= rectangleF.Left &&
				pointF.X <= rectangleF.Right &&
				pointF.Y >= rectangleF.Top &&
				pointF.Y <= rectangleF.Bottom )
			{
				return true;
			}
			return false;
		}
		public static bool IsPointF_Between_PointFs_X_Range(PointF pt, PointF pt1, PointF pt2)
		{
			if( pt.X >= Math.Min(pt1.X, pt2.X) && pt.X <= Math.Max(pt1.X, pt2.X))
			{
				return true;
			}
			return false;
		}

		//get the first point that interceptes the rectangle boundary lines.
		public PointF GetFirstInterceptedPointF(PointF pt1, PointF pt2, ref bool intercepted)
		{
			//equation thinking
			// pt1.y = f(pt1.x) = slp * pt1.x + cut_y
			// pt2.y = f(pt2.x) = slp * pt2.x + cut_y
			// subtracting the time above it gets
			// (pt2.y - pt1.y) = slp * pt2.x - slp * pt1.x
			// (pt2.y - pt1.y) = slp * ( pt2.x - pt1.x ) , by distributive property
			// 1/(pt2.x - pt1.x) *  (pt2.y - pt1.y) = slp 
			if( pt1.X == pt2.X )
			{
				intercepted = true;
				return new PointF(pt1.X, Math.Max(pt1.Y, pt2.Y) > this.clipRectangleF.Bottom ? this.clipRectangleF.Bottom : this.clipRectangleF.Top);
			}
			float slp = (pt2.Y - pt1.Y) / (pt2.X - pt1.X);
			// substituing pt1.y = f(pt1.x) one gets
			// slp * pt1.x + cut_y = slp * pt2.x + cut_y 
			//ccy_y                    = slp * pt2.x + cut_y - slp * pt1.x
			//ccy_y                    = slp * (pt2.x - pt1.x) + cut_y
			// ccy_y                    = slp * Width + cut_y
			// ccy_y                    = slp * Width + pt2.y - slp * pt2.x

			float cut_y = pt2.Y - slp * pt2.X;

			intercepted = true;
			//they always the left side and the top side
			//being interrupted first

			PointF intercepted_Left = new PointF(this.clipRectangleF.Left, slp * clipRectangleF.Left + cut_y);
			if(	IsPointF_Between_PointFs_X_Range(intercepted_Left, pt1, pt2) && intercepted_Left.Y >= this.clipRectangleF.Top && intercepted_Left.Y <= this.clipRectangleF.Bottom )
			{
				return intercepted_Left;
			}
			PointF intercepted_Right = new PointF(this.clipRectangleF.Right, slp * clipRectangleF.Right + cut_y);
			if( IsPointF_Between_PointFs_X_Range(intercepted_Right, pt1, pt2) && intercepted_Right.Y >= this.clipRectangleF.Top && intercepted_Right.Y <= this.clipRectangleF.Bottom )
			{
				return intercepted_Right;
			}
			// With slope 0 this divides by zero. The X becomes infinite and fails the range test.
			PointF intercepted_Top = new PointF((this.clipRectangleF.Top - cut_y) / slp, this.clipRectangleF.Top);
			if( IsPointF_Between_PointFs_X_Range(intercepted_Top, pt1, pt2) )
			{
				return intercepted_Top;
			}
			PointF intercepted_Bottom = new PointF((this.clipRectangleF.Bottom - cut_y) / slp, this.clipRectangleF.Bottom);
			if( IsPointF_Between_PointFs_X_Range(intercepted_Bottom, pt1, pt2) )
			{
				return intercepted_Bottom;
			}
			intercepted = false;
			// The caller must read the intercepted flag, because this point is not on the segment.
			return intercepted_Left; //return any addres, the intercepted check will do fine
		}

		/// <summary>
		/// Gives the point where the segment's full line crosses the left edge, without checking
		/// whether it lies within the segment.
		/// </summary>
		public PointF GetLeftAxisInterceptedPointF(PointF pt1, PointF pt2)
		{
			float slp = (pt2.Y - pt1.Y) / (pt2.X - pt1.X);
			float cut_y = pt2.Y - slp * pt2.X;
			return new PointF(this.clipRectangleF.Left, slp * clipRectangleF.Left + cut_y);
		}
	}
}
