/*
 * Describes a TTL output binding: the source device name, channel and port code, and a forDI flag.
 * These are the only values written and read after the base data. sourceDevice, state and
 * tTLOutPutNotUsing exist only at run time and keep their defaults on load. The item reports
 * changes as ItemChanged through the TTLOutPutList it was inserted into.
 */
using System;
using System.IO;
using System.Windows;
using System.Threading;

namespace ChromManager
{
    [Serializable]
    public class TTLOutPut : MBRObj
    {
        #region     Data
        public string sourceDeviceName = "";
        public int sourceDeviceChannel = 0;
        public int sourceDevicePort = 0;//_In_1 = 0, _In_2 = 1, _In_3 = 2, _In_4 = 3, _Out_1 = 4, _Out_2 = 5, _Out_3 = 6, _Out_4 = 7 

        public bool forDI = true;
        public Device sourceDevice=null;
        public string state = "";
        public ManualResetEvent tTLOutPutNotUsing;//读DI状态对应的 DeviceChannel_Port 时，DI 可给设备发送命令。故先使 DI 不能给设备发送命令。
        TTLOutPutList ownerList = null;
        #endregion

        public TTLOutPut(object parent)
            : base(parent)
        {
            // Starts signaled, so waiters are not blocked until something resets the event.
            tTLOutPutNotUsing = new ManualResetEvent(true);
        }

        #region     Serialize And DeSerialize

        #region     Serialize And DeSerialize

        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {

            base.Serialize(stream, formatter);

            formatter.Serialize(stream, sourceDeviceName);
            formatter.Serialize(stream, sourceDeviceChannel);
            formatter.Serialize(stream, sourceDevicePort);
            formatter.Serialize(stream, forDI);
        }

        /// <summary>
        /// The four reads must follow the order of Serialize. A value of the wrong type in the
        /// stream throws InvalidCastException at the unboxing cast.
        /// </summary>
        public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            this.sourceDeviceName = (string)formatter.Deserialize(stream);
            this.sourceDeviceChannel = (int)formatter.Deserialize(stream);
            this.sourceDevicePort = (int)formatter.Deserialize(stream);
            this.forDI = (bool)formatter.Deserialize(stream);

            MemberModified = false;
            return true;
        }

        #endregion

        #endregion

        #region  Property

        internal TTLOutPutList OwnerList
        {
            get{
                return ownerList;
            }
            set
            {
                ownerList = value;
            }
        }

        #endregion

        public void OnRecordChanged()
        {
            // Without an owner list, for example before insertion, the call has no effect.
            if (OwnerList != null)
            {
                OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
            }
        }

    }
}
