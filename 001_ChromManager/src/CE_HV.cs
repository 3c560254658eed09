using System;
using System.Threading;

namespace ChromManager
{
    //HV control line
    [Serializable]
    public class CE_HV : MBRObj
    {
        public string sourceDeviceName = ""; //Device Name
        public Device sourceDevice = null; //Device instance
        public string state = ""; //State or Empty

        /// <summary>
        /// Does nothing while the item belongs to no list.
        /// </summary>
        public void OnRecordChanged()
        {
            //Owner list fire event
            if (OwnerList != null)
            {
                // IndexOf gives -1 when the item is no longer in its owner list.
                OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged,
                    OwnerList.IndexOf(this)));
            }
        }

        internal CE_HVList OwnerList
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


        /// <summary>
        /// Starts signalled, so the line counts as not in use when it is created.
        /// </summary>
        public ManualResetEvent cE_HVNotUsing; //Signal that CE_HV is not in using

        private CE_HVList ownerList = null;  //Pointer to CE_HVList

        public CE_HV(object parent)
            : base(parent)
        {
            //Init signal 
            this.cE_HVNotUsing = new ManualResetEvent(true);
        }

        #region Custom serizlize and deserialize
        /// <summary>
        /// Of this class's own fields, only the device name is written; the device instance and
        /// state are not saved.
        /// </summary>
        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            //Serialize base calss
            base.Serialize(stream, formatter);

            //Source device name
            formatter.Serialize(stream, this.sourceDeviceName);
        }

        /// <summary>
        /// Reads the base data, then the device name, in the same order Serialize writes them.
        /// </summary>
        public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            //DeSerialize base calss
            base.DeSerialize(stream, formatter);

            //Source device name
            this.sourceDeviceName  = (string)formatter.Deserialize(stream);
            
            //Clear memberModified
            this.MemberModified = false;

            return true;
        }
        #endregion 
    }
}
