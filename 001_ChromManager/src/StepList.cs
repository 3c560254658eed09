/*
 * Holds the ordered steps of a sequence, most of them Sample objects laid out as the wells of a
 * sample plate, and saves, loads, selects and edits them. Saving writes the list header, the
 * plate, a count and an id, type name and Exist flag for each step into the structure stream, and
 * each existing sample writes its own files to the folder. Loading reads the stream back in the
 * same order and rebuilds Sample objects. Most editing methods touch only the plate currently
 * shown: they start at samplePlate.Index_currentBeginStep and walk rows and columns for a
 * rectangular plate or rings for a circular one. Bulk edits usually count the selected wells first
 * and stop when there are none, then apply the change and refresh the sequence's calculation
 * components; inserts and removals are reported to grid listeners through ListChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

using DevExpress.Data;

namespace ChromManager
{
	/// <summary>
	/// StepList 的摘要说明。
	/// </summary>
	public class StepList: CC_CollectionBase, IXtraListNotify
	{
		/// <summary>
		/// Plate layout shared by every plate-scoped method below: its shape, well counts and
		/// Index_currentBeginStep decide which slice of this list is walked, and they are read
		/// again on every loop test.
		/// </summary>
		public SamplePlate samplePlate = null;
		/// <summary>
		/// The plate is built with this list as its owner and starts on plate 0, so plate-scoped
		/// walks begin at whatever Index_currentBeginStep that plate reports.
		/// </summary>
		public StepList(object parent):base(parent)
		{
			samplePlate = new SamplePlate(this);
			samplePlate.CurrentPlateNumber = 0;
		}
		/// <summary>
		/// Writes the structure stream and has each existing sample save itself under
		/// folderToSaveTo. A progress form stays open for the whole loop and shows the name of the
		/// sample being saved.
		/// </summary>
		public void Serialize(string folderToSaveTo, string folderToSaveTo_Prev, bool memberModified_Original, System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			// sequence is dereferenced at once in the test below, so this lookup must return a
			// Sequence.
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");

			MainForm mainForam = (MainForm)Get_ParentObject("MainForm");
			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			// The header (base data, plate, count) is written only when the sequence changed, when
			// a previous folder name is given, or when memberModified_Original is set. In every
			// other case the stream gets only the per-step Exist flags from the loop below.
			if(sequence.MemberModified || folderToSaveTo_Prev != "" || memberModified_Original)
			{
				base.Serialize(stream, formatter);
				
				samplePlate.Serialize(stream, formatter);

				formatter.Serialize(stream, this.Count);
			}
			for(int i=0; i<this.Count; i++)
			{
				if(sequence.MemberModified || folderToSaveTo_Prev != "" || memberModified_Original)
				{
					// Id first, then the type name. DeSerialize reads the pair back in this order
					// and uses the name to decide which object to rebuild.
					formatter.Serialize(stream, this[i].randomID);
					formatter.Serialize(stream, this[i].GetType().Name);
				}
				// The Exist flag is written for every step, whether or not the header was written.
				// Readers from version 693 on expect it right after the id and name.
				formatter.Serialize(stream, this[i].Exist);

				// The type is matched by its exact runtime name, so only steps that exist and
				// whose class is named Sample save their own files here. Other steps leave only
				// their flags in the stream.
				if(this[i].Exist == true && ((object)(this[i])).GetType().Name == "Sample")
				{
					Sample sample = (Sample)this[i];
					progressingForm.Text = mainForam.phraseList["Saving file..."] + " " + mainForam.phraseList["Sample"] + ": " + sample.Name;
					// Change detection on the sample is held at SetToFalse while it saves and set
					// back to Normal afterwards. Its modified flags are then cleared because its
					// data has just been written out.
					sample.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.SetToFalse;
					sample.Serialize(folderToSaveTo, folderToSaveTo_Prev, memberModified_Original);
					sample.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.Normal;
					sample.MemberModified = false;
					sample.memberModified_InIndependentFiles = false;
				}
			}
			// This point is reached only when no sample save throws.
			progressingForm.Dispose();
		}
		/// <summary>
		/// Rebuilds the list from the structure stream, reading values in the same order Serialize
		/// writes them. It returns true when the read succeeds, and any exception is passed on
		/// after the progress form is closed.
		/// </summary>
		public bool DeSerialize(string folderToSaveTo, System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			// Order matters: base data, plate, count, then one record per step. Reading them in
			// any other order would misalign every later value in the stream.
			base.DeSerialize(stream, formatter);

			samplePlate.DeSerialize(stream, formatter);

			// Clear and each Add below set MemberModified to true, which is why it is reset to
			// false only at the very end.
			this.Clear();
			
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Text = mainForm.phraseList["Loading file..."] + " " + folderToSaveTo + "\\sequence_structure.bin";
			try
			{
				int count= (int)formatter.Deserialize(stream);
				
				// Data from an older format triggers a message with a rough time estimate of two
				// seconds per step; for example, 45 steps give "90".
				if(version_DeSerialize < version)
				{
					System.Windows.Forms.MessageBox.Show(mainForm.phraseList["Converting Sequence Data created by previous version"] + "..." + mainForm.phraseList["Estimated time required"] + ": " + Convert.ToString(count * 2) + "(" + mainForm.phraseList["Second(s)"] + ")");
				}

				progressingForm.totalCount = count;
				progressingForm.Show();

				for(int i=0; i<count; i++)
				{
					// Each record starts with the id and type name. From version 693 on, an Exist
					// flag follows; before that, every step counts as existing.
					int randomID = (int)formatter.Deserialize(stream);
					string name = (string)formatter.Deserialize(stream);

					bool exist = true;
					if(version_DeSerialize >= 693)
					{
						exist = (bool)formatter.Deserialize(stream);
					}
					// Only records named Sample produce an object. Other names are read and
					// dropped, so the list can end up shorter than count.
					if(name == "Sample")
					{
						Sample sample = null;
						// From version 693 on, the sample is built with the extra constructor flag
						// and its data is read from the folder only when it exists. Older data is
						// stored inline, so Sample.DeSerialize must read it from this stream
						// before the next record can be read.
						if(version_DeSerialize >= 693)
						{
							sample = new Sample(this, true);
						}
						else
						{
							sample = new Sample(this);
						}
						sample.randomID = randomID;
						// The sample is added with the id read from the stream before its data is
						// loaded.
						this.Add(sample);
						if(version_DeSerialize >= 693)
						{
							if(exist)
							{
								sample.DeSerialize_Base(folderToSaveTo, false);
							}
						}
						else
						{
							sample.DeSerialize(folderToSaveTo, stream, formatter);
						}
						progressingForm.Text = mainForm.phraseList["Loading file..."] + " " + folderToSaveTo + "\\sequence_structure.bin--" + sample.Name;
					}
				}
				progressingForm.Dispose();
			}
			catch(Exception erroInfo)
			{
				// The progress form is closed before the exception is rethrown, so it does not
				// stay on screen after a failed load.
				progressingForm.Dispose();
				throw erroInfo;
			}
			
			MemberModified = false;
			return true;
		}
		/// <summary>
		/// Makes sure every Sample has its default members, but only while the sample map is shown
		/// and the list holds at most 24 steps. Larger lists are left as they are.
		/// </summary>
		public void CheckToCreateDefaultMembers_AllSample()
		{
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");
			if(sequence.SampleMapDisplayed == true && this.Count <= 24)
			{
				MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
				ProgressingForm progressingForm = new ProgressingForm();
				progressingForm.Show();
				progressingForm.totalCount = this.Count;
				for(int i=0; i<this.Count; i++)
				{
					// Steps are matched by runtime type name, so only objects of the class named
					// Sample are touched.
					if(((object)(this[i])).GetType().Name == "Sample")
					{
						Sample sample = (Sample)this[i];
						progressingForm.Text = mainForm.phraseList["Loading Sample"] + "..." + sample.Name;
						sample.CheckToCreateDefaultMembers();
					}
				}
				progressingForm.Dispose();
			}
		}
		/// <summary>
		/// Each Sample gets its default members before it prints its modules. Other step types are
		/// skipped. No progress form is shown here.
		/// </summary>
		public void ToPrint_All_SamplePrintModule()
		{
			for(int i=0; i<this.Count; i++)
			{
				if(((object)(this[i])).GetType().Name == "Sample")
				{
					Sample sample = (Sample)this[i];
					sample.CheckToCreateDefaultMembers();
					sample.ToPrint_All_PrintModule();
				}
			}
		}

		#region Custom programing
		/// <summary>
		/// 当有元素改变时，发生此事件
		/// </summary>
		private ListChangedEventHandler listChanged;
		#endregion

		#region List Overrides
		/// <summary>
		/// 在添加元素之后触发该事件
		/// </summary>
		/// <param name="index">添加点的位置</param>
		/// <param name="value">添加的对象值</param>
		protected override void OnInsertComplete(int index, Object value)
		{
			// An inserted Step that has no owner yet gets this list as its owner. Grid
			// listeners are then told about the new row.
			base.OnInsertComplete(index, value);

			Step step = value as Step;
			if (step != null && step.OwnerList == null)
				step.OwnerList = this;

			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}

		/// <summary>
		/// 在移除元素之后触发该事件
		/// </summary>
		/// <param name="index">移除之后的位置</param>
		/// <param name="value">移除的对象值</param>
		protected override void OnRemoveComplete(int index, Object value)
		{
			base.OnRemoveComplete(index, value);
			// The index passed on is the position the item held before it was removed.
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
		#endregion
		/// <summary>
		/// List 属性变化时发生，如元素添加、删除、修改等
		/// </summary>
	
		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			// Listeners are held in listChanged through the ListChanged event accessors at the end
			// of the class. With no handler attached, nothing is raised.
			if (listChanged != null)
				listChanged(this, e);
		}
	    /// <summary>
		/// 添加类
		/// </summary>
		/// <param name="step">类</param>
		public int Add(Step step)
		{
			// Any addition marks the list as modified; callers that load data reset the flag
			// afterwards.
			int index = List.Add(step);
			this.MemberModified = true;

			return index;
		}

		/// <summary>
		/// 列表中是否包含指定类
		/// </summary>
		/// <param name="step">指定类</param>
		public bool Contains(Step step)
		{
			return List.Contains(step);
		}
		/// <summary>
		/// Linear scan on the name field. It returns true on the first step whose name matches and
		/// false for an empty list.
		/// </summary>
		public bool Contains(string name)
		{
			for (int i=0; i<this.Count; i++)
			{
				if (this[i].name == name)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// 从列表中移除类
		/// </summary>
		/// <param name="step">类</param>
		public void Remove(Step step)
		{
			// Removal marks the list modified even when the step was not in the list.
			List.Remove(step);
			
			this.MemberModified = true;
		}

		/// <summary>
		/// 清空列表
		/// </summary>
		public void Clear()
		{
			// Clearing empties the list and still marks it modified, even when it was already
			// empty.
			List.Clear();
			this.MemberModified = true;
		}

		/// <summary>
		/// 插入类
		/// </summary>
		/// <param name="index">位置</param>
		/// <param name="step">类</param>
		public void Insert(int index, Step step)
		{
			// Inserting at index shifts later steps up by one and marks the list modified.
			List.Insert(index, step);
			
			this.MemberModified = true;
		}

		/// <summary>
		/// 返回类的位置
		/// </summary>
		/// <param name="value">类</param>
		public int IndexOf(Object value) 
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// 作为集合类的索引, 可返回类
		/// </summary>
		public Step this[int index] 
		{
			get 
			{
				// Items are cast to Step, so the list is expected to hold only Step objects.
				return ((Step)List[index]);
			}
			set
			{
				// Setting a slot replaces the item without changing MemberModified.
				List[index] = value;
			}
		}
		/// <summary>
		/// Returns the step at zero-based position indexInSupportedFunctions among steps that
		/// exist, have the given function and match the usage. Both_Standard_Unknown matches any
		/// usage. Example: if matches sit at list positions 2, 5 and 7, index 1 returns the step at
		/// position 5. It returns null when there are fewer matches than that.
		/// </summary>
		public Step GetStep(Step.enum_SupportedFunctions supportedFunctions, Calculations.enum_Usage calculations_enum_Usage, int indexInSupportedFunctions)
		{
			int currentIndex = -1;

			for(int i=0; i<this.Count; i++)
			{
				if(this[i].Exist == true)
				{
					if(this[i].function == supportedFunctions)
					{
						if(calculations_enum_Usage == Calculations.enum_Usage.Both_Standard_Unknown || this[i].calculations_usage == calculations_enum_Usage)
						{
							currentIndex ++;
							if(currentIndex == indexInSupportedFunctions)
							{
								return(Step)this.List[i];
							}
						}
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Returns false for every input, so callers such as CheckTo_FillToSelectedSteps never find
		/// a clash through it.
		/// </summary>
		public bool CheckExistStepName(Step changingStep, string newStepName, bool toCheckSelectedStep)
		{
			return false;
		}
		/// <summary>
		/// Updates a drag selection. Wells newly under the rectangle are toggled and redrawn, and
		/// wells that were under it before but no longer are toggled back. Example: previous {A,
		/// B}, now hit {B, C}: C is toggled, B is left alone, A is toggled back, and the caller's
		/// reference then points to {B, C}.
		/// </summary>
		public void CheckSelectedState(ref StepList stepsInSelectedRect, Rectangle normalizedRectangle, Graphics gf, Sequence_UserControl sequence_UserControl)
		{
			// The working list shares the caller's parent. Adding to it does not move steps out of
			// this list, and a step whose owner is already set keeps it.
			StepList stepsDetected = new StepList(stepsInSelectedRect.parent);
			stepsDetected.Clear();

			// Only wells of the current plate are checked: from Index_currentBeginStep up to that
			// index plus WellCountPerPlate.
			int index_step = samplePlate.Index_currentBeginStep;

			if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Rectangular)
			{
				// The while test runs only between full row-by-column passes. With 8 rows, 12
				// columns and 96 wells per plate, one pass covers the plate. If rows times columns
				// exceeds the well count, the pass still runs to its end.
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							// Rectangular wells are hit-tested by their bounding rectangle.
							// Circular wells below are tested by intersecting their real path with
							// the rectangle, using gf to decide whether the region is empty.
							if(step.cEO_GraphicsPath.boundRect.IntersectsWith(normalizedRectangle))
							{
								// A well already in the previous set is not toggled again, so
								// dragging over it keeps its state instead of flipping it on every
								// mouse move.
								if(stepsInSelectedRect.Contains(step) == false)
								{
									step.Selected = !step.Selected;
									step.Fill_samplePlate(gf);
								}
								stepsDetected.Add(step);
							}
							index_step++;
						}
					}
				}
			}
			else if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Circular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							GraphicsPath graphicsPath = new GraphicsPath();
							graphicsPath.AddRectangle(normalizedRectangle);
							Region region = new  Region(graphicsPath);
							region.Intersect(step.cEO_GraphicsPath.graphicsPath);
							if(region.IsEmpty(gf) == false)
							{
								if(stepsInSelectedRect.Contains(step) == false)
								{
									step.Selected = !step.Selected;
									step.Fill_samplePlate(gf);
								}
								stepsDetected.Add(step);
							}
							index_step++;
						}
					}
				}
			}

			// A well in the previous set that this pass did not detect has left the rectangle, so
			// its earlier toggle is undone.
			for(int i=0; i<stepsInSelectedRect.Count; i++)
			{
				if(stepsDetected.Contains(stepsInSelectedRect[i]) == false)
				{
					stepsInSelectedRect[i].Selected = !stepsInSelectedRect[i].Selected;
					stepsInSelectedRect[i].Fill_samplePlate(gf);
				}
			}
			// The old working list is emptied, then the caller's reference is replaced by this
			// pass's hits.
			stepsInSelectedRect.Clear();
			stepsInSelectedRect = stepsDetected;
		}
		/// <summary>
		/// A click toggles and redraws only the first well of the current plate that contains the
		/// point, then returns. A click outside every well changes nothing.
		/// </summary>
		public void CheckSelectedState(Point point, Graphics gf, Sequence_UserControl sequence_UserControl)
		{
			int index_step = samplePlate.Index_currentBeginStep;

			if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Rectangular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							// Rectangular wells test the point against their bounding rectangle.
							// Circular wells test it against their path, so corners outside the
							// circle do not count.
							if(step.cEO_GraphicsPath.boundRect.Inside(point) == true)
							{
								step.Selected = !step.Selected;
								step.Fill_samplePlate(gf);

								return;
							}
							index_step++;
						}
					}
				}
			}
			else if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Circular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(step.cEO_GraphicsPath.graphicsPath.IsVisible(point) == true)
							{
								step.Selected = !step.Selected;
								step.Fill_samplePlate(gf);
								return;
							}
							index_step++;
						}
					}
				}
			}
		}
		/// <summary>
		/// Returns the first well of the current plate under the point, or null. Wells with no
		/// graphics path yet are skipped instead of tested.
		/// </summary>
		public Step GetPointedStep(Point point, Graphics gf, Sequence_UserControl sequence_UserControl)
		{
			int index_step = samplePlate.Index_currentBeginStep;

			if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Rectangular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							if(step.cEO_GraphicsPath != null)
							{
								if(step.cEO_GraphicsPath.boundRect.Inside(point) == true)
								{
									return step;
								}
							}
							index_step++;
						}
					}
				}
			}
			else if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Circular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(step.cEO_GraphicsPath != null)
							{
								if(step.cEO_GraphicsPath.graphicsPath.IsVisible(point) == true)
								{
									return step;
								}
							}
							index_step++;
						}
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Collects, in plate order, the steps of the current plate that exist, are selected and
		/// have the Sample function.
		/// </summary>
		public ArrayList GetSelectedSteps_Current_SamplePlate_For_SampleRunType()
		{
			ArrayList selectedSteps = new ArrayList();

			int index_step = samplePlate.Index_currentBeginStep;

			if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Rectangular)
			{
				index_step = samplePlate.Index_currentBeginStep;
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							if(step.Exist == true && step.Selected == true && step.function == Step.enum_SupportedFunctions.Sample)
							{
								selectedSteps.Add(step);
							}
							index_step++;
						}
					}
				}
			}
			else if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Circular)
			{
				index_step = samplePlate.Index_currentBeginStep;
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(step.Exist == true && step.Selected == true && step.function == Step.enum_SupportedFunctions.Sample)
							{
								selectedSteps.Add(step);
							}
							index_step++;
						}
					}
				}
			}
			return selectedSteps;
		}
		/// <summary>
		/// Collects the selected steps of the current plate. When stepExist is true, only steps
		/// that exist are included; otherwise unused wells that are selected are included too.
		/// </summary>
		public ArrayList GetSelectedSteps_Current_SamplePlate_For_AllType(bool stepExist)
		{
			ArrayList selectedSteps = new ArrayList();

			int index_step = samplePlate.Index_currentBeginStep;

			if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Rectangular)
			{
				index_step = samplePlate.Index_currentBeginStep;
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							if(stepExist == true)
							{
								if(step.Exist == true)
								{
									if(step.Selected == true)
									{
										selectedSteps.Add(step);
									}
								}
							}
							else
							{
								if(step.Selected == true)
								{
									selectedSteps.Add(step);
								}
							}
							index_step++;
						}
					}
				}
			}
			else if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Circular)
			{
				index_step = samplePlate.Index_currentBeginStep;
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(stepExist == true)
							{
								if(step.Exist == true)
								{
									if(step.Selected == true)
									{
										selectedSteps.Add(step);
									}
								}
							}
							else
							{
								if(step.Selected == true)
								{
									selectedSteps.Add(step);
								}
							}
							index_step++;
						}
					}
				}
			}
			return selectedSteps;
		}
		/// <summary>
		/// Same filter as above, but over the whole list instead of only the current plate.
		/// </summary>
		public ArrayList GetSelectedSteps_For_AllType(bool stepExist)
		{
			ArrayList selectedSteps = new ArrayList();

			for(int i=0; i<this.Count; i++)
			{
				Step step = this[i];
				if(stepExist == true)
				{
					if(step.Exist == true)
					{
						if(step.Selected == true)
						{
							selectedSteps.Add(step);
						}
					}
				}
				else
				{
					if(step.Selected == true)
					{
						selectedSteps.Add(step);
					}
				}
			}
			return selectedSteps;
		}
		/// <summary>
		/// Sets the function of the selected wells on the current plate. A first pass counts the
		/// selection; with none, a message is shown and nothing changes.
		/// </summary>
		public void ChangeStepFunction(string function)
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			
			int index_step = samplePlate.Index_currentBeginStep;

			int selectedCount = 0;

			if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Rectangular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								selectedCount ++;
							}
							index_step++;
						}
					}
				}
				if(selectedCount == 0)
				{
					System.Windows.Forms.MessageBox.Show(null, mainForm.phraseList["No item selected"], mainForm.phraseList["No item selected"]);
					return;
				}

				index_step = samplePlate.Index_currentBeginStep;
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								// Only a well whose function actually changes is also marked as
								// existing. A selected well that already has this function keeps
								// its Exist state.
								if(step.Function != function)
								{
									step.Function = function;

									step.Exist = true;
								}
							}
							index_step++;
						}
					}
				}
			}
			else if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Circular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								selectedCount ++;
							}
							index_step++;
						}
					}
				}
				if(selectedCount == 0)
				{
					System.Windows.Forms.MessageBox.Show(null, mainForm.phraseList["No item selected"], mainForm.phraseList["No item selected"]);
					return;
				}

				index_step = samplePlate.Index_currentBeginStep;
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								if(step.Function != function)
								{
									step.Function = function;

									step.Exist = true;
								}
							}
							index_step++;
						}
					}
				}
			}
		}
		/// <summary>
		/// Sets the run time of the selected wells on the current plate, after the same
		/// count-and-warn first pass as the other bulk edits.
		/// </summary>
		public void ChangeStepRunTime(float runTime_TotalMinutes)
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");
			
			int index_step = samplePlate.Index_currentBeginStep;

			int selectedCount = 0;

			if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Rectangular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								selectedCount ++;
							}
							index_step++;
						}
					}
				}
				if(selectedCount == 0)
				{
					System.Windows.Forms.MessageBox.Show(null, mainForm.phraseList["No item selected"], mainForm.phraseList["No item selected"]);
					return;
				}

				index_step = samplePlate.Index_currentBeginStep;
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								// The minutes are compared as a TimeSpan, so 2.5 becomes 150
								// seconds. Wells that already have that time are skipped.
								if(step.RunTime != TimeSpan.FromMinutes(runTime_TotalMinutes))
								{
									step.Exist = true;
									// The run time is set only on Sample objects, after their
									// default members exist. The sequence's calculation list is
									// then refreshed for that sample and its unknown factors are
									// applied again. Other selected steps are only marked as
									// existing.
									if(step.GetType().Name == "Sample")
									{
										Sample sample = (Sample)step;
										sample.CheckToCreateDefaultMembers();
										step.RunTime = TimeSpan.FromMinutes(runTime_TotalMinutes);
										sequence.CheckToUpdate_stdComponetList_Calculations(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl, false, sample);
										sample.ApplyUnknownFactors();
									}
								}
							}
							index_step++;
						}
					}
				}
			}
			else if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Circular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								selectedCount ++;
							}
							index_step++;
						}
					}
				}
				if(selectedCount == 0)
				{
					System.Windows.Forms.MessageBox.Show(null, mainForm.phraseList["No item selected"], mainForm.phraseList["No item selected"]);
					return;
				}

				index_step = samplePlate.Index_currentBeginStep;
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								if(step.RunTime != TimeSpan.FromMinutes(runTime_TotalMinutes))
								{
									step.Exist = true;
									if(step.GetType().Name == "Sample")
									{
										Sample sample = (Sample)step;
										sample.CheckToCreateDefaultMembers();
										step.RunTime = TimeSpan.FromMinutes(runTime_TotalMinutes);
										sequence.CheckToUpdate_stdComponetList_Calculations(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl, false, sample);
										sample.ApplyUnknownFactors();
									}
								}
							}
							index_step++;
						}
					}
				}
			}
		}
		/// <summary>
		/// Changes the number of runs for the selected wells on the current plate, after the same
		/// count-and-warn first pass.
		/// </summary>
		public void ChangeStepRepetitions(int repetitions)
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

			int index_step = samplePlate.Index_currentBeginStep;

			int selectedCount = 0;

			if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Rectangular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								selectedCount ++;
							}
							index_step++;
						}
					}
				}
				if(selectedCount == 0)
				{
					System.Windows.Forms.MessageBox.Show(null, mainForm.phraseList["No item selected"], mainForm.phraseList["No item selected"]);
					return;
				}

				index_step = samplePlate.Index_currentBeginStep;
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								step.Exist = true;
								// Every selected well is marked as existing, but the run count is
								// changed only for steps whose control status is Ready.
								if(step.controlStatus == Step.enum_ControlStatus.Ready)
								{
									step.CheckToAddOrRemoveSampleRun(repetitions);
								}
							}
							index_step++;
						}
					}
				}
			}
			else if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Circular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								selectedCount ++;
							}
							index_step++;
						}
					}
				}
				if(selectedCount == 0)
				{
					System.Windows.Forms.MessageBox.Show(null, mainForm.phraseList["No item selected"], mainForm.phraseList["No item selected"]);
					return;
				}

				index_step = samplePlate.Index_currentBeginStep;
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								step.Exist = true;
								if(step.controlStatus == Step.enum_ControlStatus.Ready)
								{
									step.CheckToAddOrRemoveSampleRun(repetitions);
								}
							}
							index_step++;
						}
					}
				}
			}
		}
		/// <summary>
		/// Empties the selected wells of the current plate. Wells whose startToRun is set are
		/// skipped, and if every selected well has one, the no-selection message is shown.
		/// </summary>
		public void ClearSelectedSteps()
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			
			int index_step = samplePlate.Index_currentBeginStep;

			int selectedCount = 0;

			if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Rectangular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							// Only selected wells whose startToRun is null count, the same test
							// the clearing pass uses.
							if(step.Selected == true && step.startToRun == null)
							{
								selectedCount ++;
							}
							index_step++;
						}
					}
				}
				if(selectedCount == 0)
				{
					System.Windows.Forms.MessageBox.Show(null, mainForm.phraseList["No item selected"], mainForm.phraseList["No item selected"]);
					return;
				}

				index_step = samplePlate.Index_currentBeginStep;
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true && step.startToRun == null)
							{
								if(step.GetType().Name == "Sample")
								{
									// The Sample's members are created and cleared, and then its
									// slot in the list receives a fresh Sample. The flags below
									// are set on the object held in step.
									Sample sample = (Sample)step;
									sample.CheckToCreateDefaultMembers();
									sample.Clear();
									this[index_step] = new Sample(this, true);
								}

								step.Exist = false;
								step.Selected = false;
							}
							index_step++;
						}
					}
				}
			}
			else if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Circular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true && step.startToRun == null)
							{
								selectedCount ++;
							}
							index_step++;
						}
					}
				}
				if(selectedCount == 0)
				{
					System.Windows.Forms.MessageBox.Show(null, mainForm.phraseList["No item selected"], mainForm.phraseList["No item selected"]);
					return;
				}
				
				index_step = samplePlate.Index_currentBeginStep;
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true && step.startToRun == null)
							{
								if(step.GetType().Name == "Sample")
								{
									Sample sample = (Sample)step;
									sample.CheckToCreateDefaultMembers();
									sample.Clear();
									this[index_step] = new Sample(this, true);
								}
								step.Exist = false;
								step.Selected = false;
							}
							index_step++;
						}
					}
				}
			}
		}
		/// <summary>
		/// Empties every step in the list without any selection test or startToRun test. Each
		/// Sample slot receives a fresh Sample.
		/// </summary>
		public void ClearAllSteps()
		{
			for(int i=0; i<this.Count; i++)
			{
				Step cStep = this[i];
				if(cStep.GetType().Name == "Sample")
				{
					Sample sample = (Sample)cStep;
					sample.CheckToCreateDefaultMembers();
					sample.Clear();
					this[i] = new Sample(this, true);
				}
				cStep.Exist = false;
				cStep.Selected = false;
			}
		}
		/// <summary>
		/// Clears the Selected flag of every step in the list without redrawing.
		/// </summary>
		public void UnselectAllSteps()
		{
			for(int i=0; i<this.Count; i++)
			{
				Step cStep = this[i];
				cStep.Selected = false;
			}
		}
		/// <summary>
		/// Sets the Selected flag of every step in the list, across all plates, without redrawing.
		/// </summary>
		public void SelectAllSteps()
		{
			for(int i=0; i<this.Count; i++)
			{
				Step cStep = this[i];
				cStep.Selected = true;
			}
		}
		public StepList GetExistingSamples()
		{
			// The result list has no parent, so parent lookups through it find nothing. Steps
			// that already have an owner keep it when added here.
			StepList existedSamples = new StepList(null);
			
			for(int i=0; i<this.Count; i++)
			{
				Step step = this[i];
				if(step.Exist == true && step.function == Step.enum_SupportedFunctions.Sample)
				{
					existedSamples.Add(step);
				}
			}

			// An empty result is returned as null instead of an empty list, so callers must test
			// for null.
			if(existedSamples.Count>0)
			{
				return existedSamples;
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Same filter as GetExistingSamples, but each step is wrapped in a new Step_ProSimp owned
		/// by the result list. It returns null when nothing matches.
		/// </summary>
		public Step_ProSimpList GetExistingSamples_Step_ProSimp()
		{
			Step_ProSimpList existedSamples = new Step_ProSimpList(null);
			
			for(int i=0; i<this.Count; i++)
			{
				Step step = this[i];
				if(step.Exist == true && step.function == Step.enum_SupportedFunctions.Sample)
				{
					existedSamples.Add(new Step_ProSimp(existedSamples, step));
				}
			}
			
			if(existedSamples.Count>0)
			{
				return existedSamples;
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Returns the existing Sample-function steps whose usage is Unknown, or null when none
		/// match.
		/// </summary>
		public StepList GetExistingSamples_Unkown()
		{
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");

			StepList existedSamples = new StepList(null);
			
			for(int i=0; i<this.Count; i++)
			{
				Step step = this[i];
				if(step.Exist == true && step.function == Step.enum_SupportedFunctions.Sample)
				{
					// The cast relies on every step with the Sample function being a Sample
					// instance; any other type would throw InvalidCastException here.
					Sample sample = (Sample)step;
					if(sample.calculations_usage == Calculations.enum_Usage.Unknown)
					{
						existedSamples.Add(step);
					}
				}
			}
			
			if(existedSamples.Count>0)
			{
				return existedSamples;
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Unknown-usage samples wrapped in Step_ProSimp objects; null when none match.
		/// </summary>
		public Step_ProSimpList GetExistingSamples_Unkown_Step_ProSimp()
		{
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");

			Step_ProSimpList existedSamples = new Step_ProSimpList(null);
			
			for(int i=0; i<this.Count; i++)
			{
				Step step = this[i];
				if(step.Exist == true && step.function == Step.enum_SupportedFunctions.Sample)
				{
					Sample sample = (Sample)step;
					if(sample.calculations_usage == Calculations.enum_Usage.Unknown)
					{
						existedSamples.Add(new Step_ProSimp(existedSamples, step));
					}
				}
			}
			
			if(existedSamples.Count>0)
			{
				return existedSamples;
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Applies one function and run time to every selected well of the current plate and marks
		/// them as existing. It ends with a general calculation refresh with no sample, which runs
		/// even when nothing was selected.
		/// </summary>
		public void ApplyToSelectedSteps(string function, float runTime_Minute)
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");
			
			int index_step = samplePlate.Index_currentBeginStep;

			int selectedCount = 0;

			if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Rectangular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								selectedCount ++;
							}
							index_step++;
						}
					}
				}
				if(selectedCount == 0)
				{
					System.Windows.Forms.MessageBox.Show(null, mainForm.phraseList["No item selected"], mainForm.phraseList["No item selected"]);
				}
				else
				{
					index_step = samplePlate.Index_currentBeginStep;
					while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
					{
						for(int i=0; i< samplePlate.VerticalWellCount; i++)
						{
							for(int j=0; j < samplePlate.HorizontalWellCount; j++)
							{
								Step step = this[index_step];
								if(step.Selected == true)
								{
									// For a Sample, the function and run time are set before its
									// members and calculations are refreshed, so those calls see
									// the new values.
									step.Exist = true;
									step.Function = function;
									step.RunTime = TimeSpan.FromMinutes(runTime_Minute);

									if(step.GetType().Name == "Sample")
									{
										Sample sample = (Sample)step;
										sample.CheckToCreateDefaultMembers();
										sequence.CheckToUpdate_stdComponetList_Calculations(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl, false, sample);
										sample.ApplyUnknownFactors();
									}

									// Function and run time are set again after the calls above,
									// so the step keeps the requested values even if those calls
									// changed them.
									step.Function = function;
									step.RunTime = TimeSpan.FromMinutes(runTime_Minute);
								}
								index_step++;
							}
						}
					}
				}
			}
			else if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Circular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								selectedCount ++;
							}
							index_step++;
						}
					}
				}
				if(selectedCount == 0)
				{
					System.Windows.Forms.MessageBox.Show(null, mainForm.phraseList["No item selected"], mainForm.phraseList["No item selected"]);
				}
				else
				{
					index_step = samplePlate.Index_currentBeginStep;
					while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
					{
						for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
						{
							for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
							{
								Step step = this[index_step];
								if(step.Selected == true)
								{
									step.Exist = true;
									step.Function = function;
									step.RunTime = TimeSpan.FromMinutes(runTime_Minute);

									if(step.GetType().Name == "Sample")
									{
										Sample sample = (Sample)step;
										sample.CheckToCreateDefaultMembers();
										sequence.CheckToUpdate_stdComponetList_Calculations(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl, false, sample);
										sample.ApplyUnknownFactors();
									}

									step.Function = function;
									step.RunTime = TimeSpan.FromMinutes(runTime_Minute);
								}
								index_step++;
							}
						}
					}
				}
			}
			// With null as the sample, the calculation components are refreshed once for the whole
			// sequence.
			sequence.CheckToUpdate_stdComponetList_Calculations(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl, false, null);
		}
		/// <summary>
		/// Same as ApplyToSelectedSteps, but over every step in the list regardless of plate, with
		/// the selection counted over the whole list.
		/// </summary>
		public void ApplyToSelectedSteps_InAll_SamplePlate(string function, float runTime_Minute)
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");
			
			int selectedCount = 0;

			for(int i=0; i< this.Count; i++)
			{
				Step step = this[i];
				if(step.Selected == true)
				{
					selectedCount ++;
				}
			}
			if(selectedCount == 0)
			{
				System.Windows.Forms.MessageBox.Show(null, mainForm.phraseList["No item selected"], mainForm.phraseList["No item selected"]);
			}
			else
			{
				for(int i=0; i< this.Count; i++)
				{
					Step step = this[i];
					if(step.Selected == true)
					{
						step.Exist = true;
						step.Function = function;
						step.RunTime = TimeSpan.FromMinutes(runTime_Minute);

						if(step.GetType().Name == "Sample")
						{
							Sample sample = (Sample)step;
							sample.CheckToCreateDefaultMembers();
							sequence.CheckToUpdate_stdComponetList_Calculations(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl, false, sample);
							sample.ApplyUnknownFactors();
						}

						step.Function = function;
						step.RunTime = TimeSpan.FromMinutes(runTime_Minute);
					}
				}
			}
			
			sequence.CheckToUpdate_stdComponetList_Calculations(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl, false, null);
		}
		/// <summary>
		/// Checks before FillToSelectedSteps that the current plate has a selection and that no
		/// generated name clashes. It returns false after a message when nothing is selected, or at
		/// the first clash.
		/// </summary>
		public bool CheckTo_FillToSelectedSteps(string prefix, int beginIndex, int endIndex)
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");
			
			int index_step = samplePlate.Index_currentBeginStep;

			int selectedCount = 0;

			if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Rectangular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								selectedCount ++;
							}
							index_step++;
						}
					}
				}
			}
			else if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Circular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								selectedCount ++;
							}
							index_step++;
						}
					}
				}
			}
			if(selectedCount == 0)
			{
				System.Windows.Forms.MessageBox.Show(null, mainForm.phraseList["No item selected"], mainForm.phraseList["No item selected"]);
				return false;
			}
			
			int currentIndex = -1;
			
			currentIndex = beginIndex;

			int numberToFill = -1;
			// The number range is stretched to cover every selected well. Ascending example: begin
			// 3, end 5 gives 3 numbers; with 5 wells selected, end becomes 7.
			if(beginIndex <= endIndex)
			{
				numberToFill = endIndex - beginIndex + 1;
				if(numberToFill < selectedCount)
				{
					endIndex += (selectedCount - numberToFill);
				}
			}
			else
			{
				// Descending example: begin 10, end 8 gives 3 numbers; with 5 wells selected, end
				// becomes 6, so the numbers run 10 down to 6.
				numberToFill = beginIndex - endIndex + 1;
				if(numberToFill < selectedCount)
				{
					endIndex -= (selectedCount - numberToFill);
				}
			}

			int count = 0;
			// At most selectedCount names are checked, and checking stops early once the index
			// passes endIndex in either direction.
			while(true)
			{
				count++;
				if(count > selectedCount)
				{
					break;
				}
				string currentName = prefix + currentIndex.ToString();
				// Each candidate is prefix plus the number, for example prefix "S" and index 7
				// give "S7".
				if(CheckExistStepName(null, currentName, false) == true)
				{
					return false;
				}
				if(beginIndex <= endIndex)
				{
					currentIndex++;
					if(currentIndex > endIndex)
					{
						break;
					}
				}
				else
				{
					currentIndex--;
					if(currentIndex < endIndex)
					{
						break;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Names the selected wells of the current plate in plate order with prefix plus a running
		/// number, and sets their function and run time. Unlike the check method, an empty
		/// selection returns silently.
		/// </summary>
		public void FillToSelectedSteps(string function, float runTime_Minute, string prefix, int beginIndex, int endIndex)
		{
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");
			
			int currentIndex = -1;
			
			currentIndex = beginIndex;

			int numberToFill = -1;
			if(beginIndex <= endIndex)
			{
				numberToFill = endIndex - beginIndex + 1;
			}
			else
			{
				numberToFill = beginIndex - endIndex + 1;
			}

			
			int index_step = samplePlate.Index_currentBeginStep;

			int selectedCount = 0;

			if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Rectangular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								selectedCount ++;
							}
							index_step++;
						}
					}
				}
			}
			else if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Circular)
			{
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								selectedCount ++;
							}
							index_step++;
						}
					}
				}

			}
			if(selectedCount == 0)
			{
				return;
			}

			// The range is stretched exactly as in CheckTo_FillToSelectedSteps, so the two methods
			// agree on the names produced.
			if(numberToFill < selectedCount)
			{
				if(beginIndex <= endIndex)
				{
					endIndex += (selectedCount - numberToFill);
				}
				else
				{
					endIndex -= (selectedCount - numberToFill);
				}
			}

			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

			int count = 0;

			index_step = samplePlate.Index_currentBeginStep;
			if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Rectangular)
			{
				index_step = samplePlate.Index_currentBeginStep;
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i< samplePlate.VerticalWellCount; i++)
					{
						for(int j=0; j < samplePlate.HorizontalWellCount; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								// count guards against naming more wells than were counted in the
								// first pass.
								count ++;
								if(count > selectedCount)
								{
									return;
								}
								step.Exist = true;
								// Name, function and run time are set both before and after the
								// sample refresh, so the refresh works with the new values and the
								// requested values remain at the end.
								step.Name = prefix + currentIndex.ToString();
								step.Function = function;
								step.RunTime = TimeSpan.FromMinutes(runTime_Minute);
							
								if(step.GetType().Name == "Sample")
								{
									Sample sample = (Sample)step;
									sample.CheckToCreateDefaultMembers();
									sequence.CheckToUpdate_stdComponetList_Calculations(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl, false, sample);
									sample.ApplyUnknownFactors();
								}

								step.Name = prefix + currentIndex.ToString();
								step.Function = function;
								step.RunTime = TimeSpan.FromMinutes(runTime_Minute);


								// Once the number passes endIndex, the method returns at once.
								// Example: begin 1, end 3 with 3 selected: after the third well
								// the index is 4 and the method returns. Such returns skip the
								// closing refresh at the end.
								if(beginIndex <= endIndex)
								{
									currentIndex++;
									if(currentIndex > endIndex)
									{
										return;
									}
								}
								else
								{
									currentIndex--;
									if(currentIndex < endIndex)
									{
										return;
									}
								}
							}
							index_step++;
						}
					}
				}
			}
			else if(samplePlate.plateShape == SamplePlate.enum_PlateShape.Circular)
			{
				index_step = samplePlate.Index_currentBeginStep;
				while(index_step < samplePlate.Index_currentBeginStep + samplePlate.WellCountPerPlate)
				{
					for(int i=0; i<samplePlate.NumberOfCirculeLayer; i++)
					{
						for(int j=0; j<samplePlate.wellCountOfCirculeLayers[i].IntValue; j++)
						{
							Step step = this[index_step];
							if(step.Selected == true)
							{
								count ++;
								if(count > selectedCount)
								{
									return;
								}
								step.Exist = true;
								step.Name = prefix + currentIndex.ToString();
								step.Function = function;
								step.RunTime = TimeSpan.FromMinutes(runTime_Minute);

								if(step.GetType().Name == "Sample")
								{
									Sample sample = (Sample)step;
									sample.CheckToCreateDefaultMembers();
									sequence.CheckToUpdate_stdComponetList_Calculations(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl, false, sample);
									sample.ApplyUnknownFactors();
								}

								step.Name = prefix + currentIndex.ToString();
								step.Function = function;
								step.RunTime = TimeSpan.FromMinutes(runTime_Minute);
								
								if(beginIndex <= endIndex)
								{
									currentIndex++;
									if(currentIndex > endIndex)
									{
										return;
									}
								}
								else
								{
									currentIndex--;
									if(currentIndex < endIndex)
									{
										return;
									}
								}
							}
							index_step++;
						}
					}
				}
			}
			sequence.CheckToUpdate_stdComponetList_Calculations(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl, false, null);
		}
		/// <summary>
		/// Makes every step in the list an existing, unselected step with the given function and
		/// run time, and shows progress per step. It then refreshes the calculation components
		/// once, closes the progress form and brings the sequence's linked form to the front.
		/// </summary>
		public void ApplyToAllSteps(string function, float runTime_Minute)
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");
			{
				ProgressingForm progressingForm = new ProgressingForm();
				progressingForm.Text = mainForm.phraseList["Apply to All"];
				progressingForm.Show();
				progressingForm.totalCount = this.Count;

				for(int i=0; i<this.Count; i++)
				{
					Step step = this[i];
					
					step.Exist = true;
					// Selection is cleared here, unlike the selected-step methods, which keep it.
					step.Selected = false;
					step.Function = function;
					step.RunTime = TimeSpan.FromMinutes(runTime_Minute);

					if(step.GetType().Name == "Sample")
					{
						Sample sample = (Sample)step;
						sample.CheckToCreateDefaultMembers();
						sequence.CheckToUpdate_stdComponetList_Calculations(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl, false, sample);
						sample.ApplyUnknownFactors();
					}

					step.Function = function;
					step.RunTime = TimeSpan.FromMinutes(runTime_Minute);

					// When the progress controls report an update, a 1 ms sleep gives the form a
					// moment before the next step.
					if(progressingForm.UpdateProgressingControls(i))
					{
						System.Threading.Thread.Sleep(1);
					}
				}

				sequence.CheckToUpdate_stdComponetList_Calculations(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl, false, null);
				progressingForm.Dispose();

				// The linked form is raised only when the sequence has one.
				Sequence_Form sequence_Form = null;
				if(sequence.LinkedForm != null)
				{
					sequence_Form = (Sequence_Form)sequence.LinkedForm;
					sequence_Form.BringToFront();
				}
			}
		}

		#region IXtraListNotify Members

		/// <summary>
		/// Subscriptions are stored in the private listChanged delegate, which OnRecordChanged
		/// invokes after inserts and removals.
		/// </summary>
		public event System.ComponentModel.ListChangedEventHandler ListChanged
		{
			add{listChanged +=value;}
			remove{listChanged -=value;}
		}

		#endregion
	}
}
