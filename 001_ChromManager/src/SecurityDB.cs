/*
 * Holds one security configuration: a user account list, the logInPassWords_Excluded and
 * eleSignPassWord_Excluded string lists, and an idle lock time in minutes. Serialize and
 * DeSerialize handle the base object first, then the same fields in the same order, so the stream
 * layout depends on that order. CopyFrom overwrites these fields from another instance, and
 * OnRecordChanged reports edits to the owning SecurityDBList.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;

using System.Runtime.Serialization;
using DevExpress.XtraEditors;

namespace ChromManager
{
	[Serializable] 
	public class SecurityDB : MBRObj
	{

		public enum enum_ModiLog_Type
		{
			
			SecurityDB_Open,
			SecurityDB_SaveSecurityDB,
			SecurityDB_Change_idleTimeToLockApplication,
			SecurityDB_ToPrint_ModiLogList
		}


		public MainForm mainForm_Exernal = null;
	

		/// <summary>
		/// Raises ItemChanged on the owning list at this object's current index, and does nothing
		/// while OwnerList is null, which is the case until a SecurityDBList inserts the object.
		/// </summary>
		public void OnRecordChanged()
		{
			if(OwnerList != null)
				OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
		}
		
		internal SecurityDBList OwnerList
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

		public UserAccountList userAccountList = null;
		public STRINGList logInPassWords_Excluded = null;
		public STRINGList eleSignPassWord_Excluded = null;

		public int idleTimeToLockApplication = 5;//min


        
        //data
		private SecurityDBList ownerList = null;



		/// <summary>
		/// All three lists are created here with this object as parent, so the serialization
		/// methods and CopyFrom can use them without null checks.
		/// </summary>
		public SecurityDB(Object parent):base(parent)
		{
            
			userAccountList = new UserAccountList(this);

			logInPassWords_Excluded = new STRINGList(this);

			eleSignPassWord_Excluded = new STRINGList(this);
		}
		

		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize (stream, formatter);


			userAccountList.Serialize(stream, formatter);

			logInPassWords_Excluded.Serialize(stream, formatter);
            eleSignPassWord_Excluded.Serialize(stream, formatter);
			// The idle time is written last and read back last as a boxed int, so both methods
			// must keep this position.
			formatter.Serialize(stream, idleTimeToLockApplication);
			
			

			
		}
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize (stream, formatter);

			userAccountList.DeSerialize(stream, formatter);

			logInPassWords_Excluded.DeSerialize(stream, formatter);
			eleSignPassWord_Excluded.DeSerialize(stream, formatter);
			idleTimeToLockApplication = (int)formatter.Deserialize(stream);


			// A freshly loaded object is marked unmodified.
			MemberModified = false;

			return true;
		}

		/// <summary>
		/// Each list is cleared first so the result mirrors the source instead of adding to
		/// existing entries; mainForm_Exernal, the owner list and base-class state are not copied.
		/// </summary>
		public void CopyFrom(SecurityDB securityDB)
		{
            userAccountList.Clear();
            logInPassWords_Excluded.Clear();
			eleSignPassWord_Excluded.Clear();

			userAccountList.CopyFrom (securityDB.userAccountList);

			logInPassWords_Excluded.CopyFrom(securityDB.logInPassWords_Excluded);
			eleSignPassWord_Excluded.CopyFrom(securityDB.eleSignPassWord_Excluded);

            idleTimeToLockApplication = securityDB.idleTimeToLockApplication;
		}
	}
}
