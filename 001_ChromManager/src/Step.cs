/*
 * Holds one step of a sequence: its run settings, its autosampler fields and its cell on the
 * sample plate. It writes and reads these through an IFormatter in a fixed order. Each property
 * setter reports its change to the owning StepList through OnRecordChanged, and most also set
 * MemberModified. StartToRun blocks its thread until a one-shot timer or StopToRun resets
 * isNotAskedToStop, then lets the sequence start its next step. For the plate view, chromatogram
 * thumbnails are rendered under the toUse_bitmap_Contained mutex and painted with the step's name
 * and figures by Fill_samplePlate, StepRunningStatus_Fill_samplePlate and DisplayStepData.
 * SummaryReport_0 to SummaryReport_19 turn report column indexes into component and peak-property
 * values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Threading ;
using System.Windows.Forms;

namespace ChromManager
{
	/// <summary>
	/// Steps are built with a parent object, and MainForm, Sequence and StepList are looked up by
	/// name from it through Get_ParentObject. Much of the class casts this to Sample, either when
	/// function is Sample or when the runtime class name is exactly "Sample", so those paths rely
	/// on such steps really being Sample objects.
	/// </summary>
	[Serializable]
	public class Step : MBRObj
	{
		/// <summary>
		/// Equals the number of SummaryReport_N properties declared below (SummaryReport_0 to
		/// SummaryReport_19), so a report can show at most this many value columns.
		/// </summary>
		public static int maximplemented_SummaryReport_Properties = 20;

		/// <summary>
		/// Produces the label stored in status_CTC; only Generic has its own text, and every other
		/// value, including Unknown, falls to the default "Unknown".
		/// </summary>
		public static string GetString_status_CTC (Step.enum_Status_CTC status_CTC)
		{
			switch (status_CTC)
			{
				case Step.enum_Status_CTC.Generic:
					return "Generic";
				default:
					return "Unknown";
			}
		}

		/// <summary>
		/// Produces the spaced label kept in method_CTC; the string, not the enum, is what gets
		/// stored, compared by the property and serialized.
		/// </summary>
		public static string GetString_method_CTC (Step.enum_Method_CTC method_CTC)
		{
			switch (method_CTC)
			{
				case Step.enum_Method_CTC.MultiStepLCInjection:
					return "Multi Step LC Injection";
				case Step.enum_Method_CTC.SingleStepLCInjection:
					return "Single Step LC Injection";
				default:
					return "Unknown";
			}
		}

		/// <summary>
		/// Stacker members become hyphenated labels, for example Stk1_03 gives "Stk1-03"; an
		/// integer cast to the enum with no named member gives "Unknown".
		/// </summary>
		public static string GetString_tray_CTC (Step.enum_Tray_CTC tray_CTC)
		{
			switch (tray_CTC)
			{
				case Step.enum_Tray_CTC.Tray1:
					return "Tray1";
				case Step.enum_Tray_CTC.Tray2:
					return "Tray2";
				case Step.enum_Tray_CTC.Stk1_01:
					return "Stk1-01";
				case Step.enum_Tray_CTC.Stk1_02:
					return "Stk1-02";
				case Step.enum_Tray_CTC.Stk1_03:
					return "Stk1-03";
				case Step.enum_Tray_CTC.Stk1_04:
					return "Stk1-04";
				case Step.enum_Tray_CTC.Stk1_05:
					return "Stk1-05";
				case Step.enum_Tray_CTC.Stk1_06:
					return "Stk1-06";
				case Step.enum_Tray_CTC.None:
					return "None";
				default:
					return "Unknown";
			}
		}

		/// <summary>
		/// Labels match the member names; the default branch only catches integer values cast to
		/// the enum that have no name.
		/// </summary>
		public static string GetString_sampleType_CTC (Step.enum_SampleType_CTC sampleType_CTC)
		{
			switch (sampleType_CTC)
			{
				case Step.enum_SampleType_CTC.Unknown:
					return "Unknown";
				case Step.enum_SampleType_CTC.Standard:
					return "Standard";
				case Step.enum_SampleType_CTC.Blank:
					return "Blank";
				case Step.enum_SampleType_CTC.None:
					return "None";
				default:
					return "Unknown";
			}
		}

		/// <summary>
		/// Selects the step's behaviour: Sample steps are cast to Sample for runs, reports and
		/// thumbnails, Pause may show a dialog when its timer fires, and Others beeps at the end of
		/// StartToRun.
		/// </summary>
		public enum enum_SupportedFunctions
		{Sample, DerivedSample, Pause, Others}

		/// <summary>
		/// Read by the plate painters: the waiting and collecting values choose the waiting or
		/// running colour, image and third-line text, while Ready and SampleRun_SamplePrep fall
		/// through to the selected or normal drawing.
		/// </summary>
		public enum enum_ControlStatus
		{Ready, SampleRun_SamplePrep, SampleRun_isInWaitingState, SampleRun_isCollectiingChromatogram}

		/// <summary>
		/// Their names are passed as text to Sequence.AddModiLog by the RunTime, RunTime_Minutes,
		/// Name, Function and Exist setters.
		/// </summary>
		public enum enum_ModiLog_Type
		{Step_RunTime_Changed, Step_Name_Changed, Step_function_Changed, Step_Exist_Changed}

		/// <summary>
		/// The CTC enums only feed the GetString_ helpers; the step keeps the resulting strings, so
		/// a stored value may be any text set through the properties.
		/// </summary>
		public enum enum_Status_CTC
		{Generic, Unknown}

		public enum enum_Method_CTC
		{MultiStepLCInjection, SingleStepLCInjection}

		public enum enum_Tray_CTC
		{Tray1, Tray2, Stk1_01, Stk1_02, Stk1_03, Stk1_04, Stk1_05, Stk1_06, None}

		public enum enum_SampleType_CTC
		{Unknown, Standard, Blank, None}

		/// <summary>
		/// False marks an empty slot: the plate fills it with notExistColor and no image,
		/// DisplayStepData stops after the name, and summary report columns give "".
		/// </summary>
		public bool							exist															=	false;
		public bool							selected														=	false;								// If this Step is selected by views or not
		public string						rawDataASCIIFileName											=	"";
		public Calculations.enum_Usage		calculations_usage												=	Calculations.enum_Usage.Unknown;
		/// <summary>
		/// Default of 100 minutes; StartToRun uses its total milliseconds as the timer interval,
		/// and a zero value becomes a 1 ms interval there.
		/// </summary>
		public TimeSpan						runTime															=	TimeSpan.FromMinutes(100);
		/// <summary>
		/// CheckToAddOrRemoveSampleRun keeps a single SampleRun when the value is -1, and
		/// DisplayStepData shows "∞" for it.
		/// </summary>
		public int							repetitions														=	1;	// -1 means infinity
		public int							repetitions_Running												=	0;
		/// <summary>
		/// Holds one boxed bool per repetition; while it is empty the Activated_ properties fall
		/// back to the inherited activated flag. Only streams with version_DeSerialize of at least
		/// 693 carry this list.
		/// </summary>
		public System.Collections.ArrayList	repetitions_Activated											=	new System.Collections.ArrayList ();
		public enum_SupportedFunctions		function														=	enum_SupportedFunctions.Sample;
		/// <summary>
		/// Free text entries written as a count followed by that many strings; every item must be a
		/// string for Serialize's cast to succeed.
		/// </summary>
		public System.Collections.ArrayList	descriptions													=	new System.Collections.ArrayList ();
		public enum_ControlStatus			controlStatus													=	enum_ControlStatus.Ready;
		/// <summary>
		/// Set to DateTime.Now when StartToRun begins; TimeRemain measures elapsed time from it,
		/// and while it is still MinValue the remaining time comes out as zero.
		/// </summary>
		public System.DateTime				runDateTime														=	DateTime.MinValue;
		/// <summary>
		/// Rounded to two decimals and shown as the elapsed part of the "elapsed  /  total" text
		/// while a chromatogram is being collected.
		/// </summary>
		public float						timeRun															=	0;

		/// <summary>
		/// Created fresh by each StartToRun and dropped by ClearRunningMembers, so it is null
		/// between runs.
		/// </summary>
		public ObjectTimer					runTimeTimer													=	null;
		/// <summary>
		/// Signalled for as long as a run is in progress; StopToRun resets it, which ends the
		/// polling loop in StartToRun. It is null outside a run, and both the timer handler and
		/// StopToRun check for that before using it.
		/// </summary>
		public ManualResetEvent				isNotAskedToStop												=	null;
		public ManualResetEvent				isInWaitingState												=	null;
		public MainForm						mainForm														=	null;
		public	Sequence					sequence														=	null;
		/// <summary>
		/// Cleared by ClearRunningMembers when a run ends; DisplayStepData tests it for null when
		/// choosing its brush.
		/// </summary>
		public Thread						startToRun														=	null;
		/// <summary>
		/// Outline of this step's cell on the plate; its boundRect and boundCircle give the box in
		/// which images and text are placed. StepRunningStatus_Fill_samplePlate returns early while
		/// it is null, while the other painters read it directly.
		/// </summary>
		public CEO_GraphicsPath				cEO_GraphicsPath												=	null;
		private StepList ownerList ;
		internal virtual StepList OwnerList
		{get{return ownerList;}
		 set{ownerList = value;}}
		/// <summary>
		/// Raises an ItemChanged event on the owning StepList at this step's current index so bound
		/// views refresh that row; with no owner the call does nothing, and the setters still set
		/// MemberModified themselves.
		/// </summary>
		public virtual void OnRecordChanged()
		{
			if (OwnerList != null)
				OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
		}

		// CTC extension

		public string						status_CTC														=	GetString_status_CTC (enum_Status_CTC.Generic);
		/// <summary>
		/// Autosampler settings are kept as display strings defaulting through the GetString_
		/// helpers to "Generic", "Multi Step LC Injection", "Tray1" and "Unknown"; volume and vial
		/// start at 1. Serialize writes these six fields last, and DeSerialize reads them only from
		/// streams with version_DeSerialize of at least 61.
		/// </summary>
		public string						method_CTC														=	GetString_method_CTC (enum_Method_CTC.MultiStepLCInjection);
		public float						volume_CTC														=	1;
		public string						tray_CTC														=	GetString_tray_CTC (enum_Tray_CTC.Tray1);
		public int							vial															=	1;
		public string						sampleType_CTC													=	GetString_sampleType_CTC (enum_SampleType_CTC.Unknown);

		/// <summary>
		/// Forwards through a cast to Sample only when the runtime class name is exactly "Sample";
		/// for any other class, including further subclasses, it returns without doing anything.
		/// </summary>
		public void CheckToCreateDefaultMembers ()
		{
			if (this.GetType () . Name == "Sample")
			{
				((Sample)this).CheckToCreateDefaultMembers ();
			}
		}
		/// <summary>
		/// MainForm is looked up once here, so the mainForm field used for images, dialogs and
		/// phrases is fixed at construction; isInWaitingState starts unsignalled.
		/// </summary>
		public Step (object parent)
			: base (parent)
		{
			mainForm													=	(MainForm)Get_ParentObject ("MainForm");
			isInWaitingState											=	new ManualResetEvent (false);
		}

		/// <summary>
		/// Holds the IAsyncResult of a queued render and acts as a "render pending" flag: it is
		/// read and written under toUse_bitmap_Contained, a new render is queued only while it is
		/// null, and the render resets it to null on every exit.
		/// </summary>
		public IAsyncResult					tryToCreating_bitmap_Contained									=	null;
		/// <summary>
		/// Guards both thumbnail fields and the pending flag. A Mutex can be taken again by the
		/// thread that owns it, which the getters rely on when they call each other or
		/// Update_bitmap_Contained; every WaitOne must be matched by its own ReleaseMutex.
		/// </summary>
		public Mutex						toUse_bitmap_Contained											=	new Mutex ();
		/// <summary>
		/// The thumbnail drawn on the plate's normal colour; its twin below uses the selected
		/// colour. The render creates both, and Update_bitmap_Contained disposes both.
		/// </summary>
		public Bitmap						bitmap_Contained												=	null;
		public Bitmap						bitmap_Contained_Selected										=	null;
		/// <summary>
		/// Serializes Fill_samplePlate calls; a caller that cannot take it within 5 seconds paints
		/// nothing for this cell.
		/// </summary>
		public Mutex						toUse_Fill_samplePlate											=	new Mutex ();

		/// <summary>
		/// Writes the base fields and then this class's fields in the exact order DeSerialize reads
		/// them. Lists are written as a count followed by their items, so two descriptions give 2
		/// and then both strings. DeSerialize skips some blocks for older version numbers, so the
		/// order here and the read order there have to be changed together.
		/// </summary>
		public virtual void Serialize (string folderToSaveTo,
			string folderToSaveTo_Prev,
									   Stream stream, IFormatter formatter)
		{
			base.Serialize (stream, formatter);

			formatter . Serialize (stream, this.randomID);
			formatter . Serialize (stream, this.exist);
			formatter . Serialize (stream, this.runTime);
			formatter . Serialize (stream, this.repetitions);

			formatter . Serialize (stream, this.repetitions_Activated.Count);
			for (int i = 0 ; i < this.repetitions_Activated.Count ; i ++)
			{
				// Each item has to be a boxed bool, otherwise the cast throws InvalidCastException
				// and the stream is left half written.
				formatter . Serialize (stream, (bool)this.repetitions_Activated [i]);
			}
			
			formatter . Serialize (stream, this.function);
			formatter . Serialize (stream, this.runDateTime);
			formatter . Serialize (stream, this.timeRun);
			
			formatter . Serialize (stream, this.descriptions . Count);
			for (int i = 0 ; i < this.descriptions . Count ; i ++)
			{
				formatter . Serialize (stream, (string)this.descriptions [i]);
			}

			formatter . Serialize (stream, this.calculations_usage);
			
			formatter . Serialize (stream, status_CTC);
			formatter . Serialize (stream, method_CTC);
			formatter . Serialize (stream, volume_CTC);
			formatter . Serialize (stream, tray_CTC);
			formatter . Serialize (stream, vial);
			formatter . Serialize (stream, sampleType_CTC);
		}
		
		/// <summary>
		/// Reads the fields back in Serialize's order, and skips blocks by the version_DeSerialize
		/// value: below 693, repetitions_Activated and calculations_usage are not read and keep
		/// their current values; below 61, the six autosampler fields keep their defaults. Returns
		/// true in every case, and clears MemberModified because the loaded step matches its file.
		/// </summary>
		public virtual bool DeSerialize (string folderToSaveTo, Stream stream, IFormatter formatter)
		{
			base.DeSerialize (stream, formatter);
			
			this.randomID = (int)formatter . Deserialize (stream);
			this.exist = (bool)formatter . Deserialize (stream);
			this.runTime = (TimeSpan)formatter . Deserialize (stream);
			this.repetitions = (int)formatter . Deserialize (stream);

			int count = -1;

			if (this.version_DeSerialize >= 693)
			{
				// Cleared before reading so loading into an existing step replaces the flags
				// instead of appending to them; the same holds for descriptions below.
				this.repetitions_Activated . Clear ();
				count = (int)formatter . Deserialize (stream);
				for (int i = 0 ; i < count ; i ++)
				{
					bool member = (bool)formatter . Deserialize (stream);
					this.repetitions_Activated . Add (member);
				}
			}

			this.function = (enum_SupportedFunctions)formatter . Deserialize (stream);
			this.runDateTime = (DateTime)formatter . Deserialize (stream);
			this.timeRun = (float)formatter . Deserialize (stream);
			
			this.descriptions . Clear ();
			count = (int)formatter . Deserialize (stream);
			for (int i = 0 ; i < count ; i ++)
			{
				String member = (string)formatter . Deserialize (stream);
				this.descriptions . Add (member);
			}

			if (this.version_DeSerialize >= 693)
			{
				this.calculations_usage = (Calculations.enum_Usage)formatter . Deserialize (stream);
			}

			if (this.version_DeSerialize >= 61)
			{
				status_CTC = (string)formatter . Deserialize (stream);
				method_CTC = (string)formatter . Deserialize (stream);
				volume_CTC = (float)formatter . Deserialize (stream);
				tray_CTC = (string)formatter . Deserialize (stream);
				vial = (int)formatter . Deserialize (stream);
				sampleType_CTC = (string)formatter . Deserialize (stream);
			}

			this.MemberModified = false;
			
			return true;
		}

		/// <summary>
		/// Shows function as its enum name for binding and editing in views; the getter's final
		/// branch maps any unnamed integer value to "Others".
		/// </summary>
		public virtual string Function
		{
			get
			{
				if (function == Step.enum_SupportedFunctions.Sample)
				{
					return Step.enum_SupportedFunctions.Sample.ToString ();
				}
				else if (function == Step.enum_SupportedFunctions.Pause)
				{
					return Step.enum_SupportedFunctions.Pause.ToString ();
				}
				else if (function == Step.enum_SupportedFunctions.DerivedSample)
				{
					return Step.enum_SupportedFunctions.DerivedSample.ToString ();
				}
				else if (function == Step.enum_SupportedFunctions.Others)
				{
					return Step.enum_SupportedFunctions.Others.ToString ();
				}
				else
				{
					return Step.enum_SupportedFunctions.Others.ToString ();
				}
			}
			set
			{
				// Returns early on unchanged text, so no log entry, change event or modified flag
				// is produced.
				if (Function == value)
				{
					return;
				}

				// Captured before assignment so the log reads old-->new, for example
				// "Step1(Sample-->Pause)" when a step named Step1 becomes a pause.
				string oldString = Function;
				
				if (value == Step.enum_SupportedFunctions.Sample.ToString ())
				{
					function = Step.enum_SupportedFunctions.Sample;
				}
				else if (value == Step.enum_SupportedFunctions.Pause.ToString ())
				{
					function = Step.enum_SupportedFunctions.Pause;
				}
				else if (value == Step.enum_SupportedFunctions.DerivedSample.ToString ())
				{
					function = Step.enum_SupportedFunctions.DerivedSample;
				}
				else if (value == Step.enum_SupportedFunctions.Others.ToString ())
				{
					function = Step.enum_SupportedFunctions.Others;
				}

				// The Sequence parent is used without a null check, so changing the function needs
				// the step to sit under a sequence.
				Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
				sequence.AddModiLog (Step.enum_ModiLog_Type.Step_function_Changed.ToString (), this.Name + "(" + oldString + "-->" + function.ToString () + ")");

				this.OnRecordChanged ();
				
				MemberModified = true;
			}
		}

		/// <summary>
		/// Each CTC property follows the same pattern: compare with the stored value, return if
		/// equal, store, notify the owning list and set MemberModified. Unlike Name, Function,
		/// Exist and RunTime, they write no modification log.
		/// </summary>
		public string Status_CTC
		{
			get
			{
				return status_CTC;
			}
			set
			{
				if (Status_CTC == value)
				{
					return;
				}

				status_CTC = value;
				
				OnRecordChanged ();
				
				MemberModified = true;
			}
		}

		public string Method_CTC
		{
			get
			{
				return method_CTC;
			}
			set
			{
				if (Method_CTC == value)
				{
					return;
				}

				method_CTC = value;
				
				OnRecordChanged ();
				
				MemberModified = true;
			}
		}

		public float Volume_CTC
		{
			get
			{
				return volume_CTC;
			}
			set
			{
				// Compared with exact float equality, so only a value that is bit-for-bit the same
				// counts as unchanged.
				if (Volume_CTC == value)
				{
					return;
				}

				volume_CTC = value;
				
				OnRecordChanged ();
				
				MemberModified = true;
			}
		}

		public string Tray_CTC
		{
			get
			{
				return tray_CTC;
			}
			set
			{
				if (Tray_CTC == value)
				{
					return;
				}

				tray_CTC = value;
				
				OnRecordChanged ();
				
				MemberModified = true;
			}
		}

		public int Vial
		{
			get
			{
				return vial;
			}
			set
			{
				if (Vial == value)
				{
					return;
				}

				vial = value;
				
				OnRecordChanged ();
				
				MemberModified = true;
			}
		}

		public string SampleType_CTC
		{
			get
			{
				return sampleType_CTC;
			}
			set
			{
				if (SampleType_CTC == value)
				{
					return;
				}

				sampleType_CTC = value;
				
				OnRecordChanged ();
				
				MemberModified = true;
			}
		}
		
		/// <summary>
		/// Logs "old--&gt;new" to the sequence before assigning, so the entry still has the
		/// previous name; the Sequence parent must be present because AddModiLog is called on it
		/// directly.
		/// </summary>
		public virtual string Name
		{
			get
			{
				return name;
			}
			set
			{
				if (Name == value)
				{
					return;
				}

				Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
				sequence.AddModiLog (Step.enum_ModiLog_Type.Step_Name_Changed.ToString (), name + "-->" + value);

				name = value;
				
				OnRecordChanged ();
				
				MemberModified = true;
			}
		}
		
		/// <summary>
		/// Reads and writes the same name field as Name, but writes no modification log and needs
		/// no Sequence parent.
		/// </summary>
		public virtual string SampleName
		{
			get
			{
				return name;
			}
			set
			{
				if (SampleName == value)
				{
					return;
				}
				
				name = value;
				
				OnRecordChanged ();
				
				MemberModified = true;
			}
		}

		/// <summary>
		/// A plain step gives an empty string; the property is virtual so subclasses can supply
		/// text.
		/// </summary>
		public virtual string Descriptions
		{
			get
			{
				return "";
			}
		}
		
		/// <summary>
		/// Position for display counted from 1, so the third step gives 3; -1 when no StepList
		/// parent is found.
		/// </summary>
		public int IndexInList_1_Based
		{
			get
			{
				StepList owner = (StepList)Get_ParentObject ("StepList");
				if (owner != null)
				{
					return owner.IndexOf (this) + 1;
				}
				else
				{
					return -1;
				}
			}
		}

		/// <summary>
		/// Zero-based position in the parent StepList, or -1 when no StepList parent is found.
		/// </summary>
		public int IndexInList
		{
			get
			{
				StepList owner = (StepList)Get_ParentObject ("StepList");
				if (owner != null)
				{
					return owner.IndexOf (this);
				}
				else
				{
					return -1;
				}
			}
		}

		/// <summary>
		/// With per-repetition flags, gives true when at least one is set, so [false, true] gives
		/// true; with an empty list it gives the inherited activated flag. The setter writes the
		/// value into every flag, or into activated when there are none.
		/// </summary>
		public virtual bool Activated_any_repetitions
		{
			get
			{
				if (this.repetitions_Activated . Count > 0)
				{
					for (int i = 0 ; i < this.repetitions_Activated . Count ; i ++)
					{
						if ((bool)repetitions_Activated [i])
						{
							return true;
						}
					}
					return false;
				}
				else
				{
					return activated;
				}
			}
			set
			{
				if (this.repetitions_Activated . Count > 0)
				{
					for (int i = 0 ; i < this.repetitions_Activated . Count ; i ++)
					{
						repetitions_Activated [i] = value;
					}
				}
				else
				{
					if (activated == value)
					{
						return;
					}
					activated = value;
				}

				OnRecordChanged ();
				
				MemberModified = true;
			}
		}

		/// <summary>
		/// True only when every per-repetition flag is set, so [true, false] gives false here but
		/// true from Activated_any_repetitions; with no flags it also falls back to activated. The
		/// setter works like that property's setter.
		/// </summary>
		public virtual bool Activated_All_repetitions
		{
			get
			{
				if (this.repetitions_Activated . Count > 0)
				{
					for (int i = 0 ; i < this.repetitions_Activated . Count ; i ++)
					{
						if (! (bool)repetitions_Activated [i])
						{
							return false;
						}
					}
					return true;
				}
				else
				{
					return activated;
				}
			}
			set
			{
				if (this.repetitions_Activated . Count > 0)
				{
					for (int i = 0 ; i < this.repetitions_Activated . Count ; i ++)
					{
						repetitions_Activated [i] = value;
					}
				}
				else
				{
					if (activated == value)
					{
						return;
					}
					activated = value;
				}

				OnRecordChanged ();

				MemberModified = true;
			}
		}

		public virtual bool Exist
		{
			get
			{
				return exist;
			}
			set
			{
				if (Exist == value)
				{
					return;
				}

				Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
				// Logs the old and new value with the step name, such as "Step1(False-->True)",
				// before storing the new value.
				sequence.AddModiLog (Step.enum_ModiLog_Type.Step_Exist_Changed.ToString (), this.Name + "(" + exist.ToString () + "-->" + value.ToString () + ")");
				
				exist = value;

				OnRecordChanged ();
				
				MemberModified = true;
			}
		}

		/// <summary>
		/// Changes only view state: it raises the list change but leaves MemberModified alone, so
		/// selecting a step does not mark the sequence as edited.
		/// </summary>
		public bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
				if (Selected == value)
				{
					return;
				}
				selected = value;
				
				OnRecordChanged ();
			}
		}
		
		public virtual string RawDataASCIIFileName
		{
			get
			{
				return rawDataASCIIFileName;
			}
			set
			{
				if (RawDataASCIIFileName == value)
				{
					return;
				}
				rawDataASCIIFileName = value;
				
				OnRecordChanged ();

				MemberModified = true;
			}
		}

		/// <summary>
		/// Logs both values in milliseconds; the default 100 minutes appears as 6000000.
		/// </summary>
		public virtual TimeSpan RunTime
		{
			get
			{
				return runTime;
			}
			set
			{
				if (RunTime == value)
				{
					return;
				}

				Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
				sequence.AddModiLog (Step.enum_ModiLog_Type.Step_RunTime_Changed.ToString (), this.Name + "(" + runTime.TotalMilliseconds.ToString () + "-->" + value.TotalMilliseconds.ToString () + ")");
				
				runTime = value;
				
				OnRecordChanged ();

				MemberModified = true;
			}
		}

		/// <summary>
		/// Float view of runTime in minutes; setting 2.5 stores TimeSpan.FromMinutes(2.5), that is
		/// 150 seconds, and logs through the same RunTime_Changed type as RunTime.
		/// </summary>
		public virtual float RunTime_Minutes
		{
			get
			{
				return (float)runTime.TotalMinutes;
			}
			set
			{
				if (RunTime_Minutes == value)
				{
					return;
				}

				Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
				sequence.AddModiLog (Step.enum_ModiLog_Type.Step_RunTime_Changed.ToString (), this.Name + "(" + runTime.TotalMilliseconds.ToString () + "-->" + value.ToString () + ")");

				runTime = TimeSpan.FromMinutes ((double)value);
				
				OnRecordChanged ();

				MemberModified = true;
			}
		}

		/// <summary>
		/// Writes no modification log; CheckToAddOrRemoveSampleRun sets it and then resizes the
		/// sample's run list to match.
		/// </summary>
		public virtual int Repetitions
		{
			get
			{
				return repetitions;
			}
			set
			{
				if (Repetitions == value)
				{
					return;
				}

				repetitions = value;
				
				OnRecordChanged ();

				MemberModified = true;
			}
		}

		public virtual DateTime RunDateTime
		{
			get
			{
				return runDateTime;
			}
			set
			{
				if (RunDateTime == value)
				{
					return;
				}
				runDateTime = value;
				
				OnRecordChanged ();

				MemberModified = true;
			}
		}

		/// <summary>
		/// Formatted with the current culture's default date and time pattern; before any run it
		/// shows DateTime.MinValue.
		/// </summary>
		public string RunDateTime_String
		{
			get
			{
				return RunDateTime.ToString ();
			}
		}

		/// <summary>
		/// Run time minus the time since runDateTime, clamped at zero: a 10-minute step started 4
		/// minutes ago gives 6 minutes, and the same step after 12 minutes gives zero. Before any
		/// run, runDateTime is MinValue, the difference is hugely negative and the result is zero.
		/// </summary>
		public TimeSpan TimeRemain
		{
			get
			{
				if (RunTime - (DateTime.Now - runDateTime) < TimeSpan.FromSeconds (0))
				{
					return TimeSpan.FromSeconds (0);
				}
				else
				{
					return RunTime - (DateTime.Now - runDateTime);
				}
			}
		}

		/// <summary>
		/// Builds a comma-separated list of the sequence's standard components, each followed by
		/// this sample's value in brackets, such as "A(5), B(Not used)". Steps that are not Sample
		/// objects, and sequences with no components, give "".
		/// </summary>
		public string Components_StdSamples
		{
			get
			{
				Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
				StdComponetList stdComponetList = sequence.standards . stdComponetList;
				if (stdComponetList.Count > 0 && this is Sample)
				{
					Sample sample = (Sample)this;
					sample.CheckToCreateDefaultMembers ();

					// The sample's calculations are loaded from idle storage before the loop and
					// released after it, so the per-component concentrations can be read in
					// between.
					sample.calculations . CheckToDeSerializeFromIdle (sequence . Name);

					string componentsText = "";
					for (int i = 0 ; i < stdComponetList . Count ; i ++)
					{
						componentsText += stdComponetList [i] . Name;

						// The sample's list is indexed with the sequence's index i, so it must
						// hold at least as many components. A concentration of -1 prints only the
						// phraseList entry for "Not used"; a set value whose standard level is
						// excluded from calculation prints both the value and that phrase.
						if (sample . calculations . stdComponetList [i] . Conc_StdSamples != -1)
						{
							StdLevel stdLevel = sample . calculations . stdComponetList [i] . GetReferingStdLevel_StdSamples ();
							if (stdLevel . IncludedForCalc)
							{
								componentsText += "(" + sample . calculations . stdComponetList [i] . Conc_StdSamples + ")";
							}
							else
							{
								MainForm mainForm = (MainForm)Get_ParentObject ("MainForm");
								componentsText += "(" + sample . calculations . stdComponetList [i] . Conc_StdSamples + ", " + mainForm . phraseList [new string ("Not used".ToCharArray ())] + ")";
							}
						}
						else
						{
							MainForm mainForm = (MainForm)Get_ParentObject ("MainForm");
							componentsText += "(" + mainForm . phraseList [new string ("Not used".ToCharArray ())] + ")";
						}
						
						// A separator goes only between entries, so the text never ends with ", ".
						if (i + 1 < stdComponetList . Count)
						{
							componentsText += ", ";
						}
					}

					sample . calculations . CheckToReleaseLargeArrayForIdle ();
					
					return componentsText;
				}
				else
				{
					return "";
				}
			}
		}

		// SummaryReport_0 ~ SummaryReport_19

		public string GetValueString_SummaryReport (int index_SummaryReportProperties)
		{
			// peakProperty and section, sequence, operator, and channel values

			Sequence sequence = this.Sequence;
			// A step with no sequence has no report columns and gives "".
			if (sequence == null)
			{
				return "";
			}

			Step step = this;

			// index counts report columns over the grid of selected components times selected peak
			// properties, component by component. With components A and B and properties P and Q
			// selected, columns 0 to 3 are A/P, A/Q, B/P and B/Q, so an index of 2 returns B's P
			// value.
			int index = -1;
			for (int c = 0 ; c < sequence.stdComponetList_SummaryReport . Count ; c ++)
			{
				StdComponet stdComponet = sequence.stdComponetList_SummaryReport [c];
				if (stdComponet . Selected)
				{
					for (int i = 0 ; i < sequence . displayedPeakPropertyList_SummaryReport . Count ; i ++)
					{
						DisplayedPeakProperty displayedPeakProperty = sequence . displayedPeakPropertyList_SummaryReport [i];
						
						// These identity properties are skipped even when selected, so they never
						// use up a column index.
						if (displayedPeakProperty . propertyName == "Name")
						{
							continue;
						}
						else if (displayedPeakProperty . propertyName == "SampleName")
						{
							continue;
						}
						else if (displayedPeakProperty . propertyName == "IndexInList_Filtered_FromAll_1_Based")
						{
							continue;
						}
						else if (displayedPeakProperty . propertyName == "IndexInList_1_Based")
						{
							continue;
						}
						else if (displayedPeakProperty . propertyName == "RunDateTime")
						{
							continue;
						}

						if (displayedPeakProperty . Selected)
						{
							index ++;
							if (index == index_SummaryReportProperties)
							{
								// Only an existing Sample step gives a value; a column reached by
								// an empty slot or a pause gives "".
								if (step . Exist && step . function == Step.enum_SupportedFunctions.Sample)
								{
									Sample sample = (Sample)step;
									sample . CheckToCreateDefaultMembers ();
									
									sample . calculations . CheckToDeSerializeFromIdle (sequence . Name);
									
									// The component passed is taken from standards.stdComponetList
									// at the same position c as the report list, so both lists are
									// expected to line up entry for entry.
									string valueString = sample . GetDisplayedPeakPropertyString (displayedPeakProperty, sequence . displayedChannel_SummaryReport_Form, sequence . standards . stdComponetList [c]);

									sample . calculations . CheckToReleaseLargeArrayForIdle ();
									
									return valueString;
								}
								else
								{
									return "";
								}
							}
						}
					}
				}
			}

			// An index past the selected pairs, such as 7 when only four pairs are selected, ends
			// here with "".
			return "";
		}

		/// <summary>
		/// Fixed properties let a grid bind one column per report index; each forwards its number
		/// to GetValueString_SummaryReport and recomputes the value on every read.
		/// </summary>
		public string SummaryReport_0
		{
			get
			{
				return GetValueString_SummaryReport (0);
			}
		}

		public string SummaryReport_1
		{
			get
			{
				return GetValueString_SummaryReport (1);
			}
		}

		public string SummaryReport_2
		{
			get
			{
				return GetValueString_SummaryReport (2);
			}
		}

		public string SummaryReport_3
		{
			get
			{
				return GetValueString_SummaryReport (3);
			}
		}

		public string SummaryReport_4
		{
			get
			{
				return GetValueString_SummaryReport (4);
			}
		}

		public string SummaryReport_5
		{
			get
			{
				return GetValueString_SummaryReport (5);
			}
		}

		public string SummaryReport_6
		{
			get
			{
				return GetValueString_SummaryReport (6);
			}
		}

		public string SummaryReport_7
		{
			get
			{
				return GetValueString_SummaryReport (7);
			}
		}

		public string SummaryReport_8
		{
			get
			{
				return GetValueString_SummaryReport (8);
			}
		}

		public string SummaryReport_9
		{
			get
			{
				return GetValueString_SummaryReport (9);
			}
		}

		public string SummaryReport_10
		{
			get
			{
				return GetValueString_SummaryReport (10);
			}
		}

		public string SummaryReport_11
		{
			get
			{
				return GetValueString_SummaryReport (11);
			}
		}

		public string SummaryReport_12
		{
			get
			{
				return GetValueString_SummaryReport (12);
			}
		}

		public string SummaryReport_13
		{
			get
			{
				return GetValueString_SummaryReport (13);
			}
		}

		public string SummaryReport_14
		{
			get
			{
				return GetValueString_SummaryReport (14);
			}
		}

		public string SummaryReport_15
		{
			get
			{
				return GetValueString_SummaryReport (15);
			}
		}

		public string SummaryReport_16
		{
			get
			{
				return GetValueString_SummaryReport (16);
			}
		}

		public string SummaryReport_17
		{
			get
			{
				return GetValueString_SummaryReport (17);
			}
		}

		public string SummaryReport_18
		{
			get
			{
				return GetValueString_SummaryReport (18);
			}
		}

		/// <summary>
		/// The last of the twenty, matching maximplemented_SummaryReport_Properties.
		/// </summary>
		public string SummaryReport_19
		{
			get
			{
				return GetValueString_SummaryReport (19);
			}
		}
		
		/////////////////////////////////////////////////////////////
		
		public void StartToRun ()
		{
			// Runs the whole step on the calling thread and returns only when it ends. It records
			// the start, arms a one-shot timer, marks the cell as running, polls isNotAskedToStop
			// every 200 ms until it is reset, then repaints the cell as idle, notifies the main
			// form, releases the next step and clears the run members.
			this.runDateTime = DateTime.Now;
			
			// A zero run time becomes a 1 ms interval, so a zero-length step still ends through
			// the timer handler, and a zero-minute Pause still reaches its dialog.
			if (this.runTime . TotalMilliseconds != 0)
			{
				runTimeTimer = new ObjectTimer (runTime . TotalMilliseconds, this);
			}
			else
			{
				runTimeTimer = new ObjectTimer (1, this);
			}

			// Fires once; the step ends on the first elapse and the timer is not rearmed.
			this.runTimeTimer.AutoReset = false;
			System.Timers.ElapsedEventHandler elapsedEventHandler_runTimeTimer = new System.Timers.ElapsedEventHandler (OnTimedEvent_runTimeTimer);
			this.runTimeTimer . Elapsed += elapsedEventHandler_runTimeTimer;

			// Created signalled before the timer is enabled; if the 1 ms timer fired while this
			// was still null, the handler would do nothing and the loop below would never start to
			// exit.
			this.isNotAskedToStop = new ManualResetEvent (true);
			this.runTimeTimer . Enabled = true;

			// The running-state repaint is queued only when the plate's user control exists and is
			// not being disposed; BeginInvoke does not wait for it.
			if (this . sequence . stepList . samplePlate . sequence_UserControl != null &&
				! this . sequence . stepList . samplePlate . sequence_UserControl . Disposing)
			{
				Sequence_UserControl linkedForm = this . sequence . stepList . samplePlate . sequence_UserControl;
				Threadings . BeginInvoke (linkedForm, linkedForm . stepRunningStatus_FillRectangle_samplePlate_Delegate, new object [] {this, true});
			}

			// WaitOne with a zero timeout only tests the event; the loop keeps sleeping for as
			// long as it stays signalled.
			while (this.isNotAskedToStop . WaitOne (0, true))
			{
				Thread . Sleep (200);
			}

			if (this . sequence . stepList . samplePlate . sequence_UserControl != null &&
				! this . sequence . stepList . samplePlate . sequence_UserControl . Disposing)
			{
				Sequence_UserControl linkedForm = this . sequence . stepList . samplePlate . sequence_UserControl;
				Threadings . BeginInvoke (linkedForm, linkedForm . stepRunningStatus_FillRectangle_samplePlate_Delegate, new object [] {this, false});
			}

			Threadings . BeginInvoke (this.mainForm, this.mainForm.updateFromOtherThreads_Delegate,
				new object [] {this, "RunningStepStopped"});

			// Detached before the timer is dropped so a late elapse cannot call back into a step
			// that has ended.
			this.runTimeTimer . Elapsed -= elapsedEventHandler_runTimeTimer;
			
			// Lets the sequence start its next step; the beeps below play after this, so they
			// overlap the next step's start.
			this . sequence . allowNextStepToRun . Set ();

			ClearRunningMembers ();

			// A step whose function is Others ends with six short beeps 500 ms apart, which keeps
			// this thread busy for about 2.5 more seconds.
			if (this . function == enum_SupportedFunctions . Others)
			{
				MainForm.Beep (1000, 5);
				Thread.Sleep (500);
				MainForm.Beep (1000, 5);
				Thread.Sleep (500);
				MainForm.Beep (1000, 5);
				Thread.Sleep (500);
				MainForm.Beep (1000, 5);
				Thread.Sleep (500);
				MainForm.Beep (1000, 5);
				Thread.Sleep (500);
				MainForm.Beep (1000, 5);
			}
		}

		/// <summary>
		/// Runs on the timer's thread when the interval passes, and acts only while the step is
		/// still running. A Pause whose run time is zero or less shows Step_PauseDlg modally over
		/// the main form: Yes ends this step, any other answer stops the whole sequence. Every
		/// other case ends the step at once.
		/// </summary>
		public void OnTimedEvent_runTimeTimer (System.Object source, System.Timers.ElapsedEventArgs e)
		{
			if (this.isNotAskedToStop != null && this.isNotAskedToStop . WaitOne (0, true))
			{
				if (function == enum_SupportedFunctions.Pause)
				{
					///////////////////////////////////////////////
					if (RunTime . TotalMinutes <= 0)
					{
						Step_PauseDlg step_PauseDlg = new Step_PauseDlg ();
						step_PauseDlg . curStep = this;
						if (step_PauseDlg . ShowDialog  (mainForm) == DialogResult.Yes)
						{
							if (this . sequence != null)
							{
								this . StopToRun ();
							}
						}
						else
						{
							this . sequence . StopToRun ();
						}
						// The dialog is disposed after either answer; the stop request is already
						// made by then.
						step_PauseDlg . Dispose ();
					}
					else
					{
						this . StopToRun ();
					}
					///////////////////////////////////////////////
				}
				else
				{
					this.StopToRun ();
				}
			}
		}

		/// <summary>
		/// Only the first call during a run has an effect: it disables the timer and resets the
		/// event, so StartToRun's loop exits within about 200 ms. Later calls find the event reset,
		/// or null after ClearRunningMembers, and return.
		/// </summary>
		public virtual void StopToRun ()
		{
			if (this.isNotAskedToStop != null && this.isNotAskedToStop . WaitOne (0, true))
			{
				this.runTimeTimer . Enabled = false;
				this.isNotAskedToStop . Reset ();
			}
		}

		/// <summary>
		/// Expects runTimeTimer to be set, as it is at the end of StartToRun; after this, StopToRun
		/// and the timer handler find isNotAskedToStop null and do nothing.
		/// </summary>
		public virtual void ClearRunningMembers ()
		{
			this.startToRun = null;
			this.runTimeTimer . Enabled = false;
			this.runTimeTimer = null;
			this.isNotAskedToStop = null;
		}

		/////////////////////////////////////////////////////////////
		public void TryToCreating_bitmap_Contained ()
		{
			// Renders both thumbnails for a Sample whose first run has data. It holds
			// toUse_bitmap_Contained throughout, then takes the sequence's usingUserSerialization
			// and the detector list's tobeExclusivelyUsed mutexes in that order. Every exit
			// releases what it took in reverse order and clears tryToCreating_bitmap_Contained so
			// a later request can queue a new render.
			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");

			this . toUse_bitmap_Contained . WaitOne ();

			// Only Sample steps have chromatograms; for any other step the method just clears the
			// render field and releases the mutex at the end.
			if (this . GetType () . Name == "Sample")
			{
				// A sample without a run list has nothing to draw; the flag is cleared and the
				// mutex released before returning.
				if (((Sample)this) . sampleRunList == null)
				{
					this . tryToCreating_bitmap_Contained = null;
					this . toUse_bitmap_Contained . ReleaseMutex ();

					return;
				}

				SampleRun sampleRun = ((Sample)this) . sampleRunList [0];
				// A first run whose timeRun is still 0 gives no thumbnail yet.
				if (sampleRun . timeRun == 0)
				{
					this . tryToCreating_bitmap_Contained = null;
					this . toUse_bitmap_Contained . ReleaseMutex ();

					return;
				}

				Sequence_Form sequence_Form = (Sequence_Form)(object)sequence . LinkedForm;
				// Nothing is rendered for a sequence window that is closing.
				if (sequence_Form . closing)
				{
					this . tryToCreating_bitmap_Contained = null;
					this . toUse_bitmap_Contained . ReleaseMutex ();
					
					return;
				}
			
				SamplePlate samplePlate = sequence . stepList . samplePlate;
				Rectangle boundRectangle;
				// For a round cell, the box is the square inscribed in the circle. The top point
				// of the circle is rotated 315 degrees about the centre to the square's upper-left
				// corner, and the side is radius times the square root of 2. With centre (100,
				// 100) and radius 20, the corner is near (85.86, 85.86) and the side 28.28,
				// truncated to (85, 85, 28, 28).
				if (samplePlate . plateShape == SamplePlate . enum_PlateShape . Circular)
				{
					RectangleF boundRect_F = this . cEO_GraphicsPath .boundRect . RectangleF;

					PointF [] points = new PointF [1];
		
					Matrix matrix = new Matrix ();
					matrix . RotateAt (315, new PointF (this . cEO_GraphicsPath . boundCircle . Center_X, this . cEO_GraphicsPath . boundCircle . Center_Y) );
					PointF point = new PointF (this . cEO_GraphicsPath . boundCircle . Center_X, this . cEO_GraphicsPath . boundCircle . Center_Y - this . cEO_GraphicsPath . boundCircle . Radious);
					points [0] = point;
					matrix . TransformPoints (points);
					
					point = points [0];

					float lengthRectangle = (float)Math . Sqrt (2 * (this . cEO_GraphicsPath . boundCircle . Radious * this . cEO_GraphicsPath . boundCircle . Radious) );
					boundRect_F = new RectangleF (point . X, point . Y, lengthRectangle,
						lengthRectangle);
					boundRectangle = new Rectangle ((int)boundRect_F . Left, (int)boundRect_F . Top, (int)boundRect_F . Width, (int)boundRect_F . Height);
				}
				else
				{
					boundRectangle = new Rectangle ((int)this . cEO_GraphicsPath . boundRect . Left, (int)this . cEO_GraphicsPath . boundRect . Top, (int)this . cEO_GraphicsPath . boundRect . Width, (int)this . cEO_GraphicsPath . boundRect . Height);
				}
				
				// The thumbnail takes the right two thirds and the bottom three quarters of the
				// box, leaving the name line clear; a 28 by 28 box at (85, 85) gives (94, 92, 18,
				// 21).
				Rectangle pictureRectangle = new Rectangle (boundRectangle . Left + boundRectangle . Width / 3, boundRectangle . Top + boundRectangle . Height / 4, boundRectangle . Width * 2 / 3, boundRectangle . Height * 3 / 4);
				
				sampleRun .CheckToDeSerializeFromIdle (sequence.Name);
				// Nothing is drawn while the first run has a running thread; its large arrays are
				// still released below.
				if (sampleRun . startToRun == null)
				{
					GUI_TimeProgram gui_TimeProgram = sampleRun . runnableSectionList . Get_GUI_TimeProgram (0);
					
					sequence . usingUserSerialization . WaitOne ();
					
					gui_TimeProgram . detectorDataList . tobeExclusivelyUsed . WaitOne ();
					
					DetectorData detectorData = gui_TimeProgram . detectorDataList [0];
					
					// Drawing needs at least one conditioned detector point; with none, both locks
					// are released and no bitmap is made.
					if (detectorData . detectorPointList_Conditioned . Count > 0)
					{
						// Rechecked between stages so a window that starts closing stops the
						// render early, releasing the locks in reverse order.
						if (sequence_Form != null && ! sequence_Form . Disposing && sequence_Form . closing)
						{
							this . tryToCreating_bitmap_Contained = null;

							gui_TimeProgram . detectorDataList . tobeExclusivelyUsed . ReleaseMutex ();
							
							sequence . usingUserSerialization . ReleaseMutex ();
							
							sampleRun . CheckToReleaseLargeArrayForIdle ();
							
							this . toUse_bitmap_Contained . ReleaseMutex ();
							
							return;
						}

						// Sized to the picture rectangle; Bitmap_Contained compares this size with
						// the cell's current one to detect a resized plate. A cell under 2 pixels
						// wide would give width 0, which the Bitmap constructor rejects.
						this . bitmap_Contained = new Bitmap (pictureRectangle . Width, pictureRectangle . Height);
						
						Graphics gf_Rendering = Graphics . FromImage (this . bitmap_Contained);
						
						// The clip and transform are saved and put back after painting so the
						// layout helpers' changes do not stay on the graphics.
						Region cur_Clip = gf_Rendering . Clip;
						
						gf_Rendering . Clip = new Region (cur_Clip . GetRegionData ());
						
						Matrix transformMatrix_backUp = gf_Rendering . Transform;
						
						/////////////////// Draw chrom
						
						DisplayedCurveList tempgui_DisplayedCurveList = new DisplayedCurveList (null);
						// Layout is done on a copy of the detector's displayed curves, with ranges
						// set by InitialDisplayedRanges and the plate colour as background, so the
						// thumbnail scale is applied to the copy.
						tempgui_DisplayedCurveList . CopyFrom (detectorData . displayedCurveList, DisplayedCurveList . enum_Purposes_CopyFrom . bitmap_Contained_Step);

						detectorData . InitialDisplayedRanges (tempgui_DisplayedCurveList);
						
						tempgui_DisplayedCurveList . BackColor = samplePlate . Color;
						
						Rectangle pictureRectangle_ForPaint = new Rectangle (0, 0, pictureRectangle . Width, pictureRectangle . Height);
						// Passed by reference; the value left by this layout is passed on to the
						// layout of the selected twin below.
						int topStartsFrom = 0;
						GraphicRelateds . ReArrangeLayOut_DisplayedCurveList (ref topStartsFrom, tempgui_DisplayedCurveList, null, null, gf_Rendering, null, pictureRectangle_ForPaint, detectorData);
						
						tempgui_DisplayedCurveList . SetAll_haveToFillGraphPathOfPeaks ();
						
						GraphicRelateds . PaintObjects_DisplayedCurveList (tempgui_DisplayedCurveList, null, gf_Rendering, pictureRectangle_ForPaint, detectorData, Screen . PrimaryScreen . Bounds);
						
						gf_Rendering . Clip = cur_Clip;
						
						gf_Rendering . Transform = transformMatrix_backUp;
						
						if (sequence_Form != null && ! sequence_Form . Disposing && sequence_Form . closing)
						{
							this . tryToCreating_bitmap_Contained = null;

							gui_TimeProgram . detectorDataList . tobeExclusivelyUsed . ReleaseMutex ();
							
							sequence . usingUserSerialization . ReleaseMutex ();
							
							sampleRun . CheckToReleaseLargeArrayForIdle ();
							
							this . toUse_bitmap_Contained . ReleaseMutex ();
							
							return;
						}

						// The selected twin is drawn the same way on a fresh copy, but with the
						// plate's selected colour as background.
						this . bitmap_Contained_Selected = new Bitmap (pictureRectangle . Width, pictureRectangle . Height);
						
						Graphics gf_Rendering_Selected = Graphics . FromImage (this . bitmap_Contained_Selected);
						
						cur_Clip = gf_Rendering_Selected . Clip;
						
						gf_Rendering_Selected . Clip = new Region (cur_Clip . GetRegionData ());
						
						transformMatrix_backUp = gf_Rendering_Selected . Transform;
						
						/////////////////// Draw chrom
						
						tempgui_DisplayedCurveList = new DisplayedCurveList (null);
						tempgui_DisplayedCurveList . CopyFrom (detectorData . displayedCurveList, DisplayedCurveList . enum_Purposes_CopyFrom . bitmap_Contained_Step);

						detectorData . InitialDisplayedRanges (tempgui_DisplayedCurveList);
						
						tempgui_DisplayedCurveList . BackColor = samplePlate . SelectedColor;
						
						pictureRectangle_ForPaint = new Rectangle (0, 0, pictureRectangle . Width, pictureRectangle . Height);
						
						GraphicRelateds . ReArrangeLayOut_DisplayedCurveList (ref topStartsFrom, tempgui_DisplayedCurveList, null, null, gf_Rendering_Selected, null, pictureRectangle_ForPaint, detectorData);
						
						tempgui_DisplayedCurveList . SetAll_haveToFillGraphPathOfPeaks ();
						
						GraphicRelateds . PaintObjects_DisplayedCurveList (tempgui_DisplayedCurveList, null, gf_Rendering_Selected, pictureRectangle_ForPaint, detectorData, Screen . PrimaryScreen . Bounds);
						
						gf_Rendering_Selected . Clip = cur_Clip;
						
						gf_Rendering_Selected . Transform = transformMatrix_backUp;
						
						// The peaks' outline paths were rebuilt at the thumbnail's scale; the run
						// window rebuilds them at its own on its next paint.
						detectorData . displayedCurveList . SetAll_haveToFillGraphPathOfPeaks ();
						
						//////////////// begin to paint
						
						this . tryToCreating_bitmap_Contained = null;

						// The plate repaint is queued only for a live window; a closing one makes
						// the method release everything and return here.
						SamplePlate_UserControl linkedForm = null;
						if (sequence_Form != null && ! sequence_Form . Disposing)
						{
							if (sequence_Form . closing)
							{
								this . tryToCreating_bitmap_Contained = null;

								gui_TimeProgram . detectorDataList . tobeExclusivelyUsed . ReleaseMutex ();
								
								sequence . usingUserSerialization . ReleaseMutex ();
								
								sampleRun . CheckToReleaseLargeArrayForIdle ();
								
								this . toUse_bitmap_Contained . ReleaseMutex ();
								
								return;
							}

							linkedForm = sequence_Form . sequence_UserControl . samplePlate_StepList_UserControl . samplePlate_UserControl;
							SamplePlate_UserControl samplePlate_UserControl = linkedForm;
							// The plate control redraws as a later message on its window thread;
							// BeginInvoke does not wait, so the render goes on to release its locks.
							Threadings . BeginInvoke (samplePlate_UserControl, samplePlate_UserControl.fill_samplePlate_Delegate, new object[] {this});
						}
					}
					
					// Released in the reverse of the order they were taken.
					gui_TimeProgram . detectorDataList . tobeExclusivelyUsed . ReleaseMutex ();
					
					sequence . usingUserSerialization . ReleaseMutex ();
				}
				
				// The run's large arrays are released whether or not a thumbnail was drawn.
				sampleRun . CheckToReleaseLargeArrayForIdle ();
			}
			
			this . tryToCreating_bitmap_Contained = null;
			this . toUse_bitmap_Contained . ReleaseMutex ();
		}

		/// <summary>
		/// Throws away both thumbnails and hands a new render to the plate's window thread (text
		/// is measured and drawn on that one thread only), unless one is already under way; it
		/// does nothing when the sample map is hidden or when there are more than 24 steps.
		/// </summary>
		public void Update_bitmap_Contained ()
		{
			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
			if (sequence . SampleMapDisplayed )
			{
				if (sequence . stepList . Count <= 24)
				{
					// Under the mutex a pending render is left alone; otherwise the old pair is
					// disposed before a new render is queued, so the bitmap fields are only ever
					// empty or from one render.
					this . toUse_bitmap_Contained . WaitOne ();
					if (this . tryToCreating_bitmap_Contained == null)
					{
						if (this . bitmap_Contained != null)
						{
							bitmap_Contained . Dispose ();
							bitmap_Contained = null;

							bitmap_Contained_Selected . Dispose ();
							bitmap_Contained_Selected = null;
						}
						
						// The returned IAsyncResult doubles as the pending flag that blocks
						// further queueing until the render clears it.
						this . tryToCreating_bitmap_Contained = Threadings . BeginInvoke (sequence . stepList . samplePlate . sequence_UserControl, new ThreadStart (this . TryToCreating_bitmap_Contained));
					}
					this . toUse_bitmap_Contained . ReleaseMutex ();
				}
			}
		}

		/// <summary>
		/// Gives the normal thumbnail only when the sample map is shown, there are at most 24
		/// steps, the mutex is taken within 1 second, and the bitmap matches the cell's current
		/// picture size; otherwise null. A cell widened from 28 to 40 pixels expects width 26, so
		/// an 18-wide bitmap queues a new render and null is returned until it is ready.
		/// </summary>
		public Bitmap Bitmap_Contained
		{
			get
			{
				Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
				if (sequence . SampleMapDisplayed)
				{
					if (sequence . stepList . Count <= 24)
					{
						if (this . toUse_bitmap_Contained . WaitOne (1000, true))
						{
							if (this . bitmap_Contained == null)
							{
								// With no bitmap, a render is queued only when none is pending,
								// and the caller gets null for now.
								if (this . tryToCreating_bitmap_Contained == null)
								{
									this . tryToCreating_bitmap_Contained = Threadings . BeginInvoke (sequence . stepList . samplePlate . sequence_UserControl, new ThreadStart (this . TryToCreating_bitmap_Contained));
								}

								this . toUse_bitmap_Contained . ReleaseMutex ();
								
								return null;
							}
							
							SamplePlate samplePlate = sequence . stepList . samplePlate;
							Rectangle boundRectangle;
							if (samplePlate . plateShape == SamplePlate . enum_PlateShape . Circular)
							{
								RectangleF boundRect_F = this . cEO_GraphicsPath .boundRect . RectangleF;
								
								PointF [] points = new PointF [1];
								
								Matrix matrix = new Matrix ();
								matrix . RotateAt (315, new PointF (this . cEO_GraphicsPath . boundCircle . Center_X, this . cEO_GraphicsPath . boundCircle . Center_Y) );
								PointF point = new PointF (this . cEO_GraphicsPath . boundCircle . Center_X, this . cEO_GraphicsPath . boundCircle . Center_Y - this . cEO_GraphicsPath . boundCircle . Radious);
								points [0] = point;
								matrix . TransformPoints (points);
								
								point = points [0];
								
								float lengthRectangle = (float)Math . Sqrt (2 * (this . cEO_GraphicsPath . boundCircle . Radious * this . cEO_GraphicsPath . boundCircle . Radious) );
								boundRect_F = new RectangleF (point . X, point . Y, lengthRectangle,
									lengthRectangle);
								boundRectangle = new Rectangle ((int)boundRect_F . Left, (int)boundRect_F . Top, (int)boundRect_F . Width, (int)boundRect_F . Height);
							}
							else
							{
								boundRectangle = new Rectangle ((int)this . cEO_GraphicsPath . boundRect . Left, (int)this . cEO_GraphicsPath . boundRect . Top, (int)this . cEO_GraphicsPath . boundRect . Width, (int)this . cEO_GraphicsPath . boundRect . Height);
							}

							Rectangle pictureRectangle = new Rectangle (boundRectangle . Left + boundRectangle . Width / 3, boundRectangle . Top + boundRectangle . Height / 4, boundRectangle . Width * 2 / 3, boundRectangle . Height * 3 / 4);

							// The size test has to be repeated here because the plate can be
							// resized after the render.
							if (this . bitmap_Contained . Size . Width != pictureRectangle . Width ||
								this . bitmap_Contained . Size . Height != pictureRectangle . Height)
							{
								// Called while this thread holds the mutex; the mutex is
								// re-entrant, so Update_bitmap_Contained takes and releases it
								// once more before this release.
								this . Update_bitmap_Contained ();

								this . toUse_bitmap_Contained . ReleaseMutex ();
								
								return null;
							}
							
							this . toUse_bitmap_Contained . ReleaseMutex ();

							return this . bitmap_Contained;
						}
						else
						{
							return null;
						}
					}
					else
					{
						return null;
					}
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Tries the mutex without waiting and returns null when another thread holds it. It reads
		/// Bitmap_Contained first, which checks the size and queues renders, and only then returns
		/// the selected twin.
		/// </summary>
		public Bitmap Bitmap_Contained_Selected
		{
			get
			{
				Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
				if (sequence . SampleMapDisplayed)
				{
					if (sequence . stepList . Count <= 24)
					{
						if (this . toUse_bitmap_Contained . WaitOne (0, true))
						{
							if (this . Bitmap_Contained == null)
							{
								this . toUse_bitmap_Contained . ReleaseMutex ();
								
								return null;
							}

							this . toUse_bitmap_Contained . ReleaseMutex ();
							
							return this . bitmap_Contained_Selected;
						}
						else
						{
							return null;
						}
					}
					else
					{
						return null;
					}
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Paints one cell, checking in this order: waiting status, collecting status, selected,
		/// then normal. In the last two cases an existing step gets its thumbnail or a stock vial
		/// image and an empty slot gets a plain fill. DisplayStepData then writes the name and
		/// figures over it.
		/// </summary>
		public void Fill_samplePlate (Graphics gf)
		{
			if (this.toUse_Fill_samplePlate.WaitOne (5000, true))
			{
				Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
				SamplePlate samplePlate = sequence . stepList . samplePlate;

				Rectangle boundRectangle;
				if (samplePlate . plateShape == SamplePlate . enum_PlateShape . Circular)
				{
					RectangleF boundRect_F = this . cEO_GraphicsPath .boundRect . RectangleF;
				
					PointF [] points = new PointF [1];
				
					Matrix matrix = new Matrix ();
					matrix . RotateAt (315, new PointF (this . cEO_GraphicsPath . boundCircle . Center_X, this . cEO_GraphicsPath . boundCircle . Center_Y) );
					PointF point = new PointF (this . cEO_GraphicsPath . boundCircle . Center_X, this . cEO_GraphicsPath . boundCircle . Center_Y - this . cEO_GraphicsPath . boundCircle . Radious);
					points [0] = point;
					matrix . TransformPoints (points);
					
					point = points [0];

					float lengthRectangle = (float)Math . Sqrt (2 * (this . cEO_GraphicsPath . boundCircle . Radious * this . cEO_GraphicsPath . boundCircle . Radious) );
					boundRect_F = new RectangleF (point . X, point . Y, lengthRectangle,
						lengthRectangle);
					boundRectangle = new Rectangle ((int)boundRect_F . Left, (int)boundRect_F . Top, (int)boundRect_F . Width, (int)boundRect_F . Height);
				}
				else
				{
					boundRectangle = new Rectangle ((int)this . cEO_GraphicsPath . boundRect . Left, (int)this . cEO_GraphicsPath . boundRect . Top, (int)this . cEO_GraphicsPath . boundRect . Width, (int)this . cEO_GraphicsPath . boundRect . Height);
				}

				Image image = null;

				if (this.controlStatus == enum_ControlStatus.SampleRun_isInWaitingState)
				{
					gf . FillPath (new SolidBrush (samplePlate . waitingColor), this . cEO_GraphicsPath . graphicsPath);
					image = MainForm . Image_FromFile (mainForm . systemDirectory + "\\Images\\Vial_Waiting.jpg");
					// The stock image is fitted to the box keeping its width-to-height ratio, and
					// is loaded from the Images folder under systemDirectory on each paint.
					Rectangle newBoundRectangle = GraphicRelateds . MaintainRectangleReatioFromProvidedRectangle ((float)image.Width / (float)image.Height, boundRectangle);
					gf . DrawImage (image, newBoundRectangle);
				}
				else if (this.controlStatus == enum_ControlStatus.SampleRun_isCollectiingChromatogram)
				{
					gf . FillPath (new SolidBrush (samplePlate . runningColor), this . cEO_GraphicsPath . graphicsPath);
					image = MainForm . Image_FromFile (mainForm . systemDirectory + "\\Images\\Vial_Running.jpg");
					Rectangle newBoundRectangle = GraphicRelateds . MaintainRectangleReatioFromProvidedRectangle ((float)image.Width / (float)image.Height, boundRectangle);
					gf . DrawImage (image, newBoundRectangle);
				}
				else if (this . Selected)
				{
					if (this.Exist)
					{
						gf . FillPath (new SolidBrush (samplePlate . selectedColor), this . cEO_GraphicsPath . graphicsPath);

						Rectangle pictureRectangle = new Rectangle (0, 0, 0, 0);
						// The stock selected-vial image is used when the map is hidden or no
						// matching thumbnail is ready; a thumbnail goes into the same right and
						// bottom area the render sized it for.
						if (! sequence . SampleMapDisplayed || this . Bitmap_Contained_Selected == null)
						{
							image = MainForm . Image_FromFile (mainForm . systemDirectory + "\\Images\\Vial_Selected.jpg");
							pictureRectangle = GraphicRelateds . MaintainRectangleReatioFromProvidedRectangle ((float)image.Width / (float)image.Height, boundRectangle);
						}
						else
						{
							image = this . bitmap_Contained_Selected;
							pictureRectangle = new Rectangle (boundRectangle . Left + boundRectangle . Width / 3, boundRectangle . Top + boundRectangle . Height / 4, boundRectangle . Width * 2 / 3, boundRectangle . Height * 3 / 4);
						}
					
						gf . DrawImage (image, pictureRectangle);
					}
					else
					{
						// A selected empty slot is only filled with the selected colour, without
						// an image.
						gf . FillPath (new SolidBrush (samplePlate . selectedColor), this . cEO_GraphicsPath . graphicsPath);
					}
				}
				else
				{
					if (this.Exist)
					{
						gf . FillPath (new SolidBrush (samplePlate . color), this . cEO_GraphicsPath . graphicsPath);

						Rectangle pictureRectangle = new Rectangle (0, 0, 0, 0);
						if (! sequence . SampleMapDisplayed || this . Bitmap_Contained == null)
						{
							image = MainForm . Image_FromFile (mainForm . systemDirectory + "\\Images\\Vial.jpg");
							pictureRectangle = GraphicRelateds . MaintainRectangleReatioFromProvidedRectangle ((float)image.Width / (float)image.Height, boundRectangle);
						}
						else
						{
							image = this . bitmap_Contained;
							pictureRectangle = new Rectangle (boundRectangle . Left + boundRectangle . Width / 3, boundRectangle . Top + boundRectangle . Height / 4, boundRectangle . Width * 2 / 3, boundRectangle . Height * 3 / 4);
						}

						gf . DrawImage (image, pictureRectangle);
					}
					else
					{
						gf . FillPath (new SolidBrush (samplePlate . notExistColor), this . cEO_GraphicsPath . graphicsPath);
					}
				}
				
				DisplayStepData (gf);
				
				this . toUse_Fill_samplePlate . ReleaseMutex ();
			}
		}

		/// <summary>
		/// Repaints a cell like Fill_samplePlate, but first fills it white to wipe the earlier
		/// drawing, takes no mutex, and returns early while the cell has no graphics path.
		/// controlStatus, not the bool argument, decides which look is drawn.
		/// </summary>
		public void StepRunningStatus_Fill_samplePlate (Graphics gf, bool isRunning)
		{
			if (this . cEO_GraphicsPath == null)
			{
				return;
			}

			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
			SamplePlate samplePlate = sequence . stepList . samplePlate;
			Rectangle boundRectangle;
			if (samplePlate . plateShape == SamplePlate . enum_PlateShape . Circular)
			{
				RectangleF boundRect_F = this . cEO_GraphicsPath .boundRect . RectangleF;
				
				PointF [] points = new PointF [1];
				
				Matrix matrix = new Matrix ();
				matrix . RotateAt (315, new PointF (this . cEO_GraphicsPath . boundCircle . Center_X, this . cEO_GraphicsPath . boundCircle . Center_Y) );
				PointF point = new PointF (this . cEO_GraphicsPath . boundCircle . Center_X, this . cEO_GraphicsPath . boundCircle . Center_Y - this . cEO_GraphicsPath . boundCircle . Radious);
				points [0] = point;
				matrix . TransformPoints (points);
				
				point = points [0];

				float lengthRectangle = (float)Math . Sqrt (2 * (this . cEO_GraphicsPath . boundCircle . Radious * this . cEO_GraphicsPath . boundCircle . Radious) );
				boundRect_F = new RectangleF (point . X, point . Y, lengthRectangle, lengthRectangle);
				boundRectangle = new Rectangle ((int)boundRect_F . Left, (int)boundRect_F . Top, (int)boundRect_F . Width, (int)boundRect_F . Height);
			}
			else
			{
				boundRectangle = new Rectangle ((int)this . cEO_GraphicsPath . boundRect . Left, (int)this . cEO_GraphicsPath . boundRect . Top, (int)this . cEO_GraphicsPath . boundRect . Width, (int)this . cEO_GraphicsPath . boundRect . Height);
			}

			gf . FillPath (new SolidBrush (Color.White), this . cEO_GraphicsPath . graphicsPath);

			Image image = null;

			if (this.controlStatus == enum_ControlStatus.SampleRun_isInWaitingState)
			{
				gf . FillPath (new SolidBrush (samplePlate . waitingColor), this . cEO_GraphicsPath . graphicsPath);
				image = MainForm . Image_FromFile (mainForm . systemDirectory + "\\Images\\Vial_Waiting.jpg");
				Rectangle newBoundRectangle = GraphicRelateds . MaintainRectangleReatioFromProvidedRectangle ((float)image.Width / (float)image.Height, boundRectangle);
				gf . DrawImage (image, newBoundRectangle);
			}
			else if (this.controlStatus == enum_ControlStatus.SampleRun_isCollectiingChromatogram)
			{
				gf . FillPath (new SolidBrush (samplePlate . runningColor), this . cEO_GraphicsPath . graphicsPath);
				image = MainForm . Image_FromFile (mainForm . systemDirectory + "\\Images\\Vial_Running.jpg");
				Rectangle newBoundRectangle = GraphicRelateds . MaintainRectangleReatioFromProvidedRectangle ((float)image.Width / (float)image.Height, boundRectangle);
				gf . DrawImage (image, newBoundRectangle);
			}
			else if (this . Selected)
			{
				if (this.Exist)
				{
					gf . FillPath (new SolidBrush (samplePlate . selectedColor), this . cEO_GraphicsPath . graphicsPath);
					
					Rectangle pictureRectangle = new Rectangle (0, 0, 0, 0);
					if (! sequence . SampleMapDisplayed || this . Bitmap_Contained_Selected == null)
					{
						image = MainForm . Image_FromFile (mainForm . systemDirectory + "\\Images\\Vial_Selected.jpg");
						pictureRectangle = GraphicRelateds . MaintainRectangleReatioFromProvidedRectangle ((float)image.Width / (float)image.Height, boundRectangle);
					}
					else
					{
						image = this . bitmap_Contained_Selected;
						pictureRectangle = new Rectangle (boundRectangle . Left + boundRectangle . Width / 3, boundRectangle . Top + boundRectangle . Height / 4, boundRectangle . Width * 2 / 3, boundRectangle . Height * 3 / 4);
					}
					
					gf . DrawImage (image, pictureRectangle);
				}
				else
				{
					gf . FillPath (new SolidBrush (samplePlate . selectedColor), this . cEO_GraphicsPath . graphicsPath);
				}
			}
			else
			{
				if (this.Exist)
				{
					gf . FillPath (new SolidBrush (samplePlate . color), this . cEO_GraphicsPath . graphicsPath);
					
					Rectangle pictureRectangle = new Rectangle (0, 0, 0, 0);
					if (! sequence . SampleMapDisplayed || this . Bitmap_Contained == null)
					{
						image = MainForm . Image_FromFile (mainForm . systemDirectory + "\\Images\\Vial.jpg");
						pictureRectangle = GraphicRelateds . MaintainRectangleReatioFromProvidedRectangle ((float)image.Width / (float)image.Height, boundRectangle);
					}
					else
					{
						image = this . bitmap_Contained;
						pictureRectangle = new Rectangle (boundRectangle . Left + boundRectangle . Width / 3, boundRectangle . Top + boundRectangle . Height / 4, boundRectangle . Width * 2 / 3, boundRectangle . Height * 3 / 4);
					}
					
					gf . DrawImage (image, pictureRectangle);
				}
				else
				{
					gf . FillPath (new SolidBrush (samplePlate . notExistColor), this . cEO_GraphicsPath . graphicsPath);
				}
			}
			
			DisplayStepData (gf);
		}

		/// <summary>
		/// Writes up to three lines in the top, middle and bottom thirds of the cell's text box.
		/// The first is the name cut to ten characters. A Sample then shows its run time, or
		/// "elapsed  /  total" while collecting, and a status or repetition count plus an "ST" or
		/// "SA" tag; a Pause shows its phrase and its run time.
		/// </summary>
		public void DisplayStepData (Graphics gf)
		{
			MainForm mainForm = (MainForm )Get_ParentObject ("MainForm");
			Sequence sequence = (Sequence )Get_ParentObject ("Sequence");
			SamplePlate samplePlate = sequence . stepList . samplePlate;
			string showString = this.Name;
			// A name such as "Sample_Number_12" is shown as "Sample_Num".
			if (showString . Length > 10)
			{
				showString = showString . Substring (0, 10);
			}

			SizeF stringSize;
			Font font = null;
			int fontSize = 12;
			SolidBrush solidBrush = null;
			if (this.startToRun == null)
			{
				solidBrush = new SolidBrush (Color.Black);
			}
			else
			{
				solidBrush = new SolidBrush (Color.Black);
			}

			// For a round plate, text uses the same inscribed square as the images; other plates
			// use the path's bounding rectangle.
			RectangleF boundRect_F = this . cEO_GraphicsPath .boundRect . RectangleF;
			if (samplePlate . plateShape == SamplePlate . enum_PlateShape . Circular)
			{
				PointF [] points = new PointF [1];
				
				Matrix matrix = new Matrix ();
				matrix . RotateAt (315, new PointF (this . cEO_GraphicsPath . boundCircle . Center_X, this . cEO_GraphicsPath . boundCircle . Center_Y) );
				PointF point = new PointF (this . cEO_GraphicsPath . boundCircle . Center_X, this . cEO_GraphicsPath . boundCircle . Center_Y - this . cEO_GraphicsPath . boundCircle . Radious);
				points [0] = point;
				matrix . TransformPoints (points);
				
				point = points [0];

				float lengthRectangle = (float)Math . Sqrt (2 * (this . cEO_GraphicsPath . boundCircle . Radious * this . cEO_GraphicsPath . boundCircle . Radious) );
				boundRect_F = new RectangleF (point . X, point . Y, lengthRectangle,
					lengthRectangle);
			}
			RectangleF StepName_SF = new RectangleF (boundRect_F . Left, boundRect_F . Top, boundRect_F . Width, boundRect_F . Height / 3);
			// Tries sizes from 12 points down, stopping at the first that fits both width and
			// height. If none fits, the loop stops with fontSize at 2 and draws with the 3-point
			// font. fontSize is not reset afterwards, so later lines never start larger than the
			// name line.
			do
			{
				font = new Font ("Arial", fontSize, FontStyle . Regular, GraphicsUnit . Point, (byte)136);
				stringSize = gf . MeasureString (showString, font);
				if (stringSize . Width < StepName_SF . Width && stringSize . Height < StepName_SF . Height)
				{
					break;
				}

				fontSize --;
			}while (fontSize >= 3);
			gf . DrawString (showString, font, solidBrush, StepName_SF);

			////////// second line

			if (! this.Exist)
			{
				// Empty slots show only their name.
				return;
			}

			if (this . function == enum_SupportedFunctions . Sample)
			{
				Sample sample = (Sample )this;

				// A new NumberFormatInfo uses "." as decimal separator whatever the user's
				// culture, so 2.5 minutes shows as "2.5".
				NumberFormatInfo numberFormatInfo = new NumberFormatInfo ();
				numberFormatInfo . NumberDecimalDigits = 8;
				string timeRemainString = Convert . ToString (Math . Round (sample . RunTime.TotalMinutes, 2), numberFormatInfo);

				if (this.controlStatus == enum_ControlStatus.SampleRun_isInWaitingState)
				{
					if (this.repetitions != -1)
					{
						showString = timeRemainString;
					}
					else
					{
						showString = timeRemainString;
					}
				}
				else if (this.controlStatus == enum_ControlStatus.SampleRun_isCollectiingChromatogram)
				{
					// While collecting, timeRun 1.234 with a 10-minute run time gives "1.23  /
					// 10".
					string timeElapsedString = Convert . ToString (Math . Round (this . timeRun, 2), numberFormatInfo);
					if (this.repetitions != -1)
					{
						showString = timeElapsedString + "  /  " + timeRemainString;
					}
					else
					{
						showString = timeElapsedString + "  /  " + timeRemainString;
					}
				}
				else
				{
					showString = timeRemainString;
				}
			
				RectangleF StepRepetitions_SF = new RectangleF (boundRect_F . Left, StepName_SF . Bottom, boundRect_F . Width, boundRect_F . Height / 3);
				do
				{
					font = new Font ("Arial", fontSize, FontStyle . Regular, GraphicsUnit . Point, (byte)136);
					stringSize = gf . MeasureString (showString, font);
					if (stringSize . Width < StepRepetitions_SF . Width && stringSize . Height < StepRepetitions_SF . Height)
					{
						break;
					}
					
					fontSize --;
				}while (fontSize >= 3);
				gf . DrawString (showString, font, solidBrush, StepRepetitions_SF);

				// The third line shows the phrase for Waiting or Running while those states last,
				// otherwise the repetition count, or "∞" for -1.
				RectangleF StepPeaksCount_SF = new RectangleF (boundRect_F . Left, StepRepetitions_SF . Bottom, boundRect_F . Width, boundRect_F . Height / 3);
				if (this.controlStatus == enum_ControlStatus.SampleRun_isInWaitingState)
				{
					showString = mainForm . phraseList [new string ("Waiting".ToCharArray ())];
				}
				else if (this.controlStatus == enum_ControlStatus.SampleRun_isCollectiingChromatogram)
				{
					showString = mainForm . phraseList [new string ("Running".ToCharArray ())];
				}
				else if (this.repetitions != -1)
				{
					showString = this.repetitions.ToString ();
				}
				else
				{
					showString = "∞";
				}

				do
				{
					font = new Font ("Arial", fontSize, FontStyle . Regular, GraphicsUnit . Point, (byte)136);
					stringSize = gf . MeasureString (showString, font);
					if (stringSize . Width < StepRepetitions_SF . Width && stringSize . Height < StepRepetitions_SF . Height)
					{
						break;
					}
					
					fontSize --;
				}while (fontSize >= 3);
				gf . DrawString (showString, font, solidBrush, StepPeaksCount_SF);

				// Standard usage is tagged "ST" and Unknown usage "SA"; the tag is drawn in a
				// fixed 10-point font in the lower-right corner of the box.
				if (sample . calculations_usage == Calculations.enum_Usage . Standard)
				{
					showString = "ST";
				}
				else if (sample . calculations_usage == Calculations.enum_Usage . Unknown)
				{
					showString = "SA";
				}
				font = new Font ("Arial", 10, FontStyle . Regular, GraphicsUnit . Point, (byte)136);
				stringSize = gf . MeasureString (showString, font);
				RectangleF imformationSign_SF = new RectangleF (boundRect_F . Right - stringSize . Width,
					boundRect_F . Bottom - stringSize . Height, stringSize . Width, stringSize . Height);
				gf . DrawString (showString, font, solidBrush, imformationSign_SF);
			}
			else if (this.function == enum_SupportedFunctions.Pause)
			{
				// The phrase is looked up under the function's enum name, "Pause", and placed in
				// the middle third with the run time below it.
				showString = mainForm . phraseList [new string (this.function . ToString () . ToCharArray ())];
				RectangleF StepControlInformation_SF = new RectangleF (boundRect_F . Left, StepName_SF . Bottom, boundRect_F . Width, boundRect_F . Height / 3);
				do
				{
					font = new Font ("Arial", fontSize, FontStyle . Regular, GraphicsUnit . Point, (byte)136);
					stringSize = gf . MeasureString (showString, font);
					if (stringSize . Width < StepControlInformation_SF . Width && stringSize . Height < StepControlInformation_SF . Height)
					{
						break;
					}
					
					fontSize --;
				}while (fontSize >= 3);
				gf . DrawString (showString, font, solidBrush, StepControlInformation_SF);

				NumberFormatInfo numberFormatInfo = new NumberFormatInfo ();
				numberFormatInfo . NumberDecimalDigits = 8;
				showString = Convert . ToString (Math . Round (this . RunTime.TotalMinutes, 2), numberFormatInfo);
				RectangleF StepRunTime = new RectangleF (boundRect_F . Left, StepControlInformation_SF . Bottom, boundRect_F . Width, boundRect_F . Height / 3);
				do
				{
					font = new Font ("Arial", fontSize, FontStyle . Regular, GraphicsUnit . Point, (byte)136);
					stringSize = gf . MeasureString (showString, font);
					if (stringSize . Width < StepRunTime . Width && stringSize . Height < StepRunTime . Height)
					{
						break;
					}
					
					fontSize --;
				}while (fontSize >= 3);
				gf . DrawString (showString, font, solidBrush, StepRunTime);
			}
		}

		/// <summary>
		/// For Sample steps, stores the new count and resizes sampleRunList to match, keeping one
		/// run for -1. Going from 1 to 3 adds runs 2 and 3; going from 3 to 1 removes the last run
		/// twice, closing its window and deleting its files first. Each add or remove is logged to
		/// the sequence while a progress form shows the current action.
		/// </summary>
		public void CheckToAddOrRemoveSampleRun (int newRepetitions)
		{
			if (this . function == enum_SupportedFunctions . Sample)
			{
				this . Repetitions = newRepetitions;
				if (newRepetitions == -1)
				{
					newRepetitions = 1;
				}
				Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
				MainForm mainForm = (MainForm )Get_ParentObject ("MainForm");
				ProgressingForm progressingForm = new ProgressingForm ();
				progressingForm . totalCount = 2;

				Sample sample = (Sample)this;
				sample . CheckToCreateDefaultMembers ();
				
				sample . Repetitions = this . repetitions;
				while (sample . sampleRunList . Count < newRepetitions)
				{
					progressingForm.Text = mainForm.phraseList[new string("Adding".ToCharArray ())] + " " +
						mainForm . phraseList [new string ("SampleRun".ToCharArray ())] + "(" + sample . Name + "_" + sample . sampleRunList.Count.ToString() + ")";
					progressingForm . Show ();
					
					SampleRun sampleRun = new SampleRun (sample . sampleRunList);
					sample . sampleRunList . Add (sampleRun);

					// Every run after the first is passed, with the run before it, to
					// CopyFrom_PeakFilters_detectorData_first; the first run has no predecessor.
					if (sampleRun . IndexInList - 1 > -1)
					{
						sample . CopyFrom_PeakFilters_detectorData_first (sample . sampleRunList [sampleRun . IndexInList - 1]);
					}

					sampleRun . CheckToDeSerializeFromIdle_calculations_peakList (sequence . Name);
					
					sequence.AddModiLog (Sample.enum_ModiLog_Type.Sample_SampleRun_Add.ToString (), sample.Name + "-" + sampleRun.IndexInList_1_Based.ToString ());
				}
				while (sample . sampleRunList . Count > newRepetitions)
				{
					SampleRun sampleRun = sample.sampleRunList[sample.sampleRunList.Count - 1];

					progressingForm . Text = mainForm . phraseList [new string ("Removing".ToCharArray ())] + " " +
						mainForm . phraseList [new string ("SampleRun".ToCharArray ())] + "(" + sample . Name + "_" + sample . sampleRunList . Count.ToString () + ")";
					progressingForm . Show ();

					if (sample.sampleRunList[sample.sampleRunList.Count - 1].LinkedForm != null)
					{
						SampleRun_Form sampleRun_Form = (SampleRun_Form)(object)sampleRun.LinkedForm;
						sampleRun_Form.Close ();
					}

					sampleRun . runnableSectionList . Delete_ChildMembers_InIndependentFiles (sequence . Name);

					sampleRun . CheckToReleaseLargeArrayForIdle_calculations_peakList ();

					sampleRun . CheckToReleaseLargeArrayForIdle();
					
					// Logged before Remove so IndexInList_1_Based still gives the run's position;
					// after removal it would no longer be found in the list.
					sequence.AddModiLog (Sample.enum_ModiLog_Type.Sample_SampleRun_Remove.ToString (), sample.Name + "-" + sampleRun.IndexInList_1_Based.ToString ());
					
					sample . sampleRunList . Remove (sampleRun);
				}
				progressingForm . Dispose ();
			}
		}

		/// <summary>
		/// For an existing Sample, a single run is sent to the sequence window with true. With
		/// several runs, all are preselected and the user picks some in
		/// SampleRunList_Selection_Form. On OK, each chosen run is sent with false, and the last
		/// chosen one is sent again with true.
		/// </summary>
		public void OpenSelected_SampleRun_Form_s ()
		{
			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");

			if (this . Exist && this . function == enum_SupportedFunctions . Sample)
			{
				Sample sample = (Sample)this;

				sample . CheckToCreateDefaultMembers ();
				if (sample . sampleRunList . Count == 1)
				{
					for (int i = 0 ; i < sample . sampleRunList . Count ; i ++)
					{
						SampleRun sampleRun = sample.sampleRunList[i];
						Threadings . BeginInvoke (sequence . sequence_Form, sequence . sequence_Form . bringToFront_SampleRun_Form_Delegate, new object [] {sampleRun, true});
					}
				}
				else
				{
					for (int i = 0 ; i < sample . sampleRunList . Count ; i ++)
					{
						sample . sampleRunList [i] . Selected = true;
					}

					SampleRunList_Selection_Form sampleRunList_Form = new SampleRunList_Selection_Form (sample . sampleRunList);
					if (sampleRunList_Form . ShowDialog () == DialogResult . OK)
					{
						int indexOfLastSelected = -1;
						for (int i = 0 ; i < sample . sampleRunList . Count ; i ++)
						{
							SampleRun sampleRun = sample . sampleRunList [i];
							if (sampleRun . Selected)
							{
								Threadings . BeginInvoke (sequence . sequence_Form, sequence . sequence_Form . bringToFront_SampleRun_Form_Delegate, new object [] {sampleRun, false});

								indexOfLastSelected = i;
							}
						}
						if (indexOfLastSelected != -1)
						{
							SampleRun sampleRun = sample . sampleRunList [indexOfLastSelected];
							Threadings . BeginInvoke (sequence . sequence_Form, sequence . sequence_Form . bringToFront_SampleRun_Form_Delegate, new object [] {sampleRun, true});
						}
					}
					// Selection flags are cleared whatever the dialog returned, so the temporary
					// selection does not carry into other views of the runs.
					for (int i = 0 ; i < sample . sampleRunList . Count ; i ++)
					{
						sample . sampleRunList [i] . Selected = false;
					}
				}
			}
		}
	}
}
