/*
 * Holds an ordered list of wavelength calibration points, each pairing a central pixel with a
 * standard wavelength, and converts between pixel positions and wavelengths by piecewise-linear
 * interpolation. Each point caches the slope and intercept of the segment to the next point. Any
 * add, remove or item edit sends a list-changed notification and sets the first point's slope to
 * -1, which marks the cache stale. The next conversion then rebuilds every segment. The list and
 * each point write and read their fields in a fixed order through an IFormatter.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using DevExpress.Data;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChromManager
{
	[Serializable]
    public class WLCaliStdList : CC_CollectionBase, IXtraListNotify
    {
        #region ListChanged
        /// <summary>
        /// Marked NonSerialized so that subscribed handlers are never written out with the list.
        /// </summary>
        [NonSerialized]
        ListChangedEventHandler listChanged;
        public event ListChangedEventHandler ListChanged
        {
            add
            {
                listChanged += value;
            }
            remove
            {
                listChanged -= value;
            }
        }
        #endregion
        public WLCaliStdList(Object parent)
            : base(parent)
		{
		}

		#region Serialization
		/// <summary>
		/// The write order is base data, then the item count, then each item; DeSerialize reads in
		/// exactly this order.
		/// </summary>
		public new void Serialize(Stream stream, IFormatter formatter) 
		{
			base.Serialize(stream,formatter);

			formatter.Serialize(stream, Count);

			int i;
			for (i=0; i<Count; i++)
			{
				this[i].Serialize(stream,formatter);
			}
		} 

		public new bool DeSerialize(Stream stream,IFormatter formatter) 
		{
			base.DeSerialize(stream,formatter);

			// Clear and Add set MemberModified, so it is reset to false once all items are loaded.
			Clear();

			int count = (int)formatter.Deserialize(stream);
			int i;
			for (i=0; i<count; i++)
			{
				// Each item is added before its own DeSerialize call, so this[i] refers to the
				// item just created.
				Add(new WLCaliStd(this));
				this[i].DeSerialize(stream,formatter);
			}

			MemberModified = false;
			return true;
		}


        #endregion

        #region list overrides
        /// <summary>
        /// Links the new point back to this list so that later edits to it can raise ItemChanged
        /// here.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);

            WLCaliStd rd = value as WLCaliStd;
            if (rd != null)
            {
                rd.OwnerList = this;
            }
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));

            MemberModified = true;
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);

            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));

            MemberModified = true;
        }


        #endregion

        #region IBindingListEx Members

        /// <summary>
        /// Setting slope_WLCali of item 0 to -1 is the staleness flag that GetWaveLengthFromPixel
        /// and GetPixelFromWaveLength test before using cached segments.
        /// </summary>
        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (Count > 0) this[0].slope_WLCali = -1;
            if (listChanged != null)
                listChanged(this, e);
        }

        #endregion

        public int Add(WLCaliStd wLCaliStd)
		{
			MemberModified = true;
			return List.Add(wLCaliStd);
		}

		public bool Contains(WLCaliStd wLCaliStd)
		{
			return List.Contains(wLCaliStd);
		}

		public void Remove(WLCaliStd wLCaliStd) 
		{
			List.Remove(wLCaliStd);
            MemberModified = true;

		}
		public void Clear()
		{
			List.Clear();
            MemberModified = true;
		}


		public void Insert( int index, WLCaliStd wLCaliStd ) 
		{
			List.Insert(index, wLCaliStd); 
			MemberModified = true;
		}

		public int IndexOf(object value) 
		{
			return List.IndexOf(value);  
		}


		public WLCaliStd this[int index]  
		{
			get
			{
				return (WLCaliStd) List[index];
			}
			set
			{
				List[index] = value; 
			}
		}

        public WLCaliStd NextWLCaliStd(WLCaliStd wLCaliStd)
        {
            int k = this.IndexOf(wLCaliStd);

            if (k >= 0 && k + 1 < this.Count)
            {
                return this[k + 1];
            }
            else
                return null;
        }
        /// <summary>
        /// If the point is absent, IndexOf gives -1, so k - 1 is negative and null is returned, as
        /// it is for the first point.
        /// </summary>
        public WLCaliStd PreviousWLCaliStd(WLCaliStd wLCaliStd)
        {
            int k = this.IndexOf(wLCaliStd);

            if (k - 1 >= 0)
            {
                return this[k - 1];
            }
            else
                return null;
        }

        /// <summary>
        /// With fewer than five points there is no calibration, and the pixel value is returned
        /// unchanged as the wavelength.
        /// </summary>
        public float GetWaveLengthFromPixel(float indexPixel_OneBased)
        {
            if (this.Count < 5)
            {
                return indexPixel_OneBased;
            }
            
            WLCaliStd aWLCaliStd = null;
            WLCaliStd aWLCaliStd2 = null;
            int k;
            if (this[0].slope_WLCali == -1)
            {
                // Segment k runs from point k to point k+1, with slope = dλ/dpixel and the
                // intercept taken from point k+1. For example, (100 px, 400) and (200 px, 500)
                // give slope 1 and intercept 500 - 1*200 = 300.
                for (k = 0; k < this.Count - 1; k++)
                {
                    aWLCaliStd = this[k];
                    aWLCaliStd2 = this[k + 1];
                    aWLCaliStd.slope_WLCali = (aWLCaliStd2.standardWaveLength - aWLCaliStd.standardWaveLength) 
                        / (aWLCaliStd2.centralPixel - aWLCaliStd.centralPixel);

                    aWLCaliStd.intercept_WLCali = aWLCaliStd2.standardWaveLength 
                        - aWLCaliStd.slope_WLCali * aWLCaliStd2.centralPixel;
                }
                // After the loop k equals Count-1, so the last point copies the last segment and
                // inputs beyond it extrapolate along that line.
                aWLCaliStd = this[k - 1];
                aWLCaliStd2 = this[k];
                aWLCaliStd2.slope_WLCali = aWLCaliStd.slope_WLCali;
                aWLCaliStd2.intercept_WLCali = aWLCaliStd.intercept_WLCali;
            }

            int n = -1;
            // Scans from the end for the highest point whose pixel is at or below the input. This
            // picks the right segment only when points are in ascending pixel order.
            for (k = this.Count - 1; k >= 0; k--)
            {
                WLCaliStd aWLCaliStd_T = this[k];
                if (n == -1)
                {
                    if (indexPixel_OneBased >= aWLCaliStd_T.centralPixel)
                    {
                        n = k;
                        break;
                    }
                }
            }
            
            // An input below the first point uses segment 0 and is extrapolated backwards.
            if (n == -1)
            {
                n = 0;
            }
            // With the example segment, pixel 150 gives 1*150 + 300 = 450.
            return this[n].slope_WLCali * indexPixel_OneBased + this[n].intercept_WLCali;
        }

        /// <summary>
        /// This is the inverse of GetWaveLengthFromPixel and uses the same cache rebuild. Fewer
        /// than five points return the wavelength truncated to an int.
        /// </summary>
        public int GetPixelFromWaveLength(float waveLength)
        {
            if (this.Count < 5)
            {
                return (int)waveLength;
            }

            WLCaliStd aWLCaliStd = null;
            WLCaliStd aWLCaliStd2 = null;
            int k;
            if (this[0].slope_WLCali == -1)
            {
                for (k = 0; k < this.Count - 1; k++)
                {
                    aWLCaliStd = this[k];
                    aWLCaliStd2 = this[k + 1];
                    aWLCaliStd.slope_WLCali = (aWLCaliStd2.standardWaveLength - aWLCaliStd.standardWaveLength)
                        / (aWLCaliStd2.centralPixel - aWLCaliStd.centralPixel);

                    aWLCaliStd.intercept_WLCali = aWLCaliStd2.standardWaveLength
                        - aWLCaliStd.slope_WLCali * aWLCaliStd2.centralPixel;
                }
                aWLCaliStd = this[k - 1];
                aWLCaliStd2 = this[k];
                aWLCaliStd2.slope_WLCali = aWLCaliStd.slope_WLCali;
                aWLCaliStd2.intercept_WLCali = aWLCaliStd.intercept_WLCali;
            }

            int instId = -1;
            for (k = this.Count - 1; k >= 0; k--)
            {
                WLCaliStd aWLCaliStd_T = this[k];
                if (instId == -1)
                {
                    // Segments are chosen by standardWaveLength here, so points must also ascend
                    // in wavelength.
                    if (waveLength >= aWLCaliStd_T.standardWaveLength)
                    {
                        instId = k;
                        break;
                    }
                }
            }

            if (instId == -1)
            {
                instId = 0;
            }
            // This inverts λ = slope*pixel + intercept, and the int cast truncates toward zero.
            // With the example segment, 450 gives (450-300)/1 = 150.
            return (int)((waveLength -this[instId].intercept_WLCali)/this[instId].slope_WLCali);
        }

        /// <summary>
        /// The copied points take this list as their parent and keep the source's cached slopes and
        /// intercepts.
        /// </summary>
        public void CopyFrom(WLCaliStdList wLCaliStdList)
        {
            this.Clear();
            for (int k = 0; k < wLCaliStdList.Count; k++)
            {
                WLCaliStd aWLCaliStd = new WLCaliStd(this);
                aWLCaliStd.CopyFrom(wLCaliStdList[k]);
                this.Add(aWLCaliStd);
            }
        }
    }

    /// <summary>
    /// One calibration point. The cached segment fields default to -1, which counts as not
    /// computed.
    /// </summary>
    [Serializable]
    public class WLCaliStd : MBRObj
    {
        /// <summary>
        /// Reports an ItemChanged with this point's current index, which also invalidates the
        /// list's cached segments.
        /// </summary>
        public void OnRecordChanged()
        {
            if (this.OwnerList != null)
            {
                this.OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, this.OwnerList.IndexOf(this)));
            }
        }

        public float centralPixel = -1;
        public float standardWaveLength = -1;

        /// <summary>
        /// These cache the segment from this point to the next one and are filled by the list's
        /// conversion methods.
        /// </summary>
        public float intercept_WLCali = -1;
        public float slope_WLCali = -1;

        private WLCaliStdList ownerList = null;
        public WLCaliStd(Object parent)
            : base(parent)
        {
        }
        public WLCaliStd(Object parent, float centralPixel, float standardWaveLength)
            : base(parent)
        {
            this.centralPixel = centralPixel;
            this.standardWaveLength = standardWaveLength;
        }


        #region Serialization
        /// <summary>
        /// The field order must match DeSerialize.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);

            formatter.Serialize(stream, this.centralPixel);
            formatter.Serialize(stream, this.standardWaveLength);
            formatter.Serialize(stream, this.intercept_WLCali);
            formatter.Serialize(stream, this.slope_WLCali);

        }

        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            centralPixel = (float)formatter.Deserialize(stream);
            standardWaveLength = (float)formatter.Deserialize(stream);

            intercept_WLCali = (float)formatter.Deserialize(stream);
            slope_WLCali = (float)formatter.Deserialize(stream);

            MemberModified = false;
            return true;
        }


        #endregion

        internal WLCaliStdList OwnerList
        {
            get { return ownerList; }
            set { ownerList = value; }
        }
        public float CentralPixel
        {
            get
            {
                // The getter rounds to two decimals, but the stored field keeps full precision.
                return (float)Math.Round(centralPixel, 2);
            }
            set
            {
                // The comparison uses the rounded getter. If 10.004 is stored, setting 10.0
                // compares 10 with 10.0 and returns without storing or notifying.
                if (this.CentralPixel == value)
                    return;

                this.centralPixel = value;

                this.OnRecordChanged();

                this.MemberModified = true;
            }
        }

        public float StandardWaveLength
        {
            get
            {
                return standardWaveLength;
            }
            set
            {
                // No rounding is applied here, so any difference in value triggers the change
                // notification.
                if(this.StandardWaveLength == value)
                    return;

                standardWaveLength = value;

                this.OnRecordChanged();

                this.MemberModified = true;
            }
        }

        public int IndexInList
        {
            get
            {
                // Uses the constructor's parent rather than OwnerList, and the cast throws if that
                // parent is not a WLCaliStdList.
                return (int)((WLCaliStdList)this.parent).IndexOf(this);
            }
        }

        /// <summary>
        /// Copies only the four numeric fields. The owner and parent stay unchanged, and no change
        /// notification is raised.
        /// </summary>
        public void CopyFrom(WLCaliStd wLCaliStd)
        {
            this.centralPixel = wLCaliStd.centralPixel;

            this.standardWaveLength = wLCaliStd.standardWaveLength;

            this.intercept_WLCali = wLCaliStd.intercept_WLCali;
            this.slope_WLCali = wLCaliStd.slope_WLCali;
        }
    }
}
