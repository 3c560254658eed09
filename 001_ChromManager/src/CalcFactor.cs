/*
 * Holds one calculation factor: a float value, a flag choosing between multiplying and dividing,
 * and a scope naming which standard components, levels or unknowns it applies to. The constructor
 * picks a default scope from the enclosing list. Property setters raise an ItemChanged notice
 * through the owning CalcFactorList and mark the object modified. ApplyType converts between the
 * enum and display phrases from MainForm's phraseList. Serialize writes the fields after the base
 * data, and DeSerialize reads them back in that order, gated by stream version.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Reflection;

namespace ChromManager
{
	// CalcFactor---------------------------

	[Serializable]
	public class CalcFactor: MBRObj
	{
		/// <summary>
		/// Defaults to 1, which leaves a value unchanged whether it is multiplied or divided.
		/// </summary>
		public float factor = 1;
 
		public bool toMultiplyOrDevide = true;

		public enum_ApplyType applyType = enum_ApplyType.ToAllLevelsOfAllStdComponets;
		/// <summary>
		/// Values 0 to 3 scope the factor over standard components and their levels, and values 10
		/// to 13 scope it over unknowns, so the two groups stay apart numerically.
		/// </summary>
		public enum enum_ApplyType
		{
			ToOneLevelsOfOneStdComponet, 
			ToOneLevelOfAllStdComponets, 
			ToAllLevelsOfOneStdComponet, 
			ToAllLevelsOfAllStdComponets, 

			ToOneStdComponetOfOneUnknowns = 10,
			ToOneStdComponetOfAllUnknowns,
			ToAllStdComponetsOfOneUnknown,
			ToAllStdComponetsOfAllUnknowns,
		}

		// private reference -------------------------------------
		private CalcFactorList ownerList = null;

		// -------------------------------------

		public CalcFactor(object parent): base(parent)
		{
			// Both ancestors are looked up by type name through Get_ParentObject. When no Sequence
			// is found, the field initializer's ToAllLevelsOfAllStdComponets remains.
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");
			CalcFactorList calcFactorList = (CalcFactorList)Get_ParentObject("CalcFactorList");
			if(sequence != null)
			{
				// A factor created in the sequence's standard factor list defaults to one
				// component over all its levels. A factor in any other list defaults to the first
				// unknown-scope value.
				if(calcFactorList == sequence.calcFactorList_Standard)
				{
					applyType = enum_ApplyType.ToAllLevelsOfOneStdComponet;
				}
				else
				{
					applyType = enum_ApplyType.ToOneStdComponetOfOneUnknowns;
				}
			}
		}
		//--浅拷贝----
		public CalcFactor(object parent, CalcFactor calcFactor_Referenced): base(parent)
		{
			CopyFrom(calcFactor_Referenced);
		}
		public void CopyFrom(CalcFactor calcFactor_Referenced)
		{
			// Name, Factor and ToMultiplyOrDevide go through their setters, so each differing
			// value raises ItemChanged and sets MemberModified. applyType is written to the field
			// directly and raises nothing.
			this.Name = calcFactor_Referenced.name;
			this.Factor = calcFactor_Referenced.factor;
			this.ToMultiplyOrDevide = calcFactor_Referenced.toMultiplyOrDevide;
			this.applyType = calcFactor_Referenced.applyType;
		}
		public CalcFactor(object parent, float factor): base(parent)
		{
			this.factor = factor;
		}

		public void OnRecordChanged()
		{
			// A factor not yet placed in a list reports nothing; otherwise the notice carries its
			// current index in that list.
			if(ownerList != null)
			{
				ownerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, ownerList.IndexOf(this)) );
			
			}
		}

		internal CalcFactorList OwnerList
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
		#region Properties

		public string Name
		{
			get {return name;}
			set
			{
				// Equal values return early, so setting the same value again raises no change
				// notice and leaves MemberModified as it was.
				if(this.Name == value)
					return;
				name = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}

		public float Factor
		{
			get {return factor;}
			set
			{
				if(this.Factor == value)
					return;
				factor = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}
		public bool ToMultiplyOrDevide
		{
			get {return toMultiplyOrDevide;}
			set
			{
				if(this.ToMultiplyOrDevide == value)
					return;
				toMultiplyOrDevide = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}

		/// <summary>
		/// Both getter and setter need a MainForm ancestor for the phrase lookup.
		/// </summary>
		public string ApplyType
		{
			get
			{
				MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

				return mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor(applyType);
			}
			set
			{
				// The comparison uses the getter, so it compares phrases rather than enum values.
				if(this.ApplyType == value)
					return;

				MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

				// Each enum value's phrase is compared in turn, and the first match sets
				// applyType; a string matching none leaves applyType as it was.
				if(value == mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToOneLevelsOfOneStdComponet))
				{
					applyType = enum_ApplyType.ToOneLevelsOfOneStdComponet;
				}
				else if(value == mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToOneLevelOfAllStdComponets))
				{
					applyType = enum_ApplyType.ToOneLevelOfAllStdComponets;
				}
				else if(value == mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToAllLevelsOfOneStdComponet))
				{
					applyType = enum_ApplyType.ToAllLevelsOfOneStdComponet;
				}
				else if(value == mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToAllLevelsOfAllStdComponets))
				{
					applyType = enum_ApplyType.ToAllLevelsOfAllStdComponets;
				}
				else if(value == mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToOneStdComponetOfOneUnknowns))
				{
					applyType = enum_ApplyType.ToOneStdComponetOfOneUnknowns;
				}
				else if(value == mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToOneStdComponetOfAllUnknowns))
				{
					applyType = enum_ApplyType.ToOneStdComponetOfAllUnknowns;
				}
				else if(value == mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToAllStdComponetsOfOneUnknown))
				{
					applyType = enum_ApplyType.ToAllStdComponetsOfOneUnknown;
				}
				else if(value == mainForm.phraseList.GetPhrase_enum_ApplyType_CalcFactor(CalcFactor.enum_ApplyType.ToAllStdComponetsOfAllUnknowns))
				{
					applyType = enum_ApplyType.ToAllStdComponetsOfAllUnknowns;
				}
				
				OnRecordChanged();
				MemberModified = true;
				// Besides setting this object's flag, it passes the MemberModified value to
				// Do_InvokeParentMember for a property named MemberModified_InIndependentFiles.
				Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty, null, new object[]{this.MemberModified});
			}
		}

		public int IndexInList
		{
			get {return ((CalcFactorList)parent).IndexOf(this);}
		}
		/// <summary>
		/// For the first item in the list this returns 1.
		/// </summary>
		public int IndexInList_1_Based
		{
			get {return ownerList.IndexOf(this)+1;}
		}
		#endregion

		// Serialize lpeld and DeSerialize------------------------------
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);

			// Written in the same order DeSerialize reads them: factor, toMultiplyOrDevide,
			// applyType.
			formatter.Serialize(stream, factor);
			formatter.Serialize(stream, toMultiplyOrDevide);
			formatter.Serialize(stream, applyType);			
		}//--------------
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);

			factor = (float)formatter.Deserialize(stream);
			// Streams older than version 69 hold no flag, so toMultiplyOrDevide keeps its default
			// true. Below version 691, applyType keeps the value the constructor set.
			if(version_DeSerialize >= 69)
			{
				toMultiplyOrDevide = (bool)formatter.Deserialize(stream);
			}
			if(version_DeSerialize >= 691)
			{
				applyType = (enum_ApplyType)formatter.Deserialize(stream);
			}

			// A load counts as unmodified even though the fields were just assigned.
			MemberModified = false;

			return true;
		}

	}//--------------------
}
