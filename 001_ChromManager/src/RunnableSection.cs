/*
 * A serializable section that can run, held in a RunnableSectionList and tagged as a time program
 * or a sample run task. It carries a ManualResetEvent that starts signaled and a reference to its
 * owning list, which it uses to raise ItemChanged notifications. Serialization writes the type
 * after the base data. The index properties cast parent, not OwnerList, to RunnableSectionList.
 */
using System;
using ChromManager;
using System.Threading;

namespace ChromManager
{
    [Serializable]
    public class RunnableSection : MBRObj
    {
        public enum enum_RunnableSectionType
        {
            GUI_TimeProgram, SampleRunTask
        }

        public enum_RunnableSectionType runnableSectionType = enum_RunnableSectionType.GUI_TimeProgram;

        /// <summary>
        /// 是否没有被要求停止
        /// </summary>
        public ManualResetEvent isNotAskedToStop = new ManualResetEvent(true);

        private RunnableSectionList ownerList = null;

        public RunnableSection(Object parent)
            : base(parent)
        {
            // Replaces the event made by the field initializer with a new one, also signaled.
            isNotAskedToStop = new ManualResetEvent(true);
        }

        /// <summary>
        /// Notifies the owning list that this item has changed.
        /// </summary>
        public virtual void OnRecordChanged()
        {
            // Without an owner no notification is raised; the index reported is the one IndexOf
            // finds.
            if (OwnerList != null)
                OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }

        internal virtual RunnableSectionList OwnerList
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

        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            // DeSerialize reads the type back in this same order, after the base data.
            formatter.Serialize(stream, runnableSectionType);
        }

        public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            runnableSectionType = (enum_RunnableSectionType)formatter.Deserialize(stream);

            // Freshly read data is marked as unmodified.
            MemberModified = false;

            return true;
        }

        /// <summary>
        /// Index of this section in its owning list.
        /// </summary>
        public int IndexInList
        {
            get
            {
                // Throws InvalidCastException if parent is not a RunnableSectionList; gives -1
                // when this item is not in it.
                return ((RunnableSectionList)parent).IndexOf(this);
            }
        }

        /// <summary>
        /// 1-based index of this section in its owning list.
        /// </summary>
        public int IndexInList_1_Based
        {
            get
            {
                // Gives 0 when this item is not found in the list.
                return ((RunnableSectionList)parent).IndexOf(this) + 1;
            }
        }
    }
}
