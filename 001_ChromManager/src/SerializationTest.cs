/*
 * Defines two classes that control their own binary serialization through ISerializable.
 * GetObjectData stores the Time and Response of two DetectorPoint objects as named float entries,
 * and the matching constructor rebuilds the points from those entries. ISerializableClass1 also
 * stores an ISerializableClass2, whose entries the formatter writes through that class's own
 * GetObjectData. Entry names are the only link between writing and reading, so each name must
 * match in both methods.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace ChromManager
{
    /*******************************/
    /*  対象となるクラスを定義する。  */
    /*******************************/

    [Serializable()]
    public class ISerializableClass1 : ISerializable
    {
        public DetectorPoint detectorPoint1 = null;
        public DetectorPoint detectorPoint2 = null;
        public ISerializableClass2 iSerializableClass2 = null;

        public ISerializableClass1()
        {
            // Points are created with this object as parent; the fixed Time/Response values are
            // 100/101 and 200/202.
            detectorPoint1 = new DetectorPoint(this);
            detectorPoint1.Time = 100.0f;
            detectorPoint1.Response = 101.0f;
            detectorPoint2 = new DetectorPoint(this);
            detectorPoint2.Time = 200.0f;
            detectorPoint2.Response = 202.0f;
            iSerializableClass2 = new ISerializableClass2();
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Passing Time.GetType() records each entry as float; the constructor reads it back
            // with the same type and casts it to float.
            info.AddValue("detectorPoint1.Time", detectorPoint1.Time, detectorPoint1.Time.GetType());
            info.AddValue("detectorPoint1.Response", detectorPoint1.Response, detectorPoint1.Response.GetType());
            info.AddValue("detectorPoint2.Time", detectorPoint2.Time, detectorPoint2.Time.GetType());
            info.AddValue("detectorPoint2.Response", detectorPoint2.Response, detectorPoint2.Response.GetType());
            info.AddValue("iSerializableClass2", iSerializableClass2, iSerializableClass2.GetType());
        }
        /// <summary>
        /// The rebuilt points get a null parent, unlike the default constructor, which passes this;
        /// any code that climbs a point's parent chain after deserializing finds null.
        /// </summary>
        public ISerializableClass1(SerializationInfo info, StreamingContext context)
        {
            detectorPoint1 = null;
            detectorPoint2 = null;
            iSerializableClass2 = null;

            detectorPoint1 = new DetectorPoint(null);
            detectorPoint1.Time = (float)info.GetValue("detectorPoint1.Time", detectorPoint1.Time.GetType());
            detectorPoint1.Response = (float)info.GetValue("detectorPoint1.Response", detectorPoint1.Response.GetType());
            detectorPoint2 = new DetectorPoint(null);
            detectorPoint2.Time = (float)info.GetValue("detectorPoint2.Time", detectorPoint2.Time.GetType());
            detectorPoint2.Response = (float)info.GetValue("detectorPoint2.Response", detectorPoint2.Response.GetType());
            // The new instance is replaced at once by the stored one; here it supplies only the
            // type argument for GetValue.
            iSerializableClass2 = new ISerializableClass2();
            iSerializableClass2 = (ISerializableClass2)info.GetValue("iSerializableClass2", iSerializableClass2.GetType());
        }
    }
    /// <summary>
    /// Same pattern with no nested object; the default values are 500/501 and 500/502, so both
    /// points share Time 500.
    /// </summary>
    [Serializable()]
    public class ISerializableClass2 : ISerializable
    {
        public DetectorPoint detectorPoint1 = null;
        public DetectorPoint detectorPoint2 = null;

        public ISerializableClass2()
        {
            detectorPoint1 = new DetectorPoint(this);
            detectorPoint1.Time = 500.0f;
            detectorPoint1.Response = 501.0f;
            detectorPoint2 = new DetectorPoint(this);
            detectorPoint2.Time = 500.0f;
            detectorPoint2.Response = 502.0f;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("detectorPoint1.Time", detectorPoint1.Time, detectorPoint1.Time.GetType());
            info.AddValue("detectorPoint1.Response", detectorPoint1.Response, detectorPoint1.Response.GetType());
            info.AddValue("detectorPoint2.Time", detectorPoint2.Time, detectorPoint2.Time.GetType());
            info.AddValue("detectorPoint2.Response", detectorPoint2.Response, detectorPoint2.Response.GetType());
        }
        public ISerializableClass2(SerializationInfo info, StreamingContext context)
        {
            detectorPoint1 = null;
            detectorPoint2 = null;

            // As in ISerializableClass1, the rebuilt points have no parent.
            detectorPoint1 = new DetectorPoint(null);
            detectorPoint1.Time = (float)info.GetValue("detectorPoint1.Time", detectorPoint1.Time.GetType());
            detectorPoint1.Response = (float)info.GetValue("detectorPoint1.Response", detectorPoint1.Response.GetType());
            detectorPoint2 = new DetectorPoint(null);
            detectorPoint2.Time = (float)info.GetValue("detectorPoint2.Time", detectorPoint2.Time.GetType());
            detectorPoint2.Response = (float)info.GetValue("detectorPoint2.Response", detectorPoint2.Response.GetType());
        }
    }

}
