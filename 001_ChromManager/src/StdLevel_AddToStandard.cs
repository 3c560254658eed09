/*
 * Represents one record in a StdLevel_AddToStandardList, holding a concentration, a name and a
 * sample ID. Changing Conc or Name raises an ItemChanged event on the owning list for this
 * record's index, then marks the record modified so the flag rises through the parent chain.
 */
namespace ChromManager
{
    using System;
    using System.ComponentModel;

    [Serializable]
    public class StdLevel_AddToStandard : MBRObj
    {
        public int randomID_Sample = -1;
        public float conc = -1f;
        /// <summary>
        /// Set by the owning list through OwnerList; while it is null, OnRecordChanged does
        /// nothing.
        /// </summary>
        private StdLevel_AddToStandardList ownerList = null;

        public StdLevel_AddToStandard(object parent) : base(parent)
        {
        }

        public void OnRecordChanged()
        {
            if (this.OwnerList == null)
            {
                return;
            }
            this.OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, this.OwnerList.IndexOf(this)));
        }

        public float Conc
        {
            get
            {
                return this.conc;
            }
            set
            {
                // Assigning the same value does nothing, so the list is not notified and the
                // modified flag does not change.
                if (this.Conc != value)
                {
                    this.conc = value;
                    this.OnRecordChanged();
                    base.MemberModified = true;
                }
            }
        }

        public int IndexInList
        {
            get
            {
                // Requires the parent passed to the constructor to be a
                // StdLevel_AddToStandardList; any other parent makes the cast throw.
                return ((StdLevel_AddToStandardList) base.parent).IndexOf(this);
            }
        }

        public int IndexInList_1_Based
        {
            get
            {
                // Uses ownerList, so for a record not in the list IndexOf gives -1 and this
                // returns 0.
                return (this.ownerList.IndexOf(this) + 1);
            }
        }

        public string Name
        {
            get
            {
                return base.name;
            }
            set
            {
                if (this.Name != value)
                {
                    base.name = value;
                    this.OnRecordChanged();
                    base.MemberModified = true;
                }
            }
        }

        internal StdLevel_AddToStandardList OwnerList
        {
            get
            {
                return this.ownerList;
            }
            set
            {
                this.ownerList = value;
            }
        }
    }
}
