/*
 * Holds the print page layout for a parent object: landscape orientation and the four margins,
 * kept in one PageSettings. Margins start at 50 on every side. Serialize writes these values after
 * the base data, and DeSerialize reads them back in the same order. When it belongs to a list, it
 * tells that list about edits as an item-changed event at its own position.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DevExpress.XtraGrid;

namespace ChromManager
{
	[Serializable()]
	public class GenericPageSettings : MBRObj
	{
		/// <summary>
		/// Only Landscape and the four margins are saved, loaded or copied; other PageSettings
		/// values such as paper size are not carried along.
		/// </summary>
		public PageSettings pageSettings = null;

        private GenericPageSettingsList ownerList = null;

		public GenericPageSettings(
            object parent)
            : base(parent)
		{
			pageSettings = new PageSettings();

			pageSettings.Margins.Left        = 50;
			pageSettings.Margins.Top         = 50;
			pageSettings.Margins.Right       = 50;
			pageSettings.Margins.Bottom      = 50;
		}

        /// <summary>
        /// Reports this item as changed at its current index so bound views can refresh; if the
        /// item has no owner list, nothing is raised.
        /// </summary>
        public void OnRecordChanged()
        {
            if (OwnerList != null)
            {
                OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
            }
        }

        internal GenericPageSettingsList OwnerList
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

		public override void Serialize(
			Stream stream, 
			IFormatter formatter)
		{
			base.Serialize(stream, formatter);

			// Order matters: Landscape, then Left, Top, Right, Bottom, which DeSerialize reads
			// back in exactly this sequence.
			formatter.Serialize(stream, pageSettings.Landscape);

			formatter.Serialize(stream, pageSettings.Margins.Left);
			formatter.Serialize(stream, pageSettings.Margins.Top);
			formatter.Serialize(stream, pageSettings.Margins.Right);
			formatter.Serialize(stream, pageSettings.Margins.Bottom);
            
		}

		public override bool DeSerialize(
			Stream stream, 
			IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);

			// Each cast must match the type written by Serialize, bool first and then four ints,
			// or the read fails.
			pageSettings.Landscape = (bool)formatter.Deserialize(stream);

			pageSettings.Margins.Left        = (int)formatter.Deserialize(stream);
			pageSettings.Margins.Top         = (int)formatter.Deserialize(stream);
			pageSettings.Margins.Right       = (int)formatter.Deserialize(stream);
			pageSettings.Margins.Bottom      = (int)formatter.Deserialize(stream);
            
			// Values just loaded match the stream, so the object is marked unmodified.
			MemberModified = false;

			return true;
		}

		/// <summary>
		/// Copies orientation and margins field by field into an existing target, leaving its other
		/// settings as they were.
		/// </summary>
		public static void Copy_pageSettings(
			PageSettings pageSettings_From,
			PageSettings pageSettings_To)
		{
			pageSettings_To.Landscape = pageSettings_From.Landscape;
			pageSettings_To.Margins.Left       = pageSettings_From.Margins.Left;
			pageSettings_To.Margins.Top        = pageSettings_From.Margins.Top;
			pageSettings_To.Margins.Right      = pageSettings_From.Margins.Right;
			pageSettings_To.Margins.Bottom     = pageSettings_From.Margins.Bottom;
		}
	}
}
