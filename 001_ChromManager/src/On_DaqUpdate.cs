/*
 * A serializable object carrying two untyped context values, which tracks the On_DaqUpdateList
 * that owns it. It can tell that list it has changed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChromManager {
    [Serializable]
    public class On_DaqUpdate : MBRObj {
        public object contexObj0 = null;
        public object contexObj1 = null;
        //constructors
        public On_DaqUpdate(object parent) : base(parent) { }
        public On_DaqUpdate(object parent, object contexObj0, object contexObj1) : base(parent) {
            this.contexObj0 = contexObj0;
            this.contexObj1 = contexObj1;
        }

        //Climbing the ownerList
        private On_DaqUpdateList ownerList = null;
        internal On_DaqUpdateList OwnerList {
            get { return ownerList; }
            set { ownerList = value; }
        }
        public void OnRecordChanged() {
            // Raises ItemChanged at this object's index in its owner list, and does nothing when
            // no owner is set.
            if(OwnerList != null) OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }
    }
}
