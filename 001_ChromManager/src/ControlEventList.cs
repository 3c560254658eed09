/*
 * Holds an ordered, serializable list of control events (TTL output, TTL wait, AO, PWM and similar
 * steps) that a DevExpress grid can bind to and follow. Each insert, removal and per-field edit is
 * reported through ListChanged: the list raises ItemAdded and ItemDeleted itself, and each
 * ControlEvent raises ItemChanged through its OwnerList back-reference, which is set when it is
 * inserted. Edits set MemberModified, and a finished deserialization clears it. Serialize and
 * DeSerialize must write and read the same sequence: the base data, the item count, then each
 * item's base data, type, position and state.
 */
using System;
using System.Collections.Generic;

using DevExpress.Data;		// for 'IXtraListNotify', used for dxGrid to follow
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;

using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;
using System.IO;

using System.Threading;		// added for ControlEventList: unpausing after device interactions

namespace ChromManager
{
    [Serializable]
    public class ControlEventList : CC_CollectionBase, IXtraListNotify
    {
        /// <summary>
        /// The finished event starts unsignaled, so any thread waiting on it blocks until Set is
        /// called.
        /// </summary>
        public ControlEventList(object parent) : base(parent)
        {
			finished = new ManualResetEvent(false);			// added for ControlEventList: unpausing after device interactions
        }

        public ControlEventList(object parent, ControlEventList controlEventList_Referenced) : base(parent)
        {
            CopyFrom(controlEventList_Referenced);
        }

