/*
 * Describes the layout of sample plates, either a rectangular grid or rings of wells, and maps
 * that layout onto the steps of the StepList that parents each plate. Consecutive steps fill the
 * wells in order, WellCountPerPlate steps to a plate, and the first step of plate p is at index p
 * × WellCountPerPlate. The plate methods read and change that StepList. They grow or trim it to
 * TotalPlates × WellCountPerPlate steps, insert samples, find which plate holds a step and change
 * the selection. SamplePlateList and its items share the same owner-notification and
 * MemberModified pattern, and their Serialize and DeSerialize must keep a fixed field order.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Drawing;
using DevExpress.Data;

namespace ChromManager
{
	#region SamplePlateList: List for SamplePlate

	/// <summary>
	/// Typed collection of SamplePlate objects that raises ListChanged for adds, deletes and item
	/// edits, and can step to the neighbouring plate.
	/// </summary>
	[Serializable]public class SamplePlateList:
	CC_CollectionBase, IXtraListNotify
	{
		public SamplePlateList(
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

			// The list is emptied before loading, so the loaded plates replace any old ones and
			// the indices 0..count-1 line up with this[i] in the loop.
			this.Clear();

			int count;

			count = (int)formatter.Deserialize(
			stream);

			for(int i = 0;
			i < count;
			i++)
			{
				Add(
				new SamplePlate(
				this));

				this[i].DeSerialize(
				stream,
				formatter);
			}

			// Add and OnInsertComplete set the flag during the load, so it is reset here and the
			// loaded list counts as unmodified.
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

			SamplePlate samplePlate;

			samplePlate = value as SamplePlate;

			if(samplePlate != null)
			{
				// This ownership link lets a plate's property setters reach ListChanged
				// subscribers.
				samplePlate.OwnerList = this;
			}

			this.OnRecordChanged(
			new System.ComponentModel.ListChangedEventArgs(
			System.ComponentModel.ListChangedType.ItemAdded,
			index));

			this.MemberModified = true;
		}

		protected override void
		OnRemoveComplete(
		int index,
		object value)
		{
			base.OnRemoveComplete(
			index,
			value);

			this.OnRecordChanged(
			new System.ComponentModel.ListChangedEventArgs(
			System.ComponentModel.ListChangedType.ItemDeleted,
			index));

			this.MemberModified = true;
		}

		protected internal void
		OnRecordChanged(
		System.ComponentModel.ListChangedEventArgs e)
		{
			if(this.ListChanged != null)
			{
				this.ListChanged(
				this,
				e);
			}
		}

		/// <summary>
		/// Add a SamplePlate and mark the list as modified.
		/// </summary>
		public int Add(SamplePlate samplePlate)
		{
			this.MemberModified = true;

			return base.List.Add(samplePlate);
		}

		/// <summary>
		/// Determine whether a SamplePlate exists in SamplePlateList.
		/// </summary>
		public bool Contains(
		SamplePlate samplePlate)
		{
			return base.List.Contains(samplePlate);
		}

		public void Remove(
		SamplePlate samplePlate)
		{
			base.List.Remove(samplePlate);
			this.MemberModified = true;
		}

		/// <summary>
		/// Unlike the insert and remove paths, Clear only sets the modified flag and raises no
		/// ListChanged event itself.
		/// </summary>
		public void Clear()
		{
			base.List.Clear();
			this.MemberModified = true;
		}

		/// <summary>
		/// Insert a SamplePlate and mark the list as modified.
		/// </summary>
		public void Insert(
		int index,
		SamplePlate samplePlate)
		{
			base.List.Insert(
			index,
			samplePlate);

			this.MemberModified = true;
		}

		public int IndexOf(object value)
		{
			return(base.List.IndexOf(value));
		}

		public SamplePlate this[int index]
		{
			get
			{
				return (SamplePlate)base.List[index];
			}
			set
			{
				base.List[index] = value;
			}
		}

		/// <summary>
		/// Returns the plate after the given one. It returns null when the given plate is last or
		/// not in the list, since IndexOf gives -1 then.
		/// </summary>
		public SamplePlate
		NextSamplePlate(
		SamplePlate samplePlate)
		{
			int indexOfCurrentSamplePlate;

			indexOfCurrentSamplePlate = this.IndexOf(samplePlate);

			if(indexOfCurrentSamplePlate >= 0
			&& indexOfCurrentSamplePlate + 1 < this.Count)
			{
				return this[indexOfCurrentSamplePlate + 1];
			}
			else
			{
				return null;
			}
		}

		public SamplePlate PreviousSamplePlate(
		SamplePlate samplePlate)
		{
			int indexOfCurrentSamplePlate;

			indexOfCurrentSamplePlate = this.IndexOf(samplePlate);

			// For a plate that is not in the list, -1 - 1 = -2 fails the test, and for the first
			// plate 0 - 1 = -1 fails too, so both cases return null.
			if(indexOfCurrentSamplePlate - 1 >= 0)
			{
				return this[indexOfCurrentSamplePlate - 1];
			}
			else
			{
				return null;
			}
		}

		#region IXtraListNotify 成员

		public event System.ComponentModel.ListChangedEventHandler ListChanged;

		#endregion
	}

	#endregion

	#region SamplePlate: One sample plate

	/// <summary>
	/// One sample plate.
	/// </summary>
	[Serializable]public class SamplePlate: MBRObj
	{
		#region SamplePlate Fields
		public enum enum_PlateShape
		{
			Rectangular, Circular
		}

		public enum_PlateShape plateShape =
		enum_PlateShape.Rectangular;

		/// <summary>
		/// The defaults give a rectangular plate of 6 × 2 = 12 wells.
		/// </summary>
		public int horizontalWellCount = 6;
		public int verticalWellCount = 2;

		public int numberOfCirculeLayer = 2;

		/// <summary>
		/// Holds one entry per ring, and each entry's IntValue is the number of wells in that ring.
		/// WellCountPerPlate only sums the first NumberOfCirculeLayer entries.
		/// </summary>
		public TimedIntValueList wellCountOfCirculeLayers = null;

		public int totalPlates = 1;
		/// <summary>
		/// This index is zero-based and feeds Index_currentBeginStep, which locates the first step
		/// of the shown plate.
		/// </summary>
		public int currentPlateNumber = 0;

		public Color color = Color.White;
		public Color notExistColor = Color.Gray;
		public Color selectedColor = Color.Yellow;
		public Color runningColor = Color.Pink;
		public Color waitingColor = Color.LightBlue;

		public int lineWidth = 2;

		/// <summary>
		/// The brushes stay null until CreateBrushes runs.
		/// </summary>
		public SolidBrush brush_Exist = null;
		public SolidBrush brush_NotExist = null;
		public SolidBrush brush_Selected = null;
		public SolidBrush brush_Running = null;
		public SolidBrush brush_Waiting = null;

		public Sequence_UserControl sequence_UserControl = null;
		#endregion

		/// <summary>
		/// Builds the brushes from the colours as they are now. The colour setters never rebuild
		/// them, so a later colour change shows up only after another call.
		/// </summary>
		public void
		CreateBrushes()
		{
			this.brush_Exist =
			new SolidBrush(
			this.Color);

			this.brush_NotExist =
			new SolidBrush(
			this.NotExistColor);

			this.brush_Selected =
			new SolidBrush(
			this.SelectedColor);

			this.brush_Running =
			new SolidBrush(
			this.RunningColor);
			
			this.brush_Waiting =
			new SolidBrush(
			this.WaitingColor);
		}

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

		private SamplePlateList ownerList = null;

		/// <summary>
		/// Checked once per added sample by CheckToAddOrRemoveStepsToMatchTotalPlateBoundary. When
		/// it is true, the adding stops early and the flag is cleared.
		/// </summary>
		public bool toBreak_CheckToAddOrRemoveStepsToMatchTotalPlateBoundary = false;

		public SamplePlate(
		object parent)
		: base(parent)
		{
			// With the default two rings, i = 0 gives 4 × (2 − 0) = 8 wells and i = 1 gives 4
			// wells, so the default circular plate also holds 12 wells.
			wellCountOfCirculeLayers = new TimedIntValueList(this);

			for(int i=0;
			i<this.numberOfCirculeLayer;
			i++)
			{
				wellCountOfCirculeLayers.Add(
				new TimedIntValue(
				wellCountOfCirculeLayers,
				4 * (numberOfCirculeLayer - i),
				TimeSpan.FromSeconds(0)
				));
			}
		}

		public override void
		Serialize(
		Stream stream,
		IFormatter formatter)
		{
			base.Serialize(stream, formatter);

			// DeSerialize reads the fields back in this exact order, and the ring list is written
			// by its own Serialize between the ring count and the colours.
			formatter.Serialize(
			stream,
			this.totalPlates);

			formatter.Serialize(
			stream,
			this.plateShape);

			formatter.Serialize(
			stream,
			this.horizontalWellCount);

			formatter.Serialize(
			stream,
			this.verticalWellCount);

			formatter.Serialize(
			stream,
			this.NumberOfCirculeLayer);

			wellCountOfCirculeLayers.Serialize(
			stream,
			formatter);

			formatter.Serialize(
			stream,
			this.color);

			formatter.Serialize(
			stream,
			this.notExistColor);

			formatter.Serialize(
			stream,
			this.selectedColor);

			formatter.Serialize(
			stream,
			this.runningColor);

			formatter.Serialize(
			stream,
			this.lineWidth);
		}

		public override bool
		DeSerialize(
		Stream stream,
		IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);

			this.totalPlates =
			(int)formatter.Deserialize(
			stream);

			this.plateShape =
			(enum_PlateShape)formatter.Deserialize(
			stream);

			this.horizontalWellCount =
			(int)formatter.Deserialize(
			stream);

			this.verticalWellCount =
			(int)formatter.Deserialize(
			stream);

			// The field is assigned directly, so the setter's resizing of the ring list does not
			// run. The ring list is restored by its own DeSerialize right after this.
			this.numberOfCirculeLayer =
			(int)formatter.Deserialize(
			stream);

			wellCountOfCirculeLayers.DeSerialize(
			stream,
			formatter);

			this.color =
			(Color)formatter.Deserialize(
			stream);

			this.notExistColor =
			(Color)formatter.Deserialize(
			stream);

			this.selectedColor =
			(Color)formatter.Deserialize(
			stream);

			this.runningColor =
			(Color)formatter.Deserialize(
			stream);

			this.lineWidth =
			(int)formatter.Deserialize(
			stream);

			this.MemberModified = false;

			return true;
		}

		internal SamplePlateList OwnerList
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


		/// <summary>
		/// The shape is exposed as the enum member's name.
		/// </summary>
		public string PlateShape
		{
			get
			{
				if(this.plateShape == enum_PlateShape.Circular)
				{
					return(enum_PlateShape.Circular.ToString());
				}
				else if(this.plateShape == enum_PlateShape.Rectangular)
				{
					return(enum_PlateShape.Rectangular.ToString());
				}
				else
				{
					return "";
				}
			}

			set
			{
				if(this.PlateShape == value)
				{
					return;
				}

				// A string that matches neither name leaves the shape unchanged, but the code
				// below still raises the change event and sets the modified flag.
				if(value == enum_PlateShape.Circular.ToString())
				{
					this.plateShape = enum_PlateShape.Circular;
				}
				else if(value == enum_PlateShape.Rectangular.ToString())
				{
					this.plateShape = enum_PlateShape.Rectangular;
				}
				
				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		public int HorizontalWellCount 
		{
			get
			{
				return this.horizontalWellCount;
			}

			set
			{
				if(this.HorizontalWellCount == value)
				{
					return;
				}

				this.horizontalWellCount = value;

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		public int VerticalWellCount
		{
			get
			{
				return this.verticalWellCount;;
			}
			
			set
			{
				if(this.VerticalWellCount == value)
				{
					return;
				}

				this.verticalWellCount = value;

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		public int NumberOfCirculeLayer
		{
			get
			{
				return this.numberOfCirculeLayer;;
			}
			
			set
			{
				if(this.NumberOfCirculeLayer == value)
				{
					return;
				}

				this.numberOfCirculeLayer = value;

				// The ring list is resized to the new count. New rings get 12 wells each and rings
				// are trimmed from the end: going from 2 to 4 rings adds two 12-well rings, and
				// going from 4 to 1 removes the last three.
				while(this.wellCountOfCirculeLayers.Count < this.NumberOfCirculeLayer)
				{
					this.wellCountOfCirculeLayers.Add(
					new TimedIntValue(
					this.wellCountOfCirculeLayers,
					12,
					TimeSpan.FromSeconds(0))
					);
				}

				while(this.wellCountOfCirculeLayers.Count > this.NumberOfCirculeLayer)
				{
					this.wellCountOfCirculeLayers.RemoveAt(this.wellCountOfCirculeLayers.Count - 1);
				}

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		public int CurrentPlateNumber
		{
			get
			{
				return this.currentPlateNumber;;
			}
			
			set
			{
				if(this.CurrentPlateNumber == value)
				{
					return;
				}

				// Changing the shown plate raises a change event but does not mark the plate
				// modified.
				this.currentPlateNumber = value;

				this.OnRecordChanged();
			}
		}

		/// <summary>
		/// Grows or trims the parent StepList from its end until it holds exactly TotalPlates ×
		/// WellCountPerPlate steps, and shows a progress form while it does so.
		/// </summary>
		public void
		CheckToAddOrRemoveStepsToMatchTotalPlateBoundary()
		{
			StepList stepList;

			stepList = (StepList)this.parent;

			// With 2 plates of 6 × 2 wells the target is 24 steps, and the method returns at once
			// when the list already has that many.
			if(stepList.Count == this.TotalPlates * this.WellCountPerPlate)
			{
				return;
			}

			Sequence sequence;

			sequence = (Sequence)this.Get_ParentObject("Sequence");

			// The sequence's notCheck… object is Reset here and Set again at the end, which
			// brackets the whole resize.
			sequence.notCheckToAddOrRemoveStepsToMatchTotalPlateBoundary.Reset();

			MainForm mainForm;

			mainForm = (MainForm)this.Get_ParentObject("MainForm");

			ProgressingForm progressingForm;

			progressingForm = new ProgressingForm();
			progressingForm.Show();
			int i = 0;

			// The progress total is the gap to the target. With 20 steps and a target of 24 it is
			// 4.
			if(stepList.Count < this.TotalPlates * this.WellCountPerPlate)
			{
				progressingForm.Text =
				mainForm.phraseList["Adding"] + " " + mainForm.phraseList["Sample"];

				progressingForm.totalCount =
				(this.TotalPlates * this.WellCountPerPlate) -
				stepList.Count;
			}
			else if(stepList.Count > this.TotalPlates * this.WellCountPerPlate)
			{
				progressingForm.Text =
				mainForm.phraseList["Removing"] + " " + mainForm.phraseList["Sample"];

				progressingForm.totalCount =
				stepList.Count - (this.TotalPlates * this.WellCountPerPlate);
			}


			SampleRun firstSampleRun;

			firstSampleRun = sequence.GetFirstSampleRun();

			Sample sample;

			while(stepList.Count < this.TotalPlates * this.WellCountPerPlate)
			{
				// Each new sample is named after its 1-based position: with 20 steps the first one
				// added is "S21". It copies its peak filters and detector data from the sequence's
				// first sample run.
				sample =
				new Sample(
				stepList,
				"S" + (stepList.Count + 1).ToString());

				sample.CopyFrom_PeakFilters_detectorData_first(firstSampleRun);

				stepList.Add(sample);

				progressingForm.Text =
				mainForm.phraseList["Adding"] + " " +
				mainForm.phraseList["Sample"] + ": " +
				sample.Name;

				sequence.AddModiLog(
				Sequence.enum_ModiLog_Type
				.Sequence_Step_Add
				.ToString(),
				sample.Name);

				if(progressingForm.UpdateProgressingControls(i))
				{
					System.Threading.Thread.Sleep(1);
				}

				i++;

				// A break request stops the adding part way. The removal loop below does not run
				// then, because the list is still shorter than the target.
				if(toBreak_CheckToAddOrRemoveStepsToMatchTotalPlateBoundary)
				{
					this.toBreak_CheckToAddOrRemoveStepsToMatchTotalPlateBoundary = false;
					break;
				}
			}


			while(stepList.Count > this.TotalPlates * this.WellCountPerPlate)
			{
				// The last step's name is logged before it is removed, because after RemoveAt it
				// is no longer reachable.
				sequence.AddModiLog(
				Sequence.enum_ModiLog_Type
				.Sequence_Step_Remove
				.ToString(),
				stepList[stepList.Count - 1].Name);

				stepList.RemoveAt(stepList.Count - 1);

				if(progressingForm.UpdateProgressingControls(i))
				{
					System.Threading.Thread.Sleep(1);
				}

				i++;
			}

			progressingForm.Dispose();

			Sequence_Form sequence_Form = null;
			if(sequence.LinkedForm != null)
			{
				sequence_Form = (Sequence_Form)sequence.LinkedForm;
				sequence_Form.BringToFront();
			}

			sequence.notCheckToAddOrRemoveStepsToMatchTotalPlateBoundary.Set();

			this.MemberModified = true;
			this.MemberModified_InIndependentFiles = true;
		}

		/// <summary>
		/// Only sets the break flag, which the add loop in
		/// CheckToAddOrRemoveStepsToMatchTotalPlateBoundary picks up after its current sample.
		/// </summary>
		private void barButtonItem_Function_1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.toBreak_CheckToAddOrRemoveStepsToMatchTotalPlateBoundary = true;
		}

		public int Index_currentBeginStep
		{
			get
			{
				// With 12 wells per plate and currentPlateNumber 2, the shown plate starts at step
				// 24.
				return(this.WellCountPerPlate * this.currentPlateNumber);
			}
		}

		public int WellCountPerPlate
		{
			get
			{
				if(plateShape == enum_PlateShape.Circular)
				{
					int sum = 0;
					for(int i=0; i<this.NumberOfCirculeLayer; i++)
					{
						// The ring sizes are summed. The default rings of 8 and 4 give 12.
						sum += this.wellCountOfCirculeLayers[i].IntValue;
					}
					return sum;
				}
				else if(plateShape == enum_PlateShape.Rectangular)
				{
					return(
					this.horizontalWellCount *
					this.verticalWellCount);
				}
				else
				{
					// Only reached if plateShape holds a value that is neither enum member.
					return(-1);
				}
			}
		}

		public int TotalPlates
		{
			get
			{
				return this.totalPlates;;
			}

			set
			{
				if(this.TotalPlates == value)
				{
					return;
				}

				// Changing the plate count does not add or remove steps itself.
				// CheckToAddOrRemoveStepsToMatchTotalPlateBoundary is what brings the StepList to
				// the new size.
				this.totalPlates = value;

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		/// <summary>
		/// Inserts a new "New" sample in front of selectedStep. It first grows the plate when the
		/// last step is in use, then pads or trims the list to the plate boundary.
		/// </summary>
		public void
		InsertOneStep(
		Step selectedStep)
		{
			StepList stepList;
			stepList = (StepList)this.parent;

			Sequence sequence;
			sequence = (Sequence)this.Get_ParentObject("Sequence");

			MainForm mainForm;
			mainForm = (MainForm)this.Get_ParentObject("MainForm");

			// This needs a non-empty StepList. When the last step exists, the plate gains one ring
			// of 12 wells or one row of HorizontalWellCount wells, so the inserted sample does not
			// push a used step out.
			if(stepList[stepList.Count - 1].Exist)
			{
				if(this.plateShape == enum_PlateShape.Circular)
				{
					this.NumberOfCirculeLayer += 1;
				}
				else if(this.plateShape == enum_PlateShape.Rectangular)
				{
					this.VerticalWellCount += 1;
				}
			}

			Sample sample;
			sample =
			new Sample(
			stepList,
			"New");

			sample.CopyFrom_PeakFilters_detectorData_first(null);
			// The sample takes selectedStep's index, and selectedStep and the steps after it move
			// down by one.
			stepList.Insert(selectedStep.IndexInList, sample);

			sample.Exist = true;

			sequence.CheckToUpdate_stdComponetList_Calculations(
			sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl,
			false,
			sample);

			sample.ApplyUnknownFactors();

			sequence.AddModiLog(
			Sequence.enum_ModiLog_Type
			.Sequence_Step_Insert
			.ToString(),
			sample.Name + "--" + sample.IndexInList_1_Based);

			// Example with one 6 × 2 plate and 12 steps. If the last step exists, the rows grow to
			// 3, the target becomes 18, the insert gives 13 steps and 5 are added. If the last
			// step does not exist, the target stays 12, so the insert gives 13 steps and the last
			// one is removed again.
			this.CheckToAddOrRemoveStepsToMatchTotalPlateBoundary();

			Sequence_Form sequence_Form = null;
			if(sequence.LinkedForm != null)
			{
				sequence_Form = (Sequence_Form)sequence.LinkedForm;
				sequence_Form.BringToFront();
			}

			this.MemberModified = true;
			this.MemberModified_InIndependentFiles = true;
		}

		public Color Color
		{
			get
			{
				return this.color;
			}

			set
			{
				if(this.Color == value)
				{
					return;
				}

				this.color = value;

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		public Color NotExistColor
		{
			get
			{
				return this.notExistColor;
			}

			set
			{
				if(this.NotExistColor == value)
				{
					return;
				}

				this.notExistColor = value;

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		public Color SelectedColor
		{
			get
			{
				return this.selectedColor;
			}

			set
			{
				if(this.SelectedColor == value)
				{
					return;
				}

				this.selectedColor = value;

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		public Color RunningColor
		{
			get
			{
				return this.runningColor;
			}

			set
			{
				if(this.RunningColor == value)
				{
					return;
				}

				this.runningColor = value;

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		public Color WaitingColor
		{
			get
			{
				return this.waitingColor;
			}

			set
			{
				if(this.WaitingColor == value)
				{
					return;
				}

				this.waitingColor = value;

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		public int LineWidth
		{
			get
			{
				return this.lineWidth;
			}

			set
			{
				if(this.LineWidth == value)
				{
					return;
				}

				this.lineWidth = value;

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		/// <summary>
		/// Makes five passes over the wells of the current plate. These count the selected steps
		/// and set each ref flag when the selected steps differ in function, RunTime or
		/// Repetitions, and the last pass returns the first selected step.
		/// </summary>
		public Step
		GetFirstSelectedStep(
		ref int selectedCount,
		ref bool isMulti_Selection_Function,
		ref bool isMulti_Selection_RunTime,
		ref bool isMulti_Selection_Repetitions)
		{
			StepList stepList;

			stepList = (StepList)this.parent;

			selectedCount = 0;

			// Every pass indexes stepList from Index_currentBeginStep up to Index_currentBeginStep
			// + WellCountPerPlate − 1. This relies on the list holding that many steps.
			int i = this.Index_currentBeginStep;

			if(plateShape == enum_PlateShape.Rectangular)
			{
				// Rectangular wells are walked row by row, so well (row j, column k) is step begin
				// + j × HorizontalWellCount + k. The inner loops cover the whole plate, so the
				// while loop runs once.
				while(i < this.Index_currentBeginStep + this.WellCountPerPlate)
				{
					for(int j = 0; j < this.VerticalWellCount; j++)
					{
						for(int k = 0; k < this.HorizontalWellCount; k++)
						{
							Step step;
							step = stepList[i];

							if(step.Selected)
							{
								selectedCount++;
							}

							i++;
						}
					}
				}
			}
			else if(plateShape == enum_PlateShape.Circular)
			{
				while(i < this.Index_currentBeginStep + this.WellCountPerPlate)
				{
					// Circular wells are walked ring by ring, ring a from 0 and well b within it.
					// Because the ring sizes sum to WellCountPerPlate, one round of the while loop
					// covers the plate.
					for(int a = 0; a < this.NumberOfCirculeLayer; a++)
					{
						for(int b = 0; b < this.wellCountOfCirculeLayers[a].IntValue; b++)
						{
							Step step;
							step = stepList[i];

							if(step.Selected)
							{
								selectedCount++;
							}

							i++;
						}
					}
				}
			}


			// The second pass sets isMulti_Selection_Function when any two selected steps differ
			// in function.
			i = this.Index_currentBeginStep;

			Step firstSelectedStep = null;

			if(plateShape == enum_PlateShape.Rectangular)
			{
				while(i < this.Index_currentBeginStep + this.WellCountPerPlate)
				{
					// The flags are only ever set to true here. A flag passed in as true stays
					// true and its pass is skipped.
					if(isMulti_Selection_Function)
					{
						break;
					}

					for(int j = 0; j < this.VerticalWellCount; j++)
					{
						if(isMulti_Selection_Function)
						{
							break;
						}

						for(int k = 0; k < this.HorizontalWellCount; k++)
						{
							Step step;
							step = stepList[i];

							if(step.Selected)
							{
								if(firstSelectedStep == null)
								{
									firstSelectedStep = step;
								}
								else
								{
									if(step.function != firstSelectedStep.function)
									{
										isMulti_Selection_Function = true;
										// This break only leaves the inner loop. The flag checks
										// in the outer loops then end the pass.
										break;
									}

									// Each selected step is compared with the previous selected
									// one. For functions A, A, B the flag is set at the third
									// step.
									firstSelectedStep = step;
								}
							}

							i++;
						}
					}
				}
			}
			else if(plateShape == enum_PlateShape.Circular)
			{
				while(i < this.Index_currentBeginStep + this.WellCountPerPlate)
				{
					if(isMulti_Selection_Function)
					{
						break;
					}

					for(int a = 0; a < this.NumberOfCirculeLayer; a++)
					{
						if(isMulti_Selection_Function)
						{
							break;
						}

						for(int b = 0; b < this.wellCountOfCirculeLayers[a].IntValue; b++)
						{
							Step step;
							step = stepList[i];

							if(step.Selected)
							{
								if(firstSelectedStep == null)
								{
									firstSelectedStep = step;
								}
								else
								{
									if(step.function != firstSelectedStep.function)
									{
										isMulti_Selection_Function = true;
										break;
									}

									firstSelectedStep = step;
								}
							}

							i++;
						}
					}
				}
			}


			// The third pass applies the same comparison to RunTime and sets
			// isMulti_Selection_RunTime.
			i = this.Index_currentBeginStep;
			firstSelectedStep = null;

			if(plateShape == enum_PlateShape.Rectangular)
			{
				while(i < this.Index_currentBeginStep + this.WellCountPerPlate)
				{
					if(isMulti_Selection_RunTime)
					{
						break;
					}

					for(int j = 0; j < this.VerticalWellCount; j++)
					{
						if(isMulti_Selection_RunTime)
						{
							break;
						}

						for(int k = 0; k < this.HorizontalWellCount; k++)
						{
							Step step;
							step = stepList[i];

							if(step.Selected)
							{
								if(firstSelectedStep == null)
								{
									firstSelectedStep = step;
								}
								else
								{
									if(step.RunTime != firstSelectedStep.RunTime)
									{
										isMulti_Selection_RunTime = true;
										break;
									}

									firstSelectedStep = step;
								}
							}

							i++;
						}
					}
				}
			}
			else if(plateShape == enum_PlateShape.Circular)
			{
				while(i < this.Index_currentBeginStep + this.WellCountPerPlate)
				{
					if(isMulti_Selection_RunTime)
					{
						break;
					}

					for(int a = 0; a < this.NumberOfCirculeLayer; a++)
					{
						if(isMulti_Selection_RunTime)
						{
							break;
						}

						for(int b = 0; b < this.wellCountOfCirculeLayers[a].IntValue; b++)
						{
							Step step;
							step = stepList[i];

							if(step.Selected)
							{
								if(firstSelectedStep == null)
								{
									firstSelectedStep = step;
								}
								else
								{
									if(step.RunTime != firstSelectedStep.RunTime)
									{
										isMulti_Selection_RunTime = true;
										break;
									}

									firstSelectedStep = step;
								}
							}

							i++;
						}
					}
				}
			}

			// The fourth pass applies the same comparison to Repetitions and sets
			// isMulti_Selection_Repetitions.
			i = this.Index_currentBeginStep;
			firstSelectedStep = null;

			if(plateShape == enum_PlateShape.Rectangular)
			{
				while(i < this.Index_currentBeginStep + this.WellCountPerPlate)
				{
					if(isMulti_Selection_Repetitions)
					{
						break;
					}

					for(int j = 0; j < this.VerticalWellCount; j++)
					{
						if(isMulti_Selection_Repetitions)
						{
							break;
						}

						for(int k = 0; k < this.HorizontalWellCount; k++)
						{
							Step step;
							step = stepList[i];

							if(step.Selected)
							{
								if(firstSelectedStep == null)
								{
									firstSelectedStep = step;
								}
								else
								{
									if(step.Repetitions != firstSelectedStep.Repetitions)
									{
										isMulti_Selection_Repetitions = true;
										break;
									}

									firstSelectedStep = step;
								}
							}

							i++;
						}
					}
				}
			}
			else if(plateShape == enum_PlateShape.Circular)
			{
				while(i < this.Index_currentBeginStep + this.WellCountPerPlate)
				{
					if(isMulti_Selection_Repetitions)
					{
						break;
					}

					for(int a = 0; a < this.NumberOfCirculeLayer; a++)
					{
						if(isMulti_Selection_Repetitions)
						{
							break;
						}

						for(int b = 0; b < this.wellCountOfCirculeLayers[a].IntValue; b++)
						{
							Step step;
							step = stepList[i];

							if(step.Selected)
							{
								if(firstSelectedStep == null)
								{
									firstSelectedStep = step;
								}
								else
								{
									if(step.Repetitions != firstSelectedStep.Repetitions)
									{
										isMulti_Selection_Repetitions = true;
										break;
									}

									firstSelectedStep = step;
								}
							}

							i++;
						}
					}
				}
			}


			// The final pass returns the first selected step in well order.
			i = this.Index_currentBeginStep;

			if(plateShape == enum_PlateShape.Rectangular)
			{
				while(i < this.Index_currentBeginStep + this.WellCountPerPlate)
				{
					for(int j = 0; j < this.VerticalWellCount; j++)
					{
						for(int k = 0; k < this.HorizontalWellCount; k++)
						{
							Step step;
							step = stepList[i];

							if(step.Selected)
							{
								return step;
							}

							i++;
						}
					}
				}
			}
			else if(plateShape == enum_PlateShape.Circular)
			{
				while(i < this.Index_currentBeginStep + this.WellCountPerPlate)
				{
					for(int a = 0; a < this.NumberOfCirculeLayer; a++)
					{
						for(int b = 0; b < this.wellCountOfCirculeLayers[a].IntValue; b++)
						{
							Step step;
							step = stepList[i];

							if(step.Selected)
							{
								return step;
							}

							i++;
						}
					}
				}
			}


			// This is reached only when no step on the current plate is selected, and
			// selectedCount is then 0.
			return null;
		}

		/// <summary>
		/// Returns the zero-based plate whose step range holds step. With 12 wells per plate, step
		/// index 15 lies in 12..23, so the result is 1. It returns −1 when the step is not within
		/// the first TotalPlates × WellCountPerPlate steps.
		/// </summary>
		public int
		LocatedPlate(
		Step step)
		{
			StepList stepList;
			stepList = (StepList)this.parent;

			for(int j=0; j<this.TotalPlates; j++)
			{
				for(int i = j * this.WellCountPerPlate;
				i < (j + 1) * this.WellCountPerPlate;
				i++)
				{
					Step currentStep;
					currentStep = stepList[i];

					if(currentStep == step)
					{
						return j;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Clears every selection in the StepList, then selects every well of the current plate in
		/// well order.
		/// </summary>
		public void
		SelectSamplesOfCurrentPlate()
		{
			StepList stepList;
			stepList = (StepList)this.parent;
			stepList.UnselectAllSteps();


			int i = this.Index_currentBeginStep;

			if(plateShape == enum_PlateShape.Rectangular)
			{
				while(i < this.Index_currentBeginStep + this.WellCountPerPlate)
				{
					for(int j = 0; j < this.VerticalWellCount; j++)
					{
						for(int k = 0; k < this.HorizontalWellCount; k++)
						{
							Step step;
							step = stepList[i];

							step.Selected = true;
							
							i++;
						}
					}
				}
			}
			else if(plateShape == enum_PlateShape.Circular)
			{
				while(i < this.Index_currentBeginStep + this.WellCountPerPlate)
				{
					for(int a = 0; a < this.NumberOfCirculeLayer; a++)
					{
						for(int b = 0; b < this.wellCountOfCirculeLayers[a].IntValue; b++)
						{
							Step step;
							step = stepList[i];

							step.Selected = true;
							
							i++;
						}
					}
				}
			}

		}

		/// <summary>
		/// Clears every selection, then selects every step from the start of the next plate to the
		/// end of the list, including steps beyond TotalPlates plates.
		/// </summary>
		public void
		SelectAllSamplesFromNextPlate()
		{
			StepList stepList;
			stepList = (StepList)this.parent;
			stepList.UnselectAllSteps();


			// On plate 0 with 12 wells and 30 steps, this selects indices 12 through 29.
			int i = this.Index_currentBeginStep + this.WellCountPerPlate;

			while(i < stepList.Count)
			{
				Step step;
				step = stepList[i];

				step.Selected = true;
				
				i++;
			}
		}
	}
	#endregion SamplePlate: One sample plate
}
