/*
 * Holds one detector sample point: a retention time and a response, plus optional extras such as a
 * response array, a matrix index and a calibration icon usage. Name and Descriptions changes are
 * reported to the owning DetectorPointList as an ItemChanged event and mark the point modified.
 * Serialize and DeSerialize use the same field sequence, and the flag on the parent DetectorData
 * decides whether the response array is part of it, so both sides must see the same flag value.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using ChromManager;

namespace ChromManager
{
	[Serializable]
	public class DetectorPoint : MBRObj
	{
		/// <summary>
		/// Tells the owning list, if there is one, that this point changed, and passes the point's
		/// current position in that list as the changed index.
		/// </summary>
		public virtual void OnRecordChanged()
		{
			if ( OwnerList != null )
			{
				OwnerList.OnRecordChanged( new System.ComponentModel.ListChangedEventArgs( System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf( this ) ) );
			}
		}
		
		internal virtual DetectorPointList OwnerList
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

		public float time; // 保留时间
		public float response = 0; // 响应值
		
		public float gPC_StdLevelConc; // 标准浓度 GPC
		public CaliCurve.DisplayedCurve.enum_CaliIconUsage caliIconUsage = CaliCurve.DisplayedCurve.enum_CaliIconUsage.NotDefined;
		public int indexInMatrix = -1; // 在索引矩阵中的指标，-1 表示不用此矩阵功能

		public ArrayList responseArrayList = new ArrayList(); // 将 response 数组存储在这里，需要时启用

		public bool isMaximumNode_NoiseDetection = true;

		public DetectorData detectorData = null; // 将此 detectorData 赋值传递进来

		private DetectorPointList ownerList = null;

		public DetectorPoint(object parent) : base(parent)
		{
		}


		public DetectorPoint(object parent, float time, float response) : base(parent)
		{	
			this.time = time;
			this.response = response;
		}

		/// <summary>
		/// Stream layout is time, then response, then a count and that many floats, but only when
		/// the DetectorData flag is on. With three array values that makes six formatter entries.
		/// Each element is cast to float, so the array must hold boxed floats.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			formatter.Serialize(stream, this.time);
			formatter.Serialize(stream, this.response);

			// Looks up the DetectorData in the parent chain the first time it is needed and caches
			// it for later calls.
			if ( this.detectorData == null )
			{
				this.detectorData = (DetectorData)this.Get_ParentObject("DetectorData");
			}
			
			if ( this.detectorData.toUse_responseArrayList_DetectorPoint )
			{
				formatter.Serialize(stream, this.responseArrayList.Count); // 记录数据点数
				for ( int i = 0; i < this.responseArrayList.Count; i ++ )
				{
					formatter.Serialize(stream, (float)this.responseArrayList[i]);
				}
			}
		}

		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			this.time = (float)formatter.Deserialize(stream);
			this.response = (float)formatter.Deserialize(stream);

			if ( this.detectorData == null )
			{
				this.detectorData = (DetectorData)this.Get_ParentObject("DetectorData");
			}
			
			if ( this.detectorData.toUse_responseArrayList_DetectorPoint )
			{
				this.responseArrayList.Clear();
				
				int count = (int)formatter.Deserialize(stream);

				float response = 0;
				for ( int i = 0; i < count; i ++ )
				{
					response = (float)formatter.Deserialize(stream);
					this.responseArrayList.Add( response );
				}
			}

			// A freshly loaded point matches its stored form, so it starts out unmodified.
			this.memberModified = false;

		    return true;
		}

		public virtual string Name
		{
			get 
			{
				return name;
			}
			set 
			{
				// Returning early on an equal value keeps redundant ItemChanged events away from
				// the bound list.
				if(Name == value)
				{
					return;
				}
				name = value;
				OnRecordChanged();
				this.MemberModified = true;
			}
		}
		public virtual string Descriptions
		{
			get 
			{
				return descriptions;
			}
			set 
			{
				if(Descriptions == value)
				{
					return;
				}
				descriptions = value;
				OnRecordChanged();
				this.MemberModified = true;
			}
		}

		public float Time
		{
			get
			{
				return this.time;
			}
			set
			{
				// The Time and Response setters only store the value; they raise no list
				// notification and leave the modified flag unchanged.
				if(this.Time == value)
				{
					return;
				}
				this.time = value;
			}
		}

		public float Response
		{
			get
			{
				return this.response;
			}
			set
			{
				if(this.Response == value)
				{
					return;
				}
				this.response = value;
			}
		}
	}
}
