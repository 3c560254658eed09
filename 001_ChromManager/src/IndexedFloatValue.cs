/*
 * Wraps one float as a list item that can write itself to a stream, track edits and tell its
 * owning IndexedFloatValueList about changes. Serialize writes the base state and then the float.
 * DeSerialize reads them in that order and clears MemberModified, so a freshly loaded value counts
 * as unedited.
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
	public class IndexedFloatValue : MBRObj
	{
		public IndexedFloatValue(object parent):base(parent)
		{
		}

		public IndexedFloatValue(object parent, float floatValue):base(parent)
		{
			this.floatValue = floatValue;
		}

		public float floatValue;

		public override void Serialize(System.IO.Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			formatter.Serialize (stream, this.floatValue);
		}

		public override bool DeSerialize(System.IO.Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			this.floatValue = (float)formatter.Deserialize(stream);
			this.MemberModified = false;
			return true;
		}

		internal IndexedFloatValueList OwnerList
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

		/// <summary>
		/// Looks the item up through parent, not OwnerList, so the cast needs the item to have been
		/// created with its list as parent; an item not in that list gives -1.
		/// </summary>
		public int IndexInList
		{
			get
			{
				return ((IndexedFloatValueList)this.parent).IndexOf(this);		
			}
		}

		/// <summary>
		/// Example: the third item gives 3, and an item missing from its parent list gives 0.
		/// </summary>
		public int IndexInList_1_Based
		{
			get
			{
				return ((IndexedFloatValueList)this.parent).IndexOf(this)+1;		
			}
		}

		IndexedFloatValueList ownerList = null;  // used to fire events
		public void OnRecordChanged()
		{
			if (this.OwnerList != null)
				this.OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, this.OwnerList.IndexOf(this)));
		}
	}
}
