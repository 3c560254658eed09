/*
 * Records two float readings with the time they were taken, as one item of a
 * TimedTwoFloatValueList that can save itself to a stream. Serialize writes the base state, then
 * floatValue_1, floatValue_2 and recordedDateTime. DeSerialize reads them in that same order and
 * clears MemberModified, so a loaded item counts as unedited. Each setter skips an equal value,
 * otherwise stores it, raises ItemChanged through the owning list and sets MemberModified.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization;
using DevExpress.Data;

namespace ChromManager
{
    [Serializable]
	public class TimedTwoFloatValue : MBRObj
	{
		public TimedTwoFloatValue(object parent):base(parent)
		{
		}

		public TimedTwoFloatValue(object parent, float floatValue_1, float floatValue_2, DateTime recordedDateTime):base(parent)
		{
			this.floatValue_1 = floatValue_1;
			this.floatValue_2 = floatValue_2;
			this.recordedDateTime = recordedDateTime;
		}

		public float floatValue_1;
		public float floatValue_2;
		public DateTime recordedDateTime;

		/// <summary>
		/// This order is the stream format: a new field must be written and read at the same
		/// position in both methods, or saved data no longer reads back.
		/// </summary>
		public override void Serialize(System.IO.Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			formatter.Serialize (stream, this.floatValue_1);
			formatter.Serialize (stream, this.floatValue_2);
			formatter.Serialize (stream, this.recordedDateTime);
		}

		public override bool DeSerialize(System.IO.Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			// Each cast expects exactly that type at this point in the stream; any other type
			// throws InvalidCastException.
			this.floatValue_1 = (float)formatter.Deserialize(stream);
			this.floatValue_2 = (float)formatter.Deserialize(stream);
			this.recordedDateTime = (DateTime)formatter.Deserialize(stream);
			this.MemberModified = false;
			return true;
		}

		internal TimedTwoFloatValueList OwnerList
		{
			get { return ownerList; }
			set { ownerList = value;}
		}

        public float FloatValue_1
        {
            set
            {
                if (this.FloatValue_1 == value) return;
                this.floatValue_1 = value;
                this.OnRecordChanged();
                this.MemberModified = true;
             }
            get { return this.floatValue_1; }
        }

        public float FloatValue_2
        {
            set
            {
                if (this.FloatValue_2 == value) return;
                this.floatValue_2 = value;
                this.OnRecordChanged();
                this.MemberModified = true;
            }
            get { return this.floatValue_2; }
        }

        public DateTime RecordedDateTime
        {
            set
            {
                if (this.RecordedDateTime == value) return;
                this.recordedDateTime = value;
                this.OnRecordChanged();
                this.MemberModified = true;
            }
            get { return this.recordedDateTime; }
        }

		/// <summary>
		/// Uses parent rather than OwnerList; items the list creates in DeSerialize have the list
		/// as parent, so they resolve here.
		/// </summary>
		public int IndexInList
		{
			get
			{
				return ((TimedTwoFloatValueList)this.parent).IndexOf(this);		
			}
		}

		TimedTwoFloatValueList ownerList = null;  // used to fire events
		public void OnRecordChanged()
		{
			if (this.OwnerList != null)
				this.OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, this.OwnerList.IndexOf(this)));
		}
	}
}
