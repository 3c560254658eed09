/*
 * Holds one slice record of six float measurements that belongs to a GPCSliceList and reports its
 * own edits back to that list. Each property setter skips unchanged values; otherwise it stores
 * the value, raises an ItemChanged notification through the owning list and marks the record
 * modified. Serialize and DeSerialize write and read the base data and then the six floats in one
 * fixed order, so the two must always be changed together. A formatting method turns a named
 * property into display text with a set number of decimals for each property.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Globalization;

namespace ChromManager
{
	/// <summary>
    /// Summary description for GPCSlice.
	/// </summary>
	[Serializable]
    public class GPCSlice : MBRObj
	{
        /// <summary>
        /// Raises ItemChanged on the owning list with this slice's current position; a slice whose
        /// OwnerList was never set, such as one not yet inserted, raises nothing.
        /// </summary>
        public void OnRecordChanged() 
        {
            if (OwnerList != null)
            {
                OwnerList.OnRecordChanged(
                    new ListChangedEventArgs(
                    ListChangedType.ItemChanged,
                   OwnerList.IndexOf(this)));
            }
        }

        // Implementation:
        #region Attributes
        private GPCSliceList ownerList = null;

        /// <summary>
        /// DeSerialize writes these public fields directly; assigning them from outside also skips
        /// the change notification and modified flag that the matching properties apply.
        /// </summary>
        public float height;
        public float rV;
        public float ms;
        public float mw_Acc;
        public float mw_Dif;
        public float iV;
        #endregion Attributes

        #region Constructors
        /// <summary>
        /// The index properties later cast this parent to GPCSliceList, so a slice meant to be
        /// listed is built with its list as parent, as GPCSliceList.DeSerialize does.
        /// </summary>
        public GPCSlice(object parent) : base(parent) { }
        #endregion Constructors


        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            // The write order height, rV, ms, mw_Acc, mw_Dif, iV is the stream layout and must
            // match the read order in DeSerialize.
            formatter.Serialize(stream, (float)height);
            formatter.Serialize(stream, (float)rV);
            formatter.Serialize(stream, (float)ms);
            formatter.Serialize(stream, (float)mw_Acc);
            formatter.Serialize(stream, (float)mw_Dif);
            formatter.Serialize(stream, (float)iV);
        }

        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            height=(float)formatter.Deserialize(stream);
            rV=(float)formatter.Deserialize(stream);
            ms = (float)formatter.Deserialize(stream);
            mw_Acc = (float)formatter.Deserialize(stream);
            mw_Dif = (float)formatter.Deserialize(stream);
            iV = (float)formatter.Deserialize(stream);
            // The fields were assigned directly, so no change events fired, and the flag is
            // cleared so a freshly loaded slice counts as unmodified.
            MemberModified = false;

            return true;
        }


        #region Public properties
        /// <summary>
        /// The parent owner list of this item
        /// </summary>
        internal GPCSliceList OwnerList
        {
            get { return ownerList; }
            set { ownerList = value; }
        }

        public int IndexInList 
        {
            // Finds the position by searching the parent list and returns -1 when the slice is not
            // in it; the cast throws if the parent is not a GPCSliceList.
            get { return ((GPCSliceList)parent).IndexOf(this); }
        }

        public int IndexInList_1_Based
        {
            // Example: the first slice gives 0 + 1 = 1, and a slice missing from its parent gives
            // -1 + 1 = 0.
            get { return ((GPCSliceList)parent).IndexOf(this) + 1; }
        }

        public float RV
        {
            get { return rV; }
            set
            {
                // An equal value returns early, so reassigning the same number raises no event and
                // leaves the modified flag alone; the other setters follow the same steps.
                if (RV == value) return;
                rV = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float Ms
        {
            get { return ms; }
            set
            {
                if (Ms == value) return;
                ms = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float IV
        {
            get { return iV; }
            set
            {
                if (IV == value) return;
                iV = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float Height
        {
            get { return height; }
            set
            {
                if (Height == value) return;
                height = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float Mw_Acc
        {
            get { return mw_Acc; }
            set
            {
                if (Mw_Acc == value) return;
                mw_Acc = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float Mw_Dif
        {
            get { return mw_Dif; }
            set
            {
                if (Mw_Dif == value) return;
                mw_Dif = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }
        #endregion Public properties


        /// <summary>
        /// Get displayedPeakProperty represented by a string
        /// </summary>
        /// <param name="propertyName"></param>
        public string GetDisplayedPeakPropertyString_Without_displayedPeakProperty(string propertyName)
        {
            // A freshly constructed NumberFormatInfo is culture-independent, so the output does
            // not follow the current culture; only the decimal count changes per property.
            System.Globalization.NumberFormatInfo nfi0 = new System.Globalization.NumberFormatInfo();
            nfi0.NumberDecimalDigits = 1;
            nfi0.NumberGroupSeparator = ",";
            string propertyString = "";

            if (propertyName == "IndexInList_1_Based")
            {
                propertyString = this.IndexInList_1_Based.ToString();
            }
            else if (propertyName == "RV")
            {
                nfi0.NumberDecimalDigits = 2;
                // Example: an RV of 1234.567 with two decimals and the "N" format becomes
                // "1,234.57".
                propertyString = this.RV.ToString("N", nfi0);
            }
            else if (propertyName == "Ms")
            {
                nfi0.NumberDecimalDigits = 0;
                // Zero decimals drops the fraction, so for example 98765.4 becomes "98,765".
                propertyString = this.Ms.ToString("N", nfi0);
            }
            else if (propertyName == "IV")
            {
                nfi0.NumberDecimalDigits = 3;
                propertyString = this.IV.ToString("N", nfi0);
            }
            else if (propertyName == "Height")
            {
                nfi0.NumberDecimalDigits = 2;
                propertyString = this.Height.ToString("N", nfi0);
            }
            else if (propertyName == "Mw_Acc")
            {
                nfi0.NumberDecimalDigits = 1;
                propertyString = this.Mw_Acc.ToString("N", nfi0);
            }
            else if (propertyName == "Mw_Dif")
            {
                nfi0.NumberDecimalDigits = 1;
                propertyString = this.Mw_Dif.ToString("N", nfi0);
            }

            // Any name not matched above, including null, yields an empty string.
            return propertyString;
        }
    }
}
