/*
 * Keeps an ordered, serializable collection of Used_Device entries that raises DevExpress
 * list-change notifications and gives each added entry a line color based on its position. A
 * static builder copies selected devices from a DeviceList. Serialize writes the base data, then
 * the count, then each entry, and DeSerialize reads them back in the same order, rebuilding the
 * entries through Add. The insert hook sets each entry's OwnerList and raises ItemAdded, the
 * remove hook raises ItemDeleted, and Clear raises Reset. Add, Remove, Insert and Clear set
 * MemberModified, which DeSerialize sets back to false when it finishes.
 */
using System;
using System.Collections.Generic;

namespace ChromManager
{
    public class Used_DeviceList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
    {
        public Used_DeviceList(object parent)
            : base(parent)
        {
        }

        /// <summary>
        /// DeviceList's device order is same with PCInterfacePos order.
        /// Then to get Used_DeviceList, use copy just .pos.
        /// </summary>
        public static Used_DeviceList Get_Used_DeviceList_from_DeviceList(DeviceList deviceList)
        {
            // The list is built with no parent; only MP9401 and Valrovel_Prep entries are copied, and
            // every other device type is skipped, so Count can be lower than deviceList.Count.
            Used_DeviceList used_DeviceList = new Used_DeviceList(null);
            for (int i = 0; i < deviceList.Count; i++)
            {
                switch (deviceList[i].deviceType)
                {
                    case Device.enum_DeviceType.MP9401:
                        // MP9401 entries always get subtype ch2_24bit whatever the source subType
                        // is, while Valrovel_Prep entries take the source subType, cast to their
                        // own enum.
                        Used_Device used_device_MP9401 = new Used_Device(used_DeviceList, Device.enum_DeviceType.MP9401, MP9401.enum_SubType.ch2_24bit);
                        used_device_MP9401.PCInterfacePos = deviceList[i].PCInterfacePos;
                        used_DeviceList.Add(used_device_MP9401);
                        used_device_MP9401.Name = "MP9401";
                        break;
                    case Device.enum_DeviceType.Valrovel_Prep:
                        Used_Device used_device_Valrovel_Prep = new Used_Device(used_DeviceList, Device.enum_DeviceType.Valrovel_Prep, (Valrovel_Prep.enum_SubType)deviceList[i].subType);
                        used_device_Valrovel_Prep.PCInterfacePos = deviceList[i].PCInterfacePos;
                        used_DeviceList.Add(used_device_Valrovel_Prep);
                        used_device_Valrovel_Prep.Name = "Valrovel_Prep";
                        break;
                    default:
                        break;
                }
            }
            return used_DeviceList;
        }

        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            // The count comes after the base data and before the entries, and DeSerialize must
            // read it back at exactly this point in the stream.
            formatter.Serialize(stream, Count);  //write format = start...end
            for (int i = 0; i < Count; i++)
            {
                this[i].Serialize(stream, formatter);
            }
        }
        public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            // Clearing raises Reset and marks the list modified; the flag is set back to false
            // after loading.
            Clear();
            int _count = (int)formatter.Deserialize(stream);  //read format = start...end

            for (int i = 0; i < _count; i++)
            {
                // Each entry is created empty with this list as parent and added before its data
                // is read, so this[i] is the new entry.
                Add(new Used_Device(this));
                this[i].DeSerialize(stream, formatter);
            }
            this.MemberModified = false;
            return true;
        }


        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            Used_Device _adjustSet = value as Used_Device;
            // Values that are not Used_Device still raise ItemAdded but get no OwnerList.
            if (_adjustSet != null) _adjustSet.OwnerList = this;
            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, index));
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, index));
        }

        private System.ComponentModel.ListChangedEventHandler listChangedHandler;

        protected internal void OnRecordChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            if (listChangedHandler != null)
                listChangedHandler(this, e);
        }

        public event System.ComponentModel.ListChangedEventHandler ListChanged
        {
            // Synchronized on an instance accessor locks the list object, so concurrent subscribe
            // and unsubscribe calls cannot lose a handler.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { listChangedHandler += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { listChangedHandler -= value; }
        }
        /// <summary>
        /// The color comes from the position found by IndexOf: 0 Blue, 1 Black, 2 Red, 3 Green, 4
        /// Gray, and 5 or more Black. For example, a third Add lands at index 2 and gets Red.
        /// IndexOf returns the first occurrence, so re-adding an instance that is already in the
        /// list gives it the color of its earlier position.
        /// </summary>
        public int Add(Used_Device used_Device)
        {
            int index = List.Add(used_Device);
            if (IndexOf(used_Device) == 0)
                used_Device.LineColor = System.Drawing.Color.Blue;
            else if (IndexOf(used_Device) == 1)
                used_Device.LineColor = System.Drawing.Color.Black;
            else if (IndexOf(used_Device) == 2)
                used_Device.LineColor = System.Drawing.Color.Red;
            else if (IndexOf(used_Device) == 3)
                used_Device.LineColor = System.Drawing.Color.Green;
            else if (IndexOf(used_Device) == 4)
                used_Device.LineColor = System.Drawing.Color.Gray;
            else
                used_Device.LineColor = System.Drawing.Color.Black;
            MemberModified = true;
            return index;
        }

        public bool Contains(Used_Device used_Device)
        {
            return List.Contains(used_Device);
        }
        /// <summary>
        /// The == comparison is ordinal and case-sensitive, and the loop stops at the first match.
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
        /// Colors are not reassigned, so entries after the removed one keep colors chosen for their
        /// old positions.
        /// </summary>
        public void Remove(Used_Device used_Device)
        {
            List.Remove(used_Device);
            MemberModified = true;
        }

        public void Clear()
        {
            List.Clear();
            MemberModified = true;
            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Unlike Add, Insert assigns no LineColor, and the entries after the insertion point keep
        /// their earlier colors.
        /// </summary>
        public void Insert(int index, Used_Device used_Device)
        {
            List.Insert(index, used_Device);
            MemberModified = true;
        }

        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }
        public Used_Device this[int index]
        {
            get { return ((Used_Device)List[index]); }
            set { List[index] = value; }
        }

        /// <summary>
        /// The getter returns the first entry with this name, or null. The setter replaces only the
        /// first match and does nothing when no entry has the name.
        /// </summary>
        public Used_Device this[string name]
        {
            get
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].name == name)
                        return ((Used_Device)List[i]);
                }
                return null;
            }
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
        /// <summary>
        /// The lists are compared position by position, so the same devices in a different order
        /// return false. Names and colors are not compared.
        /// </summary>
        public bool IsSameCountAndType(Used_DeviceList used_DeviceList)
        {
            if (this.Count != used_DeviceList.Count) return false;
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].expectedDeviceType != used_DeviceList[i].expectedDeviceType) return false;
                if (this[i].pCInterfacePos != used_DeviceList[i].pCInterfacePos) return false;
            }
            return true;
        }
    }
}
