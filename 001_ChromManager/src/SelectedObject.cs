/*
 * Wraps any selected object together with a usage string and three context slots, and reports
 * changes to the list that owns it.
 */
using System;

namespace ChromManager
{
	[Serializable]
	public class SelectedObject : MBRObj
	{
		#region owner properties
		/// <summary>
		/// Derived types may override this. With no owner list nothing is raised, and the index is
		/// looked up afresh on each call. The public fields below do not call this method.
		/// </summary>
		public virtual void OnRecordChanged()
		{
			if( OwnerList != null )
			{
				OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this) ));
			}
		}

		internal virtual SelectedObjectList OwnerList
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
		#endregion
		public object selectedObject = null;
		public string usage = "";
		public object contextObject_0 = null;
		public object contextObject_1 = null;
		public object contextObject_2 = null;
		SelectedObjectList ownerList = null;



		public SelectedObject(object parent) : base(parent)
		{
		}

		public SelectedObject(object parent, object selectedObject, string usage) : base(parent)
		{
			this.selectedObject = selectedObject;
			this.usage = usage;
		}
	}
}
