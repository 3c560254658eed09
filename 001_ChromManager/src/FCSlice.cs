/*
 * Holds one named slice's settings, two signal limits, a sensitivity and an output position, and
 * reports edits to the FCSliceList that owns it. Each public setter ignores an unchanged value;
 * otherwise it stores the value, raises an ItemChanged notice through the owner and sets
 * MemberModified. Serialize and DeSerialize handle the base data and then the four values in one
 * fixed order, so the two methods must change together. The owner link is set by FCSliceList when
 * the slice is inserted, so a slice that is not in a list raises no notices.
 */
using System;
using System.Runtime.Serialization;
using System.IO;

namespace ChromManager
{
	/// <summary>
	/// Summary description for FCSlice.
	/// </summary>
	[Serializable]
    public class FCSlice:MBRObj 
    {
        // Fields       
        // 可容忍的基线值的范围
        public float startSignalLimit = 0;
        // 可容忍的退出峰的基线值的范围
        public float endSignalLimit = 0;
        // SignalSensitivity.
        public float signalSensitivity = 5;
        // SliceOutput post.
        public int outputPosition = 1;


        /// <summary>
        /// Set by FCSliceList when this slice is inserted. While it is null, OnRecordChanged does
        /// nothing and IndexInList_1_Based throws.
        /// </summary>
        private FCSliceList ownerList = null;         

        //  Constructors
        public FCSlice(object parent):base(parent)
        {
        }

		/// <summary>
		/// The copied values pass through the setters, so any value that differs from the defaults
		/// here marks the new slice as modified. No notice is raised because the slice has no owner
		/// yet.
		/// </summary>
		public FCSlice(object parent, FCSlice fCSlice_Referenced)
			: base(parent)        
		{
			CopyFrom(fCSlice_Referenced);
		}
 
		/// <summary>
		/// Copies through the property setters rather than the fields, so each value that really
		/// changes notifies the owner list and sets MemberModified.
		/// </summary>
		public void CopyFrom(FCSlice fCSlice_Referenced)
        {
            Name = fCSlice_Referenced.name;
            StartSignalLimit = fCSlice_Referenced.startSignalLimit;
            EndSignalLimit = fCSlice_Referenced.endSignalLimit;
            SignalSensitivity = fCSlice_Referenced.signalSensitivity;
            OutputPosition = fCSlice_Referenced.outputPosition;
        }        

        /// <summary>
        /// DeSerialize reads the values back in exactly this order and casts each one, so adding or
        /// reordering a value here breaks reading of existing streams.
        /// </summary>
        public override void Serialize(Stream stream,
            System.Runtime.Serialization.IFormatter formatter)
        {
            base.Serialize(stream, formatter);
                        
            // 可容忍的退出峰部分的基线值的范围
            formatter.Serialize(stream, startSignalLimit);
            formatter.Serialize(stream, endSignalLimit);
            formatter.Serialize(stream, signalSensitivity);
            formatter.Serialize(stream, outputPosition);
        }
        
		public override bool DeSerialize(Stream stream,
			System.Runtime.Serialization.IFormatter formatter)
        {
            // The fields are assigned directly, bypassing the setters, so loading raises no list
            // notices. MemberModified is cleared afterwards, so a freshly loaded slice counts as
            // unchanged.
            base.DeSerialize(stream, formatter);

            // 可容忍的退出峰部分的基线值的范围
            startSignalLimit = (float)formatter.Deserialize(stream);
            endSignalLimit = (float)formatter.Deserialize(stream);
            
            signalSensitivity = (float)formatter.Deserialize(stream);
            outputPosition = (int)formatter.Deserialize(stream);
            MemberModified = false;
            return true ;
        }

		/// <summary>
		/// Reports the slice's current index to the owner, which raises the list's ListChanged
		/// event.
		/// </summary>
		public void OnRecordChanged()
        {
            if (OwnerList != null)
            {
                OwnerList.OnRecordChanged(
                    new System.ComponentModel.ListChangedEventArgs(
                    System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
            }
        }

        # region 属性
        internal FCSliceList OwnerList
        {
            get { return ownerList; }
            set { ownerList = value; }
        }
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                // The early return keeps an unchanged assignment from raising a notice or marking
                // the object modified. The float setters below compare values for exact equality.
                if (Name == value)
                    return;
                name = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }
        // 可容忍的退出峰部分的基线值的范围
        public float StartSignalLimit
        {
            get
            {
                return startSignalLimit;
            }
            set
            {
                if (StartSignalLimit == value)
                    return;
                startSignalLimit = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }
        // 可容忍的退出峰部分的基线值的范围
        public float EndSignalLimit
        {
            get
            {
                return endSignalLimit;
            }
            set
            {
                if (EndSignalLimit == value)
                    return;
                endSignalLimit = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }
        // SignalSensitivity.
        public float SignalSensitivity
        {
            get { return signalSensitivity; }
            set
            {
                if (SignalSensitivity == value)
                    return;
                signalSensitivity = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }
        // SliceOutput post.
        public int OutputPosition
        {
            get { return outputPosition; }
            set
            {
                if (OutputPosition == value)
                    return;
                outputPosition = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        //- 所处的List中的Index
        public int IndexInList
        {
            get
            {
                // Looks the slice up through the constructor's parent, which must be an
                // FCSliceList for the cast to succeed. Returns -1 when the slice is not in that
                // list.
                return ((FCSliceList)parent).IndexOf(this);
            }
        }
        //(Based on One)- 所处的List中的Index
        public int IndexInList_1_Based
        {
            get
            {
                // Uses the owner list rather than the parent. The first slice gives 1, and a slice
                // that is not found gives 0.
                return ownerList.IndexOf(this) + 1;
            }
        }

        #endregion // 属性
    }
}
