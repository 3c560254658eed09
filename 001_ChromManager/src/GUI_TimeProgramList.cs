using System;
using System.Collections.Generic;
using System.Collections;

namespace ChromManager
{
    /// <summary>
    /// 对一组 GC Run/Load 程序 的收集和管理
    /// </summary>
    public class GUI_TimeProgramList : CC_CollectionBase,
        DevExpress.Data.IXtraListNotify
    {
        public GUI_TimeProgramList(Object parent)
            : base(parent)
        {
        }

        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.Serialize(stream, formatter);

            // Layout is base data, item count, then each item in order; DeSerialize reads in the
            // same order.
            formatter.Serialize(stream, base.Count);

            for (int i = 0; i < base.Count; i++)
            {
                this[i].Serialize(stream, formatter);
            }
        }

        public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            // Existing items are removed first, so loading replaces rather than appends.
            Clear();
            int count = (int)formatter.Deserialize(stream);

            for (int i = 0; i < count; i++)
            {
                // Each item is added before it reads its data, so its OwnerList and index are
                // already set while it loads.
                Add(new GUI_TimeProgram(this));

                this[i].DeSerialize(stream, formatter);
            }

            // Reset last because Clear and Add above both set it to true.
            MemberModified = false;

            return true;
        }

        /// <summary>
        /// 为以下功能而 Override。DataGrid 刷新时一定要发生 Raises the collection changing event notification.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);

            GUI_TimeProgram gUI_TimeProgram = value as GUI_TimeProgram;
            // Setting the owner here lets an item report its own changes back to this list.
            if (gUI_TimeProgram != null)
                gUI_TimeProgram.OwnerList = this;

            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, index));
        }

        /// <summary>
        /// 为以下功能而 Override。DataGrid 刷新时一定要发生 Raises the collection changing event notification.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);

            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, index));
        }

        /// <summary>
        /// This private event hides the base ListChanged, so only subscribers added here receive
        /// OnRecordChanged notices.
        /// </summary>
        private event System.ComponentModel.ListChangedEventHandler ListChangedEventHandlerCollection;

        public new event System.ComponentModel.ListChangedEventHandler ListChanged
        {
            add
            {
                lock (this)
                {
                    ListChangedEventHandlerCollection += value;
                }
            }
            remove
            {
                lock (this)
                {
                    ListChangedEventHandlerCollection -= value;
                }
            }
        }

        protected internal void OnRecordChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            // Handlers added or removed on another thread during the check can race with this
            // call, since no lock is taken here.
            if (ListChangedEventHandlerCollection != null) ListChangedEventHandlerCollection(this, e);
        }

        /// <summary>
        /// Adds an item to the <see cref="CollectionBase.List"/>.
        /// <para>
        /// To support Data Binding !!
        /// </para> 
        /// </summary>
        public int Add(GUI_TimeProgram gUI_TimeProgram)
        {
            int i = List.Add(gUI_TimeProgram);

            MemberModified = true;

            return i;
        }

        /// <summary>
        /// Determines whether a GUI_TimeProgram is in the collection.
        /// </summary>
        public bool Contains(GUI_TimeProgram gUI_TimeProgram)
        {
            return List.Contains(gUI_TimeProgram);
        }

        /// <summary>
        /// Matching is by exact, case-sensitive name; the first match wins.
        /// </summary>
        public bool Contains(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].name == name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the specified <see cref="GUI_TimeProgram"/> from the collection.
        /// </summary>
        public void Remove(GUI_TimeProgram gUI_TimeProgram)
        {
            List.Remove(gUI_TimeProgram);

            MemberModified = true;
        }

        /// <summary>
        /// Clears the collection of any members
        /// </summary>
        public new void Clear()
        {
            List.Clear();

            MemberModified = true;
        }

        /// <summary>
        /// Inserts a GUI_TimeProgram into collection at index.
        /// </summary>
        public void Insert(int index, GUI_TimeProgram gUI_TimeProgram)
        {
            List.Insert(index, gUI_TimeProgram);

            MemberModified = true;
        }

        /// <summary>
        /// Returns the int index of a specified value, returns -1 if not found.
        /// </summary>
        public int IndexOf(Object value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Represents the GUI_TimeProgram at the specified index.
        /// <para>
        /// To support Data Binding !!
        /// </para> 
        /// </summary>
        public GUI_TimeProgram this[int index]
        {
            get
            {
                return ((GUI_TimeProgram)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        public GUI_TimeProgram this[string name]
        {
            get
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].name == name)
                        return (GUI_TimeProgram)List[i];
                }
                return null;
            }
            // Setting an unknown name does nothing; no item is added.
            set
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].name == name)
                    {
                        List[i] = value;
                        return;
                    }
                }
            }
        }
    }
}
