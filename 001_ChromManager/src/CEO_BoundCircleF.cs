/*
 * Holds a circle as a center point and radius, and reports edits to the list that owns it. Each
 * property setter ignores a value equal to the current one; otherwise it stores the value and
 * calls OnRecordChanged, which raises an ItemChanged event on the owner list at this circle's
 * current index. Writing the public fields directly raises nothing.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Imaging;


namespace ChromManager
{
	/// <summary>
	/// Represents the boundaries of a Graphic Path
	/// with respect to its absolute locations.
	/// </summary>
	public class CEO_BoundCircleF: MBRObj
	{
		/// <summary>
		/// Does nothing while no list owns the circle. The index comes from a fresh IndexOf lookup
		/// on every call, so it follows any later moves within the list.
		/// </summary>
		public void OnRecordChanged()
		{
			if( OwnerList != null )
			{
				OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this) ));
			}
		}

		public float center_X = 0f;
		public float center_Y = 0f;
		public float radious = 0f;


		/// <summary>
		/// Set by the owning list when the circle is inserted or assigned, and cleared by its
		/// Clear.
		/// </summary>
		CEO_BoundCircleFList ownerList = null;

		public CEO_BoundCircleF(object parent):base(parent)
		{
		}

		public CEO_BoundCircleF(object parent, float center_X, float center_Y, float radious):base(parent)
		{
			this.center_X = center_X;
			this.center_Y = center_Y;
			this.radious = radious;
		}
		
		internal CEO_BoundCircleFList OwnerList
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
		public float Center_X 
		{
			get
			{
				return this.center_X;
			}
			set
			{
				if( Center_X == value )
				{
					return;
				}
				else
				{
					center_X = value;

					OnRecordChanged();

				}
			}
		}
		public float Center_Y 
		{
			get
			{
				return this.center_Y;
			}
			set
			{
				if( Center_Y == value )
				{
					return;
				}
				else
				{
					center_Y = value;
					OnRecordChanged();

				}
			}
		}
		public float Radious 
		{
			get
			{
				return this.radious;
			}
			set
			{
				if( Radious == value )
				{
					return;
				}
				else
				{
					radious = value;
					OnRecordChanged();

				}
			}
		}
	}
}
