/*
 * Holds one folder entry (a name, a description and a selected flag) and tells the list holding it
 * when any of them changes. Each setter ignores a value equal to the current one. Otherwise it
 * stores the value and calls OnRecordChanged, which raises ItemChanged at the entry's current
 * index on the owning FolderSelectionList.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChromManager
{
	public class FolderSelection : MBRObj
	{
		public FolderSelection(object parent):base(parent)
		{
			this.ownerList = null;
		}

		public FolderSelection(object parent, string folderName) : base(parent)
		{
			this.ownerList = null;
			this.FolderName = folderName;
		}

		public string folderName = "";
		public string folderDescriptions = "";
		public bool selected = true;

		/// <summary>
		/// Both constructors leave it null. FolderSelectionList sets it when the entry is inserted,
		/// so an entry outside a list raises no events.
		/// </summary>
		private FolderSelectionList ownerList; // no serialize

		internal FolderSelectionList OwnerList
		{
			get { return ownerList; }
			set { ownerList = value;}
		}

		public string FolderName
        {
            set
            {
                if (this.FolderName == value) return;
                this.folderName = value;
                this.OnRecordChanged();
             }
            get { return this.folderName; }
        }

		public string FolderDescriptions
        {
            set
            {
                if (this.FolderDescriptions == value) return;
                this.folderDescriptions = value;
                this.OnRecordChanged();
             }
            get { return this.folderDescriptions; }
        }

		public bool Selected
        {
            set
            {
                if (this.Selected == value) return;
                this.selected = value;
                this.OnRecordChanged();
             }
            get { return this.selected; }
        }

		public void OnRecordChanged()
		{
			if (this.OwnerList != null)
				this.OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, this.OwnerList.IndexOf(this)));
		}
	}
}
