/*
 * Represents a named list item that reports name changes to its owning STRINGList, together with
 * static helpers that fit strings to a fixed column width and format timestamps. The Name setter
 * skips an equal value, otherwise stores it, raises ItemChanged through OwnerList and sets
 * MemberModified. Serialization carries only the base state. The width helpers count each
 * character in the OtherLetter category as two columns.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.Serialization;
using DevExpress.Data;

namespace ChromManager
{
    [Serializable]
	public class STRING : MBRObj
	{
		public STRING(object parent):base(parent)
		{
		}
        /// <summary>
        /// STRINGList compares this with a caller's value; a caller passing -1 to
        /// Contains_int_Reserved matches on name alone.
        /// </summary>
        public int int_Reserved = -1;
        public STRING(object parent, string name):base(parent)
		{
			this.Name = name;
		}

        private STRINGList ownerList = null;  // used to fire events

        internal STRINGList OwnerList
        {
            get { return ownerList; }
            set { ownerList = value; }
        }

        public void OnRecordChanged()
        {
            if (this.OwnerList != null)
                this.OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, this.OwnerList.IndexOf(this)));
        }

        /// <summary>
        /// Keeps the first lengthAsked characters or pads spaces on the left. Example: ("abcdef",
        /// 4) gives "abcd", and ("ab", 4) gives two spaces followed by "ab".
        /// </summary>
        public static string TrancateFromRightOrPaddingFromLeft_ASCII(string drawedString, int lengthAsked)
        {
            while (drawedString.Length > lengthAsked)
                drawedString = drawedString.Substring(0, lengthAsked);
            while (drawedString.Length < lengthAsked)
                drawedString = " " + drawedString;
            return drawedString;
        }

        /// <summary>
        /// Builds year, month and day, an underscore, then hour, minute and second in 24-hour form,
        /// padding each part after the year to two digits. Example: month 3, day 5, hour 9, minute
        /// 7 and second 3 become 03, 05, 09, 07 and 03.
        /// </summary>
        public static string GetDateTime(DateTime dateTime)
        {
            string ret = dateTime.Year.ToString();
            string s = dateTime.Month.ToString();
            if (s.Length == 1)
                s = "0" + s;
            ret = ret + s;
            s = dateTime.Day.ToString();
            if (s.Length == 1)
                s = "0" + s;
            ret = ret + s;
            ret = ret + "_";
            s = dateTime.Hour.ToString();
            if (s.Length == 1)
                s = "0" + s;
            ret = ret + s;
            s = dateTime.Minute.ToString();
            if (s.Length == 1)
                s = "0" + s;
            ret = ret + s;
            s = dateTime.Second.ToString();
            if (s.Length == 1)
                s = "0" + s;
            ret = ret + s;
            return (ret);
        }

        public static string GetDateTimeNow()
        {
            return (GetDateTime(DateTime.Now));
        }

        /// <summary>
        /// Computes display width: each OtherLetter character, such as a CJK ideograph, adds one
        /// extra column. Example: two Latin letters plus two such letters give 4 + 2 = 6.
        /// </summary>
        public static int GetLength_UnicodeCategory(string drawedString)
        {
            int l = 0;
            for (int i = 0; i < drawedString.Length; i++)
                if (Char.GetUnicodeCategory(drawedString, i) == UnicodeCategory.OtherLetter)
                    l++;
            return (drawedString.Length + l);
        }

        /// <summary>
        /// Fits the string to TotalCharacters columns, keeping its right end. Example with
        /// TotalCharacters 5: "abcdefg" becomes "cdefg", and "ab" gets three leading spaces.
        /// </summary>
        public static string CheckToAdjust_drawedString_UnicodeCategory(string drawedString, DisplayedPeakProperty displayedPeakProperty)
        {
            int length = GetLength_UnicodeCategory(drawedString);
            if (length > displayedPeakProperty.TotalCharacters)
            {
                // Equal lengths mean no wide letters: keep the rightmost TotalCharacters
                // characters. Otherwise characters are dropped from the left until the counted
                // length fits, since each wide letter counts as two.
                if (drawedString.Length == length)
                {
                    drawedString = drawedString.Substring(length - displayedPeakProperty.TotalCharacters);
                }
                else
                {
                    while (GetLength_UnicodeCategory(drawedString) > displayedPeakProperty.TotalCharacters)
                        drawedString = drawedString.Substring(1);
                }
            }
            // may need more blanks at the left
            while (GetLength_UnicodeCategory(drawedString) < displayedPeakProperty.TotalCharacters)
                drawedString = " " + drawedString;

            return drawedString;
        }

		public override void Serialize(System.IO.Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
		}

		public override bool DeSerialize(System.IO.Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			this.MemberModified = false;
			return true;
		}

        /// <summary>
        /// Writes the field directly rather than through Name, so no ItemChanged fires and
        /// MemberModified is not set.
        /// </summary>
        public void CopyFrom(STRING sTRING)
        {
            this.name = sTRING.name;
        }

		public string Name
        {
            set
            {
                if (this.Name == value) return;
                this.name = value;
                this.OnRecordChanged();
                this.MemberModified = true;     // for list changed - not save back to server
            }
            get { return this.name; }
        }
	}
}
