/*
 * Keeps the ordered set of peak-table columns shown for one kind of peak list, each column holding
 * a peak property name, a width and a read-only flag. The list's constructor asks
 * GetPeakPropertyNames for the names that suit its usage, makes one column per name, and each
 * column fills its own defaults from that name. Columns inserted into the list get the list as
 * OwnerList, so a change to a column's ReadOnly flag reaches the list's ListChanged event as an
 * ItemChanged record, while inserts and removals raise ItemAdded and ItemDeleted. Serialize and
 * DeSerialize write and read the usage, the count and then each column in one fixed order.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Resources;

namespace ChromManager
{
	[Serializable]
	public class DisplayedPeakColumnList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		/// <summary>
		/// Chooses which column set GetPeakPropertyNames builds; Serialize writes it, and
		/// DeSerialize and CopyFrom restore it.
		/// </summary>
		public PeakList.enum_Usage usage=PeakList.enum_Usage.Generic;

		//constructor
		public DisplayedPeakColumnList(Object parent, PeakList.enum_Usage usage, bool withHeaderColumns):base(parent)
		{
			this.usage=usage;

			//get parent and assign it
			Sequence sequence=null;
			// The parent is recognised by its runtime type name; for any other parent, sequence
			// stays null, and in the code here only the Generic_GPC branch of GetPeakPropertyNames
			// reads it.
			if(parent.GetType().Name=="DetectorPeak_UserControl")
				sequence=((DetectorPeak_UserControl)parent).sequence;
			else if(parent.GetType().Name=="StdComponetList_Calculations_UserControl")
				sequence=((StdComponetList_Calculations_UserControl)parent).sequence;


			// Columns keep the order of the returned names, so that order is the left-to-right
			// order of the table; each column is parented to this list and takes its defaults from
			// its name.
			ArrayList arrayList=DisplayedPeakColumnList.GetPeakPropertyNames(sequence, usage, withHeaderColumns);
			for(int i=0;i<arrayList.Count;i++)
			{
				DisplayedPeakColumn displayedPeakColumn=new DisplayedPeakColumn(this, arrayList[i].ToString());
				Add(displayedPeakColumn);
			}
		}
		/// <summary>
		/// Replaces every column with a fresh copy parented to this list, so the two lists share no
		/// column objects; each copy takes the name, width and read-only flag of its source.
		/// </summary>
		public void CopyFrom(DisplayedPeakColumnList displayedPeakColumnList)
		{
			usage=displayedPeakColumnList.usage;
			Clear();
			for(int i=0;i<displayedPeakColumnList.Count;i++)
			{
				DisplayedPeakColumn displayedPeakColumn=new DisplayedPeakColumn(this);
				displayedPeakColumn.CopyFrom(displayedPeakColumnList[i]);
				Add(displayedPeakColumn);
			}
		}

		/// <summary>
		/// Returns the ordered property names for a usage, optionally led by an index column and
		/// Name. DisplayedPeakColumn.SetDefaultMemberValues compares these as exact strings, so
		/// spellings such as TweentyHeightWidth and Asysmentry must be kept as they stand. A usage
		/// with no branch here gives an empty list. Example: Generic with header columns gives nine
		/// names, IndexInList_Filtered_FromAll_1_Based and Name, then Area, PercentArea, Height,
		/// PercentHeight, Descriptions, Color and Colored.
		/// </summary>
		public static ArrayList GetPeakPropertyNames(Sequence sequence, PeakList.enum_Usage usage, bool withHeaderColumns)
		{
			ArrayList arrayList=new ArrayList();

			if(usage==PeakList.enum_Usage.Generic)
			{
				if(withHeaderColumns)
				{
					arrayList.Add("IndexInList_Filtered_FromAll_1_Based");
					arrayList.Add("Name");
				}

				arrayList.Add("Area");
				arrayList.Add("PercentArea");
				arrayList.Add("Height");
				arrayList.Add("PercentHeight");
				arrayList.Add("Descriptions");

				arrayList.Add("Color");
				arrayList.Add("Colored");
			}
			else if(usage==PeakList.enum_Usage.Generic_Validation)
			{
				if(withHeaderColumns)
				{
					arrayList.Add("IndexInList_Filtered_FromAll_1_Based");
					arrayList.Add("Name");
				}
				
				arrayList.Add("HalfHeightWidth");
				arrayList.Add("TenthHeightWidth");
				arrayList.Add("TweentyHeightWidth");
				arrayList.Add("Asysmentry");
				arrayList.Add("PlateNumbers");
				arrayList.Add("Resolution");
				arrayList.Add("CapacityFactor");
				arrayList.Add("SignalToNoiseRatio");
			}
		
			else if(usage==PeakList.enum_Usage.Generic_Averaged)
			{
				if(withHeaderColumns)
				{
					// Averaged usages number their rows with IndexInList_1_Based, not the filtered
					// index used by the generic usages.
					arrayList.Add("IndexInList_1_Based");
					arrayList.Add("Name");
				}
				arrayList.Add("Assay_ByArea_Averaged");
				arrayList.Add("Assay_ByHeight_Averaged");
				arrayList.Add("Time_Averaged");
				arrayList.Add("Area_Averaged");
				arrayList.Add("Height_Averaged");
				arrayList.Add("PercentHeight_Averaged");
				arrayList.Add("PercentArea_Averaged");
			}
			else if(usage==PeakList.enum_Usage.Averaged_Statistics)
			{
				if(withHeaderColumns)
				{
					arrayList.Add("IndexInList_1_Based");
					arrayList.Add("Name");
				}
				// Each of seven quantities is followed by its SD and RSD, so with header columns
				// this list holds 23 names.
				arrayList.Add("Assay_ByArea_Averaged");
				arrayList.Add("Assay_ByArea_SD");
				arrayList.Add("Assay_ByArea_RSD");
				arrayList.Add("Assay_ByHeight_Averaged");
				arrayList.Add("Assay_ByHeight_SD");
				arrayList.Add("Assay_ByHeight_RSD");
				arrayList.Add("Time_Averaged");
				arrayList.Add("Time_SD");
				arrayList.Add("Time_RSD");
				arrayList.Add("Area_Averaged");
				arrayList.Add("Area_SD");
				arrayList.Add("Area_RSD");
				arrayList.Add("Height_Averaged");
				arrayList.Add("Height_SD");
				arrayList.Add("Height_RSD");
				arrayList.Add("PercentArea_Averaged");
				arrayList.Add("PercentArea_SD");
				arrayList.Add("PercentArea_RSD");
				arrayList.Add("PercentHeight_Averaged");
				arrayList.Add("PercentHeight_SD");
				arrayList.Add("PercentHeight_RSD");
			}
		
			else if(usage==PeakList.enum_Usage.Averaged_Validation)
			{
				if(withHeaderColumns)
				{
					arrayList.Add("IndexInList_1_Based");
					arrayList.Add("Name");
				}
				arrayList.Add("TweentyHeightWidth_Averaged");
				arrayList.Add("TenthHeightWidth_Averaged");
				arrayList.Add("HalfHeightWidth_Averaged");
				arrayList.Add("Asysmentry_Averaged");
				arrayList.Add("PlateNumbers_Averaged");
				arrayList.Add("Resolution_Averaged");
				arrayList.Add("CapacityFactor_Averaged");
				arrayList.Add("SignalToNoiseRatio_Averaged");
			}
		
			else if(usage==PeakList.enum_Usage.Averaged_Validation_Statistics)
			{
				if(withHeaderColumns)
				{
					arrayList.Add("IndexInList_1_Based");
					arrayList.Add("Name");
				}
				// Eight width, shape and separation quantities, each as Averaged, SD and RSD, give
				// 24 names, or 26 with header columns.
				arrayList.Add("TweentyHeightWidth_Averaged");
				arrayList.Add("TweentyHeightWidth_SD");
				arrayList.Add("TweentyHeightWidth_RSD");
				arrayList.Add("TenthHeightWidth_Averaged");
				arrayList.Add("TenthHeightWidth_SD");
				arrayList.Add("TenthHeightWidth_RSD");
				arrayList.Add("HalfHeightWidth_Averaged");
				arrayList.Add("HalfHeightWidth_SD");
				arrayList.Add("HalfHeightWidth_RSD");
				arrayList.Add("Asysmentry_Averaged");
				arrayList.Add("Asysmentry_SD");
				arrayList.Add("Asysmentry_RSD");
				arrayList.Add("PlateNumbers_Averaged");
				arrayList.Add("PlateNumbers_SD");
				arrayList.Add("PlateNumbers_RSD");
				arrayList.Add("Resolution_Averaged");
				arrayList.Add("Resolution_SD");
				arrayList.Add("Resolution_RSD");
				arrayList.Add("CapacityFactor_Averaged");
				arrayList.Add("CapacityFactor_SD");
				arrayList.Add("CapacityFactor_RSD");
				arrayList.Add("SignalToNoiseRatio_Averaged");
				arrayList.Add("SignalToNoiseRatio_SD");
				arrayList.Add("SignalToNoiseRatio_RSD");
			}

			else if (usage == PeakList.enum_Usage.Generic_GPC)
			{
				if (withHeaderColumns)
				{
					arrayList.Add("IndexInList_Filtered_FromAll_1_Based");
					arrayList.Add("Name");
					arrayList.Add("GPC_Mp");
				}
				// The GPC value columns depend on the sequence's calibration type: peak-position
				// calibration gives nine names, and universal calibration adds Mv, MvDvdMn, IV and
				// the a and K constants for fourteen. Any other type adds no value columns.
				if (sequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_PeakPosition)
				{
					arrayList.Add("GPC_Mp");
					arrayList.Add("GPC_Mw");
					arrayList.Add("GPC_Mn");
					arrayList.Add("GPC_Mz");
					arrayList.Add("GPC_Mz1");
					arrayList.Add("GPC_MwDvdMn");
					arrayList.Add("GPC_MzDvdMn");
					arrayList.Add("GPC_Mz1DvdMn");
					arrayList.Add("GPC_Slices");
				}
				else if (sequence.standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_Universal)
				{
					arrayList.Add("GPC_Mp");
					arrayList.Add("GPC_Mw");
					arrayList.Add("GPC_Mn");
					arrayList.Add("GPC_Mv");
					arrayList.Add("GPC_Mz");
					arrayList.Add("GPC_Mz1");
					arrayList.Add("GPC_MwDvdMn");
					arrayList.Add("GPC_MvDvdMn");
					arrayList.Add("GPC_MzDvdMn");
					arrayList.Add("GPC_Mz1DvdMn");
					arrayList.Add("GPC_IV");
					arrayList.Add("GPC_aCnst");
					arrayList.Add("GPC_KCnst");
					arrayList.Add("GPC_Slices");
				}
			}
			
			return arrayList;
		}

		/// <summary>
		/// Writes the base data, then usage, the column count and each column; DeSerialize reads
		/// the same items in the same order, so the two must change together.
		/// </summary>
		public void Serialize(Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			base.Serialize (stream, formatter);
			formatter.Serialize(stream, usage);
			formatter.Serialize(stream, this.Count);
			for(int i=0;i<this.Count;i++)
				this[i].Serialize(stream, formatter);
		}
		public bool DeSerialize(Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			base.DeSerialize (stream, formatter);
			usage=(PeakList.enum_Usage)formatter.Deserialize(stream);
			Clear();
			int count=(int)formatter.Deserialize(stream);
			for(int i=0;i<count;i++)
			{
				// Each column is added before its data is read, so OnInsertComplete sets its
				// OwnerList and sends ItemAdded while the column still holds constructor defaults.
				Add(new DisplayedPeakColumn(this));
				this[i].DeSerialize(stream, formatter);
			}

			// Clear and Add mark the list modified, so the flag is reset after loading to show the
			// list matches what was read.
			MemberModified=false;

			return true;
		}

		/// <summary>
		/// Runs after every insert made through List, including Add and Insert; giving the column
		/// this list as OwnerList is what lets its later changes report ItemChanged here.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			
			DisplayedPeakColumn displayedPeakColumn=value as DisplayedPeakColumn;
			if(displayedPeakColumn!=null)
				displayedPeakColumn.OwnerList=this;
	
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));

			MemberModified=true;
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			
			// The ItemDeleted record carries the index the column had before it was removed.
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));

			MemberModified=true;
		}
		/// <summary>
		/// Columns call this to forward their changes; with no ListChanged subscriber, nothing
		/// happens.
		/// </summary>
		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			// Invoke the event handler
			if (ListChanged!=null)
				ListChanged(this, e);
		}

		//event
		public event ListChangedEventHandler ListChanged;

		//methods
		public int Add(DisplayedPeakColumn displayedPeakColumn)
		{
			MemberModified=true;
			return List.Add(displayedPeakColumn);
		}
		public bool Contains(DisplayedPeakColumn displayedPeakColumn)
		{
			return List.Contains(displayedPeakColumn);
		}
		/// <summary>
		/// Linear search by name; with duplicate names the first match decides, as it does in the
		/// string indexer.
		/// </summary>
		public bool Contains(string propertyName)
		{
			for(int i=0;i<this.Count;i++)
			{
				if(this[i].propertyName==propertyName)
					return true;
			}
			return false;
		}
		public void Remove(DisplayedPeakColumn displayedPeakColumn)
		{
			List.Remove(displayedPeakColumn);
			MemberModified=true;
		}
		public void Clear()
		{
			List.Clear();
			MemberModified=true;
		}
		public void Insert(int index, DisplayedPeakColumn displayedPeakColumn)
		{
			List.Insert(index, displayedPeakColumn);
			MemberModified=true;
		}
		public int IndexOf(Object value)
		{
			return List.IndexOf(value);
		}

		//properties	
		public DisplayedPeakColumn this[int index]
		{
			get {return (DisplayedPeakColumn)List[index];}
			set {List[index] = value;}
		}
		public DisplayedPeakColumn this[string propertyName]
		{
			get
			{
				for(int i=0;i<Count;i++)
				{
					if(this[i].propertyName==propertyName)
						return this[i];
				}
				// Null means no column has that property name.
				return null;
			}
		}
		
		//methods
		public DisplayedPeakColumn NextDisplayedPeakColumn(DisplayedPeakColumn displayedPeakColumn)
		{
			// IndexOf gives -1 for a column not in the list, which the first test turns into null,
			// as the second does for the last column: with three columns, the one at index 2 has
			// no next.
			int i=this.IndexOf(displayedPeakColumn);
			if(0<=i && i+1<this.Count)
				return this[i+1];
			else
				return null;
		}
		public DisplayedPeakColumn PreviousDisplayedPeakColumn(DisplayedPeakColumn displayedPeakColumn)
		{
			// A column not in the list gives -2 here and the first column gives -1, so both yield
			// null.
			int i=this.IndexOf(displayedPeakColumn);
			if(i-1>=0)
				return this[i-1];
			else
				return null;
		}
	}

	[Serializable]
	public class DisplayedPeakColumn : MBRObj
	{
		/// <summary>
		/// Reports this column's change to its owner list as ItemChanged at its current index; a
		/// column never inserted has no owner and raises nothing.
		/// </summary>
		public void OnRecordChanged()
		{
			if(OwnerList!=null)
				OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
		}

		//this 3 members should be the only variable that need to be serialized to disk
		public int width=-1;
		/// <summary>
		/// Starts as Name until a constructor, CopyFrom or DeSerialize sets it; it selects the
		/// defaults below.
		/// </summary>
		public string propertyName="Name"; 
		public bool readOnly=false;

		private DisplayedPeakColumnList ownerList=null;

		//constructor
		public DisplayedPeakColumn(Object parent):base(parent)
		{
		}
		public DisplayedPeakColumn(Object parent, string propertyName):base(parent)
		{
			this.propertyName=propertyName;
			SetDefaultMemberValues();
		}

		//private routines
		public void SetDefaultMemberValues()
		{
			// Only Name, Descriptions, Color and Colored stay editable; the index and the measured
			// values are read-only. The index column is 30 wide, Name 100 and the rest 80. A name
			// not listed here, such as Assay_ByArea_Averaged or GPC_Mw, keeps its current values,
			// which after construction are a width of -1 and readOnly false.
			if(propertyName=="IndexInList_Filtered_FromAll_1_Based")
			{
				readOnly=true;
				width = 30;
			}
			else if(propertyName=="Name")
			{
				readOnly=false;
				width = 100;
			}
			else if(propertyName=="Time")
			{
				readOnly=true;
				width=80;
			}
			else if(propertyName=="Area")
			{
				readOnly=true;
				width=80;
			}
			else if(propertyName=="PercentArea")
			{
				readOnly=true;
				width=80;
			}
			else if(propertyName=="Height")
			{
				readOnly=true;
				width=80;
			}
			else if(propertyName=="PercentHeight")
			{
				readOnly=true;
				width=80;
			}
			else if(propertyName=="TweentyHeightWidth")
			{
				readOnly=true;
				width=80;
			}
			else if(propertyName=="TenthHeightWidth")
			{
				readOnly=true;
				width=80;
			}
			else if(propertyName=="HalfHeightWidth")
			{
				readOnly=true;
				width=80;
			}
			else if(propertyName=="Asysmentry")
			{
				readOnly=true;
				width=80;
			}
			else if(propertyName=="PlateNumbers")
			{
				readOnly=true;
				width=80;
			}
			else if(propertyName=="Resolution")
			{
				readOnly=true;
				width=80;
			}
			else if(propertyName=="CapacityFactor")
			{
				readOnly=true;
				width=80;
			}
			else if(propertyName=="SignalToNoiseRatio")
			{
				readOnly=true;
				width=80;
			}

			else if(propertyName=="Descriptions")
			{
				readOnly=false;
				width=80;
			}
			else if(propertyName=="Color")
			{
				readOnly=false;
				width=80;
			}
			else if(propertyName=="Colored")
			{
				readOnly=false;
				width=80;
			}
			else if (propertyName == "GPC_Mp")
			{
				readOnly = true;
				width = 80;
			}
			else if (propertyName == "GPC_aCnst")
			{
				readOnly = true;
				width = 80;
			}
			else if (propertyName == "GPC_KCnst")
			{
				readOnly = true;
				width = 80;
            }
        }
		/// <summary>
		/// Copies only the three persisted values; the owner list and parent stay this column's
		/// own, and no change record is raised.
		/// </summary>
		public void CopyFrom(DisplayedPeakColumn displayedPeakColumn)
		{
			propertyName=displayedPeakColumn.propertyName;
			width=displayedPeakColumn.width;
			readOnly=displayedPeakColumn.readOnly;
		}

		/// <summary>
		/// Name, width and readOnly are written in this order, which DeSerialize reads back in the
		/// same order.
		/// </summary>
		public override void Serialize(Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			formatter.Serialize(stream, propertyName);
			formatter.Serialize(stream, width);
			formatter.Serialize(stream, readOnly);
		}
		public override bool DeSerialize(Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			base.DeSerialize (stream, formatter);
			propertyName=(string)formatter.Deserialize(stream);
			width=(int)formatter.Deserialize(stream);
			readOnly=(bool)formatter.Deserialize(stream);

			// The fields were assigned directly, so no event went out; the modified flag is
			// cleared because the column now matches the stream.
			MemberModified=false;

			return true;
		}

		//properties	
		internal DisplayedPeakColumnList OwnerList
		{
			get {return ownerList;}
			set {ownerList=value;}
		}
		public int IndexInList
		{
			get
			{
				// Looks the column up in its parent, which must be the DisplayedPeakColumnList it
				// was constructed with, as the list's own methods arrange; the result is -1 when
				// the column is absent.
				return ((DisplayedPeakColumnList)parent).IndexOf(this);
			}
		}
		public int IndexInList_1_Based
		{
			get
			{
				return ((DisplayedPeakColumnList)parent).IndexOf(this)+1;
			}
		}
		public string PropertyName
		{
			get	{return propertyName;}
		}
		public string PropertyName_Through_phraseList
		{
			get
			{
				// Finds the MainForm among this column's ancestors and asks its phrase list for
				// the text shown for propertyName.
				MainForm mainForm=(MainForm)Get_ParentObject("MainForm");

				return mainForm.phraseList.GetDisplayedPeakPropertyPhrase(propertyName);
			}
		}
		public bool ReadOnly
		{
			get{return readOnly;}
			set
			{
				// Setting the same value returns early, so no ItemChanged record goes out and the
				// modified flag is left alone.
				if(ReadOnly==value)	return;
				readOnly=value;
				OnRecordChanged();
				MemberModified=true;
			}
		}
	}
}
