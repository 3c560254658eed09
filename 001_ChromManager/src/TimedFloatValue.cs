/*
 * Pairs a float with the time it was recorded, as one item of a TimedFloatValueList. Each setter
 * ignores an equal value, otherwise stores it, raises ItemChanged at the item's index through
 * OwnerList and sets MemberModified. The constructors write the fields directly, so building an
 * item raises nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;

namespace ChromManager
{
    [Serializable]
	public class TimedFloatValue : MBRObj
	{
		public TimedFloatValue(object parent):base(parent)
		{
		}

		public TimedFloatValue(object parent, float floatValue, DateTime recordedDateTime):base(parent)
		{
			this.floatValue = floatValue;
			this.recordedDateTime = recordedDateTime;
		}

		public float floatValue;
		public DateTime recordedDateTime;

		internal TimedFloatValueList OwnerList
		{
			get { return ownerList; }
			set { ownerList = value;}
		}

        public float FloatValue
        {
            set
            {
                if (this.FloatValue == value) return;
                this.floatValue = value;
                this.OnRecordChanged();
                this.MemberModified = true;
             }
            get { return this.floatValue; }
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
		/// Goes through parent, so the item must have been created with its TimedFloatValueList as
		/// parent; an item not in that list gives -1.
		/// </summary>
		public int IndexInList
		{
			get
			{
				return ((TimedFloatValueList)this.parent).IndexOf(this);		
			}
		}

		TimedFloatValueList ownerList = null;  // used to fire events
		public void OnRecordChanged()
		{
			if (this.OwnerList != null)
				this.OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, this.OwnerList.IndexOf(this)));
		}
	}
}