        /// <summary>
        /// Makes a deep copy: the list is cleared first, then each source item is copied into a new
        /// ControlEvent whose parent is this list, so the copies never share objects with the
        /// source.
        /// </summary>
        public void CopyFrom(ControlEventList controlEventList_Referenced)
        {
            Clear();
            for (int i = 0; i < controlEventList_Referenced.Count; i++)
            {
                Add(new ControlEvent(this, controlEventList_Referenced[i]));
            }
        }
        /// <summary>
        /// Writes the count before the items so that DeSerialize knows how many records to read
        /// back.
        /// </summary>
        public void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, this.Count);
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Serialize(stream, formatter);
            }
        }

        /// <summary>
        /// Each item is added before it reads its own fields, so it already has this list as parent
        /// and owner while deserializing. Clear and Add both set MemberModified, so it is reset to
        /// false at the end to mark the freshly loaded list as unchanged.
        /// </summary>
        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            Clear();
            int savedCount = (int)formatter.Deserialize(stream);
            for (int i = 0; i < savedCount; i++)
            {
                ControlEvent controlEvent = new ControlEvent(this);
                Add(controlEvent);
                controlEvent.DeSerialize(stream, formatter);
            }
            MemberModified = false;
            return true; ;
        }

		/// <summary>
		/// Sets the owner back-reference on each inserted ControlEvent, which lets the item report
		/// its own field edits to the grid.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);

			ControlEvent controlEvent = value as ControlEvent;
			if (controlEvent != null) controlEvent.OwnerList = this;

			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));		// for XtraGrid to follow the list
			MemberModified = true;
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);

			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));		// for XtraGrid to follow the list
			MemberModified = true;
		}

        /// <summary>
        /// Called by the list for adds and removals and by ControlEvent.OnRecordChanged for edits.
        /// It does nothing when no handler is attached.
        /// </summary>
        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null) ListChanged(this, e);
        }

        public int Add(ControlEvent controlEvent)
        {
			MemberModified = true;
            return List.Add(controlEvent);
        }

        public bool Contains(ControlEvent controlEvent)
        {
            return List.Contains(controlEvent);
        }

        public void Remove(ControlEvent controlEvent)
        {
            List.Remove(controlEvent);
			MemberModified = true;
        }

        public void Clear()
        {
            List.Clear();
			MemberModified = true;
        }

        public void Insert(int index, ControlEvent controlEvent)
        {
            List.Insert(index, controlEvent);
			MemberModified = true;
        }
        public int IndexOf(Object value)
        {
            return List.IndexOf(value);
        }

        public ControlEvent this[int index]
        {
            get
            {
                return (ControlEvent)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Linear search by name that returns the first match, or null when no item matches.
        /// </summary>
        public ControlEvent this[string name]
        {
            get
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Name == name) return this[i];
                }
                return null;		// can not find
            }
        }
        /// <summary>
        /// Returns null both for the last item and for an item not in the list. With 3 items, the
        /// item at index 2 gives 3 &lt; 3, which is false. An absent item gives index -1, which
        /// fails the index &gt;= 0 test.
        /// </summary>
        public ControlEvent NextControlEvent(ControlEvent controlEvent)
        {
            int index = IndexOf(controlEvent);
            if (index >= 0 && index + 1 < this.Count) return this[index + 1];
            else return null;
        }
        /// <summary>
        /// An absent item gives IndexOf -1, so index - 1 is -2 and the method returns null, the
        /// same as for the first item.
        /// </summary>
        public ControlEvent PreviousControlEvent(ControlEvent controlEvent)
        {
            int index = IndexOf(controlEvent);
            if (index - 1 >= 0) return this[index - 1];
            else return null;
        }

		public event ListChangedEventHandler ListChanged;		// for dxGrid to follow 'ControlEventList', when Add new 'ControlEvent', DataRow count change

		/// <summary>
		/// Shared wait handle between the thread that runs the events and the thread that resumes
		/// it after device interactions.
		/// </summary>
		public System.Threading.ManualResetEvent finished = null;		// added for ControlEventList: unpausing after device interactions

		/// <summary>
		/// Appends 0, 1, 2 and so on to the localized "new ControlEvent" phrase until it finds an
		/// unused name. If the phrase is "X" and "X0" and "X1" exist, the result is "X2". The
		/// parent chain must reach a MainForm.
		/// </summary>
		public string GetNextNewControlEventName()
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			string newName = mainForm.phraseList["new ControlEvent"];
			int i = 0;

			while (true)
			{
				string bufStr = newName + i.ToString();
				if (!IsNameExist(bufStr))
				{
					return bufStr;
				}
				i++;
			}
		}
		public bool IsNameExist(string newName)
		{
			for (int i = 0; i < this.Count; i++)
			{
				ControlEvent item = this[i];
				if (item.Name == newName) return true;
			}
			return false;
		}
    }

    [Serializable]
    public class ControlEvent : MBRObj
    {
		/// <summary>
		/// Reports the item's current index as ItemChanged so the bound grid refreshes that row. It
		/// does nothing while the item is not in a list.
		/// </summary>
		public void OnRecordChanged()
		{
			if (OwnerList != null) OwnerList.OnRecordChanged(
								   new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
		}

		public enum enum_ControlEvenType
		{
			TTLOutPut = 0,
			Wait_TTL_In = 1,
			AO = 2,
			PWM = 3,
            RunPreTimeProgramOfNextSample = 5
		};
		public enum_ControlEvenType controlEvenType = enum_ControlEvenType.TTLOutPut;

		/// <summary>
		/// These public fields bypass the change notifications. Only the matching properties raise
		/// ItemChanged and set MemberModified.
		/// </summary>
		public int position = 1;
		public bool state = true;
		public System.Object parameters = null;

		private ControlEventList ownerList = null;

        public ControlEvent(object parent) : base(parent)
        {
        }
        public ControlEvent(object parent, ControlEvent controlEvent_Referenced) : base(parent)
        {
            CopyFrom(controlEvent_Referenced);
        }
		public void CopyFrom_parameters(enum_ControlEvenType controlEvenType, System.Object parameters, System.Object referenced_parameters)
		{

		}

		/// <summary>
		/// Sets Name through its property, so the copy raises ItemChanged if it already has an
		/// owner list.
		/// </summary>
		public void CopyFrom(ControlEvent controlEvent_Referenced)
		{
			this.Name = controlEvent_Referenced.name;

			this.controlEvenType = controlEvent_Referenced.controlEvenType;
			this.position = controlEvent_Referenced.position;
			this.state = controlEvent_Referenced.state;
			
			CopyFrom_parameters(controlEvenType, parameters, controlEvent_Referenced.parameters);
		}
		public void Serialize_parameters(Stream stream, IFormatter formatter, System.Object parameters)
		{

		}
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			
			formatter.Serialize(stream, this.controlEvenType);
			
			formatter.Serialize(stream, this.position);
			formatter.Serialize(stream, this.state);

			Serialize_parameters(stream, formatter, parameters);
		}
		public void DeSerialize_parameters(Stream stream, IFormatter formatter, System.Object parameters)
		{
		}
		/// <summary>
		/// Reads the fields in exactly the order Serialize wrote them: type, position, state.
		/// </summary>
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);

			this.controlEvenType = (enum_ControlEvenType)formatter.Deserialize(stream);

			this.position = (int)formatter.Deserialize(stream);
			this.state = (bool)formatter.Deserialize(stream);

			DeSerialize_parameters(stream, formatter, parameters);

			MemberModified = false;		// after serializing, assign default value
			return true;
		}

		/// <summary>
		/// owner list, used to report changes so that dxGrid updates data correctly
		/// </summary>
		internal ControlEventList OwnerList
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

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				// An unchanged value returns early, so repeated assignments do not flood the grid
				// with change events or mark the data modified. The other setters follow the same
				// pattern.
				if (Name == value) return;
				name = value;

				OnRecordChanged();
				MemberModified = true;
			}
		}

		public enum_ControlEvenType ControlEvenType
		{
			get
			{
				return controlEvenType;
			}
			set
			{
				if (ControlEvenType == value) return;
				controlEvenType = value;

				OnRecordChanged();
				MemberModified = true;
			}
		}

		public int Position
		{
			get
			{
				return position;
			}
			set
			{
				if (Position == value) return;
				position = value;

				OnRecordChanged();
				MemberModified = true;
			}
		}
		public bool State
		{
			get
			{
				return state;
			}
			set
			{
				if (State == value) return;
				state = value;

				OnRecordChanged();
				MemberModified = true;
			}
		}

		/// <summary>
		/// Casts parent to ControlEventList. This works for items that the list creates in CopyFrom
		/// and DeSerialize, where the parent is the list. It returns -1 when the item is not in the
		/// list.
		/// </summary>
		public int IndexInList
		{
			get
			{
				return ((ControlEventList)parent).IndexOf(this);
			}
		}
        /// <summary>
        /// Uses ownerList rather than parent and adds 1 for display, so the first item shows as 1.
        /// </summary>
        public int IndexInList_1_Based
        {
            get
            {
                return ownerList.IndexOf(this) + 1;  
            }
        }

    }
}
