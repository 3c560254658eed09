/*
 * Keeps the calibration setup of one sequence: a list of standard components, a separate list of
 * unknown GPC components, a sequence-wide regression method for GPC, and calibration curve data by
 * area and by height. Components are added through a dialog and inserted in ascending time order.
 * In LC/GC mode, each component's curve is fitted from its own standard levels; in GPC mode, one
 * curve is fitted over the levels of all components pooled together. Each fit reads peaks from the
 * source samples, loading their calculations before use and releasing them after. It then solves
 * least-squares normal equations by Gauss elimination and computes a correlation coefficient. The
 * curve lists are then rebuilt under three mutexes taken in a fixed order, and the UI is refreshed
 * on the control's thread.
 */
using System;
using System.IO;
using System.Threading;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;

namespace ChromManager
{
	/// <summary>
	/// Reaches its Sequence and MainForm through Get_ParentObject, and its owning StandardsList
	/// through OwnerList and parent. Most methods here therefore need the object to sit inside a
	/// loaded sequence under the main form.
	/// </summary>
	[Serializable()]
	public class Standards : MBRObj
	{
		/// <summary>
		/// Creates every member list up front, so none of the fields below is null after
		/// construction. The regression starts as Linear. caliCurveList_ByArea is seeded with one
		/// DetectorData entry so that index 0 can be read before any rebuild, while
		/// caliCurveList_ByHeight starts empty.
		/// </summary>
		public Standards(object parent) : 
				base(parent)
		{
			stdComponetList = new StdComponetList(this);
			regressionMethod = new RegressionMethod(this, RegressionMethod.enum_RegressionFunction.Linear);
			
			// The unknown list gets its own name string; nothing else in this constructor sets a
			// name on the main list.
			stdComponetList_Unkown = new StdComponetList(this);
			stdComponetList_Unkown.name = "stdComponetList_Unkown";
			
			caliCurveList_ByArea = new CaliCurve.DetectorDataList(this);
			// GetCaliData_GPC and the GPC update methods read caliCurveList_ByArea[0], so this
			// seed entry keeps that index valid on a fresh object.
			caliCurveList_ByArea.Add(new CaliCurve.DetectorData(this.caliCurveList_ByArea));
			
			caliCurveList_ByHeight = new CaliCurve.DetectorDataList(this);
		}
		
		/// <summary>
		/// Selects the calibration path: UpdateAllStandardCurve and
		/// UpdateOneStandardCurve_InternalModified fit one pooled GPC curve when this is GPC, and
		/// per-component curves otherwise.
		/// </summary>
		public enum enum_Usage
		{
			LCGC, GPC
		}
		/// <summary>
		/// Written to the stream right after the base data, so its position in Serialize and
		/// DeSerialize must stay paired.
		/// </summary>
		public Standards.enum_Usage usage = Standards.enum_Usage.LCGC;

