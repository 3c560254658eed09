/*
 * Holds an axis-aligned box as separate left, top, right and bottom edges, and derives its size,
 * center offsets and drawing rectangles from them. Edge setters skip equal values and otherwise
 * notify the owning list, in the same way as the circle type. Width and Height use absolute
 * differences, so an edge pair given in either order still yields a positive size, while Left and
 * Top serve as the origin unchanged. MergeWith grows this box in place, and Expand returns a new
 * box with no owner.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;


namespace ChromManager
{
	/// <summary>
	/// Represents the boundaries of a Graphic Path
	/// with respect to its absolute locations.
	/// </summary>
	public class CEO_BoundRectF : MBRObj
	{
		public void OnRecordChanged()
		{
			if( OwnerList != null )
			{
				OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this) ));
			}
		}

		public float left = 0f;
		public float top = 0f;
		public float right = 0f;
		public float bottom = 0f;
		CEO_BoundRectFList ownerList = null;

		public CEO_BoundRectF(object parent):base(parent)
		{
		}

		public CEO_BoundRectF(object parent, float left, float top, float right, float bottom):base(parent)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}
		/// <summary>
		/// Converts from width-and-height form: a Rectangle at (10, 20) sized 30 by 40 gives right
		/// 40 and bottom 60.
		/// </summary>
		public CEO_BoundRectF(object parent, System.Drawing.Rectangle rectangle):base(parent)
		{
			this.left = rectangle.Left;
			this.top = rectangle.Top;
			this.right = rectangle.Left + rectangle.Width;
			this.bottom = rectangle.Top + rectangle.Height;
		}

		/// <summary>
		/// Each cast truncates toward zero, so Left 1.9 becomes 1 and a Width of 2.5 becomes 2.
		/// </summary>
		public System.Drawing.Rectangle GetRectangle()
		{
			return new Rectangle((int)Left, (int)Top, (int)Width, (int)Height);
		}
		internal CEO_BoundRectFList OwnerList
		{
			get
			{
				return ownerList;
			}
			set
			{
				ownerList = value;
			}
		}
		public float Left 
		{
			get
			{
				return this.left;
			}
			set
			{
				if( Left == value )
				{
					return;
				}
				else
				{
					left = value;

					OnRecordChanged();

				}
			}
		}
		public float Top 
		{
			get
			{
				return this.top;
			}
			set
			{
				if( Top == value )
				{
					return;
				}
				else
				{
					top = value;
					OnRecordChanged();

				}
			}
		}
		public float Right 
		{
			get
			{
				return this.right;
			}
			set
			{
				if( Right == value )
				{
					return;
				}
				else
				{
					right = value;
					OnRecordChanged();

				}
			}
		}
		public float Bottom 
		{
			get
			{
				return this.bottom;
			}
			set
			{
				if( Bottom == value )
				{
					return;
				}
				else
				{
					bottom = value;
					OnRecordChanged();

				}
			}
		}
		public float Width
		{
			get
			{
				// With Left 40 and Right 10 this is still 30, not -30.
				return Math.Abs((Left)-(Right));
			}
		}

		public float Height
		{
			get
			{
				return Math.Abs((Bottom)-(Top));
			}
		}

		public RectangleF RectangleF
		{
			get
			{
				return new RectangleF(Left, Top, Width, Height);
			}
		}

		/// <summary>
		/// This is an offset from Left, not an absolute coordinate; Expand adds it to Left to find
		/// the center.
		/// </summary>
		public float GetMiddlePoint_X_Displacement()
		{
			return (Width / 2);
		}
		public float GetMiddlePoint_Y_Displacement()
		{
			return (Height / 2);
		}
		/// <summary>
		/// Merges the dimensions of two Rects
		/// </summary>
		/// <param name="cEO_BoundF">the Rect to merge with</param>
		public void MergeWith(CEO_BoundRectF cEO_BoundF)
		{
			// Edges only ever move outward. Each edge that changes raises its own change event, so
			// one merge can raise up to four.
			if( cEO_BoundF.Left < this.Left )
			{
				this.Left = cEO_BoundF.Left;
			}
			if( cEO_BoundF.Right > this.Right )
			{
				this.Right = cEO_BoundF.Right;
			}
			if( cEO_BoundF.Top < this.Top )
			{
				this.Top = cEO_BoundF.Top;
			}
			if( cEO_BoundF.Bottom > this.Bottom )
			{
				this.Bottom = cEO_BoundF.Bottom;				
			}
		}
		public bool IntersectsWith(Rectangle normalizedRectangle)
		{
			RectangleF comparingRect = new RectangleF(Left, Top, Width, Height);
			return comparingRect.IntersectsWith(normalizedRectangle);
		}
		/// <summary>
		/// Points on an edge count as inside. With Left greater than Right, or Top greater than
		/// Bottom, no point can pass.
		/// </summary>
		public bool Inside(System.Drawing.Point point)
		{
			if(	point.X >= Left &&
				point.X <= Right &&
				point.Y >= Top &&
				point.Y <= Bottom )
				{
					return true;
				}
			return false;
		}
		/// <summary>
		/// Expands a rectangle center according to the factorical passed
		/// </summary>
		/// <param name="factor">The ratio that will multiply the vertix width and height</param>
		/// <returns>A new inflated cEO_BoundF</returns>
		public CEO_BoundRectF Expand(float factor)
		{
			// Scales about the center: the box 0,0 to 10,20 with factor 2 has center (5, 10) and
			// becomes -5,-10 to 15,30.
			float width = this.Width * factor;
			float height = this.Height * factor;
			PointF center = new PointF(
				this.Left + this.GetMiddlePoint_X_Displacement(),
				this.Top + this.GetMiddlePoint_Y_Displacement());

			CEO_BoundRectF inflated = new CEO_BoundRectF(null,
				center.X - width/2, 
				center.Y - height/2, 
				center.X + width/2, 
				center.Y + height/2);

			return inflated;
		}
	}
}
