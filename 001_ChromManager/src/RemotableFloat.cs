/*
 * Wraps one float in a MarshalByRefObject so it can be shared by reference through remoting, with
 * a per-instance Mutex for callers that need exclusive use. Serialize writes only floatValue;
 * parent and the mutex are never stored, so DeSerialize restores just the number.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace ChromManager
{
    [Serializable]
    public class RemotableFloat : System.MarshalByRefObject
    {
        public Object parent  =  null;
		public float floatValue  =  0;
        public Mutex tobeExclusivelyUsed  =  new Mutex();

        public RemotableFloat(Object parent)
        {
            this.parent  =  parent;
        }

        public RemotableFloat(Object parent, float floatValue)
        {
            this.floatValue  =  floatValue;
            this.parent  =  parent;
        }

        public virtual void Serialize(Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
			formatter.Serialize(stream, this.floatValue);
        }

        public virtual void DeSerialize(Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
			this.floatValue  =  (float)formatter.Deserialize(stream);
        }
    }
}
