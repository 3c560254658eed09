/*
 * A typed collection of print modules that also holds shared page settings and a color flag for
 * all of them. On construction it works out from its ancestors whether it serves detector data or
 * a sequence, and it always starts with one default module. Saving writes the module count, each
 * module, the page settings and the color flag; loading reads them back in the same order. Insert
 * and remove hooks link each module to this list and raise ListChanged so a bound grid can update.
 * The other bulk methods pass the call on to every module in order.
 */
using System;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DevExpress.Data;

namespace ChromManager
{
	public class PrintModuleList : CC_CollectionBase, IXtraListNotify
	{
		public enum enum_Usage
		{
			Sequence,
			DetectorData
		}

		/// <summary>
		/// Set by the constructor: DetectorData when a DetectorData ancestor exists, otherwise
		/// Sequence.
		/// </summary>
		public enum_Usage usage = enum_Usage.DetectorData;

		public GenericPageSettings genericPageSettings = null;
		public bool printedInColor = true;

		public bool PrintedInColor
		{
			get
			{
				return printedInColor;
			}

			set
			{
				// Returns early so that MemberModified is set only on an actual change.
				if (PrintedInColor == value)
				{
					return;
				}
				printedInColor = value;
				MemberModified = true;
			}
		}

		public PrintModuleList(
			object parent)
			: base(parent)
		{
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            if (detectorData != null)
            {
                usage = PrintModuleList.enum_Usage.DetectorData;
            }
            else
            {
                usage = PrintModuleList.enum_Usage.Sequence;
            }

            // The default module is added before naming, so Count is already 1 and the name ends
            // in "(1)".
            PrintModule printModule = new PrintModule(this);
            Add(printModule);
            printModule.Name = mainForm.phraseList["Print Module"] + "(" + Count + ")";

			// Created after the default module; both are built fresh here and DeSerialize
			// overwrites them.
			genericPageSettings = new GenericPageSettings(this);
		}

		public void CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject();
			}
		}

		public override void Serialize(
			Stream stream,
			IFormatter formatter)
		{
			base.Serialize(stream, formatter);

			// Count is written first so DeSerialize knows how many modules follow.
			formatter.Serialize(stream, Count);
			for (int i = 0; i < Count; i++)
			{
				this[i].Serialize(stream, formatter);
			}
            
			genericPageSettings.Serialize(stream, formatter);

			formatter.Serialize(stream, printedInColor);
		}

		public override bool DeSerialize(
			Stream stream,
			IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);

			// Clears the default module created by the constructor so only the loaded modules
			// remain.
			Clear();
			int n = (int)formatter.Deserialize(stream);
			for (int i = 0; i < n; i++)
			{
				// Each module is added before it reads its data, so this[i] refers to it and the
				// insert hook has already set its owner list.
				Add(new PrintModule(this));
				this[i].DeSerialize(stream, formatter);
			}

			// Must come after all modules, matching the order used by Serialize.
			genericPageSettings.DeSerialize(stream, formatter);

			printedInColor = (bool)formatter.Deserialize(stream);

			// The Clear and Add calls above set MemberModified, so it is reset once loading is
			// done.
			MemberModified = false;

			return true;
		}

		public void CheckToReleaseLargeArrayForIdle()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].CheckToReleaseLargeArrayForIdle();
			}
		}

		/// <summary>
		/// Links the new module back to this list so its own changes can reach ListChanged, then
		/// reports the insert at its index.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);

			PrintModule printModule = value as PrintModule;
			if (printModule != null)
			{
				printModule.OwnerList = this;
			}

			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);

			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if (ListChanged != null)
			{
				ListChanged(this, e);
			}
		}

        public void Refresh_DisplayedObject_enum_Usage_DisplayedCurveList()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].Refresh_DisplayedObject_enum_Usage_DisplayedCurveList();
			}
		}

		public void ToPrint()
		{
			// Only activated modules print, each with its own Copies count.
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Activated)
				{
					this[i].ToPrint(this[i].Copies, null);
				}
			}
		}

		public int Add(PrintModule printModule)
		{
			int i = List.Add(printModule);
			MemberModified = true;
			return i;
		}

		// Return true if item is in collection.
		public bool Contains(PrintModule printModule)
		{
			return List.Contains(printModule);
		}

		/// <summary>
		/// Compares the name field exactly; the first match decides.
		/// </summary>
		public bool Contains(string name)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].name == name)
				{
					return true;
				}
			}
			return false;
		}

		// Remove item from collection.
		public void Remove(PrintModule printModule)
		{
			List.Remove(printModule);
			MemberModified = true;
		}

		// Remove all items from collection.
		public void Clear()
		{
			List.Clear();
			MemberModified = true;
		}

		// Insert item into collection at specified index.
		public void Insert(int index, PrintModule printModule)
		{
			List.Insert(index, printModule);
			MemberModified = true;
		}

		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		// Read/Write property on CC_CollectionBase[index].
		public PrintModule this[int index]
		{
			get
			{
				return (PrintModule)List[index];
			}

			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// Lookup by name gives the first module with that name; the getter returns null when none
		/// matches, and the setter does nothing in that case.
		/// </summary>
		public PrintModule this[string name]
		{
			get
			{
				for (int i = 0; i < Count; i++)
				{
					if (this[i].name == name)
					{
						return (PrintModule)List[i];
					}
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
		/// Raised through OnRecordChanged for inserts, removals and item changes reported by
		/// members.
		/// </summary>
		public event System.ComponentModel.ListChangedEventHandler ListChanged;

		public void CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(DetectorData detectorData)
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(detectorData);
			}
		}
	}
}
