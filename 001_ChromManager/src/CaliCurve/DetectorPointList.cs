/*
 * Ordered collection of DetectorPoint values for one calibration plot, with list-change
 * notification for DevExpress grids and helpers that scan the points for extremes. The curve code
 * uses the time and response extremes to size axes and GPC ranges. GetNerestIndexInMatrix_Response
 * finds the point whose response is closest to a reference within an index range. Serialization
 * writes the count and then each point; unlike DetectorDataList, it writes no base state and keeps
 * no modified flag.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;

namespace CaliCurve
{
	/// <summary>
	/// Collection of a data of a line diagram for calibration curves
	/// </summary>
	public class DetectorPointList : ChromManager.CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		#region
		/// <summary>
		/// This event handler allows the built-in and custom controllers to be notified when collection 
		/// items are changed (see <see cref="DevExpress.Data.IXtraListNotify"/>).
		/// </summary>
		[field: NonSerialized]
		public event ListChangedEventHandler ListChanged;
		#endregion
		#region define constructors
		public DetectorPointList(object parent) : base(parent){}
		#endregion
		#region define Serialization functions
		public void Serialize(Stream stream, IFormatter formatter)
		{
			formatter.Serialize(stream, this.Count);
			for(int n=0; n<this.Count; n++)
			{
				this[n].Serialize(stream, formatter);
			}
		}
		/// <summary>
		/// Each point is added before it reads its fields, so it is already linked to this list
		/// while deserializing.
		/// </summary>
		public void DeSerialize(Stream stream, IFormatter formatter)
		{
			int length = (int)formatter.Deserialize(stream);
			this.Clear();
			for(int nIndex=0; nIndex<length; nIndex++)
			{
				this.Add(new DetectorPoint(this));
				this[nIndex].DeSerialize(stream, formatter);
			}
		}
		#endregion		
		#region define notify functions and events
		/// <summary>
		/// Sets the point's OwnerList so it can report changes; Add and Insert both reach this
		/// hook.
		/// </summary>
		protected override void OnInsertComplete(int index, object value) 
		{
			base.OnInsertComplete(index, value);
			
			DetectorPoint detectorPoint_forCaliCurve = value as DetectorPoint;
			if (detectorPoint_forCaliCurve != null) 
				detectorPoint_forCaliCurve.OwnerList = this;

			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		protected override void OnRemoveComplete(int index, object value) 
		{
			base.OnRemoveComplete(index, value);
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
		protected internal void OnRecordChanged(ListChangedEventArgs e) 
		{
			if(ListChanged != null) 
				ListChanged(this, e);
		}
		#endregion
		#region define separate function to set and get members
		public int Add(DetectorPoint detectorPoint)
		{
			int index = List.Add(detectorPoint);
			return index;
		}
		public bool Contains(DetectorPoint detectorPoint)
		{
			return List.Contains(detectorPoint);
		}
		public void Remove(DetectorPoint detectorPoint)
		{
			List.Remove(detectorPoint);
		}
		public void Clear()
		{
			List.Clear();
		}
		public void Insert(int index, DetectorPoint detectorPoint)
		{
			List.Insert(index, detectorPoint);
		}
		public int IndexOf(object value) 
		{
			return List.IndexOf(value);
		}		
		public DetectorPoint this[int index]
		{
			get
			{
				return ((DetectorPoint)(List[index]));
			}
			set
			{
				List[index] = value;
			}
		}
		/// <summary>
		/// Largest Time, or 0 for an empty list; -1 marks that nothing has been seen yet, so the
		/// first point's time is taken unconditionally.
		/// </summary>
		public float GetMaximumTime()
		{
			if(this.Count == 0)
			{
				return 0f;
			}
			float maxTime = -1;
			for(int n=0; n<this.Count; n++)
			{
				if(maxTime == -1)
				{
					maxTime = this[n].Time;
				}
				else
				{
					if(this[n].Time > maxTime)
					{
						maxTime = this[n].Time;
					}
				}
			}
			return maxTime;
		}
		/// <summary>
		/// Smallest Time, or 0 when empty, using the same -1 start marker.
		/// </summary>
		public float GetMinimumTime()
		{
			if(this.Count == 0)
			{
				return 0;
			}
			float minTime = -1;
			for(int n=0; n<this.Count; n++)
			{
				if(minTime == -1)
				{
					minTime = this[n].Time;
				}
				else
				{
					if(this[n].Time < minTime)
					{
						minTime = this[n].Time;
					}
				}
			}
			return minTime;
		}
		/// <summary>
		/// Point with the largest Time, or null when empty; the strict comparison keeps the first
		/// of equal maxima.
		/// </summary>
		public DetectorPoint  GetMaximumTime_DetectorPoint()
		{
			if(this.Count == 0)
			{
				return null;
			}
			float maxTime = -1;
			int indexMax = -1;
			for(int n=0; n<this.Count; n++)
			{
				if(maxTime == -1)
				{
					maxTime = this[n].Time;
					indexMax = n;
				}
				else
				{
					if(this[n].Time > maxTime)
					{
						maxTime = this[n].Time;
						indexMax = n;
					}
				}
			}

			return this[indexMax];
		}
		/// <summary>
		/// Point with the smallest Time, or null when empty; ties keep the earliest index.
		/// </summary>
		public DetectorPoint GetMinimumTime_DetectorPoint()
		{
			if(this.Count == 0)
			{
				return null;
			}
			float minTime = -1;
			int indexMin = -1;
			for(int n=0; n<this.Count; n++)
			{
				if(minTime == -1)
				{
					minTime = this[n].Time;
					indexMin = n;
				}
				else
				{
					if(this[n].Time < minTime)
					{
						minTime = this[n].Time;
						indexMin = n;
					}
				}
			}
			return this[indexMin];
		}
		/// <summary>
		/// Starts at -99999, so an empty list returns -99999; the callers in DetectorData check
		/// Count first.
		/// </summary>
		public float GetMaximumResponse()
		{
			float maxResponse = -99999;
			for(int n=0; n<this.Count; n++)
			{
				if(this[n].Response > maxResponse)
				{
					maxResponse = this[n].Response;
				}
			}
			return maxResponse;
		}
		/// <summary>
		/// Mirror of GetMaximumResponse that starts at 99999, which is also the value returned for
		/// an empty list.
		/// </summary>
		public float GetMinimumResponse()
		{
			float minResponse = 99999;
			for(int n=0; n<this.Count; n++)
			{
				if(this[n].Response < minResponse)
				{
					minResponse = this[n].Response;
				}
			}
			return minResponse;
		}
		/// <summary>
		/// Scans indexes Begin through End inclusive for the response closest to
		/// response_Referenced. Ties keep the earlier index, and an empty range (Begin greater than
		/// End) returns -1. Example: responses 3, 7 and 9 with reference 8 give differences 5, 1
		/// and 1, so the result is index 1.
		/// </summary>
		public int GetNerestIndexInMatrix_Response(int indexInMatrix_Begin, int indexInMatrix_End, float response_Referenced)
		{
			float interval = -1;
			int indexInMatrix = -1;
			float diff        = -1;
			for(int n=indexInMatrix_Begin; n<=indexInMatrix_End; n++)
			{
				diff = Math.Abs(response_Referenced - this[n].Response);
				if(indexInMatrix == -1)
				{
					indexInMatrix = n;
					interval = diff;
				}
				else
				{
					if(interval > diff)
					{
						indexInMatrix = n;
						interval = diff;
					}
				}
			}
			return indexInMatrix;
		}
		#endregion
	}
}