		/// <summary>
		/// Reports an ItemChanged ListChangedEventArgs that carries this record's index in the
		/// owning list, so anything listening to that list sees the change. It does nothing while
		/// OwnerList is null, for instance before the record has been placed in a list.
		/// </summary>
		public void OnRecordChanged()
		{
			if (this.OwnerList != null)
			{
				this.OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, this.OwnerList.IndexOf(this)));
			}
		}
	
		/// <summary>
		/// With GPCCaliType_Universal, CheckIfConcentrationOrdered_GPC also requires the a and K
		/// constants on every included level; PeakPosition skips that test.
		/// </summary>
		public enum enum_GPCCaliType
		{
			GPCCaliType_PeakPosition, GPCCaliType_Universal
		}
		/// <summary>
		/// Main component list, kept in ascending time by Add_StdComponet. A component's position
		/// in it (IndexInList) picks the matching entry in each sample's
		/// calculations.stdComponetList.
		/// </summary>
		public StdComponetList stdComponetList = null;
		/// <summary>
		/// Serialized after stdComponetList; streams older than version 68 do not contain it, so it
		/// keeps this default on such loads.
		/// </summary>
		public Standards.enum_GPCCaliType gPCCaliType = Standards.enum_GPCCaliType.GPCCaliType_PeakPosition;
		/// <summary>
		/// Regression for the pooled GPC curve only. LC/GC fits write into each component's own
		/// regressionMethod instead.
		/// </summary>
		public RegressionMethod regressionMethod = null;

		

		/// <summary>
		/// Unknown GPC components. They are inserted in time order like the main list, but they
		/// draw their random IDs from this list.
		/// </summary>
		public StdComponetList stdComponetList_Unkown = null;

		/// <summary>
		/// In LC/GC mode, ClearTo_Update_caliCurveList rebuilds both lists with one entry per
		/// component. In GPC mode, only ByArea is rebuilt, with a single entry.
		/// </summary>
		public CaliCurve.DetectorDataList caliCurveList_ByArea = null;
		public CaliCurve.DetectorDataList caliCurveList_ByHeight = null;

		/// <summary>
		/// Set through the internal OwnerList property; OnRecordChanged uses it to address this
		/// record in the list.
		/// </summary>
		StandardsList ownerList = null;

		internal StandardsList OwnerList
		{
			set
			{
				ownerList = value;
			}
			get
			{
				return ownerList;
			}
		}

		/// <summary>
		/// True only when every included, nonzero-concentration level of every component has a
		/// source sample whose peak is AveragedReady. UpdateStandardCurve_GPC recomputes it,
		/// Add_StdComponet clears it, and GetCaliData_GPC refuses to report without it. Writing
		/// this field directly bypasses the change notification in the property of the same name.
		/// </summary>
		public bool allReferred_peak_Averaged_AveragedReady_GPC = false;
		
        /// <summary>
        /// Write order: base data, usage, main components, GPC calibration type, GPC readiness
        /// flag, regression, unknown components, then the curve lists by area and by height.
        /// DeSerialize reads in exactly this order, so any change here has to be mirrored there.
        /// </summary>
        public override void Serialize(System.IO.Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			formatter.Serialize(stream, usage);

            if (this.stdComponetList == null)
            {
                MessageBox.Show("Standards.Serialize -- stdComponetList == null");
            }
			this.stdComponetList.Serialize(stream, formatter);
			
			formatter.Serialize(stream, gPCCaliType);
			formatter.Serialize(stream, allReferred_peak_Averaged_AveragedReady_GPC);
			
			this.regressionMethod.Serialize(stream, formatter);

			this.stdComponetList_Unkown.Serialize(stream, formatter);

			this.caliCurveList_ByArea.Serialize(stream, formatter);
			this.caliCurveList_ByHeight.Serialize(stream, formatter);
		}
		
        /// <summary>
        /// Reads the members into the objects the constructor already created, so the member lists
        /// must not be null on entry. Streams older than version 68 carry only usage, the main
        /// component list and the two curve lists; the GPC type, the GPC readiness flag, the
        /// regression and the unknown list then keep their constructor values.
        /// </summary>
        public override bool DeSerialize(System.IO.Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			this.usage = (Standards.enum_Usage)formatter.Deserialize(stream);			
			this.stdComponetList.DeSerialize(stream, formatter);


			// Version 68 and later: the full layout, field for field as Serialize writes it.
			if (version_DeSerialize >= 68)
			{
				this.gPCCaliType = (Standards.enum_GPCCaliType)formatter.Deserialize(stream);
				this.allReferred_peak_Averaged_AveragedReady_GPC = (bool)formatter.Deserialize(stream);
	
				this.regressionMethod.DeSerialize(stream, formatter);
					
				this.stdComponetList_Unkown.DeSerialize(stream, formatter);

				this.caliCurveList_ByArea.DeSerialize(stream, formatter);
				this.caliCurveList_ByHeight.DeSerialize(stream, formatter);
			}
			else
			{
				// Older layout: the curve lists follow the component list directly. If no area
				// entry came back, one is added so that index 0 stays valid, as it does after
				// construction.
				this.caliCurveList_ByArea.DeSerialize(stream, formatter);
				this.caliCurveList_ByHeight.DeSerialize(stream, formatter);
				if (this.caliCurveList_ByArea.Count == 0)
				{
					this.caliCurveList_ByArea.Add(new CaliCurve.DetectorData(this.caliCurveList_ByArea));
				}
			}
			// A freshly loaded record is marked unmodified, so reading it does not count as a
			// pending change.
			base.MemberModified = false;
			return true;
		}
		
		/// <summary>
		/// Maps the localized phrase from mainForm.phraseList to the enum and back. The getter
		/// always returns the phrase for the current value, so setting the same text again does
		/// nothing. Text that matches neither phrase leaves usage unchanged but still raises
		/// OnRecordChanged and sets MemberModified.
		/// </summary>
		public string Usage
		{
			set
			{
				if (this.Usage != value)
				{
					MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
					if (value == mainForm.phraseList.GetPhrase_enum_Usage_Standards(enum_Usage.GPC))
					{
						this.usage = enum_Usage.GPC;
					}
					else if (value == mainForm.phraseList.GetPhrase_enum_Usage_Standards(enum_Usage.LCGC))
					{
						this.usage = enum_Usage.LCGC;
					}
					OnRecordChanged();
					this.MemberModified = true;
				}
			}
			get
			{
				MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
				return mainForm.phraseList.GetPhrase_enum_Usage_Standards(this.usage);
			}
		}

		/// <summary>
		/// Works like Usage: the phrase is compared against both enum phrases, and only a change of
		/// text raises the record change and marks the object modified.
		/// </summary>
		public string GPCCaliType
		{
			set
			{
				if (this.GPCCaliType != value)
				{
					MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
					if (value == mainForm.phraseList.GetPhrase_enum_GPCCaliType_Standards(enum_GPCCaliType.GPCCaliType_PeakPosition))
					{
						this.gPCCaliType = enum_GPCCaliType.GPCCaliType_PeakPosition;
					}
					else if (value == mainForm.phraseList.GetPhrase_enum_GPCCaliType_Standards(enum_GPCCaliType.GPCCaliType_Universal))
					{
						this.gPCCaliType = enum_GPCCaliType.GPCCaliType_Universal;
					}
					OnRecordChanged();
					this.MemberModified = true;
				}
			}
			get
			{
				MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
				return mainForm.phraseList.GetPhrase_enum_GPCCaliType_Standards(this.gPCCaliType);
			}
		}

		/// <summary>
		/// Requires parent to be a StandardsList, because the cast throws otherwise; it returns the
		/// list's own IndexOf result for this object.
		/// </summary>
		public int IndexInList
		{
			get
			{
				StandardsList stdsList = (StandardsList)parent;
				return stdsList.IndexOf(this);
			}
		}

		/// <summary>
		/// Member names become modification-log keys through ToString() in sequence.AddModiLog, so
		/// renaming a member changes the text that is logged.
		/// </summary>
		public enum enum_ModiLog_Type
		{
			Standards_StdComponet_Add,
			Standards_StdComponet_Remove,
			Standards_StdComponet_Changed_Name,
			Standards_StdComponet_Changed_Time,
			Standards_StdComponet_Changed_TimeSearchWindow,
			Standards_StdComponet_Changed_RegressionFunction,
			Standards_StdComponet_Changed_FixedTimeRange,
			Standards_StdComponet_Changed_BaseLineType,
			Standards_StdComponet_Changed_IsInternal,
			Standards_StdComponet_Changed_AssayUnit,
			Standards_StdComponet_Changed_LotCode,
			Standards_GPCUnkownComponet_Add,
			Standards_GPCUnkownComponet_Remove
		}
		public enum enum_PropagateStdComponet
		{
			Update,
			Add,
			Insert,
			Remove,
			Sort
		}
		/// <summary>
		/// Numeric values: Add 0, Insert 1, Remove 3, then Name 4, Factor 5, ToMultiplyOrDevide 6
		/// and ApplyType 7; no member takes 2.
		/// </summary>
		public enum enum_PropagateCalcFactor
		{
			Add,
			Insert,
			Remove = 3,
			Name,
			Factor,
			ToMultiplyOrDevide,
			ApplyType
		}

		/// <summary>
		/// Creates a component at the given time with the given baseline times, and returns it, or
		/// null when the dialog is cancelled or the time clashes with an existing component. The
		/// two ref parameters carry state across repeated calls. While stdComponet_ApplyToAll is
		/// null, the dialog is shown; once the user ticks apply-to-all, later calls skip the dialog
		/// and copy the baseline type and fixed-range setting from it.
		/// added_stdComponet_fixedTimeRange is only ever set to true here, so it tells the caller
		/// whether any component added with that variable had a fixed time range.
		/// </summary>
		public StdComponet Add_StdComponet(float time, string name, float timeBegin_BalseLine, float timeEnd_BalseLine, int selectedPeakCount, ref StdComponet stdComponet_ApplyToAll, ref bool added_stdComponet_fixedTimeRange)
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

			StdComponet stdComponet = new StdComponet(null);
			// Until it joins the list, the dialog finds the main form (for "Not used" on an unset
			// baseline time) through this parent; Time then reads the component's own field.
			stdComponet.parent = mainForm;
			stdComponet.name = name;
			stdComponet.time = time;
			stdComponet.timeBegin_BalseLine = timeBegin_BalseLine;
			stdComponet.timeEnd_BalseLine = timeEnd_BalseLine;

			// No template yet, so the user edits the new component in the dialog, which also
			// receives the count of selected peaks.
			if (stdComponet_ApplyToAll == null)
			{
				Add_StdComponet_Form add_StdComponet_Form = new Add_StdComponet_Form(stdComponet);
				add_StdComponet_Form.mainForm = mainForm;
				add_StdComponet_Form.selectedPeakCount = selectedPeakCount;
				if (add_StdComponet_Form.ShowDialog() != DialogResult.OK)
				{
					return null;
				}
				// The template keeps only the baseline type and the fixed-range flag. Name, time
				// and baseline times still come from each call's arguments.
				if (add_StdComponet_Form.checkBox_ApplyToAll.Checked)
				{
					stdComponet_ApplyToAll = new StdComponet(null);
					stdComponet_ApplyToAll.baseLineType = stdComponet.baseLineType;
					stdComponet_ApplyToAll.fixedTimeRange = stdComponet.fixedTimeRange;
				}
			}
			else
			{
				// Template present: no dialog is shown, and only these two settings are copied
				// over the values built above.
				stdComponet.baseLineType = stdComponet_ApplyToAll.baseLineType;
				stdComponet.fixedTimeRange = stdComponet_ApplyToAll.fixedTimeRange;
			}

			// The duplicate check runs after the dialog, so an accepted dialog can still end in a
			// message and a null result when IsTimeExist finds a matching component.
			StdComponet stdComponetExisting = stdComponetList.IsTimeExist(stdComponet, null);
			if (stdComponetExisting != null)
			{
				MessageBox.Show(mainForm.phraseList["Standard Components"] + ": " + name + ", " +
					mainForm.phraseList["The Time have been exist, use new one instead"]);
				return null;
			}
			
			// Set but never cleared, so the flag accumulates over every call that shares it.
			if (stdComponet.fixedTimeRange)
			{
				added_stdComponet_fixedTimeRange = true;
			}

			// The component is moved from the temporary main-form parent to the list before it
			// takes the list's next random ID.
			stdComponet.parent = stdComponetList;
			stdComponet.randomID = stdComponetList.GetNextRandomID();
			bool added_Flag = false;
			// Inserts before the first component with a strictly later Time, which keeps the list
			// ascending. Example: existing times 1.0, 2.5 and 4.0 with a new time of 3.0 insert at
			// index 2. A time later than all of them falls through to Add, and equal times land
			// after the existing ones.
			for (int i = 0; i < stdComponetList.Count; i++)
			{
				if (stdComponet.time < stdComponetList[i].Time)
				{
					stdComponetList.Insert(i, stdComponet);
					added_Flag = true;
					break;
				}
			}
			if (added_Flag == false)
			{
				stdComponetList.Add(stdComponet);
			}
			
			// A new component invalidates the pooled GPC readiness. Going through the property
			// raises the record change and marks the object modified.
			AllReferred_peak_Averaged_AveragedReady_GPC = false;
			// The log entry has the form "Name--Time".
			sequence.AddModiLog(Standards.enum_ModiLog_Type.Standards_StdComponet_Add.ToString(), stdComponet.Name + "--" + stdComponet.Time.ToString());
			return stdComponet;
		}

		/// <summary>
		/// Same flow as Add_StdComponet, but against stdComponetList_Unkown. The dialog is given
		/// the unknown list, and the pooled GPC readiness flag is left untouched.
		/// </summary>
		public StdComponet Add_StdComponet_GPCUnkown(float time, string name, float timeBegin_BalseLine, float timeEnd_BalseLine, int selectedPeakCount, ref StdComponet stdComponet_ApplyToAll, ref bool added_stdComponet_fixedTimeRange)
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

			StdComponet stdComponet = new StdComponet(null);
			stdComponet.parent = mainForm;
			stdComponet.name = name;
			stdComponet.time = time;
			stdComponet.timeBegin_BalseLine = timeBegin_BalseLine;
			stdComponet.timeEnd_BalseLine = timeEnd_BalseLine;
			// Fixed range is preset to true before the dialog. The dialog may change it, and an
			// apply-to-all template overrides it.
			stdComponet.fixedTimeRange = true;

			if (stdComponet_ApplyToAll == null)
			{
				Add_StdComponet_Form add_StdComponet_Form = new Add_StdComponet_Form(stdComponet);
				add_StdComponet_Form.mainForm = mainForm;
				// Only this variant hands the dialog a component list, so the dialog works against
				// the unknown components.
				add_StdComponet_Form.stdComponetList = stdComponetList_Unkown;
				add_StdComponet_Form.selectedPeakCount = selectedPeakCount;
				if (add_StdComponet_Form.ShowDialog() != DialogResult.OK)
				{
					return null;
				}
				if (add_StdComponet_Form.checkBox_ApplyToAll.Checked)
				{
					stdComponet_ApplyToAll = new StdComponet(null);
					stdComponet_ApplyToAll.baseLineType = stdComponet.baseLineType;
					stdComponet_ApplyToAll.fixedTimeRange = stdComponet.fixedTimeRange;
				}
			}
			else
			{
				stdComponet.baseLineType = stdComponet_ApplyToAll.baseLineType;
				stdComponet.fixedTimeRange = stdComponet_ApplyToAll.fixedTimeRange;
			}

			// The duplicate time test only looks at the unknown list, so an unknown component may
			// share a time with a standard component.
			StdComponet stdComponetExisting = stdComponetList_Unkown.IsTimeExist(stdComponet, null);
			if (stdComponetExisting != null)
			{
				MessageBox.Show(mainForm.phraseList["Unkown Components"] + ": " + name + ", " +
					mainForm.phraseList["The Time have been exist, use new one instead"]);
				return null;
			}

			if (stdComponet.fixedTimeRange)
			{
				added_stdComponet_fixedTimeRange = true;
			}

			stdComponet.parent = stdComponetList_Unkown;
			stdComponet.randomID = stdComponetList_Unkown.GetNextRandomID();
			bool added_Flag = false;
			for (int i = 0; i < stdComponetList_Unkown.Count; i++)
			{
				if (stdComponet.time < stdComponetList_Unkown[i].Time)
				{
					stdComponetList_Unkown.Insert(i, stdComponet);
					added_Flag = true;
					break;
				}
			}
			if (added_Flag == false)
			{
				stdComponetList_Unkown.Add(stdComponet);
			}

			sequence.AddModiLog(Standards.enum_ModiLog_Type.Standards_GPCUnkownComponet_Add.ToString(), stdComponet.Name + "--" + stdComponet.Time.ToString());
			return stdComponet;
		}

		/// <summary>
		/// Linear scan returning the first component in list order whose randomID matches, or null
		/// when none does.
		/// </summary>
		public StdComponet Get_StdComponet_randomID_StdComponet(int randomID_StdComponet)
		{
			for (int j = 0; j < this.stdComponetList.Count; j++)
			{
				StdComponet stdComponet = this.stdComponetList[j];
				if (stdComponet.randomID == randomID_StdComponet)
				{
					return stdComponet;
				}
			}
			return null;
		}

		/// <summary>
		/// Same scan over the unknown list; its IDs come from that list's own GetNextRandomID.
		/// </summary>
		public StdComponet Get_StdComponet_randomID_StdComponet_GPCUnkown(int randomID_StdComponet)
		{
			for (int j = 0; j < this.stdComponetList_Unkown.Count; j++)
			{
				StdComponet stdComponet = this.stdComponetList_Unkown[j];
				if (stdComponet.randomID == randomID_StdComponet)
				{
					return stdComponet;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first internal component in list order, which Add_StdComponet keeps by
		/// ascending time, or null. UpdateOneStandardCurve and GetCaliData_GPC treat this one as
		/// the internal reference.
		/// </summary>
		public StdComponet GetFirstInternalStdComponet()
		{
			for (int j = 0; j < this.stdComponetList.Count; j++)
			{
				if (this.stdComponetList[j].isInternal)
				{
					return stdComponetList[j];
				}
			}
			return null;
		}

		/// <summary>
		/// Validates one component's levels for an LC/GC fit and returns false at the first
		/// problem, after posting a message to the standards status panel. Only levels marked
		/// IncludedForCalc are tested. Each must name a source sample, and their concentrations
		/// must rise strictly in list order. Example: included concentrations 1, 5, 10 pass; 1, 5,
		/// 5 fail at the third level, because 5 &lt;= 5.
		/// </summary>
		public bool CheckIfConcentrationOrdered(StdComponet stdComponet_Sequence)
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
            // The status control is only reached when the sequence form and its user control
            // exist. Without them, the checks still run and return their result, but post nothing.
            SamplePlate_Settings_UserControl samplePlate_Settings_UserControl = null;
            if (sequence.sequence_Form != null && sequence.sequence_Form.sequence_UserControl != null)
            {
                samplePlate_Settings_UserControl = sequence.sequence_Form.sequence_UserControl.samplePlate_Settings_UserControl;
            }
			
            if (samplePlate_Settings_UserControl != null)
            {
                // Posting an empty string first clears any message left by an earlier check.
                // BeginInvoke lets this run from a thread other than the control's.
                Threadings.BeginInvoke(samplePlate_Settings_UserControl,
                    samplePlate_Settings_UserControl.updateText_dockPanel_Standards_Delegate, "");
            }

			// The count includes excluded levels, so a component whose levels are all excluded
			// passes this test and the loop below then returns true.
			if (stdComponet_Sequence.stdLevelList.Count == 0)
			{
				string strMsg = mainForm.phraseList["At least One Standard Level(s) have to be used"];
                if (samplePlate_Settings_UserControl != null)
                {
                    Threadings.BeginInvoke(samplePlate_Settings_UserControl,
                        samplePlate_Settings_UserControl.updateText_dockPanel_Standards_Delegate, mainForm.phraseList[strMsg]);
                }				
				return false;
			}

			// -1 marks that no included level has been seen yet; the first included concentration
			// becomes the reference for the next one.
			float lastConc = -1;
			for (int j = 0; j < stdComponet_Sequence.stdLevelList.Count; j++)
			{
				StdLevel stdLevel = stdComponet_Sequence.stdLevelList[j];
				if (stdLevel.IncludedForCalc == true)
				{
					if (stdLevel.randomID_Sample == -1)
					{
						string str = mainForm.phraseList["Not all Molecular Weights have source chromatogram specified"];
                        if (samplePlate_Settings_UserControl != null)
                        {
                            Threadings.BeginInvoke(samplePlate_Settings_UserControl,
                                samplePlate_Settings_UserControl.updateText_dockPanel_Standards_Delegate, str);
                        }						
						return false;
					}
					if (lastConc == -1)
					{
						lastConc = stdLevel.Conc;
					}
					else
					{
                        if (stdLevel.Conc <= lastConc)
						{
                            string str = mainForm.phraseList["Not all Concentrations are not ordered from smallest one"] + ": "
									+ stdComponet_Sequence.Name;
                            if (samplePlate_Settings_UserControl != null)
                            {
                                Threadings.BeginInvoke(samplePlate_Settings_UserControl,
                                    samplePlate_Settings_UserControl.updateText_dockPanel_Standards_Delegate, str);
                            }
							return false;
						}
						lastConc = stdLevel.Conc;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Checks the non-internal components in list order and stops at the first failure, so the
		/// panel shows only that component's message.
		/// </summary>
		public bool CheckIfConcentrationOrdered_All_StdComponet()
		{
			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				if (!this.stdComponetList[i].IsInternal)
				{
					if (CheckIfConcentrationOrdered(this.stdComponetList[i]) == false)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Validates the pooled GPC levels: there must be at least three components, not three
		/// levels. Across all components, in list order, each included level must name a source
		/// sample and have Conc of at least 1. Conc, which the messages call molecular weight, must
		/// fall strictly across the whole pooled sequence. Example: component 1 with 500000 and
		/// 100000 followed by component 2 with 50000 passes; 200000 in place of 50000 fails, since
		/// 200000 &gt;= 100000.
		/// </summary>
		public bool CheckIfConcentrationOrdered_GPC()
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

            SamplePlate_Settings_UserControl samplePlate_Settings_UserControl = null;
            if (sequence.sequence_Form != null && sequence.sequence_Form.sequence_UserControl != null)
            {
                samplePlate_Settings_UserControl = sequence.sequence_Form.sequence_UserControl.samplePlate_Settings_UserControl;
            }

            if (samplePlate_Settings_UserControl != null)
            {
                Threadings.BeginInvoke(samplePlate_Settings_UserControl,
                    samplePlate_Settings_UserControl.updateText_dockPanel_Standards_Delegate, "");
            }

            // Counts components, so three components with one level each pass this test, while two
            // components with many levels fail it.
            if (this.stdComponetList.Count < 3)
			{
				string strMsg = mainForm.phraseList["At least 3 GPC standard components are necessary"];
                if (samplePlate_Settings_UserControl != null)
                {
                    Threadings.BeginInvoke(samplePlate_Settings_UserControl,
                        samplePlate_Settings_UserControl.updateText_dockPanel_Standards_Delegate, mainForm.phraseList[strMsg]);
                }
                return false;
			}

			float lastMp = -1;
			for (int j = 0; j < this.stdComponetList.Count; j++)
			{
				StdComponet stdComponet = this.stdComponetList[j];

				for (int k = 0; k < stdComponet.stdLevelList.Count; k++)
				{
					StdLevel stdLevel = stdComponet.stdLevelList[k];
					if (stdLevel.IncludedForCalc == true)
					{
						if (stdLevel.randomID_Sample == -1)
						{
							string str = mainForm.phraseList["Not all Molecular Weights have source chromatogram specified"];
                            if (samplePlate_Settings_UserControl != null)
                            {
                                Threadings.BeginInvoke(samplePlate_Settings_UserControl,
                                    samplePlate_Settings_UserControl.updateText_dockPanel_Standards_Delegate, str);
                            }
							return false;
						}
						// A value below 1 is reported with the same ordering message as a rise.
						if (stdLevel.Conc < 1)
						{
							string str = mainForm.phraseList["Not all Molecular Weights are ordered from largest to smallest one"];
                            if (samplePlate_Settings_UserControl != null)
                            {
                                Threadings.BeginInvoke(samplePlate_Settings_UserControl,
                                    samplePlate_Settings_UserControl.updateText_dockPanel_Standards_Delegate, mainForm.phraseList[str]);
                            }
							return false;
						}
						// lastMp is carried from one component to the next, so the ordering spans
						// the pooled list, not each component separately.
						if (lastMp == -1)
						{
							lastMp = stdLevel.Conc;
						}
						else
						{
							if (stdLevel.Conc >= lastMp)
							{
								string str = mainForm.phraseList["Not all Molecular Weights are ordered from largest to smallest one"];
                                if (samplePlate_Settings_UserControl != null)
                                {
                                    Threadings.BeginInvoke(samplePlate_Settings_UserControl,
                                        samplePlate_Settings_UserControl.updateText_dockPanel_Standards_Delegate, mainForm.phraseList[str]);
                                }
								return false;
							}
							lastMp = stdLevel.Conc;
						}
						// Only the Universal type needs the constants; -1 in either one means not
						// entered.
						if (this.gPCCaliType == enum_GPCCaliType.GPCCaliType_Universal)
						{
							if (stdLevel.gPC_aCnst == -1 || stdLevel.GPC_KCnst == -1)
							{
								string str =  mainForm.phraseList["GPC a or k constant have to be entered"];
                                if (samplePlate_Settings_UserControl != null)
                                {
                                    Threadings.BeginInvoke(samplePlate_Settings_UserControl,
                                        samplePlate_Settings_UserControl.updateText_dockPanel_Standards_Delegate, mainForm.phraseList[str]);
                                }
								return false;
							}
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Re-evaluates averaged readiness after one level changed, then refits. The level is
		/// matched by reference. If it is included and has a source sample, each of that sample's
		/// runs is loaded and the peak is looked up by the component's randomID on the level's data
		/// channel. That peak is passed to CheckToSet_AveragedReady, and the run is released again.
		/// The curve refresh at the end runs even when the level is not in this component.
		/// </summary>
		public void UpdateOneStandardCurve_InternalModified(StdComponet stdComponet_Sequence, StdLevel stdLevel_Modified)
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");

			for (int i = 0; i < stdComponet_Sequence.stdLevelList.Count; i++)
			{
				StdLevel stdLevel = stdComponet_Sequence.stdLevelList[i];
				if (stdLevel == stdLevel_Modified)
				{
					if (stdLevel.IncludedForCalc == true)
					{
						if (stdLevel.randomID_Sample != -1)
						{
							Sample sample = sequence.Get_Sample(stdLevel.randomID_Sample);
							if (sample != null)
							{
								// Default members are created before the calculations are loaded.
								// The CheckToDeSerializeFromIdle and
								// CheckToReleaseLargeArrayForIdle pair brackets every peak access
								// in these methods.
								sample.CheckToCreateDefaultMembers();
								sample.calculations.CheckToDeSerializeFromIdle(sequence.Name);

								for (int jj = 0; jj < sample.sampleRunList.Count; jj++)
								{
									SampleRun sampleRun = sample.sampleRunList[jj];
                                    sampleRun.CheckToDeSerializeFromIdle_calculations_peakList(sequence.Name);
									// Only the time program at index 0 of each run is consulted.
									GUI_TimeProgram gui_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);
									Peak peak = gui_TimeProgram.detectorDataList[stdLevel.usedDataChannel].
										peakList.GetPeak_randomID_StdComponet(stdComponet_Sequence.randomID);
									sample.CheckToSet_AveragedReady(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, null, peak, false);
                                    sampleRun.CheckToReleaseLargeArrayForIdle_calculations_peakList();
								}
								sample.calculations.CheckToReleaseLargeArrayForIdle();
							}
						}
					}
				}
			}
			// In GPC mode, the whole pooled curve is refitted; otherwise only this component's
			// curve is.
			if (sequence.standards.usage == Standards.enum_Usage.GPC)
			{
				UpdateStandardCurve_GPC();
			}
			else
			{
				UpdateOneStandardCurve(stdComponet_Sequence);
			}
		}

		/// <summary>
		/// Refits one LC/GC component, after the sequence-wide enable flag and, for non-internal
		/// components, the ordering check. It first decides whether every included level with a
		/// nonzero concentration has a source sample whose peak is AveragedReady. A Linear fit
		/// follows only for a non-internal component whose internal reference is absent or ready.
		/// Once past the early returns, the curve lists are rebuilt and the curve views refreshed
		/// whether or not a fit ran.
		/// </summary>
		public void UpdateOneStandardCurve(StdComponet stdComponet_Sequence)
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			if (sequence.enabled_UpdateStandardCurve == false)
			{
				return;
			}
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

			if (stdComponet_Sequence.IsInternal == false)
			{
				if (CheckIfConcentrationOrdered(stdComponet_Sequence) == false)
				{
					return;
				}
			}
			
			bool flag_allReferredPeakExisting = true;
			// Starts true and is cleared below only when the internal reference's readiness is
			// what blocked the fit.
			stdComponet_Sequence.allReferred_peak_Averaged_AveragedReady_firstInternalStdComponet_Sequence = true;

			for (int i = 0; i < stdComponet_Sequence.stdLevelList.Count; i++)
			{
				StdLevel stdLevel = stdComponet_Sequence.stdLevelList[i];
				if (stdLevel.IncludedForCalc)
				{
					// Levels with zero concentration are skipped and do not affect readiness.
					if (stdLevel.Conc != 0)
					{
						if (stdLevel.randomID_Sample != -1)
						{
							Sample sample = sequence.Get_Sample(stdLevel.randomID_Sample);
							if (sample != null)
							{
								sample.CheckToCreateDefaultMembers();
								sample.calculations.CheckToDeSerializeFromIdle(sequence.Name);
								// The peak is picked by the component's list position and the
								// level's data channel.
								Peak peak = sample.calculations.stdComponetList[stdComponet_Sequence.IndexInList].peakList[stdLevel.usedDataChannel];
								if (peak.AveragedReady == false)
								{
									flag_allReferredPeakExisting = false;
								}
								sample.calculations.CheckToReleaseLargeArrayForIdle();
								// The break comes after the release, so the sample's arrays are
								// freed before the loop is left.
								if (flag_allReferredPeakExisting == false)
								{
									break;
								}
							}
							else
							{
								flag_allReferredPeakExisting = false;
								break;
							}
						}
						else
						{
							// No break here: later levels are still scanned, but nothing sets the
							// flag back to true.
							flag_allReferredPeakExisting = false;
						}
					}
					else
					{
						continue;
					}
				}
			}
			// Stored on the component, so when this component is the internal reference, other
			// components read this value through GetFirstInternalStdComponet.
			stdComponet_Sequence.allReferred_peak_Averaged_AveragedReady = flag_allReferredPeakExisting;
			if (flag_allReferredPeakExisting)
			{
                // Internal components are never fitted here; their readiness only gates the other
                // components.
                if (stdComponet_Sequence.isInternal == false)
                {
                    StdComponet stdComponet_Sequence_Internal = sequence.standards.GetFirstInternalStdComponet();
                    if (stdComponet_Sequence_Internal == null ||
                        stdComponet_Sequence_Internal.allReferred_peak_Averaged_AveragedReady)
                    {
                        // Only the Linear function is fitted, so other functions keep whatever
                        // regression values the component already holds.
                        if (stdComponet_Sequence.regressionMethod.regressionFunction == RegressionMethod.enum_RegressionFunction.Linear)
                        {
                            UpdateOneStandardCurve_Linear(stdComponet_Sequence);
                        }
                    }
                    else if (stdComponet_Sequence_Internal != null && stdComponet_Sequence_Internal.allReferred_peak_Averaged_AveragedReady == false)
                    {
                        stdComponet_Sequence.allReferred_peak_Averaged_AveragedReady_firstInternalStdComponet_Sequence = false;
                    }
                }
			}
			else
			{
				if (flag_allReferredPeakExisting == false && stdComponet_Sequence.allReferred_peak_Averaged_AveragedReady)
				{
					stdComponet_Sequence.allReferred_peak_Averaged_AveragedReady_firstInternalStdComponet_Sequence = true;
				}
			}
           
			// The curve lists are rebuilt from scratch even when no fit ran, so the display
			// matches the current readiness.
			sequence.standards.ClearTo_Update_caliCurveList();
            if (sequence.LinkedForm != null)
            {
                Sequence_Form sequence_Form = (Sequence_Form)sequence.LinkedForm;
                if (sequence_Form.sequence_UserControl.caliCurves_UserControl != null)
                {
                    // DoLoad is called directly on the control's own thread and marshalled
                    // otherwise. The grid refresh is always posted.
                    if (!sequence_Form.sequence_UserControl.caliCurves_UserControl.InvokeRequired)
                    {
                        sequence_Form.sequence_UserControl.caliCurves_UserControl.DoLoad();
                    }
                    else
                        Threadings.BeginInvoke(sequence_Form.sequence_UserControl.caliCurves_UserControl,
                            sequence_Form.sequence_UserControl.caliCurves_UserControl.doLoad_Delegate);
                }
                if (sequence_Form.sequence_UserControl.stdLevelList_StdComponets_UserControl != null)
                {
                    Threadings.BeginInvoke(sequence_Form.sequence_UserControl.stdLevelList_StdComponets_UserControl,
                        sequence_Form.sequence_UserControl.stdLevelList_StdComponets_UserControl.gridControl_StdComponetList_RefreshDataSourceDelegate);
                }
            }
		}

		/// <summary>
		/// Recomputes averaged assays of samples from the current LC/GC curves. Passing an internal
		/// component returns at once. A null component means every non-internal component.
		/// sample_CalculateAssay limits the pass to that sample and takes precedence over
		/// forSelectedStep, which otherwise limits it to selected samples. Only existing Sample
		/// steps whose startToRun is null are processed, and the progress bar advances by step
		/// index.
		/// </summary>
		public void CalculateAssay_Samples(StdComponet stdComponet_Sequence_CalculateAssay, bool forSelectedStep, Sample sample_CalculateAssay)
		{
			if (stdComponet_Sequence_CalculateAssay != null)
			{
				if (stdComponet_Sequence_CalculateAssay.isInternal)
				{
					return;
				}
			}
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.totalCount = sequence.stepList.Count;
			
			for (int k = 0; k < sequence.stepList.Count; k++)
			{
				if (sequence.stepList[k].Exist)
				{
					if (sequence.stepList[k].function == Step.enum_SupportedFunctions.Sample)
					{
						Sample sample = (Sample)sequence.stepList[k];
						if (sample.startToRun == null)
						{
							if (sample_CalculateAssay != null)
							{
								if (sample != sample_CalculateAssay)
                                {
                                    continue;
                                }
							}
							else if (forSelectedStep && sample.Selected == false)
							{
								continue;
							}

							sample.CheckToCreateDefaultMembers();
							sample.calculations.CheckToDeSerializeFromIdle(sequence.Name);
							bool flag_SampleIsSource = false;
							for (int jj = 0; jj < sample.sampleRunList.Count; jj++)
							{
								SampleRun sampleRun = sample.sampleRunList[jj];
								// Only runs with timeRun > 0 are loaded. The same test selects the
								// runs released below, so loads and releases stay paired.
								if (sampleRun.timeRun > 0)
								{
									sampleRun.CheckToDeSerializeFromIdle_calculations_peakList(sequence.Name);
									flag_SampleIsSource = true;
								}
							}

							for (int i = 0; i < this.stdComponetList.Count; i++)
							{
								StdComponet stdComponet = this.stdComponetList[i];

								if (stdComponet.isInternal == false)
								{
									if (stdComponet_Sequence_CalculateAssay == null ||
										stdComponet == stdComponet_Sequence_CalculateAssay)
									{
										progressingForm.Text = mainForm.phraseList["Calculate Assay of Sample"] + "..." + stdComponet.Name + " :" + sample.Name;
										progressingForm.UpdateProgressingControls(k);
										// If no run has timeRun > 0, the sample's peaks are left
										// as they are, although its calculations are still loaded
										// and released.
										if (flag_SampleIsSource)
										{
											// Each peak in the sample's per-component list gets
											// its assay recomputed from that component's curve.
											PeakList peakList = sample.calculations.stdComponetList[stdComponet.IndexInList].peakList;
											for (int kk = 0; kk < peakList.Count; kk++)
											{
												peakList[kk].CalculateAssay_Averaged(stdComponet);
											}
										}
									}
								}
							}
							for (int jj = 0; jj < sample.sampleRunList.Count; jj++)
							{
								SampleRun sampleRun = sample.sampleRunList[jj];
								if (sampleRun.timeRun > 0)
								{
									sampleRun.CheckToReleaseLargeArrayForIdle_calculations_peakList();
								}
							}
							sample.calculations.CheckToReleaseLargeArrayForIdle();
						}
					}
				}
			}
			// The calculations view is refreshed only when the sequence form, its user control and
			// that view all exist.
			if (sequence.sequence_Form != null && sequence.sequence_Form.sequence_UserControl != null &&
				sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl != null)
			{
				sequence.Update_stdComponetList_Calculations_UserControl(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl);
			}
			progressingForm.Dispose();
		}

		/// <summary>
		/// Recomputes the molecular weights of every averaged GPC peak of the unknown samples that
		/// are not running, from the current GPC curve.
		/// </summary>
		public void CalculateAssay_Samples_GPC()
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.totalCount = sequence.stepList.Count;

			for (int k = 0; k < sequence.stepList.Count; k++)
			{
				if (sequence.stepList[k].Exist && sequence.stepList[k].function == Step.enum_SupportedFunctions.Sample)
				{
					Sample sample = (Sample)sequence.stepList[k];
					// Only samples whose calculations_usage is Unknown are processed. There is no
					// selection or single-sample filter here, unlike CalculateAssay_Samples.
					if (sample.startToRun == null && sample.calculations_usage == Calculations.enum_Usage.Unknown)
					{
						progressingForm.Text = mainForm.phraseList["Calculate Assay of Sample"] + "..." + sample.Name;
						progressingForm.UpdateProgressingControls(k);
						sample.CheckToCreateDefaultMembers();
						sample.calculations.CheckToDeSerializeFromIdle(sequence.Name);
						// Every averaged GPC peak list of the sample is visited, and each peak
						// recomputes its result from the sequence-wide regression.
						for (int j = 0; j < sample.calculations.gPC_AveragedPeakListList.Count; j++)
						{
							PeakList peakList = sample.calculations.gPC_AveragedPeakListList[j];
							for (int p = 0; p < peakList.Count; p++)
							{
								peakList[p].CalculateAssay_Averaged_GPC();
							}
						}
						sample.calculations.CheckToReleaseLargeArrayForIdle();
					}
				}
			}
			if (sequence.sequence_Form != null && sequence.sequence_Form.sequence_UserControl != null &&
				sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl != null)
			{
				sequence.Update_stdComponetList_Calculations_UserControl(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl);
			}
			progressingForm.Dispose();
		}

        /// <summary>
        /// Fits concentration against response for one component twice, by area and by height, in
        /// three passes over its included levels. Pass one gathers the sums and min/max, pass two
        /// the covariance, and pass three the residuals for the correlation coefficient. With x as
        /// response and y as concentration, the normal equations are [n, Σx | Σy] and [Σx, Σx² |
        /// Σxy]. Example: (10,1), (20,2), (30,3) give n=3, Σx=60, Σy=6, Σx²=1400 and Σxy=140, which
        /// solve to intercept 0 and slope 0.1.
        /// </summary>
        public void UpdateOneStandardCurve_Linear(StdComponet stdComponet_Sequence)
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.BringToFront();
			progressingForm.totalCount = 100;
			progressingForm.Text = mainForm.phraseList["Update One Standard Curve"] + "..." + stdComponet_Sequence.Name;

			float metaData_Sum_ByArea = 0;
			float metaData_Sum_ByHeight = 0;
			float concPure_Sum = 0;
			float metaData_Pow2_Sum_ByArea = 0;
			float metaData_Pow2_Sum_ByHeight = 0;
			float metaData_Conc_Sum_ByArea = 0;
			float metaData_Conc_Sum_ByHeight = 0;
			float concPure_Average = 0;
			float metaData_Average_ByArea = 0;
			float metaData_Average_ByHeight = 0;
			int countPoints = 0;

			// -1 means unset: the first point always replaces it, and later points widen the
			// range.
			stdComponet_Sequence.regressionMethod.metaData_Min_ByArea = -1;
			stdComponet_Sequence.regressionMethod.metaData_Max_ByArea = -1;

            stdComponet_Sequence.regressionMethod.metaData_Min_ByHeight = -1;
            stdComponet_Sequence.regressionMethod.metaData_Max_ByHeight = -1;

            for (int j = 0; j < stdComponet_Sequence.stdLevelList.Count; j++)
			{
				StdLevel stdLevel = stdComponet_Sequence.stdLevelList[j];
				if (stdLevel.IncludedForCalc == true)
				{
					progressingForm.Text = mainForm.phraseList["Update One Standard Curve"] + "..." +
						stdComponet_Sequence.Name + ":" + stdLevel.Conc + "";
					Peak peak = null;
					Sample sample = null;
					if (stdLevel.randomID_Sample != -1)
					{
						sample = sequence.Get_Sample(stdLevel.randomID_Sample);
					}
					if (sample != null)
					{	
						sample.CheckToCreateDefaultMembers();
						// Only this first pass calls UpdateAll_MetaData. The two later passes read
						// the metaData values that this pass has just updated.
						sample.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, false, stdComponet_Sequence);
						sample.calculations.CheckToDeSerializeFromIdle(sequence.Name);
						peak = sample.calculations.stdComponetList[stdComponet_Sequence.IndexInList].peakList[stdLevel.usedDataChannel];
					}
					else
					{
						// A level without a found sample still counts as a point, with response 0
						// by area and by height.
						peak = new Peak(null); 
						peak.metaData_ByArea = 0; 
						peak.metaData_ByHeight = 0;
					}
					concPure_Sum += stdLevel.conc;
					if (stdComponet_Sequence.regressionMethod.metaData_Min_ByArea == -1 || peak.metaData_ByArea < stdComponet_Sequence.regressionMethod.metaData_Min_ByArea)
					{
						stdComponet_Sequence.regressionMethod.metaData_Min_ByArea = peak.metaData_ByArea;
					}
					if (stdComponet_Sequence.regressionMethod.metaData_Max_ByArea == -1 || peak.metaData_ByArea > stdComponet_Sequence.regressionMethod.metaData_Max_ByArea)
					{
						stdComponet_Sequence.regressionMethod.metaData_Max_ByArea = peak.metaData_ByArea;
					}

                    if (stdComponet_Sequence.regressionMethod.metaData_Min_ByHeight == -1 || peak.metaData_ByHeight < stdComponet_Sequence.regressionMethod.metaData_Min_ByHeight)
                    {
                        stdComponet_Sequence.regressionMethod.metaData_Min_ByHeight = peak.metaData_ByHeight;
                    }
                    if (stdComponet_Sequence.regressionMethod.metaData_Max_ByHeight == -1 || peak.metaData_ByHeight > stdComponet_Sequence.regressionMethod.metaData_Max_ByHeight)
                    {
                        stdComponet_Sequence.regressionMethod.metaData_Max_ByHeight = peak.metaData_ByHeight;
                    }

					metaData_Sum_ByArea += peak.metaData_ByArea;
					metaData_Pow2_Sum_ByArea += (peak.metaData_ByArea * peak.metaData_ByArea);
					metaData_Conc_Sum_ByArea += (peak.metaData_ByArea * stdLevel.conc);

                    metaData_Sum_ByHeight += peak.metaData_ByHeight;
                    metaData_Pow2_Sum_ByHeight += (peak.metaData_ByHeight * peak.metaData_ByHeight);
                    metaData_Conc_Sum_ByHeight += (peak.metaData_ByHeight * stdLevel.conc);

					if (sample != null)
					{
						sample.calculations.CheckToReleaseLargeArrayForIdle();
					}
					countPoints++;
				}
			}
			// With two or more points, the line is fitted freely. With one point (or none),
			// ForcedToZero is set, n is taken as one larger and the ranges are widened to include
			// 0, so the extra point is the origin: it adds to n but not to any sum. Example: the
			// single point (50,5) gives n=2, Σx=50, Σy=5, Σx²=2500 and Σxy=250, which solve to
			// intercept 0 and slope 0.1, the line through the origin.
			int countPoints_forcalc = -1;
			if (countPoints > 1)
			{
				stdComponet_Sequence.regressionMethod.ForcedToZero = false;
				countPoints_forcalc = countPoints;
			}
			else
			{
				stdComponet_Sequence.regressionMethod.ForcedToZero = true;

				countPoints_forcalc = countPoints + 1;
				if (stdComponet_Sequence.regressionMethod.metaData_Min_ByArea == -1 || 0 < stdComponet_Sequence.regressionMethod.metaData_Min_ByArea)
				{
					stdComponet_Sequence.regressionMethod.metaData_Min_ByArea = 0;
				}
				if (stdComponet_Sequence.regressionMethod.metaData_Max_ByArea == -1 || 0 > stdComponet_Sequence.regressionMethod.metaData_Max_ByArea)
				{
					stdComponet_Sequence.regressionMethod.metaData_Max_ByArea = 0;
				}

                if (stdComponet_Sequence.regressionMethod.metaData_Min_ByHeight == -1 || 0 < stdComponet_Sequence.regressionMethod.metaData_Min_ByHeight)
                {
                    stdComponet_Sequence.regressionMethod.metaData_Min_ByHeight = 0;
                }
                if (stdComponet_Sequence.regressionMethod.metaData_Max_ByHeight == -1 || 0 > stdComponet_Sequence.regressionMethod.metaData_Max_ByHeight)
                {
                    stdComponet_Sequence.regressionMethod.metaData_Max_ByHeight = 0;
                }
			}


			// The averages divide by countPoints_forcalc, which includes the added origin in the
			// single-point case. Example: for (50,5), the averages are 25 and 2.5.
			metaData_Average_ByArea = metaData_Sum_ByArea / countPoints_forcalc;
            metaData_Average_ByHeight = metaData_Sum_ByHeight / countPoints_forcalc;
            
            concPure_Average = concPure_Sum / countPoints_forcalc;
			stdComponet_Sequence.regressionMethod.coVariance_X_Y_ByArea = 0;
            stdComponet_Sequence.regressionMethod.coVariance_X_Y_ByHeight = 0;

			// The covariance loop visits only the real levels. Example: for (50,5), it sums
			// (50-25)*(5-2.5) = 62.5, and the division by n-1=1 below leaves 62.5.
			for (int j = 0; j < stdComponet_Sequence.stdLevelList.Count; j++)
			{
				StdLevel stdLevel = stdComponet_Sequence.stdLevelList[j];
				if (stdLevel.IncludedForCalc == true)
				{
					progressingForm.Text = mainForm.phraseList["Update One Standard Curve"] + "..." +
						stdComponet_Sequence.Name + ":" + stdLevel.Conc + "";
					Peak peak = null;
					Sample sample = null;
					if (stdLevel.randomID_Sample != -1)
					{
						sample = sequence.Get_Sample(stdLevel.randomID_Sample);
					}
					if (sample != null)
					{
						sample.CheckToCreateDefaultMembers();
						sample.calculations.CheckToDeSerializeFromIdle(sequence.Name);
						peak = sample.calculations.stdComponetList[stdComponet_Sequence.IndexInList].peakList[stdLevel.usedDataChannel];
					}
					else
					{
						peak = new Peak(null); 
						peak.metaData_ByArea = 0; 
						peak.metaData_ByHeight = 0; 
					}
					stdComponet_Sequence.regressionMethod.coVariance_X_Y_ByArea = stdComponet_Sequence.regressionMethod.coVariance_X_Y_ByArea + 
						(peak.metaData_ByArea - metaData_Average_ByArea) * (stdLevel.conc - concPure_Average);
                    stdComponet_Sequence.regressionMethod.coVariance_X_Y_ByHeight = stdComponet_Sequence.regressionMethod.coVariance_X_Y_ByHeight +
                        (peak.metaData_ByHeight - metaData_Average_ByHeight) * (stdLevel.conc - concPure_Average);
					if (sample != null)
					{
						sample.calculations.CheckToReleaseLargeArrayForIdle();
					}
				}
			}
			// With no levels at all, countPoints_forcalc is 1, and the covariance is set to the -1
			// marker instead of being divided.
			if (countPoints_forcalc > 1)
			{
				stdComponet_Sequence.regressionMethod.coVariance_X_Y_ByArea = stdComponet_Sequence.regressionMethod.coVariance_X_Y_ByArea / (countPoints_forcalc - 1);
                stdComponet_Sequence.regressionMethod.coVariance_X_Y_ByHeight = stdComponet_Sequence.regressionMethod.coVariance_X_Y_ByHeight / (countPoints_forcalc - 1);
			}
			else
			{
				stdComponet_Sequence.regressionMethod.coVariance_X_Y_ByArea = -1;
                stdComponet_Sequence.regressionMethod.coVariance_X_Y_ByHeight = -1;
			}
			// The matrix rows are rebuilt from scratch on every fit. DoGaussElimination leaves the
			// solutions in gaussSolutionsAr, where index 0 is reported as the intercept and index
			// 1 as the slope by GetCaliData_GPC.
			Matrix_Cali matrix_Cali_ByArea = stdComponet_Sequence.regressionMethod.matrix_Cali_ByArea;
			matrix_Cali_ByArea.matrix_CaliRowList.Clear();
			Matrix_CaliRow matrix_CaliRow = new Matrix_CaliRow(matrix_Cali_ByArea.matrix_CaliRowList);
			matrix_Cali_ByArea.matrix_CaliRowList.Add(matrix_CaliRow);
			matrix_CaliRow.rowEleAr.Clear();
			matrix_CaliRow.rowEleAr.Add(countPoints_forcalc);
			matrix_CaliRow.rowEleAr.Add(metaData_Sum_ByArea);
			matrix_CaliRow.rowEleAr.Add(concPure_Sum);
			matrix_CaliRow = new Matrix_CaliRow(matrix_Cali_ByArea.matrix_CaliRowList);
			matrix_Cali_ByArea.matrix_CaliRowList.Add(matrix_CaliRow);
			matrix_CaliRow.rowEleAr.Clear();
			matrix_CaliRow.rowEleAr.Add(metaData_Sum_ByArea);
			matrix_CaliRow.rowEleAr.Add(metaData_Pow2_Sum_ByArea);
			matrix_CaliRow.rowEleAr.Add(metaData_Conc_Sum_ByArea);
			matrix_Cali_ByArea.DoGaussElimination();

            Matrix_Cali matrix_Cali_ByHeight = stdComponet_Sequence.regressionMethod.matrix_Cali_ByHeight;
            matrix_Cali_ByHeight.matrix_CaliRowList.Clear();
            Matrix_CaliRow matrix_CaliRow2 = new Matrix_CaliRow(matrix_Cali_ByHeight.matrix_CaliRowList);
            matrix_Cali_ByHeight.matrix_CaliRowList.Add(matrix_CaliRow2);
            matrix_CaliRow2.rowEleAr.Clear();
            matrix_CaliRow2.rowEleAr.Add(countPoints_forcalc);
            matrix_CaliRow2.rowEleAr.Add(metaData_Sum_ByHeight);
            matrix_CaliRow2.rowEleAr.Add(concPure_Sum);
            matrix_CaliRow2 = new Matrix_CaliRow(matrix_Cali_ByHeight.matrix_CaliRowList);
            matrix_Cali_ByHeight.matrix_CaliRowList.Add(matrix_CaliRow2);
            matrix_CaliRow2.rowEleAr.Clear();
            matrix_CaliRow2.rowEleAr.Add(metaData_Sum_ByHeight);
            matrix_CaliRow2.rowEleAr.Add(metaData_Pow2_Sum_ByHeight);
            matrix_CaliRow2.rowEleAr.Add(metaData_Conc_Sum_ByHeight);
            matrix_Cali_ByHeight.DoGaussElimination();

            float sum_ = 0;
            float sumUp_ByArea = 0;
            float temp_ByArea = 0;
            float sumDown_ByArea = 0;
            float sum_ByHeight = 0;
            float sumUp_ByHeight = 0;
            float temp_ByHeight = 0;
            float sumDown_ByHeight = 0;

            // Third pass: sumUp collects Σ(y-ȳ)², and sumDown collects Σ(y-ŷ)², with ŷ taken from
            // the curve just solved.
            for (int j = 0; j < stdComponet_Sequence.stdLevelList.Count; j++)
			{
				StdLevel stdLevel = stdComponet_Sequence.stdLevelList[j];
				if (stdLevel.IncludedForCalc == true)
				{
					progressingForm.Text = mainForm.phraseList["Update One Standard Curve"] + "..." +
						stdComponet_Sequence.Name + ":" + stdLevel.Conc + "";
					Peak peak = null;
					Sample sample = null;
					if (stdLevel.randomID_Sample != -1)
					{
						sample = sequence.Get_Sample(stdLevel.randomID_Sample);
					}
					if (sample != null)
					{
						sample.CheckToCreateDefaultMembers();
						sample.calculations.CheckToDeSerializeFromIdle(sequence.Name);
						peak = sample.calculations.stdComponetList[stdComponet_Sequence.IndexInList].peakList[stdLevel.usedDataChannel];
					}
					else
					{
						peak = new Peak(null); 
						peak.metaData_ByArea = 0; 
						peak.metaData_ByHeight = 0; 
					}
					sum_ = (stdLevel.conc - concPure_Average) * (stdLevel.conc - concPure_Average);
					temp_ByArea = stdLevel.conc - stdComponet_Sequence.regressionMethod.GetCalibrated_Conc_ByArea(peak.metaData_ByArea);
					temp_ByArea = temp_ByArea * temp_ByArea;
					sumUp_ByArea = sumUp_ByArea + sum_;
					sumDown_ByArea = sumDown_ByArea + temp_ByArea;



                    sum_ByHeight = (stdLevel.conc - concPure_Average) * (stdLevel.conc - concPure_Average);
                    temp_ByHeight = stdLevel.conc - stdComponet_Sequence.regressionMethod.GetCalibrated_Conc_ByHeight(peak.metaData_ByHeight);
                    temp_ByHeight = temp_ByHeight * temp_ByHeight;
                    sumUp_ByHeight = sumUp_ByHeight + sum_ByHeight;
                    sumDown_ByHeight = sumDown_ByHeight + temp_ByHeight;

					if (sample != null)
					{
						sample.calculations.CheckToReleaseLargeArrayForIdle();
					}
				}
			}
			// The coefficient is √(1 - SSres/SStot). A perfect fit gives sumDown 0 and R = 1.
			// Levels that all have the same concentration give sumUp 0, and R is then set to 0.
			if (sumUp_ByArea != 0)
			{
				stdComponet_Sequence.regressionMethod.regCo_ByArea = (sumUp_ByArea - sumDown_ByArea) / sumUp_ByArea;
			}
			else
			{
				stdComponet_Sequence.regressionMethod.regCo_ByArea = 0;
			}
			stdComponet_Sequence.regressionMethod.regCo_ByArea = (float)System.Math.Sqrt(stdComponet_Sequence.regressionMethod.regCo_ByArea);


            if (sumUp_ByHeight != 0)
            {
                stdComponet_Sequence.regressionMethod.regCo_ByHeight = (sumUp_ByHeight - sumDown_ByHeight) / sumUp_ByHeight;
            }
            else
            {
                stdComponet_Sequence.regressionMethod.regCo_ByHeight = 0;
            }
            stdComponet_Sequence.regressionMethod.regCo_ByHeight = (float)System.Math.Sqrt(stdComponet_Sequence.regressionMethod.regCo_ByHeight);

			progressingForm.Dispose();
		}

		/// <summary>
		/// Fits one pooled GPC curve over all included levels of every component into the
		/// sequence-wide regression. x is the peak's retention time, which is copied into the
		/// peak's metaData_ByArea, and y is the level's GPCMpForCali. Only the area variant exists
		/// here, and the three passes follow UpdateOneStandardCurve_Linear. Unlike that method,
		/// levels with zero concentration are not skipped, and at least three points are required.
		/// </summary>
		public void UpdateStandardCurve_Linear_GPC()
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.BringToFront();
			progressingForm.totalCount = 100;
			progressingForm.Text = mainForm.phraseList["Update GPC Standard Curve"] + "...";

			float metaData_Sum_ByArea = 0;
			float concPure_Sum = 0;
			float metaData_Pow2_Sum_ByArea = 0;
			float metaData_Conc_Sum_ByArea = 0;
			float concPure_Average = 0;
			float metaData_Average_ByArea = 0;
			int countPoints = 0;
			regressionMethod.metaData_Min_ByArea = -1;
			regressionMethod.metaData_Max_ByArea = -1;

			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				StdComponet stdComponet = this.stdComponetList[i];
				for (int j = 0; j < stdComponet.stdLevelList.Count; j++)
				{
					StdLevel stdLevel = stdComponet.stdLevelList[j];

					if (stdLevel.IncludedForCalc == true)
					{
						progressingForm.Text = mainForm.phraseList["Update One Standard Curve"] + "..." +
							stdComponet.Name + ":" + stdLevel.Conc + "";
						Peak peak = null;
						Sample sample = null;
						if (stdLevel.randomID_Sample != -1)
						{
							sample = sequence.Get_Sample(stdLevel.randomID_Sample);
						}
						if (sample != null)
						{
							sample.CheckToCreateDefaultMembers();
							sample.calculations.CheckToDeSerializeFromIdle(sequence.Name);
							peak = sample.calculations.stdComponetList[stdComponet.IndexInList].peakList[stdLevel.usedDataChannel];
							// Overwrites the sample peak's area value with its time, so the shared
							// solver and GetCalibrated_Conc_ByArea work on time. Each of the three
							// passes repeats this assignment.
							peak.metaData_ByArea = peak.Time;
						}
						else
						{
							// A level without a found sample adds a point at time 0.
							peak = new Peak(null); peak.metaData_ByArea = 0;
						}
						{
							concPure_Sum += stdLevel.GPCMpForCali;
							if (regressionMethod.metaData_Min_ByArea == -1 || peak.metaData_ByArea < regressionMethod.metaData_Min_ByArea)
							{
								regressionMethod.metaData_Min_ByArea = peak.metaData_ByArea;
							}
							if (regressionMethod.metaData_Max_ByArea == -1 || peak.metaData_ByArea > regressionMethod.metaData_Max_ByArea)
							{
								regressionMethod.metaData_Max_ByArea = peak.metaData_ByArea;
							}
							metaData_Sum_ByArea += peak.metaData_ByArea;
							metaData_Pow2_Sum_ByArea += (peak.metaData_ByArea * peak.metaData_ByArea);
							metaData_Conc_Sum_ByArea += (peak.metaData_ByArea * stdLevel.GPCMpForCali);
						}
						if (sample != null)
						{
							sample.calculations.CheckToReleaseLargeArrayForIdle();
						}
						countPoints++;
					}
				}
			}
			int countPoints_forcalc = -1;
			// With fewer than three points, the method returns without touching the matrix. The
			// earlier solution stays, while the min/max have already been reset to -1 above.
			if (countPoints > 2)
			{
				regressionMethod.ForcedToZero = false;
			
				countPoints_forcalc = countPoints;
			}
			else
			{
				progressingForm.Dispose();
				return;
			}


			metaData_Average_ByArea = metaData_Sum_ByArea / countPoints_forcalc;
			concPure_Average = concPure_Sum / countPoints_forcalc;
			regressionMethod.coVariance_X_Y_ByArea = 0;
			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				StdComponet stdComponet = this.stdComponetList[i];
				for (int j = 0; j < stdComponet.stdLevelList.Count; j++)
				{
					StdLevel stdLevel = stdComponet.stdLevelList[j];
					if (stdLevel.IncludedForCalc == true)
					{
						progressingForm.Text = mainForm.phraseList["Update One Standard Curve"] + "..." +
							stdComponet.Name + ":" + stdLevel.Conc + "";
						Peak peak = null;
						Sample sample = null;
						if (stdLevel.randomID_Sample != -1)
						{
							sample = sequence.Get_Sample(stdLevel.randomID_Sample);
						}
						if (sample != null)
						{
							sample.CheckToCreateDefaultMembers();
							sample.calculations.CheckToDeSerializeFromIdle(sequence.Name);
							peak = sample.calculations.stdComponetList[stdComponet.IndexInList].peakList[stdLevel.usedDataChannel];
							peak.metaData_ByArea = peak.Time;
						}
						else
						{
							peak = new Peak(null); peak.metaData_ByArea = 0;
						}
						regressionMethod.coVariance_X_Y_ByArea = regressionMethod.coVariance_X_Y_ByArea +
							(peak.metaData_ByArea - metaData_Average_ByArea) * (stdLevel.GPCMpForCali - concPure_Average);

						if (sample != null)
						{
							sample.calculations.CheckToReleaseLargeArrayForIdle();
						}
					}
				}
			}
			// countPoints_forcalc is always above 2 by this point, so the covariance is always
			// divided by n-1.
			if (countPoints_forcalc > 2)
			{
				regressionMethod.coVariance_X_Y_ByArea = regressionMethod.coVariance_X_Y_ByArea / (countPoints_forcalc - 1);
			}
			Matrix_Cali matrix_Cali_ByArea = regressionMethod.matrix_Cali_ByArea;
			matrix_Cali_ByArea.matrix_CaliRowList.Clear();
			Matrix_CaliRow matrix_CaliRow = new Matrix_CaliRow(matrix_Cali_ByArea.matrix_CaliRowList);
			matrix_Cali_ByArea.matrix_CaliRowList.Add(matrix_CaliRow);
			matrix_CaliRow.rowEleAr.Clear();
			matrix_CaliRow.rowEleAr.Add(countPoints_forcalc);
			matrix_CaliRow.rowEleAr.Add(metaData_Sum_ByArea);
			matrix_CaliRow.rowEleAr.Add(concPure_Sum);
			matrix_CaliRow = new Matrix_CaliRow(matrix_Cali_ByArea.matrix_CaliRowList);
			matrix_Cali_ByArea.matrix_CaliRowList.Add(matrix_CaliRow);
			matrix_CaliRow.rowEleAr.Clear();
			matrix_CaliRow.rowEleAr.Add(metaData_Sum_ByArea);
			matrix_CaliRow.rowEleAr.Add(metaData_Pow2_Sum_ByArea);
			matrix_CaliRow.rowEleAr.Add(metaData_Conc_Sum_ByArea);
			matrix_Cali_ByArea.DoGaussElimination();


			float sum_ByArea = 0;
			float sumUp_ByArea = 0;
			float temp_ByArea = 0;
			float sumDown_ByArea = 0;

			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				StdComponet stdComponet = this.stdComponetList[i];
				for (int j = 0; j < stdComponet.stdLevelList.Count; j++)
				{
					StdLevel stdLevel = stdComponet.stdLevelList[j];
					if (stdLevel.IncludedForCalc == true)
					{
						progressingForm.Text = mainForm.phraseList["Update One Standard Curve"] + "..." +
							stdComponet.Name + ":" + stdLevel.Conc + "";
						Peak peak = null;
						Sample sample = null;
						if (stdLevel.randomID_Sample != -1)
						{
							sample = sequence.Get_Sample(stdLevel.randomID_Sample);
						}
						if (sample != null)
						{
							sample.CheckToCreateDefaultMembers();
							sample.calculations.CheckToDeSerializeFromIdle(sequence.Name);
							peak = sample.calculations.stdComponetList[stdComponet.IndexInList].peakList[stdLevel.usedDataChannel];
							peak.metaData_ByArea = peak.Time;
						}
						else
						{
							peak = new Peak(null); peak.metaData_ByArea = 0;
						}
						// Same R computation as the LC/GC fit, against GPCMpForCali.
						sum_ByArea = (stdLevel.GPCMpForCali - concPure_Average) * (stdLevel.GPCMpForCali - concPure_Average);
						temp_ByArea = stdLevel.GPCMpForCali - regressionMethod.GetCalibrated_Conc_ByArea(peak.metaData_ByArea);
						temp_ByArea = temp_ByArea * temp_ByArea;
						sumUp_ByArea = sumUp_ByArea + sum_ByArea;
						sumDown_ByArea = sumDown_ByArea + temp_ByArea;

						if (sample != null)
						{
							sample.calculations.CheckToReleaseLargeArrayForIdle();
						}
					}
				}
			}
			if (sumUp_ByArea != 0)
			{
				regressionMethod.regCo_ByArea = (sumUp_ByArea - sumDown_ByArea) / sumUp_ByArea;
			}
			else
			{
				regressionMethod.regCo_ByArea = 0;
			}
			regressionMethod.regCo_ByArea = (float)System.Math.Sqrt(regressionMethod.regCo_ByArea);

			progressingForm.Dispose();
		}

		/// <summary>
		/// Runs the single-level refresh for every component. In GPC mode, each of those calls
		/// refits the whole pooled curve, so the pooled fit is repeated once per component.
		/// </summary>
		public void UpdateAllStandardCurve_InternalModified(StdLevel stdLevel_Modified)
		{
			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				StdComponet stdComponet = this.stdComponetList[i];
				UpdateOneStandardCurve_InternalModified(stdComponet, stdLevel_Modified);
			}
		}

		/// <summary>
		/// Builds the text lines of the GPC calibration report. When the pooled readiness flag is
		/// false or no Gauss solution exists, the result is one line with the three-components
		/// message. Otherwise it holds an optional sample header, the regression function, and for
		/// Linear by area the covariance, R, slope and intercept. After these come the number of
		/// standard points and one "(Mp, response)" line per point.
		/// </summary>
		public STRINGList GetCaliData_GPC(CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight byArea_ByHeight, Sample sample, int usedDataChannel)
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
			StdComponet stdComponet_Internal = sequence.standards.GetFirstInternalStdComponet();
			STRINGList r_StrList_result_All_ForFincoffsetMatching = new STRINGList(null);
			if (AllReferred_peak_Averaged_AveragedReady_GPC == false || regressionMethod.matrix_Cali_ByArea.gaussSolutionsAr.Count == 0)
			{
				r_StrList_result_All_ForFincoffsetMatching.Add(new STRING(r_StrList_result_All_ForFincoffsetMatching,
					mainForm.phraseList["At least 3 GPC standard components are necessary"]));
				return r_StrList_result_All_ForFincoffsetMatching;
			}
			if (sample != null)
			{
				r_StrList_result_All_ForFincoffsetMatching.Add(new STRING(r_StrList_result_All_ForFincoffsetMatching, mainForm.phraseList["Sample"] + mainForm.phraseList["Name"] + ": " + sample.Name));
				r_StrList_result_All_ForFincoffsetMatching.Add(new STRING(r_StrList_result_All_ForFincoffsetMatching, "===>>>"));
				// The sample's calculations are loaded and released straight away; only its name
				// is used in the report.
				sample.calculations.CheckToDeSerializeFromIdle(sequence.Name);
				sample.calculations.CheckToReleaseLargeArrayForIdle();
			}
			// Both branches read caliCurveList_ByArea[0], so a ByHeight request lists the same
			// points but without the slope and intercept lines.
			CaliCurve.DetectorPointList baseMemberList = sequence.standards.caliCurveList_ByArea[0].detectorPointList;
			if (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
			{
				baseMemberList = sequence.standards.caliCurveList_ByArea[0].detectorPointList;
			}
			if (sample != null)
			{
				r_StrList_result_All_ForFincoffsetMatching.Add(new STRING(r_StrList_result_All_ForFincoffsetMatching, ""));
			}

			r_StrList_result_All_ForFincoffsetMatching.Add(new STRING(r_StrList_result_All_ForFincoffsetMatching,  mainForm.phraseList["Calibration Data"]));
			r_StrList_result_All_ForFincoffsetMatching.Add(new STRING(r_StrList_result_All_ForFincoffsetMatching, "===>>>"));
			r_StrList_result_All_ForFincoffsetMatching.Add(new STRING(r_StrList_result_All_ForFincoffsetMatching,  mainForm.phraseList["Regression Function"] + ": " +
				regressionMethod.RegressionFunction));
			if ( (regressionMethod.regressionFunction == RegressionMethod.enum_RegressionFunction.Linear) && (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea))
			{
				r_StrList_result_All_ForFincoffsetMatching.Add(new STRING(r_StrList_result_All_ForFincoffsetMatching,  mainForm.phraseList["CoVariance"] + ": " + Convert.ToString(regressionMethod.coVariance_X_Y_ByArea)));
				r_StrList_result_All_ForFincoffsetMatching.Add(new STRING(r_StrList_result_All_ForFincoffsetMatching,  mainForm.phraseList["Regression Coefficient"] + ": " +
								Convert.ToString(regressionMethod.regCo_ByArea)));
				float slope = MBRObj.ConvertObjToFloat(regressionMethod.matrix_Cali_ByArea.gaussSolutionsAr[1]);
		    	r_StrList_result_All_ForFincoffsetMatching.Add(new STRING(r_StrList_result_All_ForFincoffsetMatching,  mainForm.phraseList["Slope"] + ": " + Convert.ToString(slope)));
				
				float intercept = MBRObj.ConvertObjToFloat(regressionMethod.matrix_Cali_ByArea.gaussSolutionsAr[0]);
		    	r_StrList_result_All_ForFincoffsetMatching.Add(new STRING(r_StrList_result_All_ForFincoffsetMatching, mainForm.phraseList["Interception"] + ": " + Convert.ToString(intercept)));
				
			}

			// Only points whose icon usage is ForStdPoints are counted and listed; the other
			// points in the curve list are skipped.
			int numberOfPoint = 0;
			for (int i = 0; i < baseMemberList.Count; i++)
			{
				CaliCurve.DetectorPoint peakForCaliThisLine = (CaliCurve.DetectorPoint)baseMemberList[i];
				if (peakForCaliThisLine.caliIconUsage == CaliCurve.DisplayedCurve.enum_CaliIconUsage.ForStdPoints)
				{
					numberOfPoint++;
				}
			}

			r_StrList_result_All_ForFincoffsetMatching.Add(new STRING(r_StrList_result_All_ForFincoffsetMatching,  mainForm.phraseList["Standard levels"] + ": " + Convert.ToString(numberOfPoint)));
			// The column header line appears only for area reports when no internal component
			// exists.
			if (stdComponet_Internal == null)
			{
				if (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
				{
					r_StrList_result_All_ForFincoffsetMatching.Add(new STRING(r_StrList_result_All_ForFincoffsetMatching, "(" +
						mainForm.phraseList["Mp"] + ", " + mainForm.phraseList["Time(RV)"] + ")"));
				}
			}
			for (int i = 0; i < baseMemberList.Count; i++)
			{
				CaliCurve.DetectorPoint peakForCaliThisLine = (CaliCurve.DetectorPoint)baseMemberList[i];
				if (peakForCaliThisLine.caliIconUsage == CaliCurve.DisplayedCurve.enum_CaliIconUsage.ForStdPoints)
				{
					r_StrList_result_All_ForFincoffsetMatching.Add(new STRING(r_StrList_result_All_ForFincoffsetMatching,  "(" +
						peakForCaliThisLine.GPC_StdLevelConc.ToString() + ", " + peakForCaliThisLine.Response.ToString() + ")"));
				}
			}
			return r_StrList_result_All_ForFincoffsetMatching;
		}

		/// <summary>
		/// Rebuilds every curve after checking the sequence-wide enable flag. In GPC mode, this is
		/// one pooled fit. Otherwise, each component is fitted in list order, and a component
		/// listed before the first internal one reads that component's readiness as left by the
		/// previous update.
		/// </summary>
		public void UpdateAllStandardCurve()
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			if (sequence.enabled_UpdateStandardCurve == false)
			{
				return;
			}
			if (sequence.standards.usage == Standards.enum_Usage.GPC)
			{
				UpdateStandardCurve_GPC();
			}
			else
			{
				MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
				ProgressingForm progressingForm = new ProgressingForm();
				progressingForm.Show();
				progressingForm.Text = mainForm.phraseList["Update Standard Curve"];
				progressingForm.totalCount = this.stdComponetList.Count;
				for (int i = 0; i < this.stdComponetList.Count; i++)
				{
					StdComponet stdComponet = this.stdComponetList[i];
					progressingForm.Text = mainForm.phraseList["Update Standard Curve"] + ": " + stdComponet.Name;
					UpdateOneStandardCurve(stdComponet);	
					progressingForm.UpdateProgressingControls(i + 1);
				}
				progressingForm.Dispose();
			}
		}

		/// <summary>
		/// Removes the first level whose Conc is exactly equal to conc under float equality;
		/// nothing happens when no level matches. index_StdComponet must be a valid index into
		/// stdComponetList.
		/// </summary>
		public void RemoveOneStdLevel(int index_StdComponet, float conc)
		{
			StdComponet stdComponet = this.stdComponetList[index_StdComponet];
			StdLevelList stdLevelList = stdComponet.stdLevelList;
			for (int i = 0; i < stdLevelList.Count; i++)
			{
				StdLevel stdLevel = stdLevelList[i];
				if (stdLevel.Conc == conc)
				{
					stdLevelList.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// Appends a level linked to the given sample and then reorders the component's levels, so
		/// the ascending order that CheckIfConcentrationOrdered expects is restored.
		/// </summary>
		public void AddOneStdLevel(int index_StdComponet, float conc, int randomID_Sample)
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			StdLevelList stdLevelList = this.stdComponetList[index_StdComponet].stdLevelList;
			StdLevel stdLevel = new StdLevel(stdLevelList);
			stdLevel.randomID_Sample = randomID_Sample;
			stdLevel.Conc = conc;
			stdLevelList.Add(stdLevel);
			CheckToReoderConcsOfOneStandardCurve(index_StdComponet);
		}

		/// <summary>
		/// Selection sort into a temporary list, then a move back into the same list object, so
		/// references to stdLevelList stay valid. The strict &lt; keeps equal values in their
		/// original order. Example: concentrations 5, 1, 5 and 3 become 1, 3, 5 and 5, with the
		/// first 5 kept first.
		/// </summary>
		public void CheckToReoderConcsOfOneStandardCurve(int index_StdComponet)
		{
			StdLevelList stdLevelList = this.stdComponetList[index_StdComponet].stdLevelList;
			StdLevelList stdLevelList_Ordered = new StdLevelList(null);
			while (stdLevelList.Count > 0)
			{
				float minConc = -1;
				int index_MinConc = -1;
				for (int i = 0; i < stdLevelList.Count; i++)
				{
					if (index_MinConc == -1 || stdLevelList[i].Conc < minConc)
					{
						minConc = stdLevelList[i].Conc;
						index_MinConc = i;
					}
				}
				stdLevelList_Ordered.Add(stdLevelList[index_MinConc]);
				stdLevelList.RemoveAt(index_MinConc);
			}
			while (stdLevelList_Ordered.Count > 0)
			{
				stdLevelList.Add(stdLevelList_Ordered[0]);
				stdLevelList_Ordered.RemoveAt(0);
			}
		}

		/// <summary>
		/// The setter raises the record change and sets MemberModified only when the value actually
		/// changes.
		/// </summary>
		public bool AllReferred_peak_Averaged_AveragedReady_GPC
		{
			get
			{
				return allReferred_peak_Averaged_AveragedReady_GPC;
			}
			set
			{
				if (this.AllReferred_peak_Averaged_AveragedReady_GPC != value)
				{
					this.allReferred_peak_Averaged_AveragedReady_GPC = value;
					this.OnRecordChanged();
					this.MemberModified = true;
				}
			}
		}
		/// <summary>
		/// Checks pooled GPC readiness, then fits and recalculates, then rebuilds the curve. The
		/// flag starts true and goes false at the first included, nonzero-concentration level
		/// without a ready peak, which breaks out of both loops. When the ordering check passes, a
		/// Linear fit runs if all peaks are ready, and the GPC assays are recalculated in either
		/// case. The curve rebuild and view refresh at the end run whether or not the check passed.
		/// </summary>
		public void UpdateStandardCurve_GPC()
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			if (sequence.enabled_UpdateStandardCurve == false)
			{
				return;
			}
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.Text = mainForm.phraseList["Update GPC Standard Curve"] + "...";
			progressingForm.totalCount = stdComponetList.Count;
			AllReferred_peak_Averaged_AveragedReady_GPC = true;

			for (int i = 0; i < stdComponetList.Count; i++)
			{
				progressingForm.Text = mainForm.phraseList["Update Standard Curve"] + ": " + stdComponetList[i].Name;
				StdComponet stdComponet = stdComponetList[i];
				for (int j = 0; j < stdComponet.stdLevelList.Count; j++)
				{
					StdLevel stdLevel = stdComponet.stdLevelList[j];
					// Cleared for every level reached, excluded or not. Levels after an early
					// break keep their previous value.
					stdLevel.gPCMpForCali = -1;

					if (stdLevel.IncludedForCalc == true)
					{
						if (stdLevel.Conc != 0)
						{
							if (stdLevel.randomID_Sample != -1)
							{	
								Sample sample = sequence.Get_Sample(stdLevel.randomID_Sample);
								if (sample != null)
								{
									sample.CheckToCreateDefaultMembers();
									sample.calculations.CheckToDeSerializeFromIdle(sequence.Name);
									Peak peak = sample.calculations.stdComponetList[stdComponet.IndexInList].peakList[stdLevel.usedDataChannel];
									// A peak at time 0 is treated as not ready, and that state is
									// written back onto the sample's peak.
									if (peak.Time == 0)
									{
										peak.AveragedReady = false;
									}
									if (!peak.AveragedReady)
									{
										AllReferred_peak_Averaged_AveragedReady_GPC = false;
									}
									sample.calculations.CheckToReleaseLargeArrayForIdle();
									if (AllReferred_peak_Averaged_AveragedReady_GPC == false)
									{
										// This break leaves the level loop; the checks below then
										// leave the component loop as well.
										break;
									}
								}
								else
								{
									AllReferred_peak_Averaged_AveragedReady_GPC = false;
									break;
								}
							}
							else
							{
								AllReferred_peak_Averaged_AveragedReady_GPC = false;
							}
						}
						else
						{
							continue;
						}
					}
					if (AllReferred_peak_Averaged_AveragedReady_GPC == false)
					{
						break;
					}
				}
				if (AllReferred_peak_Averaged_AveragedReady_GPC == false)
				{
					break;
				}
				progressingForm.UpdateProgressingControls(i + 1);
			}
			progressingForm.Dispose();

			// The ordering check also posts its own status messages.
			if (CheckIfConcentrationOrdered_GPC())
			{
				if (AllReferred_peak_Averaged_AveragedReady_GPC)
				{
					if (regressionMethod.regressionFunction == RegressionMethod.enum_RegressionFunction.Linear)
					{
						UpdateStandardCurve_Linear_GPC();
					}
					// The assays are recalculated even when the peaks are not ready, using the
					// regression values as they stand.
					CalculateAssay_Samples_GPC();
				}
				else
				{
					CalculateAssay_Samples_GPC();
				}
            }
			{
				ClearTo_Update_caliCurveList_GPC();
                // Every sample run's displayed curves are refreshed after the pooled curve is
                // rebuilt.
                sequence.Update_displayedCurveList_All_SampleRuns_GUI_TimeProgram_detectorDataList();
				if (sequence.LinkedForm != null)
				{
					Sequence_Form sequence_Form = (Sequence_Form)sequence.LinkedForm;
					if (sequence_Form.sequence_UserControl.caliCurves_UserControl != null)
					{
                        if (!sequence_Form.sequence_UserControl.caliCurves_UserControl.InvokeRequired)
                        {
                            sequence_Form.sequence_UserControl.caliCurves_UserControl.DoLoad();
                        }
                        else
                            Threadings.BeginInvoke(sequence_Form.sequence_UserControl.caliCurves_UserControl,
                                sequence_Form.sequence_UserControl.caliCurves_UserControl.doLoad_Delegate);						
					}	
				}
			}
		}

		/// <summary>
		/// Recreates the LC/GC curve lists: one DetectorData entry per component in each list. The
		/// work runs in three stages, displayed curves, then curve data, then displayed ranges, and
		/// every entry finishes one stage before any entry starts the next. It is skipped when the
		/// sequence disables control updates. The outer mutex is taken before the area lock and the
		/// area lock before the height lock, the same order as the other methods below.
		/// </summary>
		public void ClearTo_Update_caliCurveList()
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			if (sequence.enabled_UpdateControls_StdLevelList_Form == false)
			{
				return;
			}
			using_ClearTo_Update_caliCurveList.WaitOne();

			this.caliCurveList_ByArea.tobeExclusivelyUsed.WaitOne();
			this.caliCurveList_ByHeight.tobeExclusivelyUsed.WaitOne();

			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.BringToFront();
			progressingForm.totalCount = 10;
			progressingForm.Text = mainForm.phraseList["Clear To Update CaliCurves"] + "...";

			this.caliCurveList_ByArea.Clear();
			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				CaliCurve.DetectorData detectorData = new CaliCurve.DetectorData(this.caliCurveList_ByArea);
				this.caliCurveList_ByArea.Add(detectorData);
			}
			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				CaliCurve.DetectorData detectorData = this.caliCurveList_ByArea[i]; 
				detectorData.Update_displayedCurveList();
			}
			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				CaliCurve.DetectorData detectorData = this.caliCurveList_ByArea[i]; 
				detectorData.Update_caliCurveData();
			}
			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				CaliCurve.DetectorData detectorData = this.caliCurveList_ByArea[i]; 
				detectorData.InitialDisplayedRanges(detectorData.displayedCurveList);
			}

			// The height list is rebuilt only after the area list is complete, through the same
			// three stages.
			this.caliCurveList_ByHeight.Clear();
			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				CaliCurve.DetectorData detectorData = new CaliCurve.DetectorData(this.caliCurveList_ByHeight);
				this.caliCurveList_ByHeight.Add(detectorData);
			}
			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				CaliCurve.DetectorData detectorData = this.caliCurveList_ByHeight[i];
				detectorData.Update_displayedCurveList();
			}
			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				CaliCurve.DetectorData detectorData = this.caliCurveList_ByHeight[i];
				detectorData.Update_caliCurveData();
			}
			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				CaliCurve.DetectorData detectorData = this.caliCurveList_ByHeight[i];
				detectorData.InitialDisplayedRanges(detectorData.displayedCurveList);
			}
			progressingForm.Dispose();

			// The mutexes are released only after the progress form is disposed.
			caliCurveList_ByArea.tobeExclusivelyUsed.ReleaseMutex();
			caliCurveList_ByHeight.tobeExclusivelyUsed.ReleaseMutex();
			using_ClearTo_Update_caliCurveList.ReleaseMutex();
		}


		/// <summary>
		/// GPC variant: the area list is rebuilt with exactly one entry, using the GPC update
		/// routines. The height lock is taken to keep the shared lock order, but the height list
		/// itself is left as it is.
		/// </summary>
		public void ClearTo_Update_caliCurveList_GPC()
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			if (sequence.enabled_UpdateControls_StdLevelList_Form == false)
			{
				return;
			}
			using_ClearTo_Update_caliCurveList.WaitOne();

			this.caliCurveList_ByArea.tobeExclusivelyUsed.WaitOne();
			this.caliCurveList_ByHeight.tobeExclusivelyUsed.WaitOne();

			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.BringToFront();
			progressingForm.totalCount = 10;
			progressingForm.Text = mainForm.phraseList["Clear To Update CaliCurves"] + "...";

				this.caliCurveList_ByArea.Clear();
				for (int i = 0; i < 1; i++)
				{
					CaliCurve.DetectorData detectorData = new CaliCurve.DetectorData(this.caliCurveList_ByArea);
					this.caliCurveList_ByArea.Add(detectorData);
				}
				for (int i = 0; i < 1; i++)
				{
					CaliCurve.DetectorData detectorData = this.caliCurveList_ByArea[i];
					detectorData.Update_displayedCurveList_GPC();
				}
				for (int i = 0; i < 1; i++)
				{
					CaliCurve.DetectorData detectorData = this.caliCurveList_ByArea[i];
					detectorData.Update_caliCurveData_GPC();
				}
				for (int i = 0; i < 1; i++)
				{
					CaliCurve.DetectorData detectorData = this.caliCurveList_ByArea[i];
					detectorData.InitialDisplayedRanges(detectorData.displayedCurveList);
				}
			progressingForm.Dispose();

			caliCurveList_ByArea.tobeExclusivelyUsed.ReleaseMutex();
			caliCurveList_ByHeight.tobeExclusivelyUsed.ReleaseMutex();
			using_ClearTo_Update_caliCurveList.ReleaseMutex();
		}

		/// <summary>
		/// Outer lock shared by the four curve-rebuild methods. A Mutex belongs to the thread that
		/// acquired it, so a thread that already holds it can wait on it again without blocking,
		/// but must release it once for each wait.
		/// </summary>
		public Mutex using_ClearTo_Update_caliCurveList = new Mutex();

		/// <summary>
		/// Recomputes curve data and ranges without recreating the entries or their displayed
		/// curves. Both lists must already hold at least one entry per component, as
		/// ClearTo_Update_caliCurveList leaves them; after the single-entry GPC rebuild, that holds
		/// only for one component.
		/// </summary>
		public void Update_caliCurveData()
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			if (sequence.enabled_UpdateControls_StdLevelList_Form == false)
			{
				return;
			}
			using_ClearTo_Update_caliCurveList.WaitOne();

			this.caliCurveList_ByArea.tobeExclusivelyUsed.WaitOne();
			this.caliCurveList_ByHeight.tobeExclusivelyUsed.WaitOne();

			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				CaliCurve.DetectorData detectorData = this.caliCurveList_ByArea[i];
				detectorData.Update_caliCurveData();
			}
			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				CaliCurve.DetectorData detectorData = this.caliCurveList_ByArea[i];
				detectorData.InitialDisplayedRanges(detectorData.displayedCurveList);
			}

			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				CaliCurve.DetectorData detectorData = this.caliCurveList_ByHeight[i];
				detectorData.Update_caliCurveData();
			}
			for (int i = 0; i < this.stdComponetList.Count; i++)
			{
				CaliCurve.DetectorData detectorData = this.caliCurveList_ByHeight[i];
				detectorData.InitialDisplayedRanges(detectorData.displayedCurveList);
			}

			caliCurveList_ByArea.tobeExclusivelyUsed.ReleaseMutex();
			caliCurveList_ByHeight.tobeExclusivelyUsed.ReleaseMutex();
			using_ClearTo_Update_caliCurveList.ReleaseMutex();
		}

		/// <summary>
		/// Updates only area entry 0, the single entry that ClearTo_Update_caliCurveList_GPC
		/// creates. The height lock is still taken to keep the lock order.
		/// </summary>
		public void Update_caliCurveData_GPC()
		{
			Sequence sequence = (Sequence)this.Get_ParentObject("Sequence");
			if (sequence.enabled_UpdateControls_StdLevelList_Form == false)
			{
				return;
			}
			using_ClearTo_Update_caliCurveList.WaitOne();
			
			this.caliCurveList_ByArea.tobeExclusivelyUsed.WaitOne();
			this.caliCurveList_ByHeight.tobeExclusivelyUsed.WaitOne();
				for (int i = 0; i < 1; i++)
				{
					CaliCurve.DetectorData detectorData = this.caliCurveList_ByArea[i];
					detectorData.Update_caliCurveData_GPC();
				}
				for (int i = 0; i < 1; i++)
				{
					CaliCurve.DetectorData detectorData = this.caliCurveList_ByArea[i];
					detectorData.InitialDisplayedRanges(detectorData.displayedCurveList);
				}

			caliCurveList_ByArea.tobeExclusivelyUsed.ReleaseMutex();
			caliCurveList_ByHeight.tobeExclusivelyUsed.ReleaseMutex();
			using_ClearTo_Update_caliCurveList.ReleaseMutex();
		}
	}
}
