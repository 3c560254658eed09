/*
 * Keeps an ordered, serializable list of quality-control limit entries, each holding a low and a
 * high limit, an acceptance rule and a pass and a reject colour. Each entry reports its own
 * property edits to the list that owns it, and the list republishes them, together with its own
 * adds, removes and clears, through the ListChanged event. Serialize writes the list's base data,
 * the entry count and then each entry, and DeSerialize must read back in exactly that order. Every
 * edit sets MemberModified, and a completed load clears it again.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Drawing;
using DevExpress.Data;
using System.Windows.Forms;

namespace ChromManager
{
	#region QCLimitsAndControlList

	/// <summary>
	/// Typed collection of QCLimitsAndControl entries that tells ListChanged subscribers about
	/// added, deleted, changed and reset entries.
	/// </summary>
	[Serializable]public class QCLimitsAndControlList
	: CC_CollectionBase, IXtraListNotify
	{
		public QCLimitsAndControlList(
		object parent)
		: base(parent)
		{

		}

		public override void
		Serialize(
		Stream stream,
		IFormatter formatter)
		{
			// Base data goes first, then the count, then each entry, so that DeSerialize knows how
			// many entries to rebuild.
			base.Serialize(
			stream,
			formatter);

			formatter.Serialize(
			stream,
			this.Count);

			for(int i = 0;
			i < this.Count;
			i++)
			{
				this[i].Serialize(
				stream,
				formatter);
			}
		}

		public override bool
		DeSerialize(
		Stream stream,
		IFormatter formatter)
		{
			base.DeSerialize(
			stream,
			formatter);

			int count;

			count = (int)formatter.Deserialize(
			stream);

			for(int i = 0;
			i < count;
			i++)
			{
				// Each new entry gets this list as its parent and is added before its fields are
				// read, so this[i] already refers to it when DeSerialize is called on it.
				Add(
				new QCLimitsAndControl(
				this));

				this[i].DeSerialize(
				stream,
				formatter);
			}

			// Add and OnInsertComplete both set the flag to true during the load, so it is cleared
			// here and a freshly loaded list counts as unmodified.
			this.MemberModified = false;

			return true;
		}

		protected override void
		OnInsertComplete(
		int index,
		object value)
		{
			base.OnInsertComplete(
			index,
			value);

			QCLimitsAndControl qCLimitsAndControl;
			qCLimitsAndControl = value as QCLimitsAndControl;

			if(qCLimitsAndControl != null)
			{
				// Once OwnerList is set, the entry's own OnRecordChanged can raise ItemChanged
				// through this list.
				qCLimitsAndControl.OwnerList = this;
			}

			this.OnRecordChanged(
			new System.ComponentModel.ListChangedEventArgs(
			System.ComponentModel.ListChangedType.ItemAdded,
			index));

			this.MemberModified = true;
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);

			this.OnRecordChanged(
			new System.ComponentModel.ListChangedEventArgs(
			System.ComponentModel.ListChangedType.ItemDeleted,
			index));

			this.MemberModified = true;
		}

		protected internal void OnRecordChanged(
		System.ComponentModel.ListChangedEventArgs e)
		{
			// With no subscribers the notification is simply dropped.
			if(this.ListChanged != null)
			{
				this.ListChanged(
				this,
				e);
			}
		}

		/// <summary>
		/// Add a QCLimitsAndControl and mark the list as modified.
		/// </summary>
		public int Add(
		QCLimitsAndControl qCLimitsAndControl)
		{
			this.MemberModified = true;

			return base.List.Add(qCLimitsAndControl);
		}

		/// <summary>
		/// Determine whether a QCLimitsAndControl exists in QCLimitsAndControlList.
		/// </summary>
		public bool Contains(
		QCLimitsAndControl qCLimitsAndControl)
		{
			return base.List.Contains(qCLimitsAndControl);
		}

		public void Remove(
		QCLimitsAndControl qCLimitsAndControl)
		{
			base.List.Remove(qCLimitsAndControl);
			this.MemberModified = true;
		}

		public void Clear()
		{
			base.List.Clear();
			this.MemberModified = true;

			// A clear has no single affected position, so it is reported as Reset with index -1.
			this.OnRecordChanged(
			new System.ComponentModel.ListChangedEventArgs(
			System.ComponentModel.ListChangedType.Reset,
			-1));
		}

		/// <summary>
		/// Insert a QCLimitsAndControl and mark the list as modified.
		/// </summary>
		public void Insert(
		int index,
		QCLimitsAndControl qCLimitsAndControl)
		{
			base.List.Insert(
			index,
			qCLimitsAndControl);

			this.MemberModified = true;
		}

		public int IndexOf(object value)
		{
			return(base.List.IndexOf(value));
		}

		public QCLimitsAndControl this[int index]
		{
			get
			{
				return (QCLimitsAndControl)base.List[index];
			}
			set
			{
				base.List[index] = value;
			}
		}

		#region IXtraListNotify 成员

		public event System.ComponentModel.ListChangedEventHandler ListChanged;

		#endregion
	}

	#endregion

	#region QCLimitsAndControl

	[Serializable]public class QCLimitsAndControl:
	MBRObj
	{
		#region QCLimitsAndControl Fields
		
		public enum enum_AccepRule
		{
			HaveToAboveLowLimit,
			HaveToBelowHighLimit,
			HaveToBetweenLimits
		}

		public enum_AccepRule accepRule =
		enum_AccepRule.HaveToAboveLowLimit;

		/// <summary>
		/// Both limits start at 100, so a new entry has identical low and high limits until they
		/// are edited.
		/// </summary>
		public float lowLimit = 100F;
		public float highLimit = 100F;

		public Color colorPass = Color.Green;

		public Color colorRejected = Color.Red;

		#endregion QCLimitsAndControl Fields

		/// <summary>
		/// Raises ItemChanged with this entry's current position in its owner list, and does
		/// nothing while the entry belongs to no list.
		/// </summary>
		public void OnRecordChanged()
		{
			if(this.OwnerList != null)
			{
				this.OwnerList.OnRecordChanged(
				new System.ComponentModel.ListChangedEventArgs(
				System.ComponentModel.ListChangedType.ItemChanged,
				this.OwnerList.IndexOf(this)));
			}
		}


		private QCLimitsAndControlList ownerList = null;

		public QCLimitsAndControl(
		object parent)
		: base(parent)
		{

		}

		public override void
		Serialize(
		Stream stream,
		IFormatter formatter)
		{
			base.Serialize(
			stream,
			formatter);

			// Only the two limits and the two colours are written after the base data, in this
			// order, and DeSerialize reads them back in the same order.
			formatter.Serialize(
			stream,
			this.lowLimit);

			formatter.Serialize(
			stream,
			this.highLimit);

			formatter.Serialize(
			stream,
			this.colorPass);

			formatter.Serialize(
			stream,
			this.colorRejected);
		}

		public override bool
		DeSerialize(
		Stream stream,
		IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);

			this.lowLimit =
			(float)formatter.Deserialize(
			stream);

			this.highLimit =
			(float)formatter.Deserialize(
			stream);

			this.colorPass =
			(Color)formatter.Deserialize(
			stream);

			this.colorRejected =
			(Color)formatter.Deserialize(
			stream);

			// Assigning the fields directly skips the setters, so a load raises no change events,
			// and the flag is then cleared.
			this.MemberModified = false;

			return true;
		}

		internal QCLimitsAndControlList OwnerList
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

		public float LowLimit
		{
			get
			{
				return this.lowLimit;
			}

			set
			{
				// Assigning the value the property already holds returns here, so it raises no
				// event and leaves MemberModified unchanged. The other setters below work the same
				// way.
				if(this.LowLimit == value)
				{
					return;
				}

				this.lowLimit = value;

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		public float HighLimit
		{
			get
			{
				return this.highLimit;
			}

			set
			{
				if(this.HighLimit == value)
				{
					return;
				}

				this.highLimit = value;

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		public Color ColorPass
		{
			get
			{
				return this.colorPass;
			}

			set
			{
				if(this.ColorPass == value)
				{
					return;
				}

				this.colorPass = value;

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		public Color ColorRejected
		{
			get
			{
				return this.colorRejected;
			}

			set
			{
				if(this.ColorRejected == value)
				{
					return;
				}

				this.colorRejected = value;

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		public int IndexInList
		{
			get
			{
				QCLimitsAndControlList q;

				// Unlike OnRecordChanged, this relies on parent rather than OwnerList, and the
				// cast throws if the parent is not a QCLimitsAndControlList.
				q = (QCLimitsAndControlList)this.parent;

				return q.IndexOf(this);
			}
		}
	}

	#endregion QCLimitsAndControl
}
