/*
 * Holds two fixed-size ring buffers for one source: response values with their timestamps, and
 * integer DI values with a companion array. Each buffer keeps the index of the slot written last.
 * The NextIndexToUpdated properties give the slot after that one, wrapping to 0 at the buffer
 * size. Changing a latest index through its property notifies the owning RawDataBufferList.
 */
using System;
using System.Windows;

namespace ChromManager
{
    [Serializable]
    public class RawDataBuffer : MBRObj
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the arrays are allocated with
        /// these sizes. The sizes must stay equal to the array lengths, because the wrap test uses
        /// the sizes, not the lengths.
        /// </summary>
        public int bufferSize_Response = 6000;
        public float[] responseAr = null;
        public DateTime[] responseDateTimeAr = null;
        public int indexLatestUpdated_Response = 0;
        public int dataInterval_Response = 100; // uint is ms

        public int bufferSize_Di = 6000;
        public int[] diAr = null;
        public int[] diAr_Changed = null;
        public int indexLatestUpdated_Di = 0;
        public DateTime dateTimeLatestUpdated_Di;

        RawDataBufferList ownerList = null;

        public RawDataBuffer(object parent)
            : base(parent)
        {
            responseAr = new float[bufferSize_Response];
            responseDateTimeAr = new DateTime[bufferSize_Response];

            diAr = new int[bufferSize_Di];
            diAr_Changed = new int[bufferSize_Di];
        }

        internal RawDataBufferList OwnerList
        {
            get{
                return ownerList;
            }
            set
            {
                ownerList = value;
            }
        }

        #region   Response

        public int IndexLatestUpdated_Response
        {
            get{
                return indexLatestUpdated_Response;
            }
            set
            {
                // Both latest-index setters return early on an unchanged value. Otherwise the
                // owner list receives ItemChanged for this buffer and the buffer is marked
                // modified.
                if (IndexLatestUpdated_Response == value)
                {
                    return;
                }

                indexLatestUpdated_Response = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        /// <summary>
        /// Computed from the latest index without advancing it. With 6000 slots, a latest index of
        /// 5999 gives 0 and a latest index of 10 gives 11; the DI version wraps the same way.
        /// </summary>
        public int NextIndexToUpdated_Response
        {
            get
            {
                int intIndex = IndexLatestUpdated_Response;
                intIndex++;
                if (intIndex >= bufferSize_Response)
                {
                    intIndex = 0;
                }

                return intIndex;
            }
        }


        #endregion

        #region  diAr

        public int IndexLatestUpdated_Di
        {
            get{
                return indexLatestUpdated_Di;
            }
            set
            {
                if (IndexLatestUpdated_Di == value)
                {
                    return;
                }

                indexLatestUpdated_Di = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public int NextIndexToUpdated_Di
        {
            get
            {
                int intIndex = IndexLatestUpdated_Di;
                intIndex++;
                if (intIndex >= bufferSize_Di)
                {
                    intIndex = 0;
                }

                return intIndex;
            }
        }

        #endregion

        /// <summary>
        /// Does nothing until a RawDataBufferList has set OwnerList, and raises ItemChanged at the
        /// buffer's current index after that.
        /// </summary>
        public void OnRecordChanged()
        {
            if (OwnerList != null)
            {
                OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
            }
        }

    }
}
