using System;
using System.ComponentModel;
using ChromManager;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace ChromManager
{
	/// <summary>
	/// The class exists so to facilitate the fast access to the 
	/// graphicsPath's owned objects. The elements aren't stored
	/// but it has an owned object to its linkedObject and
	/// get the whole thing needed to draw it, just by gettin
	/// the calculation information out of its original
	/// parents.
	/// </summary>
	public class CEO_GraphicsPath:MBRObj
	{
		//###################################
		//ENUMS############################
		//###################################
		public enum enum_Usage
		{
			Generic = 0,
			Derived,
			PumpFlowRate
		};
		/// <summary>
		/// Does nothing until the path has been added to a CEO_GraphicsPathList.
		/// </summary>
		public void OnRecordChanged()
		{
			if( OwnerList != null )
			{
				// IndexOf searches the whole list, so each change notice costs time in proportion
				// to the list's length.
				OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this) ));
			}
		}
		CEO_GraphicsPathList ownerList = null;

		internal CEO_GraphicsPathList OwnerList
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

		//The visual component Itself.
		//The user shall just ask it to be
        //rebuilt if the object is deleted,
        //or gets a new coordinate.
		public object linkedObject = null;
		public object parent = null;//could be a Peak - DerivedSample - etc...

		public enum_Usage usage = enum_Usage.Generic;
		/// <summary>
		/// The completed path, with its contents for drawing the respective peaks.
		/// </summary>
		public GraphicsPath graphicsPath = null;

		/// <summary>
		/// The bounded rect for this.graphicsPath
		/// </summary>
		public CEO_BoundRectF boundRect = null;

		/// <summary>
		/// The bounded cricle for this.graphicsPath
		/// </summary>
		public CEO_BoundCircleF boundCircle = null;

		/// <summary>
		/// Child paths. Reset goes through them, so a path that contains itself, directly or
		/// through other paths, recurses without end.
		/// </summary>
		public CEO_GraphicsPathList cEO_GraphicsPathList = null;

		public CEO_GraphicsPath(object parent, object linkedObject,  enum_Usage usage):base(parent)
		{
			this.graphicsPath = new GraphicsPath();
			this.boundRect = new CEO_BoundRectF(this);
			this.boundCircle = new CEO_BoundCircleF(this);
			// The child list gets this path as its parent. The child paths' OwnerList then points
			// at that list, not at the list that holds this path.
			this.cEO_GraphicsPathList = new CEO_GraphicsPathList(this);
			this.parent = parent;
			this.linkedObject = linkedObject;
			this.usage = usage;
		}
		
		/// <summary>
		/// Clears the figures of this path and of every child path. The bounding rectangle and
		/// circle are left as they are.
		/// </summary>
		public void Reset()
		{
			this.graphicsPath.Reset();
			for( int t = 0 ; t < cEO_GraphicsPathList.Count ; t++ )
			{
				cEO_GraphicsPathList[t].Reset();
			}
		}
	}
}
