/*
 * Holds one detector channel's data within a sample run: raw and conditioned lists of
 * time/response points, the peak list, the conditioning and peak-search settings, and the curve
 * display state. Data comes from acquisition or from a text file that ImportRawData parses into
 * time/response pairs. Condition_RawData then smooths, auto-zeroes, shifts, scales and optionally
 * differentiates it. The three peak stages (Initial_, DO_ and Finallize_DO_PeakIdentification)
 * walk the conditioned points and keep their state in fields, so a pass can resume as the list
 * grows. Most methods hold the parent DetectorDataList's tobeExclusivelyUsed mutex while touching
 * the lists, and post screen updates with BeginInvoke only when the sample run form is loaded and
 * the target control is not disposing. Noise detection, display-range setup, text or spreadsheet
 * export, and serialization in a fixed stream order complete the class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Reflection;
using System.Threading;

namespace ChromManager
{
	/// <summary>
	/// Serializable and derived from MBRObj. Get_ParentObject is used throughout to look up an
	/// ancestor by its type name, so nearly every method here relies on Sequence, Sample,
	/// SampleRun, GUI_TimeProgram and DetectorDataList ancestors being present.
	/// </summary>
	[Serializable] 
	public class DetectorData :MBRObj
	{
		/// <summary>
		/// Kinds of entries written to the sequence's modification log. The code passes the member
		/// name through ToString(), so renaming a member changes the text that ends up in the log.
		/// </summary>
		public enum enum_ModiLog_Type
		{
		DetectorData_PeakExcluded,DetectorData_PeakAcceptted,
			 DetectorData_PeakRemoved,DetectorData_Peak_Removed_MoveBaseLine,
	 DetectorData_Peak_CalcBasicPeakData_MoveBaseLine,DetectorData_AddManualPeak,
		DetectorData_UpdatePeakIdentification,DetectorData_ClearPeakIdentification,
		DetectorData_UpdateDetectorSignalConditionning,DetectorData_ImportRawData,
		DetectorData_SimplePrint,DetectorData_ModulizedPrint
		}

		/// <summary>
		/// Chooses what DeSerialize loads. Only PasteComparedGraphs also reads the raw, conditioned
		/// and peak lists from their independent files. Generic leaves those lists to
		/// CheckToDeSerializeFromIdle.
		/// </summary>
		public enum enum_DeSerialize_Purpose
		{
			Generic, PasteComparedGraphs
		}

		public bool enableAutoRunning_SetDisplayedDataRanges_Response=true;
		/// <summary>
		/// Subscribers to acquisition updates. Each entry's contexObj0 selects the target by
		/// runtime type name: either an OpenedForm, with its plate control in contexObj1, or a
		/// HoveredStep_SampleRun_PictureBox. The three On_DaqUpdate methods skip entries of any
		/// other type.
		/// </summary>
		public On_DaqUpdateList on_DaqUpdateList=new On_DaqUpdateList (null);
		/// <summary>
		/// Forwards a newly acquired time span to every subscriber. It tries the hovered sample
		/// control's usingDoLoad mutex without waiting and returns at once if another thread holds
		/// it, so that acquisition tick is dropped rather than blocked. The mutex is released after
		/// the loop.
		/// </summary>
		public void On_DaqUpdate (DetectorData detectorData,  float beginTime_detectorPoint, float endTime_detectorPoint) 
		{
			Sequence sequence=(Sequence)this.Get_ParentObject("Sequence");
			Sequence_Form sequence_Form=(Sequence_Form)sequence.LinkedForm;

			// to get AutoRunning_SetDisplayedDataRanges_Availabled
			if (!sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne (0,true)) 
			{return;}

			for (int i=0;i<this.on_DaqUpdateList.Count;i++)
			{
				// The type is matched by its name string, so only an object whose runtime type has
				// exactly this name takes this branch.
				if(this.on_DaqUpdateList[i].contexObj0.GetType().Name=="OpenedForm")
				{
					OpenedForm openedForm=(OpenedForm)this.on_DaqUpdateList[i].contexObj0;
					OpenedFormList_Plate_UserControl openedFormList_Plate_UserControl=(OpenedFormList_Plate_UserControl)this.on_DaqUpdateList[i].contexObj1;
					if (openedFormList_Plate_UserControl!=null && !openedFormList_Plate_UserControl.Disposing)
					{
						// BeginInvoke only queues the call on the control's UI thread. The plate
						// control receives the form, the channel and the two times later, possibly
						// after usingDoLoad has already been released here.
						openedFormList_Plate_UserControl.BeginInvoke(openedFormList_Plate_UserControl.on_DaqUpdate_Delegate,
							new object [4]{openedForm,detectorData, beginTime_detectorPoint, endTime_detectorPoint} );
					}
					continue;
				}
				// if it is for HoveredStep_SampleRun_PictureBox
				else if(this.on_DaqUpdateList[i].contexObj0.GetType().Name=="HoveredStep_SampleRun_PictureBox")
				{
					HoveredStep_SampleRun_PictureBox pictureBox_Device=(HoveredStep_SampleRun_PictureBox)this.on_DaqUpdateList[i].contexObj0;
					if (pictureBox_Device!=null && !pictureBox_Device.Disposing)
					{
						// to Exclusively to Use PaintRelatedFunctions
						pictureBox_Device.tobeExclusivelyUsed_PaintRelatedFunctions.WaitOne ();
						// The picture box's paint mutex is held while notAskedToBeDisposed is
						// tested without waiting and the call is posted, so the check and the post
						// happen together under that lock. The mutex is released whether or not
						// the call was posted.
						if      (pictureBox_Device.notAskedToBeDisposed.WaitOne (0,true))
						{
							pictureBox_Device.BeginInvoke (pictureBox_Device.on_DaqUpdate_Delegate,
								new object [2]{beginTime_detectorPoint, endTime_detectorPoint}); 
						}
						// to cancel Exclusively to Use PaintRelatedFunctions
						pictureBox_Device.tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex ();
					}
					continue;
				}
			}
			// to cancel AutoRunning_SetDisplayedDataRanges_Availabled
			sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex ();
		}
		/// <summary>
		/// Asks every subscriber to recompute its displayed ranges. Unlike On_DaqUpdate, it waits
		/// for usingDoLoad instead of giving up. It also returns early when there is no Sequence
		/// ancestor.
		/// </summary>
		public void On_DaqUpdate_UpdateDisplayedDataRanges () 
		{
			Sequence sequence=(Sequence)this.Get_ParentObject("Sequence");
			if (sequence==null) {return;}
			Sequence_Form sequence_Form=(Sequence_Form)sequence.LinkedForm;
			
			// to get AutoRunning_SetDisplayedDataRanges_Availabled
			sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne ();
		
			// Called while this thread already owns usingDoLoad. The callee waits on the same
			// Mutex again, which succeeds at once because a .NET Mutex can be re-entered by its
			// owning thread. The callee's matching ReleaseMutex leaves this method's hold in
			// place.
			On_DaqUpdate_haveToReArrangeLayOut ();

			for (int i=0;i<this.on_DaqUpdateList.Count;i++)
			{
				if(this.on_DaqUpdateList[i].contexObj0.GetType().Name=="OpenedForm")
				{
					OpenedForm openedForm=(OpenedForm)this.on_DaqUpdateList[i].contexObj0;
					OpenedFormList_Plate_UserControl openedFormList_Plate_UserControl=(OpenedFormList_Plate_UserControl)this.on_DaqUpdateList[i].contexObj1;
					if (openedFormList_Plate_UserControl!=null && !openedFormList_Plate_UserControl.Disposing)
					{
						openedFormList_Plate_UserControl.BeginInvoke(openedFormList_Plate_UserControl.on_DaqUpdate_UpdateDisplayedDataRanges_Delegate,
							new object [1]{openedForm} );
					}
					continue;
				}
					// if it is for HoveredStep_SampleRun_PictureBox
					else if(this.on_DaqUpdateList[i].contexObj0.GetType().Name=="HoveredStep_SampleRun_PictureBox")
				{
					HoveredStep_SampleRun_PictureBox pictureBox_Device=(HoveredStep_SampleRun_PictureBox)this.on_DaqUpdateList[i].contexObj0;
					if (pictureBox_Device!=null && !pictureBox_Device.Disposing)
					{
						// to Exclusively to Use PaintRelatedFunctions
						pictureBox_Device.tobeExclusivelyUsed_PaintRelatedFunctions.WaitOne ();
						if      (pictureBox_Device.notAskedToBeDisposed.WaitOne (0,true))
						{
							// An empty argument array matches a delegate that takes no parameters.
							pictureBox_Device.BeginInvoke (pictureBox_Device.on_DaqUpdate_UpdateDisplayedDataRanges_Delegate,
								new object [0]{}); 
						}
						// to cancel Exclusively to Use PaintRelatedFunctions
						pictureBox_Device.tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex ();
					}
					continue;
				}
			}

			// to say AutoRunning_SetDisplayedDataRanges_Availabled
			sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex ();
		}
		/// <summary>
		/// Sets the haveToReArrangeLayOut event of every subscriber after waiting for usingDoLoad.
		/// Nothing is posted or painted here, and unlike its caller it does not check for a missing
		/// Sequence ancestor.
		/// </summary>
		public void On_DaqUpdate_haveToReArrangeLayOut () 
		{
			Sequence sequence=(Sequence)this.Get_ParentObject("Sequence");
			Sequence_Form sequence_Form=(Sequence_Form)sequence.LinkedForm;
			
			//  to get AutoRunning_SetDisplayedDataRanges_Availabled
			sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne ();
	
			for (int i=0;i<this.on_DaqUpdateList.Count;i++)
			{
				if(this.on_DaqUpdateList[i].contexObj0.GetType().Name=="OpenedForm")
				{
					OpenedForm openedForm=(OpenedForm)this.on_DaqUpdateList[i].contexObj0;
     				// For OpenedForm entries the event is set directly, without the Disposing and
     				// paint-mutex checks used for picture boxes.
     				openedForm.haveToReArrangeLayOut.Set ();
					continue;
				}
					// if it is for HoveredStep_SampleRun_PictureBox
					else if(this.on_DaqUpdateList[i].contexObj0.GetType().Name=="HoveredStep_SampleRun_PictureBox")
				{
					HoveredStep_SampleRun_PictureBox pictureBox_Device=(HoveredStep_SampleRun_PictureBox)this.on_DaqUpdateList[i].contexObj0;
					if (pictureBox_Device!=null && !pictureBox_Device.Disposing)
					{
						// to Exclusively to Use PaintRelatedFunctions
						pictureBox_Device.tobeExclusivelyUsed_PaintRelatedFunctions.WaitOne ();						
						if      (pictureBox_Device.notAskedToBeDisposed.WaitOne (0,true))
						{pictureBox_Device.haveToReArrangeLayOut.Set ();}
						// to cancel Exclusively to Use PaintRelatedFunctions
						pictureBox_Device.tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex ();
					}
					continue;
				}
			}
		
			// to cancel AutoRunning_SetDisplayedDataRanges_Availabled
			sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex ();
		}
	
		/// <summary>
		/// Assigning the value it already has does nothing. A new value raises ItemChanged on the
		/// owning list at this object's index and marks the object modified, so the change is both
		/// shown and saved.
		/// </summary>
		public DetectorData.enum_PeakListViewFilters PeakListViewFilters
		{
			get {return this.peakListViewFilters;}
			set 
			{
				if (this.PeakListViewFilters==value) {return;}
				this.peakListViewFilters=value;
				this.OnRecordChanged ();
				this.MemberModified=true;
			}
		}
		/// <summary>
		/// Raises ListChangedType.ItemChanged on the owner list, giving this object's current
		/// position in it. Without an owner list no event is raised.
		/// </summary>
		public virtual void OnRecordChanged ()
		{
			if (this.OwnerList != null)
				this.OwnerList.OnRecordChanged (new System.ComponentModel.ListChangedEventArgs (System.ComponentModel.ListChangedType.ItemChanged, this.OwnerList.IndexOf (this)));   
		}
		internal virtual DetectorDataList OwnerList 
		{
			get{return this.ownerList;}
			set {this.ownerList=value;}
		}
		private DetectorDataList ownerList = null;

		/// <summary>
		/// Copies the detector conditioning and four groups of peak-search settings (noise levels,
		/// peak search, size filters and time filters) from another channel. A null source leaves
		/// everything unchanged.
		/// </summary>
		public void CopyFrom_PeakFilters_detectorData_first (DetectorData detectorData_first)
		{
			if (detectorData_first !=null)
			{
				this.detectorCondition.CopyFrom (detectorData_first.detectorCondition);
				this.pRCS.CopyFrom_NoiseLevels (detectorData_first.pRCS);
				this.pRCS.CopyFrom_PeakSearch (detectorData_first.pRCS);
				this.pRCS.CopyFrom_PeakSizeFilters (detectorData_first.pRCS);
				this.pRCS.CopyFrom_PeakTimeFilters (detectorData_first.pRCS);
			}
		}

		public int indexOfRawDetectorPointInDevice=-1;
		public int indexLatestUpdated_Response=-1;
		
		public Used_Device.enum_Usage usage=Used_Device.enum_Usage.DetectorData;

		/// <summary>
		/// Zero-based position within the parent. The parent is cast to DetectorDataList, so this
		/// property only works on a channel owned by such a list.
		/// </summary>
		public int IndexInList
		{
			get 
			{
				DetectorDataList dataList=(DetectorDataList)this.parent;
				return dataList.IndexOf (this);
			}
		}
		/// <summary>
		/// One-based form of the same position, used in log entries and export headers: the first
		/// channel reports 1.
		/// </summary>
		public int IndexInList_1_Based
		{
			get 
			{
				DetectorDataList dataList=(DetectorDataList)this.parent;
				return dataList.IndexOf (this)+1;
			}
		}
		

		public bool toUse_responseArrayList_DetectorPoint=false;
		/// <summary>
		/// Points as read from the device or from a file, with times in minutes (ImportRawData can
		/// convert seconds). Condition_RawData derives the conditioned list from it index by index,
		/// so once conditioning has run both lists have the same length.
		/// </summary>
		public DetectorPointList detectorPointList_Raw=null;
		public DetectorPointList detectorPointList_Conditioned=null; 
		public DetectorCondition detectorCondition=null;
		public PRCS pRCS=null;

		/// <summary>
		/// Every peak found or added for this channel. Filtered and searched views are built from
		/// it by RetrievePeakList_peakList_Filtered and hold the same peak objects.
		/// </summary>
		public PeakList peakList=null;
		/// <summary>
		/// Chooses which peaks the table and the export show: Filtered selects by the peak's
		/// function, and Searched selects peaks that have a standard component assigned.
		/// </summary>
		public enum_PeakListViewFilters peakListViewFilters=enum_PeakListViewFilters.Filtered;

		// Theses are not serialized
		public DetectorPointList detectorPointList_Raw_ReplayDemo=null;
		public DetectorPointList detectorPointList_Conditioned_ReplayDemo=null;
		public PeakList peakList_ReplayDemo=null;
		/// <summary>
		/// Although it sits in this group, this list, displayedObjectList and printModuleList are
		/// written by Serialize and read back by DeSerialize.
		/// </summary>
		public DisplayedCurveList displayedCurveList=null;
		public DisplayedObjectList displayedObjectList=null;
		public PrintModuleList printModuleList=null;
		/// <summary>
		/// UI controls bound to this channel. Any of them may be null or disposing, and every
		/// caller checks for that before posting to them.
		/// </summary>
		public DetectorCurve_UserControl detectorCurve_UserControl=null;
		public DetectorPeak_UserControl detectorPeak_UserControl=null;
		public NoiseLevels_PRCS_UserControl noiseLevels_PRCS_UserControl=null; 
		public PeakSizeFilters_PRCS_UserControl peakSizeFilters_PRCS_UserControl=null;
		public PeakTimeFilters_PRCS_UserControl peakTimeFilters_PRCS_UserControl=null;
		public PeakSearch_UserControl peakSearch_UserControl=null;
		public DetectorCondition_UserControl detectorCondition_UserControl=null;
		public Object deviceCurve_UserControl=null;
		// End these are not serialized
		
		public bool have_SetDisplayedDataRanges_DO_NoiseDetection=false;
		/// <summary>
		/// State for incremental noise detection. Initial_NoiseDetection resets these fields,
		/// DO_NoiseDetection advances index_DetectorPoint_NoiseDetection and fills noiseNodes, and
		/// Finalize_NoiseDetection copies the results into pRCS. For the two response fields, -1
		/// means not yet set; they track the range of maximum-node responses, which is used once to
		/// set the displayed range.
		/// </summary>
		public float max_Response_TotalBefore_SetDisplayedDataRanges=-1 ;
		public float min_Response_TotalBefore_SetDisplayedDataRanges=-1 ;
		public int index_DetectorPoint_NoiseDetection=0;
		public DetectorPointList noiseNodes=null;
		/// <summary>
		/// Defaults restored after each detection: amplitude 0.5, frequency 30 nodes per minute and
		/// drift 0.
		/// </summary>
		public float noiseAmplititude=0.5f;
		public float noiseFrequency=30; // 30/min
		public float baseLineDrift=0;

		/// <summary>
		/// Resumable peak-identification state. It holds the next conditioned index to examine, the
		/// peak being traced, and a finished peak held back as pending until the next one shows
		/// whether the two share a baseline.
		/// </summary>
		public int index_DetectorPoint_PI=0;
		public Peak curPeak_PI=null; // curretnPeak
		public Peak previousAcceptdPeak_PI=null; //for chech " if(this.curPeak.indexInMatrix_Begin > this.previousAcceptedPeak.indexInMatrix_End)
		public Peak pendingPeak_PI=null;
		/// <summary>
		/// Set when the first derivative turns negative inside a peak. The most negative slope seen
		/// afterwards decides when the tail has flattened enough to end the peak.
		/// </summary>
		public bool negativeValueDetected_der_First_0=false;
		public float minimumValue_Afetr_negativeValueDetected_der_First_0=0;
		/// <summary>
		/// Tracks a peak forced by a standard component's fixed time range. The status is None
		/// outside a range. It becomes HaveToBeInitialized when the current time enters a range,
		/// IsProgressing once the forced peak opens, and HaveToBeFinalized when the time reaches
		/// the range's baseline end. The variants ending in _pendingPeak_PI apply when the forced
		/// peak was first held as pending.
		/// </summary>
		public enum enum_newPeak_FixedTimeRange_Status {None,HaveToBeInitialized,
			IsProgressing,IsProgressing_FixedTimeRange_pendingPeak_PI,HaveToBeFinalized_IsProgressing_FixedTimeRange_pendingPeak_PI,
			HaveToBeFinalized};
		/// <summary>
		/// The standard component whose fixed range is active. It is reset to null together with
		/// the status whenever the status returns to None.
		/// </summary>
		public StdComponet stdComponet_FixedTimeRange=null;
		public enum_newPeak_FixedTimeRange_Status newPeak_FixedTimeRange_Status=enum_newPeak_FixedTimeRange_Status.None;
		/// <summary>
		/// True for a GPC sequence on an unknown sample when unknown standard components exist. In
		/// that mode free peaks are never made pending, and only fixed-range peaks are added.
		/// </summary>
		private bool onlyFor_stdComponetList_Unkown=false;

		/// <summary>
		/// Cap on filtered peaks added per detection. DO_PeakIdentification lowers it to 30 for GPC
		/// sequences, and the lower value stays on this object for later runs.
		/// </summary>
		private int peakList_CountLimit=2000;


		/// <summary>
		/// Serializes the three peak-identification stages. ImportRawData,
		/// UpdateDetectorSignalConditionning and UpdatePeakIdentification each take it after the
		/// list mutex.
		/// </summary>
		public Mutex toUse_DO_PeakIdentificationProcess=new Mutex ();
		/// <summary>
		/// Path read by both import methods. ImportRawData also records it in its log entry.
		/// </summary>
		public string importRawData_FilaPathName="";
		
		/// <summary>
		/// Signaled by default. While it is reset, new peaks are added through Add_Internal, and
		/// the peak and curve controls are not told about new peaks or range changes.
		/// </summary>
		public ManualResetEvent notIDCPI=new ManualResetEvent (true);

		/// <summary>
		/// With a Sequence ancestor, every list and settings object is created. Without one, only
		/// the display lists and the conditioned points exist, and the raw list, condition, pRCS,
		/// peak list and print modules stay null.
		/// </summary>
		public DetectorData (object parent)
			: base (parent)
		{
			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");
			if (sequence !=null)
			{
				this.detectorPointList_Raw=new DetectorPointList (this);
				this.detectorPointList_Raw.name="detectorPointList_Raw";
				this.detectorPointList_Conditioned=new DetectorPointList (this);
				this.detectorPointList_Conditioned.name="detectorPointList_Conditioned";
				this.detectorCondition=new DetectorCondition (this);
				this.pRCS=new PRCS (this);
				this.peakList=new PeakList ((object)this, PeakList.enum_Usage.Generic);
				this.displayedCurveList=new DisplayedCurveList (this);
				this.displayedObjectList=new DisplayedObjectList (this);
				// When notUsingDeSerialization is not signaled the object is being read back from
				// a stream, and its curves come from DeSerialize instead of being built here.
				if (!sequence.notUsingDeSerialization.WaitOne (0,true))
				{/*not to use Update_displayedCurveList () */}
				else
				{this.Update_displayedCurveList ();}
				this.printModuleList=new PrintModuleList (this);
				return;
			}
			else
			{
				this.displayedCurveList=new DisplayedCurveList (this);
				this.displayedObjectList=new DisplayedObjectList (this);
				this.detectorPointList_Conditioned=new DetectorPointList (this);
			}
		}
		/// <summary>
		/// Delegates to the print module list. It needs printModuleList, which only the Sequence
		/// branch of the constructor creates.
		/// </summary>
		public void CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject ()
		{
			this.printModuleList.CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject ();
		}
		/// <summary>
		/// Rebuilds the curve list under the list mutex: one curve per detector the sequence uses,
		/// plus one GPC calibration curve when the standards are in GPC use.
		/// </summary>
		public void Update_displayedCurveList ()
		{
			MainForm mainForm=(MainForm)this.Get_ParentObject ("MainForm");
			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			this.displayedCurveList.Clear ();
			// The list with this name belongs to the device monitor. Its time axis is fixed from 0
			// to DeviceMonitorCurve_UserControl.maximumTime instead of following the data.
			if (detectorDataList.name =="detectorDataList_DeviceMonitorCurve_UserControl_Load")
			{
				this.displayedCurveList.displayedTimeAxis.minimum=0;
				this.displayedCurveList.displayedTimeAxis.displayedBegin=0;
				this.displayedCurveList.displayedTimeAxis.maximum=(float)DeviceMonitorCurve_UserControl.maximumTime;
				this.displayedCurveList.displayedTimeAxis.displayedEnd=(float)DeviceMonitorCurve_UserControl.maximumTime;
			}

			for (int i=0;i<sequence.usedDetectorList.Count;i++)
			{
				DisplayedCurve displayedCurve=new DisplayedCurve (this.displayedCurveList);
				displayedCurve.axisText=mainForm.phraseList["response(mV)"] +","
					+mainForm.phraseList["Detector"] +":"
					+ (i+1).ToString ();
				displayedCurve.sourceObjectTypeName=this.GetType ().Name;
				displayedCurve.sourceIndex=i;

				displayedCurve.AxisColor=sequence.usedDetectorList[i].LineColor;
				displayedCurve.usage=DisplayedCurve.enum_Usages.DetectorCurve;
				// A very wide response range, so any real data fits inside the axis limits.
				displayedCurve.minimum=-10000000;
				displayedCurve.maximum=10000000;
				// Integer division makes i/2*2 equal to i only when i is even, so axes alternate
				// sides: i=0 left, i=1 right, i=2 left, i=3 right (3/2*2 is 2).
				if ((i/2*2)==i)
				{
					displayedCurve.AxisLocatedLeft=true;
				}
				else
				{
					displayedCurve.AxisLocatedLeft=false;
				}
				
				this.displayedCurveList.Add (displayedCurve);
			}
			// The calibration curve always goes on the right with a fixed range of -1 to 8, and it
			// gets no sourceIndex.
			if (sequence.standards.usage==Standards.enum_Usage.GPC)
			{
				DisplayedCurve displayedCurve_GPC=new DisplayedCurve (this.displayedCurveList);
				displayedCurve_GPC.axisText=mainForm.phraseList["GPC_Mp"];
				displayedCurve_GPC.sourceObjectTypeName=this.GetType ().Name;
				displayedCurve_GPC.AxisColor=Color.Black;
				displayedCurve_GPC.usage=DisplayedCurve.enum_Usages.DetectorCurve;
				displayedCurve_GPC.purpose=DisplayedCurve.enum_Purposes.GPC_CaliCurve;
				displayedCurve_GPC.minimum=-1f;
				displayedCurve_GPC.maximum=8f;
				displayedCurve_GPC.AxisLocatedLeft=false;

				this.displayedCurveList.Add (displayedCurve_GPC);
			}

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
		}
		/// <summary>
		/// Adds an overlay curve for a channel of another run; that channel is found later by
		/// detectorData_Compared.randomID. The side of its axis follows the curve's position in
		/// this list, so it can only be chosen after the Add.
		/// </summary>
		public void Add_DisplayedCurve_Compared (DetectorData detectorData_Compared,int indexInList_Source,
			Device.enum_DeviceType expectedDeviceType,object expectedDeviceSubType,string sampleRunName)
		{
			MainForm mainForm=(MainForm)this.Get_ParentObject ("MainForm");
			Sequence sequenceParempted=(Sequence)this.Get_ParentObject ("Sequence");

			DisplayedCurve displayedCurve_Source=detectorData_Compared.displayedCurveList[indexInList_Source];
			DisplayedCurve displayedCurve=new DisplayedCurve (this.displayedCurveList);
			displayedCurve.axisText=sampleRunName +","+ (indexInList_Source+1).ToString()+
				mainForm.phraseList["Channel"]+"("+mainForm.phraseList["Compared"] +")";
			displayedCurve.sourceObjectTypeName=this.GetType ().Name;
			displayedCurve.sourceRandomID=detectorData_Compared.randomID;
			displayedCurve.AxisColor=displayedCurve_Source.AxisColor;
			displayedCurve.usage=DisplayedCurve.enum_Usages.DetectorCurve;
			displayedCurve.purpose=DisplayedCurve.enum_Purposes.Compared;
			displayedCurve.peakDataDisplayed=false;
			displayedCurve.minimum=-10000000;
			displayedCurve.maximum=10000000;
			
			this.displayedCurveList.Add (displayedCurve);
			if ((displayedCurve.IndexInList/2*2)==displayedCurve.IndexInList)
			{
				displayedCurve.AxisLocatedLeft=true;
			}
			else
			{
				displayedCurve.AxisLocatedLeft=false;
			}

			// A source channel with no raw points still leaves its curve in the list; the user
			// only sees a warning.
			if (detectorData_Compared.detectorPointList_Raw.Count==0)
			{
			MessageBox.Show (mainForm.phraseList["No data available"] + ": "+displayedCurve.axisText);}
		}
		/// <summary>
		/// Removes compared curves and disposes their zoom buttons and scroll bar. The index steps
		/// back after RemoveAt so the element that moves into slot i is not skipped.
		/// </summary>
		public void ClearAll_DisplayedCurve_Compared ()
		{
			for (int i=0;i<this.displayedCurveList.Count;i++)
			{
				if (this.displayedCurveList[i].purpose ==DisplayedCurve.enum_Purposes.Compared)
				{
					// All three controls are disposed together, and the zoom-in button alone
					// decides whether they exist.
					if (this.displayedCurveList[i].simpleButton_ZoomIn!=null)
					{
						this.displayedCurveList[i].simpleButton_ZoomIn.Dispose ();
						this.displayedCurveList[i].simpleButton_ZoomIn=null;
	                
						this.displayedCurveList[i].simpleButton_ZoomOut.Dispose ();
						this.displayedCurveList[i].simpleButton_ZoomOut=null;
                    
						this.displayedCurveList[i].vScrollBar.Dispose ();
						this.displayedCurveList[i].vScrollBar=null;
					}

					this.displayedCurveList.RemoveAt (i);
					i--;
				}
			}
		}

		/// <summary>
		/// Device-monitor variant. It builds one curve per channel the device reports, coloured by
		/// channel index (0 blue, 1 brown, 2 magenta, 4 green-yellow, every other index black),
		/// with the same left/right axis alternation.
		/// </summary>
		public void Update_displayedCurveList (Device device)
		{
			MainForm mainForm=(MainForm)this.Get_ParentObject ("MainForm");		
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
        
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			this.displayedCurveList.Clear ();
			if (detectorDataList.name=="detectorDataList_DeviceMonitorCurve_UserControl_Load")
			{
				this.displayedCurveList.displayedTimeAxis.minimum=0;
				this.displayedCurveList.displayedTimeAxis.displayedBegin=0;
				this.displayedCurveList.displayedTimeAxis.maximum=(float)DeviceMonitorCurve_UserControl.maximumTime;
				this.displayedCurveList.displayedTimeAxis.displayedEnd=(float)DeviceMonitorCurve_UserControl.maximumTime;
			}

			int AvailableChannels=0;
			AvailableChannels=device.AvailableChannels;
			for (int i=0;i<AvailableChannels;i++)
			{
				DisplayedCurve displayedCurve=new DisplayedCurve (this.displayedCurveList);
				displayedCurve.axisText=mainForm.phraseList["response(mV)"] +","
					+mainForm.phraseList["Detector"] +":"
					+ (i+1).ToString ();
				displayedCurve.sourceObjectTypeName=this.GetType ().Name;
				displayedCurve.sourceIndex=i;
				if (i==0) 
				{displayedCurve.AxisColor=Color.Blue;}
				else if (i==1) 
				{displayedCurve.AxisColor=Color.Brown;}
				else if (i==2) 
				{displayedCurve.AxisColor=Color.Magenta;}
				else if (i==4) 
				{displayedCurve.AxisColor=Color.GreenYellow;}
				else
				{displayedCurve.AxisColor=Color.Black;}
				displayedCurve.minimum=-10000000;
				displayedCurve.maximum=10000000;
				if ((i/2*2)==i)
				{
					displayedCurve.AxisLocatedLeft=true;
				}
				else
				{
					displayedCurve.AxisLocatedLeft=false;
				}
				
				this.displayedCurveList.Add (displayedCurve);
			}

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
		}
		/// <summary>
		/// Longest raw-data time over the displayed curves. A Generic curve maps to the channel at
		/// its own position in detectorDataList, and a Compared curve to the run found by randomID.
		/// The GPC calibration curve uses its conditioned list instead. Returns 0 when no curve is
		/// displayed.
		/// </summary>
		public float GetMaximumTime_In_displayedCurveList_detectorPointList_Raw()
		{
			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");
			GUI_TimeProgram guiTimeProgram=(GUI_TimeProgram)this.Get_ParentObject ("GUI_TimeProgram");
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");

			float timeDuration=0;
			for (int i=0;i<this.displayedCurveList.Count;i++)
			{
				DisplayedCurve displayedCurve=this.displayedCurveList [i];
				if (!displayedCurve.CurveDisplayed) {continue;}
				
				DetectorData detectorData=null;
				if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Generic)
				{
					detectorData=(DetectorData)detectorDataList[displayedCurve.IndexInList];
				}
				else if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Compared)
				{
					detectorData=(DetectorData)guiTimeProgram.detectorDataList_Compared.GetDetectorData_RandomID
						(displayedCurve.sourceRandomID);
				}
				else if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.GPC_CaliCurve)
				{
					detectorData=(DetectorData)guiTimeProgram.detectorDataList_GPC_CaliCurve[0];
				}
				
				if (detectorData!=null)
				{
					if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Generic 
						|| displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Compared)
					{
						if (detectorData.detectorPointList_Raw.GetMaximumTime ()>timeDuration)
						{
							timeDuration=detectorData.detectorPointList_Raw.GetMaximumTime ();
						}
					}
					else if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.GPC_CaliCurve)
					{
						if (detectorData.detectorPointList_Conditioned.GetMaximumTime ()>timeDuration)
						{
							timeDuration=detectorData.detectorPointList_Conditioned.GetMaximumTime ();
						}
					}
				}
			}
			return timeDuration;
		}

		/// <summary>
		/// Same as above but on conditioned data, for a supplied list or this object's own. With
		/// limitedBy_sample_RunTime the result is at least the sample's RunTime in minutes: data
		/// ending at 12 min with a 15 min run returns 15, and data ending at 18 returns 18.
		/// </summary>
		public float GetMaximumTime_In_displayedCurveList_detectorPointList_Conditioned(
			DisplayedCurveList displayedCurveList,bool limitedBy_sample_RunTime)
		{
			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");
			GUI_TimeProgram guiTimeProgram=(GUI_TimeProgram)this.Get_ParentObject ("GUI_TimeProgram");
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");

			DisplayedCurveList displayedCurveList_Used=null;
			if (displayedCurveList !=null)
			{displayedCurveList_Used=displayedCurveList;}
			else
			{displayedCurveList_Used=this.displayedCurveList;}

			float timeDuration=0;
			for (int i=0;i<displayedCurveList_Used.Count;i++)
			{
				DisplayedCurve displayedCurve=displayedCurveList_Used [i];
				if (!displayedCurve.CurveDisplayed) {continue;}
				
				DetectorData detectorData=null;
				if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Generic)
				{
					detectorData=(DetectorData)detectorDataList[displayedCurve.IndexInList];
				}
				else if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Compared)
				{
					detectorData=(DetectorData)guiTimeProgram.detectorDataList_Compared.GetDetectorData_RandomID
						(displayedCurve.sourceRandomID);
				}
				else if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.GPC_CaliCurve)
				{
					detectorData=(DetectorData)guiTimeProgram.detectorDataList_GPC_CaliCurve[0];
				}
				if (  detectorData!=null 
					&& detectorData.detectorPointList_Conditioned.GetMaximumTime ()>timeDuration)
				{
					timeDuration=detectorData.detectorPointList_Conditioned.GetMaximumTime ();
				}
			}
			if (!limitedBy_sample_RunTime)
			{
				return timeDuration;
			}
			Sample sample=(Sample)this.Get_ParentObject ("Sample");
			if (sample==null)
			{
				return timeDuration;
			}
			if (timeDuration> (float)sample.RunTime.TotalMinutes)
			{
				return timeDuration;
			}
			return (float)sample.RunTime.TotalMinutes;
		}

		/// <summary>
		/// Lowest conditioned response over the displayed curves. It starts at 99999, which is
		/// returned unchanged when no curve is displayed.
		/// </summary>
		public float GetMinimumResponse_In_displayedCurveList_detectorPointList_Conditioned()
		{
			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");
			GUI_TimeProgram guiTimeProgram=(GUI_TimeProgram)this.Get_ParentObject ("GUI_TimeProgram");
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");

			float minReponse=99999;
			for (int i=0;i<this.displayedCurveList.Count;i++)
			{
				DisplayedCurve displayedCurve=this.displayedCurveList [i];
				if (!displayedCurve.CurveDisplayed) {continue;}
				DetectorData detectorData=null;
				if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Generic)
				{
					detectorData=(DetectorData)detectorDataList[displayedCurve.IndexInList];
				}
				else if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Compared)
				{
					detectorData=(DetectorData)guiTimeProgram.detectorDataList_Compared.GetDetectorData_RandomID
						(displayedCurve.sourceRandomID);
				}
				else if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.GPC_CaliCurve)
				{
					detectorData=(DetectorData)guiTimeProgram.detectorDataList_GPC_CaliCurve[0];
				}
				if (detectorData.detectorPointList_Conditioned.GetMinimumResponse() <minReponse)
				{
					minReponse=detectorData.detectorPointList_Conditioned.GetMinimumResponse();
				}
			}
			return minReponse;
		}
		/// <summary>
		/// Highest conditioned response over the displayed curves, starting from -99999, which is
		/// returned when no curve is displayed.
		/// </summary>
		public float GetMaximumResponse_In_displayedCurveList_detectorPointList_Conditioned()
		{
			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");
			GUI_TimeProgram guiTimeProgram=(GUI_TimeProgram)this.Get_ParentObject ("GUI_TimeProgram");
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");

			float maxReponse=-99999;
			for (int i=0;i<this.displayedCurveList.Count;i++)
			{
				DisplayedCurve displayedCurve=this.displayedCurveList [i];
				if (!displayedCurve.CurveDisplayed) {continue;}
				DetectorData detectorData=null;
				if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Generic)
				{
					detectorData=(DetectorData)detectorDataList[displayedCurve.IndexInList];
				}
				else if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Compared)
				{
					detectorData=(DetectorData)guiTimeProgram.detectorDataList_Compared.GetDetectorData_RandomID
						(displayedCurve.sourceRandomID);
				}
				else if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.GPC_CaliCurve)
				{
					detectorData=(DetectorData)guiTimeProgram.detectorDataList_GPC_CaliCurve[0];
				}
				if (detectorData.detectorPointList_Conditioned.GetMaximumResponse() >maxReponse)
				{
					maxReponse=detectorData.detectorPointList_Conditioned.GetMaximumResponse();
				}
			}
			return maxReponse;
		}

		/// <summary>
		/// Replaces this channel's data with numbers read from the text file at
		/// importRawData_FilaPathName. Numbers are taken in pairs, a time and then a response,
		/// whatever separates them. The method then conditions the data, sets run times, runs peak
		/// identification for LCGC sequences and refreshes the controls. The list mutex is held
		/// from clearing through peak identification.
		/// </summary>
		public void ImportRawData ()
		{
			MainForm mainForm=(MainForm)this.Get_ParentObject ("MainForm");
			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");

			// Set to SetToTrue for the whole import and returned to Normal near the end.
			this.SampleRun.memberModified_DetectionDemand=MBRObj.enum_memberModified_DetectionDemand.SetToTrue;

			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.updateProgressingControls_Delegate,
					new object[3] { DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.Clear, 0, ""});
			}

			DetectorDataList detectorDataList=(DetectorDataList)this.parent;
			detectorDataList.tobeExclusivelyUsed.WaitOne ();
     
			this.detectorPointList_Raw.Clear ();
			this.detectorPointList_Conditioned.Clear ();
			this.peakList.Clear ();

			this.detectorPointList_Raw.isMemberClearedOnIdle.Reset ();
			this.detectorPointList_Conditioned.isMemberClearedOnIdle.Reset ();
			this.peakList.isMemberClearedOnIdle.Reset ();
     
			// FileShare.ReadWrite lets the file be opened even while another process has it open
			// for writing. The whole file is read into one string before parsing.
			FileStream fileSTream = new FileStream(importRawData_FilaPathName,FileMode.Open,
				FileAccess.Read, FileShare.ReadWrite);
			StreamReader reader =new StreamReader(fileSTream);
			bool getTimeValue=false;
			float timeValue=0;
			string reader_String=reader.ReadToEnd ();
    
			// Takes the list mutex again. This thread already owns it, so the nested wait on the
			// Mutex returns at once, and the callee's release leaves the outer hold in place.
			this.Initial_IntervalStorrings ();

			// Character-level parser state. mainPart_ContainsPlus records that the number has a
			// sign, and mainPart_ContainsMinus that it has a decimal point; the exponent flags do
			// the same for the part after E. A number is complete when a character cannot extend
			// it, and convertedString then holds its text.
			int i=0;
			enum_RawDataTextParsingStatus rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None ;
			string parsingChar="";
			string mainPartString="";
			bool mainPart_ContainsPlus=false;
			bool mainPart_ContainsMinus=false;
			string exponentialPartString="";
			bool exponentialPart_ContainsPlus=false;
			bool exponentialPart_ContainsMinus=false;
			string convertedString="";
			bool completedto_ConvertedString_ForConversion=false;
			int preSamplingPercent=0;
			int curSamplingPercent=0;
			// For the text 0.5,12.3 followed by a newline, the comma ends 0.5 (a time) and the
			// newline ends 12.3 (its response), which adds the point (0.5, 12.3). For 1.5E-3
			// followed by a space, the parser passes through ExpPart and converts 1.5 joined with
			// E-3.
			while (i<reader_String .Length) 
			{
				char parsingChar_Original=(char)reader_String[i];
				parsingChar=parsingChar_Original.ToString ();
				// A sign starts a number when idle, or ends the current number and starts the next.
				if (parsingChar=="+" || parsingChar=="-")
				{
					if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.None)
					{
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.MainPart;
						mainPartString=mainPartString+parsingChar;
						mainPart_ContainsPlus=true;
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.MainPart)
					{
						// like "12.2+"
						if (!mainPart_ContainsPlus && !mainPart_ContainsMinus)
						{
							// An unsigned number without a point ends at a sign, and that sign
							// starts the next number while the status stays MainPart. For 12-3
							// this yields 12 and then -3.
							convertedString=mainPartString;
							completedto_ConvertedString_ForConversion=true;
							mainPart_ContainsPlus=true;
							mainPartString=parsingChar;
						}
						// like "12.+2+"
						else 
						{
							// A number that already has a sign or a point also ends at a new sign,
							// which starts the next number. If only a lone sign or point had been
							// collected, that fragment is simply dropped.
							if (mainPartString !="." && mainPartString !="+" && mainPartString !="-")//"12.+2+"
							{
								convertedString=mainPartString;
								completedto_ConvertedString_ForConversion=true;
							}
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.MainPart;
							mainPartString=parsingChar;
							mainPart_ContainsPlus=true;
							mainPart_ContainsMinus=false;
						}
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.ExpPart)
					{
						// In the exponent only the first sign is accepted. A second sign ends the
						// number and returns to None, so that sign does not start the next number.
						if (!exponentialPart_ContainsPlus && !exponentialPart_ContainsMinus)
						{
							exponentialPart_ContainsPlus=true;
							exponentialPartString=exponentialPartString+parsingChar;
						}
							// like "12.+2+"
						else 
						{
							if (exponentialPartString !="." && exponentialPartString !="+" && exponentialPartString !="-")//"12.+2+"
							{
								convertedString=mainPartString+exponentialPartString;
								completedto_ConvertedString_ForConversion=true;
							}
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
							mainPartString="";
							mainPart_ContainsPlus=false;
							mainPart_ContainsMinus=false;
						}
					}
					
				}
				else if (parsingChar==".")
				{
					// A leading point starts a number, as in .5; here mainPart_ContainsMinus is
					// the flag for the point.
					if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.None)
					{
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.MainPart;
						mainPartString=mainPartString+parsingChar;
						mainPart_ContainsMinus=true;
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.MainPart)
					{
						// like "12.2."
						if (!mainPart_ContainsMinus)
						{
							mainPart_ContainsMinus=true;
							mainPartString=mainPartString+parsingChar;
						}
							// like "12..2."
						else 
						{
							// A second point ends the number: 12.2.5 yields 12.2, and the 5 then
							// starts a new number.
							if (mainPartString !="." && mainPartString !="+" && mainPartString !="-")//"12.+2+"
							{
								convertedString=mainPartString;
								completedto_ConvertedString_ForConversion=true;
							}
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
							mainPartString="";
							mainPart_ContainsPlus=false;
							mainPart_ContainsMinus=false;
						}
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.ExpPart)
					{
						if (!exponentialPart_ContainsMinus)
						{
							exponentialPart_ContainsMinus=true;
							exponentialPartString=exponentialPartString+parsingChar;
						}
							// like "12.+2+"
						else 
						{
							if (exponentialPartString !="." && exponentialPartString !="+" && exponentialPartString !="-")//"12.+2+"
							{
								convertedString=mainPartString+exponentialPartString;
								completedto_ConvertedString_ForConversion=true;
							}
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
							mainPartString="";
							mainPart_ContainsPlus=false;
							mainPart_ContainsMinus=false;
						}
					}
				}
				else if (parsingChar=="E" || parsingChar=="e")
				{
					// An E with no number before it, or after a lone sign or point, is ignored and
					// resets the state.
					if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.None)
					{
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
						mainPartString="";
						mainPart_ContainsPlus=false;
						mainPart_ContainsMinus=false;
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.MainPart)
					{
						// After a real number, E switches to ExpPart. The exponent text starts
						// with the E itself, so convertedString is the main part followed by the
						// exponent.
						if (mainPartString !="." && mainPartString !="+" && mainPartString !="-")
						{
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.ExpPart;
							exponentialPartString=parsingChar;
							exponentialPart_ContainsPlus=false;
							exponentialPart_ContainsMinus=false;
						}
						else
						{
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
							mainPartString="";
							mainPart_ContainsPlus=false;
							mainPart_ContainsMinus=false;
						}
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.ExpPart)
					{
						// A second E ends the number with the exponent collected so far; 1E2E
						// converts 1E2.
						if (exponentialPartString !="." && exponentialPartString !="+" && exponentialPartString !="-")
						{
							convertedString=mainPartString+exponentialPartString;
							completedto_ConvertedString_ForConversion=true;
						}
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
						mainPartString="";
						mainPart_ContainsPlus=false;
						mainPart_ContainsMinus=false;
					}
				}
				else if (Char.IsDigit (parsingChar_Original))
				{
					if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.None)
					{
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.MainPart;
						mainPartString=mainPartString+parsingChar;
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.MainPart)
					{
						mainPartString=mainPartString+parsingChar;
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.ExpPart)
					{
						exponentialPartString=exponentialPartString+parsingChar;
					}
				}
				else
				{
					// Any other character acts as a separator. It completes the current number
					// unless only a sign or point was collected.
					if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.None)
					{
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
						mainPartString="";
						mainPart_ContainsPlus=false;
						mainPart_ContainsMinus=false;
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.MainPart)
					{
						if (mainPartString !="." && mainPartString !="+" && mainPartString !="-")
						{
							convertedString=mainPartString;
							completedto_ConvertedString_ForConversion=true;
						}
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
						mainPartString="";
						mainPart_ContainsPlus=false;
						mainPart_ContainsMinus=false;
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.ExpPart)
					{
						if (exponentialPartString !="." && exponentialPartString !="+" && exponentialPartString !="-")
						{
							convertedString=mainPartString+exponentialPartString;
							completedto_ConvertedString_ForConversion=true;
						}
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
						mainPartString="";
						mainPart_ContainsPlus=false;
						mainPart_ContainsMinus=false;
					}
				}
    
				// Each completed number is converted. On failure the reader, the file, interval
				// storing and the list mutex are all released before the exception is rethrown, so
				// nothing stays locked or open.
				if (completedto_ConvertedString_ForConversion)
				{
					float newValue;
					try {newValue=(float)Convert.ToDouble (convertedString);}
					catch
					{
						reader.Close ();
						fileSTream.Close ();
						this.CloseIntervalStorrings ();
						detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
						throw;
					}

					// Values alternate, first a time and then a response. A trailing time with no
					// response after it is discarded.
					if (!getTimeValue)
					{
						timeValue=newValue;
						getTimeValue=true;
					}
					else
					{
						DetectorPoint detectorPoint =new DetectorPoint (detectorPointList_Raw,timeValue,newValue);
						this.detectorPointList_Raw.Add (detectorPoint);
						getTimeValue=false;

						// Progress is the parse position as a percentage, reported once per
						// multiple of 10 from 10 upward. At 20% of the text the control shows
						// Percent Remained: 80.
						preSamplingPercent=(int)(Math.Round ((float)i/(float)reader_String.Length*100,0));
						if (curSamplingPercent!=preSamplingPercent && preSamplingPercent>=10
							&& preSamplingPercent/10*10== preSamplingPercent) 
						{
							string processingStatus="Percent Remained: "+ (100-preSamplingPercent).ToString();
							if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
								&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
							{
								Threadings.BeginInvoke (this.detectorCurve_UserControl,
									this.detectorCurve_UserControl.updateProgressingControls_Delegate,
									new object[3] {DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.ProgressPercent, preSamplingPercent, processingStatus});
							}
							curSamplingPercent=preSamplingPercent;
						}
					}
					convertedString="";
					completedto_ConvertedString_ForConversion=false;
				}
				i++;
			}
			// A number still being collected when the text ends is never converted, so the last
			// value needs a separator after it to be read.
			reader.Close ();
			fileSTream.Close ();

			// Unit check: if any of the first 30 points has a time above 1, the user is asked
			// whether times are in seconds. On Yes every time is divided by 60 (90 s becomes 1.5
			// min). One answer covers the whole list.
			for (int j=0;j<this.detectorPointList_Raw.Count;j++)
			{
				if (this.detectorPointList_Raw[j].Time >1 && j<30)
				{
					if (MessageBox.Show (mainForm.phraseList["Is Second the time uint of your source data"],"",MessageBoxButtons.YesNo)!=DialogResult.Yes)
						break;
					for (int k=0;k<this.detectorPointList_Raw.Count;k++)
					{
						this.detectorPointList_Raw[k].Time=this.detectorPointList_Raw[k].Time/60;
					}
					break;
				}
			}
			// The conditioned list was cleared above, so conditioning takes its first-pass path
			// over every point.
			this.Condition_RawData ();
			Sample sample=(Sample)this.Get_ParentObject ("Sample");
			// The sample's RunTime becomes the longest conditioned time among the displayed
			// curves. It is not limited by the old RunTime.
			float time=this.GetMaximumTime_In_displayedCurveList_detectorPointList_Conditioned
				(this.displayedCurveList,false);
			sample.RunTime=TimeSpan.FromMinutes (time);

			// Peaks are detected on import only for LCGC sequences. The list mutex is still held
			// at this point, and the peak mutex is taken after it.
			if (sequence.standards.usage==Standards.enum_Usage.LCGC)
			{
				this.toUse_DO_PeakIdentificationProcess.WaitOne ();
				this.Initial_DO_PeakIdentification ();
				this.DO_PeakIdentification();
				this.Finallize_DO_PeakIdentification();

				this.toUse_DO_PeakIdentificationProcess.ReleaseMutex();
			}
			// Interval storing, opened before parsing, is closed before the list mutex is
			// released.
			this.CloseIntervalStorrings ();

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
			// Other channels of this run get their displayed ranges reset first, and this
			// channel's own control is updated last.
			for (int j=0;j<detectorDataList.Count;j++)
			{
				DetectorData detectorData_Other=detectorDataList[j];
				if (detectorData_Other !=this 
					&& this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
					&& detectorData_Other.detectorCurve_UserControl!=null && !detectorData_Other.detectorCurve_UserControl.Disposing)
				{
					Threadings.BeginInvoke (detectorData_Other.detectorCurve_UserControl,
						detectorData_Other.detectorCurve_UserControl.initialDisplayedRanges_Delegate, new object[0]);
				}
			}

			// 要放在最后, detectorCurve_UserControl.initialDisplayedRanges ();要费些时间，让上面的有空的时间bedone
			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.updateProgressingControls_Delegate,
					new object[3] {DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.Dispose, 0, ""});

				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.initialDisplayedRanges_Delegate, new object[0]);
			}
			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorPeak_UserControl !=null && !this.detectorPeak_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorPeak_UserControl,
					this.detectorPeak_UserControl.update_peakList_Filtered_Delegate,
					new object[3] {DetectorPeak_UserControl.enum_Update_peakList_Filtered_Purposes.
									   Retrieve_PeakList_Filtered,  null,-1});
			}

			// SampleRun.RunTime follows the last raw point, which can differ from the conditioned
			// maximum used for the sample above.
			if (this.detectorPointList_Raw.Count>0)
			{
				this.SampleRun.RunTime=TimeSpan.FromMinutes
					(this.detectorPointList_Raw [this.detectorPointList_Raw.Count-1].Time);
				this.SampleRun.TimeRun=(float)this.SampleRun.RunTime.TotalMinutes;
			}

			this.SampleRun.memberModified_DetectionDemand=MBRObj.enum_memberModified_DetectionDemand.Normal;
			this.SampleRun.MemberModified =true;
			this.SampleRun.MemberModified_InIndependentFiles=true;
            
			sequence.CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage (this);

			SampleRun sampleRun=(SampleRun)this.Get_ParentObject ("SampleRun");
			// The log entry names the sample, the 1-based run and channel numbers, and the source
			// file.
			sequence.AddModiLog (DetectorData.enum_ModiLog_Type.DetectorData_ImportRawData.ToString() ,
				sample.Name+"-" + sampleRun.IndexInList_1_Based.ToString()+"-" +this.IndexInList_1_Based.ToString()+ ", from: "+this.importRawData_FilaPathName);
		}
		/// <summary>
		/// Uses the same parser but fills only detectorPointList_Raw. It takes no mutex and does no
		/// conditioning, progress reporting or unit check. A conversion failure propagates out of
		/// the method.
		/// </summary>
		public void ImportRawData_Simplfied ()
		{
			this.detectorPointList_Raw.Clear ();

			FileStream fileSTream = new FileStream(this.importRawData_FilaPathName,FileMode.Open,
				FileAccess.Read, FileShare.ReadWrite);
			StreamReader reader =new StreamReader(fileSTream);
			bool getTimeValue=false;
			float timeValue=0;
			string  reader_String=reader.ReadToEnd ();

			int i=0;
			enum_RawDataTextParsingStatus rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None ;
			string parsingChar="";
			string mainPartString="";
			bool mainPart_ContainsPlus=false;
			bool mainPart_ContainsMinus=false;
			string exponentialPartString="";
			bool exponentialPart_ContainsPlus=false;
			bool exponentialPart_ContainsMinus=false;
			string convertedString="";
			bool completedto_ConvertedString_ForConversion=false;
			while (i<reader_String .Length) 
			{
				char parsingChar_Original=(char)reader_String[i];
				parsingChar=parsingChar_Original.ToString ();
				if (parsingChar=="+" || parsingChar=="-")
				{
					if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.None)
					{
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.MainPart;
						mainPartString=mainPartString+parsingChar;
						mainPart_ContainsPlus=true;
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.MainPart)
					{
						// like "12.2+"
						if (!mainPart_ContainsPlus && !mainPart_ContainsMinus)
						{
							convertedString=mainPartString;
							completedto_ConvertedString_ForConversion=true;
							mainPart_ContainsPlus=true;
							mainPartString=parsingChar;
						}
						// like "12.+2+"
						else 
						{
							if (mainPartString !="." && mainPartString !="+" && mainPartString !="-")//"12.+2+"
							{
								convertedString=mainPartString;
								completedto_ConvertedString_ForConversion=true;
							}
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.MainPart;
							mainPartString=parsingChar;
							mainPart_ContainsPlus=true;
							mainPart_ContainsMinus=false;
						}
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.ExpPart)
					{
						if (!exponentialPart_ContainsPlus && !exponentialPart_ContainsMinus)
						{
							exponentialPart_ContainsPlus=true;
							exponentialPartString=exponentialPartString+parsingChar;
						}
							// like "12.+2+"
						else 
						{
							if (exponentialPartString !="." && exponentialPartString !="+" && exponentialPartString !="-")//"12.+2+"
							{
								convertedString=mainPartString+exponentialPartString;
								completedto_ConvertedString_ForConversion=true;
							}
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
							mainPartString="";
							mainPart_ContainsPlus=false;
							mainPart_ContainsMinus=false;
						}
					}
					
				}
				else if (parsingChar==".")
				{
					if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.None)
					{
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.MainPart;
						mainPartString=mainPartString+parsingChar;
						mainPart_ContainsMinus=true;
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.MainPart)
					{
						// like "12.2."
						if (!mainPart_ContainsMinus)
						{
							mainPart_ContainsMinus=true;
							mainPartString=mainPartString+parsingChar;
						}
							// like "12..2."
						else 
						{
							if (mainPartString !="." && mainPartString !="+" && mainPartString !="-")//"12.+2+"
							{
								convertedString=mainPartString;
								completedto_ConvertedString_ForConversion=true;
							}
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
							mainPartString="";
							mainPart_ContainsPlus=false;
							mainPart_ContainsMinus=false;
						}
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.ExpPart)
					{
						if (!exponentialPart_ContainsMinus)
						{
							exponentialPart_ContainsMinus=true;
							exponentialPartString=exponentialPartString+parsingChar;
						}
							// like "12.+2+"
						else 
						{
							if (exponentialPartString !="." && exponentialPartString !="+" && exponentialPartString !="-")//"12.+2+"
							{
								convertedString=mainPartString+exponentialPartString;
								completedto_ConvertedString_ForConversion=true;
							}
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
							mainPartString="";
							mainPart_ContainsPlus=false;
							mainPart_ContainsMinus=false;
						}
					}
				}
				else if (parsingChar=="E" || parsingChar=="e")
				{
					if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.None)
					{
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
						mainPartString="";
						mainPart_ContainsPlus=false;
						mainPart_ContainsMinus=false;
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.MainPart)
					{
						if (mainPartString !="." && mainPartString !="+" && mainPartString !="-") 
						{
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.ExpPart;
							exponentialPartString=parsingChar;
							exponentialPart_ContainsPlus=false;
							exponentialPart_ContainsMinus=false;
						}
						else
						{
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
							mainPartString="";
							mainPart_ContainsPlus=false;
							mainPart_ContainsMinus=false;
						}
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.ExpPart)
					{
						if (exponentialPartString !="." && exponentialPartString !="+" && exponentialPartString !="-")
						{
							convertedString=mainPartString+exponentialPartString;
							completedto_ConvertedString_ForConversion=true;
						}
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
						mainPartString="";
						mainPart_ContainsPlus=false;
						mainPart_ContainsMinus=false;
					}
				}
				else if (Char.IsDigit (parsingChar_Original))
				{
					if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.None)
					{
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.MainPart;
						mainPartString=mainPartString+parsingChar;
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.MainPart)
					{
						mainPartString=mainPartString+parsingChar;
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.ExpPart)
					{
						exponentialPartString=exponentialPartString+parsingChar;
					}
				}
				else
				{
					if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.None)
					{
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
						mainPartString="";
						mainPart_ContainsPlus=false;
						mainPart_ContainsMinus=false;
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.MainPart)
					{
						if (mainPartString !="." && mainPartString !="+" && mainPartString !="-")
						{
							convertedString=mainPartString;
							completedto_ConvertedString_ForConversion=true;
						}
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
						mainPartString="";
						mainPart_ContainsPlus=false;
						mainPart_ContainsMinus=false;
					}
					else if (rawDataTextParsingStatus==enum_RawDataTextParsingStatus.ExpPart)
					{
						if (exponentialPartString !="." && exponentialPartString !="+" && exponentialPartString !="-")
						{
							convertedString=mainPartString+exponentialPartString;
							completedto_ConvertedString_ForConversion=true;
						}
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
						mainPartString="";
						mainPart_ContainsPlus=false;
						mainPart_ContainsMinus=false;
					}
				}
    
				if (completedto_ConvertedString_ForConversion)
				{
					float newValue=(float)Convert.ToDouble (convertedString);

					if (!getTimeValue)
					{
						timeValue=newValue;
						getTimeValue=true;
					}
					else
					{
						DetectorPoint detectorPoint =new DetectorPoint (this.detectorPointList_Raw,timeValue,newValue);
						this.detectorPointList_Raw.Add (detectorPoint);
						getTimeValue=false;
					}
					convertedString="";
					completedto_ConvertedString_ForConversion=false;
				}
				i++;
			}
			reader.Close ();
			fileSTream.Close ();
		}
		/// <summary>
		/// Writes this channel's conditioned points, not the raw ones, as time and response rounded
		/// to 3 and 4 decimals. Three header lines come first: the sequence, the
		/// sample/section/channel, and a blank line. ASCII output creates or overwrites
		/// filePathName. The spreadsheet variant fills the first worksheet of a new workbook
		/// through COM late binding.
		/// </summary>
		public void ExportRawData_Txt(string filePathName,GenericIOs.enum_FileFormats fileFormat)
		{
			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");
			Sample sample=(Sample)this.Get_ParentObject ("Sample");
			SampleRun sampleRun=(SampleRun)this.Get_ParentObject ("SampleRun");
			GUI_TimeProgram guiTimeProgram=(GUI_TimeProgram)this.Get_ParentObject ("GUI_TimeProgram");
			MainForm mainForm =(MainForm)this.Get_ParentObject ("MainForm");

			System.IO.Stream stream=null;
			StreamWriter writer=null;

			object excelObj = new Object();
			object eWorkbooks = new Object();
			object books = new Object();
			object excelWorksheets = new Object();
			object excelWorksheet = new Object();
			System.Type excelObjType;
			if (fileFormat==GenericIOs.enum_FileFormats.ASCII)
			{
				try
				{
					// If the file cannot be opened, a message box shows the error and the export
					// ends with nothing written.
					stream = new FileStream(filePathName, FileMode.Create, FileAccess.Write, FileShare.Read);
					writer = new StreamWriter(stream);
				}
				catch(Exception e)
				{
					string errorInfo="Error: ";
					errorInfo=errorInfo+e.Message; 
					errorInfo=errorInfo+" Line: ";
					errorInfo=errorInfo+e.Source;
					MessageBox.Show(errorInfo,"Error");
					return;
				}
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Excel)
			{
				try
				{
					// The automation object is created from its ProgID and driven only through
					// InvokeMember, so no interop assembly is needed. Any failure here shows a
					// message and ends the export.
					excelObjType = System.Type.GetTypeFromProgID("Excel.Application");
					excelObj = Activator.CreateInstance(excelObjType);
					eWorkbooks= excelObj.GetType().InvokeMember("Workbooks",BindingFlags.GetProperty, null,excelObj,null);
					books=eWorkbooks.GetType().InvokeMember("Add",BindingFlags.InvokeMethod, null,eWorkbooks,null);
					excelWorksheets=books.GetType().InvokeMember("Worksheets",BindingFlags.GetProperty, null,books,null);
					excelWorksheet=excelWorksheets.GetType().InvokeMember("Item",BindingFlags.GetProperty, null,excelWorksheets,new object[1]{1});
				}
				catch(Exception e)
				{
					string errorInfo="Error: ";
					errorInfo=errorInfo+e.Message; 
					errorInfo=errorInfo+" Line: ";
					errorInfo=errorInfo+e.Source;
					MessageBox.Show(errorInfo,"Error");
					return;
				}
			}

			string excelCellString="";
			int lastStandardCellRowIndex=-1;
			excelCellString=mainForm.phraseList["Export Data"] +": ";
			
			excelCellString=excelCellString+mainForm.phraseList["Sequence"] +mainForm.phraseList["Name"] 
				+": "+sequence.Name ;
			// Row counter for the spreadsheet. ASCII output ignores it and simply writes lines in
			// order.
			lastStandardCellRowIndex++;
			if (fileFormat==GenericIOs.enum_FileFormats.ASCII)
			{
				writer.WriteLine("{0}",excelCellString);
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Excel)
			{
				// WriteExcelCell receives the column index and then the row index: column 0 holds
				// the headers and times, and column 1 the responses.
				GenericIOs.WriteExcelCell (excelWorksheet,0,lastStandardCellRowIndex,excelCellString);
			}

			excelCellString=mainForm.phraseList["Sample"]+mainForm.phraseList["Name"] +": "+ sample.Name;
			excelCellString=excelCellString+"(" +sampleRun.IndexInList_1_Based.ToString ()+")";
			if (guiTimeProgram !=null)
			{excelCellString=excelCellString+", " +mainForm.phraseList["Section"] +"(" + guiTimeProgram.IndexInList_1_Based+")";}
			excelCellString=excelCellString +", " +mainForm.phraseList["Channel"]+": " + this.IndexInList_1_Based.ToString();
			lastStandardCellRowIndex++;
			if (fileFormat==GenericIOs.enum_FileFormats.ASCII)
			{
				writer.WriteLine("{0}",excelCellString);
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Excel)
			{
				GenericIOs.WriteExcelCell (excelWorksheet,0,lastStandardCellRowIndex,excelCellString);
			}

			excelCellString="";
			lastStandardCellRowIndex++;
			if (fileFormat==GenericIOs.enum_FileFormats.ASCII)
			{
				writer.WriteLine("{0}",excelCellString);
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Excel)
			{
				GenericIOs.WriteExcelCell (excelWorksheet,0,lastStandardCellRowIndex,excelCellString);
			}

			if (fileFormat==GenericIOs.enum_FileFormats.ASCII)
			{
				for (int i=0;i<this.detectorPointList_Conditioned.Count;i++)
				{
					writer.WriteLine("{0}, {1}",
						Math.Round (this.detectorPointList_Conditioned[i].Time,3),Math.Round(this.detectorPointList_Conditioned[i].Response,4));
				}
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Excel)
			{
				for (int i=0;i<this.detectorPointList_Conditioned.Count;i++)
				{
					lastStandardCellRowIndex++;
					GenericIOs.WriteExcelCell (excelWorksheet,0,lastStandardCellRowIndex,
						Convert.ToString(Math.Round (this.detectorPointList_Conditioned[i].Time,3)));
					GenericIOs.WriteExcelCell (excelWorksheet,1,lastStandardCellRowIndex,
						Convert.ToString(Math.Round(this.detectorPointList_Conditioned[i].Response,4)));
				}
			}

			if (fileFormat==GenericIOs.enum_FileFormats.ASCII)
			{
				writer.Close();
				stream.Close();
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Excel)
			{
				excelObj.GetType().InvokeMember("Visible",BindingFlags.SetProperty,null,excelObj,new object[1]{true});
				// Makes the application visible and sets UserControl, so the user takes over the
				// open workbook.
				excelObj.GetType().InvokeMember("UserControl",BindingFlags.SetProperty,null,excelObj,new object[1]{true});
			}
		}
		/// <summary>
		/// Writes the peak table for the chosen view filter, with one column per selected property.
		/// ASCII and spreadsheet output are written row by row. The
		/// Check_ToExportSearchedPeaksFile_While_SampleDataCollected format instead builds one text
		/// block with CRLF line ends and hands it to instrumentServer. In that mode reportString is
		/// only ever appended to, never cleared.
		/// </summary>
		public void Export_peakList
			(string filePathName,GenericIOs.enum_FileFormats fileFormat,DisplayedPeakPropertyList displayedPeakPropertyList,
			ref InstrumentServer instrumentServer,string dataFolder,int howManySamplesDataInADataFile ,
			DetectorData.enum_PeakListViewFilters peakListViewFilters)
		{
			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");
			Sample sample=(Sample)this.Get_ParentObject ("Sample");
			SampleRun sampleRun=(SampleRun)this.Get_ParentObject ("SampleRun");
			GUI_TimeProgram guiTimeProgram=(GUI_TimeProgram)this.Get_ParentObject ("GUI_TimeProgram");
			MainForm mainForm =(MainForm)this.Get_ParentObject ("MainForm");

			System.IO.Stream stream=null;
			StreamWriter writer=null;

			object excelObj = new Object();
			object eWorkbooks = new Object();
			object books = new Object();
			object excelWorksheets = new Object();
			object excelWorksheet = new Object();
			System.Type excelObjType;
			if (fileFormat==GenericIOs.enum_FileFormats.ASCII)
			{
				// Unlike ExportRawData_Txt, this file open is not inside a try block, so an IO
				// error reaches the caller.
				stream = new FileStream(filePathName, FileMode.Create, FileAccess.Write, FileShare.Read);
				writer = new StreamWriter(stream);
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Excel)
			{
				try
				{
					excelObjType = System.Type.GetTypeFromProgID("Excel.Application");
					excelObj = Activator.CreateInstance(excelObjType);
					eWorkbooks= excelObj.GetType().InvokeMember("Workbooks",BindingFlags.GetProperty, null,excelObj,null);
					books=eWorkbooks.GetType().InvokeMember("Add",BindingFlags.InvokeMethod, null,eWorkbooks,null);
					excelWorksheets=books.GetType().InvokeMember("Worksheets",BindingFlags.GetProperty, null,books,null);
					excelWorksheet=excelWorksheets.GetType().InvokeMember("Item",BindingFlags.GetProperty, null,
						excelWorksheets,new object[1]{1});
				}
				catch(Exception e)
				{
					string errorInfo="Error: ";
					errorInfo=errorInfo+e.Message; 
					errorInfo=errorInfo+" Line: ";
					errorInfo=errorInfo+e.Source;
					MessageBox.Show(errorInfo,"Error");
					return;
				}
			}

			string reportString="";
			int reportCellRowIndex=-1;
			reportString=mainForm.phraseList["Export Data"] +": ";
			
			reportString=reportString+mainForm.phraseList["Sequence"] +mainForm.phraseList["Name"] 
				+": "+sequence.Name;
			reportCellRowIndex++;
			if (fileFormat==GenericIOs.enum_FileFormats.ASCII)
			{
				writer.WriteLine("{0}",reportString);
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected)
			{
				reportString=reportString+"\r\n";
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Excel)
			{
				GenericIOs.WriteExcelCell (excelWorksheet,0,reportCellRowIndex,reportString);
			}
            
			if (fileFormat==GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected)
			{
				reportString=reportString+mainForm.phraseList["Sample"]
					+mainForm.phraseList["Name"] +": "+ sample.Name;
			}
			else
			{
				reportString=mainForm.phraseList["Sample"]
					+mainForm.phraseList["Name"] +": " +  sample.Name ;            
			}
			reportString=reportString+ "(" +sampleRun.IndexInList_1_Based.ToString ()+")";
			if (guiTimeProgram !=null)
			{reportString=reportString+", " +mainForm.phraseList["Section"] +"(" + guiTimeProgram.IndexInList_1_Based+")";}
			reportString=reportString +", " +mainForm.phraseList["Channel"]+": " + this.IndexInList_1_Based.ToString();
			// Timestamp as year/month/day-hour:minute:second, with each field below 10 padded to
			// two digits (5 becomes 05).
			System.DateTime dt4str=System.DateTime.Now;
			string partString4str="";
			string dtString4str=dt4str.Year.ToString();
			partString4str=dt4str.Month.ToString();
			if (partString4str.Length==1)
				partString4str="0"+partString4str;
			dtString4str=dtString4str+"/"+partString4str;
			partString4str=dt4str.Day.ToString() ;
			if (partString4str.Length==1)
				partString4str="0"+partString4str;
			dtString4str=dtString4str+"/"+partString4str;
			partString4str=dt4str.Hour.ToString();
			if (partString4str.Length==1)
				partString4str="0"+partString4str;
			dtString4str=dtString4str+"-"+partString4str;
			partString4str=dt4str.Minute.ToString();
			if (partString4str.Length==1)
				partString4str="0"+partString4str;
			dtString4str=dtString4str+":"+partString4str;
			partString4str=dt4str.Second.ToString() ;
			if (partString4str.Length==1)
				partString4str="0"+partString4str;
			dtString4str=dtString4str+":"+partString4str;
			reportString=reportString +", " +dtString4str;
			reportCellRowIndex++;
			if (fileFormat==GenericIOs.enum_FileFormats.ASCII)
			{
				writer.WriteLine("{0}",reportString);
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected)
			{
				reportString=reportString+"\r\n";
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Excel)
			{
				GenericIOs.WriteExcelCell (excelWorksheet,0,reportCellRowIndex,reportString);
			}
                
			if (fileFormat==GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected)
			{
				reportString=reportString+"";
			}
			else
			{
				reportString="";
			}
			reportCellRowIndex++;
			if (fileFormat==GenericIOs.enum_FileFormats.ASCII)
			{
				writer.WriteLine("{0}",reportString);
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected)
			{
				reportString=reportString+"\r\n";
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Excel)
			{
				GenericIOs.WriteExcelCell (excelWorksheet,0,reportCellRowIndex,reportString);
			}
                
			if (fileFormat==GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected)
			{
				reportString=reportString+"";
			}
			else
			{
				reportString="";
			}
			reportCellRowIndex++;
			// selectedPropertyCount becomes the zero-based column of each selected property, so
			// unselected properties leave no empty columns in the spreadsheet.
			int selectedPropertyCount=-1;
			bool isNotFirstSelectedProperty=false;
			for (int i=0;i<displayedPeakPropertyList.Count;i++)
			{
				DisplayedPeakProperty displayedPeakProperty=displayedPeakPropertyList[i];
				if (displayedPeakProperty.Selected)
				{
					selectedPropertyCount++;
					string caption="";
					if (displayedPeakProperty.Caption =="")
					{caption=mainForm.phraseList.GetDisplayedPeakPropertyPhrase
							 (displayedPeakProperty.propertyName);}
					else
					{caption=displayedPeakProperty.Caption;}

					if (fileFormat==GenericIOs.enum_FileFormats.ASCII  || fileFormat==GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected)
					{
						// For text output each caption passes through
						// STRING.CheckToAdjust_drawedString_UnicodeCategory with its property.
						// Spreadsheet cells get the caption unchanged.
						caption=STRING.CheckToAdjust_drawedString_UnicodeCategory (caption,displayedPeakProperty);
					}
					if (fileFormat==GenericIOs.enum_FileFormats.Excel)
					{
						GenericIOs.WriteExcelCell (excelWorksheet,selectedPropertyCount,reportCellRowIndex,caption);
					}

					if (!isNotFirstSelectedProperty)
					{reportString=reportString+caption;}
					else
					{reportString=reportString +", "+caption;}
					isNotFirstSelectedProperty=true;
				}
			}
			if (fileFormat==GenericIOs.enum_FileFormats.ASCII)
			{
				writer.WriteLine("{0}",reportString);
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected)
			{
				reportString=reportString+"\r\n";
			}
			// Rows come from a freshly built filtered list. Nothing is written below the header
			// row when that list or the property list is empty.
			PeakList peakList_peakList_Filtered=this.RetrievePeakList_peakList_Filtered (peakListViewFilters);
			if (peakList_peakList_Filtered.Count >0 && displayedPeakPropertyList.Count >0)
			{
				for (int j=0;j<peakList_peakList_Filtered.Count;j++)
				{
					Peak peak=(Peak)peakList_peakList_Filtered[j];
					if (fileFormat==GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected)
					{
						reportString=reportString+"";
					}
					else
					{
						reportString="";
					}
					reportCellRowIndex++;
					selectedPropertyCount=-1;
					isNotFirstSelectedProperty=false;
					for (int i=0;i<displayedPeakPropertyList.Count;i++)
					{
						DisplayedPeakProperty displayedPeakProperty=displayedPeakPropertyList[i];
						if (displayedPeakProperty.Selected)
						{
							selectedPropertyCount++;
							string propertyString=peak.GetDisplayedPeakPropertyString (displayedPeakProperty);
							if (fileFormat==GenericIOs.enum_FileFormats.ASCII  || fileFormat==GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected)
							{
								propertyString=STRING.CheckToAdjust_drawedString_UnicodeCategory (propertyString,displayedPeakProperty);
							}
							if (fileFormat==GenericIOs.enum_FileFormats.Excel)
							{
								GenericIOs.WriteExcelCell (excelWorksheet,selectedPropertyCount,reportCellRowIndex,propertyString);
							}

							if (!isNotFirstSelectedProperty)
							{reportString=reportString+propertyString;}
							else
							{reportString=reportString +", "+propertyString;}
							isNotFirstSelectedProperty=true;
						}
					}
					if (fileFormat==GenericIOs.enum_FileFormats.ASCII)
					{
						writer.WriteLine("{0}",reportString);
					}
					else if (fileFormat==GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected)
					{
						reportString=reportString+"\r\n";
					}
				}
			}

			if (fileFormat==GenericIOs.enum_FileFormats.ASCII)
			{
				writer.Close();
				stream.Close();
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected)
			{
				string fileName="";
				// Every exception from here on is caught and dropped, so a failed write shows no
				// message.
				try
				{
					if (instrumentServer!=null)
					{
						DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
						DetectorData detectorData=(DetectorData)this;
						FileMode fileMode=FileMode.Create;
						// With one sample per file, each run, section and detector gets its own
						// file. The run index, section position and detector position in the name
						// are zero-based.
						if (howManySamplesDataInADataFile==1)
						{
							fileName=sample.Name +"_"+ sampleRun.IndexInList + "_Sec_" + 
								sampleRun.runnableSectionList.IndexOf (guiTimeProgram)+ "_Det_"
								+ detectorDataList.IndexOf (detectorData)+".txt";
						}
						else
						{
							int firstStepIndex=-1;
							int lastStepIndex=-1;
							int positionInDataFile=-1;
							// The position is (i+1) mod n, computed with integer division. For
							// n=3, steps 0 to 5 give 1, 2, 0, 1, 2, 0. A 1 opens a group running
							// to i+n-1, clamped to the last step, so a sample at step 4 shares the
							// file of steps 3 to 5 and appends to it.
							for (int i=0;i<sequence.stepList.Count;i++)
							{
								positionInDataFile=(i+1) -((i+1)/howManySamplesDataInADataFile)*howManySamplesDataInADataFile;
								if (positionInDataFile ==1)
								{
									firstStepIndex=i;
									lastStepIndex=i+howManySamplesDataInADataFile-1;
									if (lastStepIndex >=sequence.stepList.Count)
									{
										lastStepIndex=sequence.stepList.Count -1;
									}
									// The file is created only when the sample is first in its
									// group and this is its first run; in every other case it is
									// appended to.
									if (sampleRun.IndexInList==0) // to creat a new File
									{fileMode=FileMode.Create;}
									else
									{fileMode=FileMode.Append;}
								}
								else
								{
									fileMode=FileMode.Append;
								}
								if (sample.IndexInList==i)
								{break;}
							}
							Sample sample_First=(Sample)sequence.stepList [firstStepIndex]; // sampleFirstInIndependentFile
							Sample sample_Last=(Sample)sequence.stepList [lastStepIndex];
							// Date prefix of the file name: year, two-digit month and two-digit
							// day with no separators.
							System.DateTime dt=System.DateTime.Now;
							string dtString="";
							dtString=dt.Year.ToString();
							string monthString=dt.Month.ToString();
							if (monthString.Length==1)
							{monthString="0"+monthString;}
							dtString=dtString+monthString ;
							string dayString=dt.Day.ToString();
							if (dayString.Length==1)
							{dayString="0"+dayString;}
							dtString=dtString+dayString;
							fileName=dtString + "_"+sample_First.Name+"_To_"+sample_Last.Name
								+ "_Sec_" + sampleRun.runnableSectionList.IndexOf (guiTimeProgram)+ "_Det_"
								+ detectorDataList.IndexOf (detectorData)+".txt";

							// Computed from the 1-based index, a position of 1 again marks the
							// first sample of a group. That sample's block starts with two blank
							// lines.
							positionInDataFile=sample.IndexInList_1_Based
								-(sample.IndexInList_1_Based/howManySamplesDataInADataFile)*howManySamplesDataInADataFile;
							if (positionInDataFile ==1)
							{
								reportString=reportString+"\r\n";
								reportString=reportString+"\r\n";
							}
						}

						// The folder is keyed by the account name without its domain.
						// Path.GetFileName keeps only the part after the last backslash.
						string userName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
						string shortUserName =Path.GetFileName (userName);
						instrumentServer.WriteOneTextStringToOneFile (dataFolder,shortUserName,
							sequence.Name,fileName,fileMode,reportString);
					}
				}
				catch
				{}
			}
			else if (fileFormat==GenericIOs.enum_FileFormats.Excel)
			{
				excelObj.GetType().InvokeMember("Visible",BindingFlags.SetProperty,null,excelObj,new object[1]{true});
				excelObj.GetType().InvokeMember("UserControl",BindingFlags.SetProperty,null,excelObj,new object[1]{true});
			}
		}

		/// <summary>
		/// Recomputes the conditioned points from the unchanged raw points and redoes peak
		/// identification, holding the list mutex and then the peak mutex. Afterwards it refreshes
		/// the controls, the run time and the log. Clearing the conditioned list first makes
		/// Condition_RawData take its first-pass path over all points.
		/// </summary>
		public void UpdateDetectorSignalConditionning ()
		{
			MainForm mainForm =(MainForm)this.Get_ParentObject ("MainForm");
					
			this.SampleRun.memberModified_DetectionDemand=MBRObj.enum_memberModified_DetectionDemand.SetToTrue;
			
			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.updateProgressingControls_Delegate,
					new object[3] {DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.Clear, 0, ""});
			}

			DetectorDataList detectorDataList=(DetectorDataList)this.parent;
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			this.detectorPointList_Conditioned.Clear ();
			this.peakList.Clear ();

			this.detectorPointList_Raw.isMemberClearedOnIdle.Reset ();
			this.detectorPointList_Conditioned.isMemberClearedOnIdle.Reset ();
			this.peakList.isMemberClearedOnIdle.Reset ();

			this.Condition_RawData (); 

			this.toUse_DO_PeakIdentificationProcess.WaitOne ();
			this.Initial_DO_PeakIdentification ();
			this.DO_PeakIdentification ();
			this.Finallize_DO_PeakIdentification ();
			this.toUse_DO_PeakIdentificationProcess.ReleaseMutex ();

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex();

			// 要放在最后, detectorCurve_UserControl.initialDisplayedRanges ();要费些时间，让上面的有空的时间bedone
			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.updateProgressingControls_Delegate,
					new object[3] {DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.Dispose, 0, ""});

				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.initialDisplayedRanges_Delegate, new object[0]);
			}
			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorPeak_UserControl !=null && !this.detectorPeak_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorPeak_UserControl,
					this.detectorPeak_UserControl.update_peakList_Filtered_Delegate,
					new object[3] {DetectorPeak_UserControl.enum_Update_peakList_Filtered_Purposes.
									   Retrieve_PeakList_Filtered,  null,-1});
			}
		
			if (this.detectorPointList_Raw.Count>0)
			{
				this.SampleRun.RunTime=TimeSpan.FromMinutes
					(this.detectorPointList_Raw [this.detectorPointList_Raw.Count-1].Time);
			}

			this.SampleRun.memberModified_DetectionDemand=MBRObj.enum_memberModified_DetectionDemand.Normal;
			this.SampleRun.MemberModified =true;
			this.SampleRun.MemberModified_InIndependentFiles=true;

			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");
			Sample sample=(Sample)this.Get_ParentObject ("Sample");
			SampleRun sampleRun=(SampleRun)this.Get_ParentObject ("SampleRun");

			sequence.AddModiLog (DetectorData.enum_ModiLog_Type.DetectorData_UpdateDetectorSignalConditionning.ToString() 
				, sample.Name+"-" 
				+ sampleRun.IndexInList_1_Based.ToString()+"-"
				+ this.IndexInList_1_Based.ToString());
		}

		/// <summary>
		/// Thins the raw data to about samplingRate points per second. Density is the point count
		/// divided by the last time in seconds: 6000 points ending at 10 min is 10 per second. With
		/// samplingRate 5 the list is rebuilt keeping points at least 0.2 s apart. Returns true
		/// only when it thinned.
		/// </summary>
		public bool Dilute_RawData(int samplingRate)
		{
			int i=0;
			if (this.detectorPointList_Raw.Count>0
				&& (float)this.detectorPointList_Raw.Count/
				(this.detectorPointList_Raw [this.detectorPointList_Raw.Count-1].Time*60)>samplingRate)
			{
				DetectorPointList detectorPointList_Raw_Diluted=new DetectorPointList(
					this.detectorPointList_Raw.parent);
				// The first point is always kept and becomes the reference for the gap test. Index
				// 0 is tested again in the loop, but its gap is 0, so it is not added twice.
				DetectorPoint cur=(DetectorPoint)this.detectorPointList_Raw[0];
				detectorPointList_Raw_Diluted.Add (cur);
				for (i=0;i<this.detectorPointList_Raw.Count;i++)
				{
					// A point is kept once its time lies at least 1/samplingRate seconds after the
					// last kept point.
					if ((this.detectorPointList_Raw[i].time-cur.time)*60*samplingRate>=1)
					{
						cur=(DetectorPoint)this.detectorPointList_Raw[i];
						detectorPointList_Raw_Diluted.Add(cur);
					}
				}
				// The old list is cleared and then replaced by the new object, so any code still
				// holding the old list sees it empty.
				this.detectorPointList_Raw.Clear ();
				detectorPointList_Raw_Diluted.name=this.detectorPointList_Raw.name;
				this.detectorPointList_Raw=detectorPointList_Raw_Diluted;
				this.detectorPointList_Raw.MemberModified =true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Extends detectorPointList_Conditioned to the raw length, then fills it in stages:
		/// moving-average smoothing, auto-zero (only when no derivative is taken), time and
		/// response shift and scaling, and optional repeated derivatives. The method is
		/// incremental: each later call recomputes from the last SmoothingPoint points of the
		/// previous one. Progress goes to the curve control unless the detector scheduler is
		/// running.
		/// </summary>
		public void Condition_RawData () 
		{
			GUI_TimeProgram guiTimeProgram=(GUI_TimeProgram)this.Get_ParentObject ("GUI_TimeProgram");

			// The scheduler's isNotRunning event being unsignaled means an automated run is in
			// progress. Progress messages and their pauses are then skipped.
			bool duringDHAutomation=false;
			if (!guiTimeProgram.isNotRunning_Detector_Scheduler.WaitOne (0,true))
			{duringDHAutomation=true;}

			if (!duringDHAutomation && this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.updateProgressingControls_Delegate,
					new object[3] {DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.Clear, 0, ""});
			}

			float processPercent=0;
			string processingStatus="Start RawData Conditionning";
			if (!duringDHAutomation && this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.updateProgressingControls_Delegate,
					new object[3] {DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.ProgressPercent,  processPercent, processingStatus});
			}

			// Conditioning needs at least S+S/2+1 raw points, where S is SmoothingPoint; with S=5
			// that is 8. With fewer, nothing is conditioned.
			if (this.detectorPointList_Raw.Count < this.detectorCondition.SmoothingPoint
				+this.detectorCondition.SmoothingPoint/2+1)
			{return;}
			
			bool isFirstConditioning=false;
			// New conditioned points start with their raw time and a zero response; the stages
			// below fill in the response.
			int beginIndex=this.detectorPointList_Conditioned.Count;
			int endIndex=-1;

			// Build detectorPointList_Conditioned
			for (int i=this.detectorPointList_Conditioned.Count;i<this.detectorPointList_Raw.Count;i++)
			{
				this.detectorPointList_Conditioned.Add(new DetectorPoint(this.detectorPointList_Conditioned,
					this.detectorPointList_Raw[i].Time,0));

				endIndex=i;
				// A call that grows the list through exactly S+S/2+1 entries is the first
				// conditioning. Later calls start with a longer list and skip the front fill.
				if (this.detectorPointList_Conditioned.Count ==
					this.detectorCondition.SmoothingPoint + this.detectorCondition.SmoothingPoint/2+1)
				{
					isFirstConditioning=true;
				}
			}
			if (endIndex==-1)
			{
				return;
			}
		
			// Smoothing
			processPercent=20;
			processingStatus="Smoothing RawData, waitting ...";
			if (!duringDHAutomation && this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.updateProgressingControls_Delegate,
					new object[3] {DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.ProgressPercent,  processPercent, processingStatus});
			}
			if (this.detectorPointList_Conditioned.Count <
				this.detectorCondition.SmoothingPoint + this.detectorCondition.SmoothingPoint/2+1)
			{return;}

			if (isFirstConditioning)
			{
				// On the first pass beginIndex is S+S/2, so smoothing starts at index S/2, the
				// first whose window fits: with S=5, index 2 averages raw points 0 to 4.
				beginIndex=this.detectorCondition.SmoothingPoint+
					this.detectorCondition.SmoothingPoint/2;
			}
			// Each smoothed index i averages raw points i-S/2 to i+S/2, for i up to endIndex-S.
			// Later calls start at the old length minus S, so the last S points of the previous
			// pass, which were filled by copying, are recomputed now that their windows have data.
			// Going from 100 to 120 points smooths indices 95 to 114.
			for (int i=beginIndex-this.detectorCondition.SmoothingPoint;
				i<=endIndex-this.detectorCondition.SmoothingPoint;
				i++)
			{			    
				float average_Responses_in_SmoothingPoint_Range=0;
				int averageCount=0;

				for (int j=i-detectorCondition.SmoothingPoint/2;
					j<=i+detectorCondition.SmoothingPoint/2 && j <this.detectorPointList_Raw.Count;j++)
				{
					average_Responses_in_SmoothingPoint_Range=average_Responses_in_SmoothingPoint_Range+this.detectorPointList_Raw[j].Response;
					averageCount++;
				}
				this.detectorPointList_Conditioned[i].Response=average_Responses_in_SmoothingPoint_Range/averageCount;
			}
			// The first S/2 points have no full window, so they copy the first smoothed value.
			if (isFirstConditioning)
			{
				for (int i=beginIndex-this.detectorCondition.SmoothingPoint-1;
					i>=0;
					i--)
				{
					this.detectorPointList_Conditioned[i].Response=
						this.detectorPointList_Conditioned[beginIndex-this.detectorCondition.SmoothingPoint].Response;  
				}
			}

			// The last S points copy the last smoothed value until a later call replaces them.
			for (int i=endIndex-this.detectorCondition.SmoothingPoint+1;
				i<this.detectorPointList_Conditioned.Count;
				i++)
			{
				this.detectorPointList_Conditioned[i].Response=
					this.detectorPointList_Conditioned[endIndex-this.detectorCondition.SmoothingPoint].Response;  
			}

			// Auto_Zero RawData
			processPercent=40;
			processingStatus="Auto-Zero RawData";
			if (!duringDHAutomation && this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.updateProgressingControls_Delegate,
					new object[3] {DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.ProgressPercent,  processPercent, processingStatus});
			}
			// Auto-zero subtracts the offset of the auto-zero entry in effect at each point's raw
			// time. It runs only when no derivative is requested.
			if (this.detectorCondition.orderOfDerivations==0)
			{
				for (int i=beginIndex-this.detectorCondition.SmoothingPoint;
					i<=endIndex-this.detectorCondition.SmoothingPoint;
					i++)
				{			    
					this.detectorPointList_Conditioned[i].Response=
						this.detectorPointList_Conditioned[i].Response 
						- this. GetAutoZeroValue (this.detectorPointList_Raw[i].Time);
				}
				for (int i=endIndex-this.detectorCondition.SmoothingPoint+1;
					i<this.detectorPointList_Conditioned.Count;
					i++)
				{
					this.detectorPointList_Conditioned[i].Response=
						this.detectorPointList_Conditioned[endIndex-this.detectorCondition.SmoothingPoint].Response;  
				}
			}
			// Shift&Scaling &calculate order_of_Derivations RawData
			processPercent=60;
			processingStatus="Shift & Scalling RawData";
			if (!duringDHAutomation && this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.updateProgressingControls_Delegate,
					new object[3] {DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.ProgressPercent,  processPercent, processingStatus});
				// Each posted progress message is followed by a half-second pause; the pause only
				// happens when a message is posted.
				Thread.Sleep(500);
			}
			// shift and Scaling
			for (int i=beginIndex-this.detectorCondition.SmoothingPoint;
				i<=endIndex-this.detectorCondition.SmoothingPoint;
				i++)
			{			    
				// Scaling and offsets: time = raw time × TimeScalling + TimeOffSet/60, and
				// response = response × ResponseScalling + ResponseOffSet. With a time scale of 1
				// and TimeOffSet 30, a raw time of 2 min becomes 2.5 min.
				this.detectorPointList_Conditioned[i].Time=
					this.detectorPointList_Raw[i].Time * this.detectorCondition.TimeScalling;
				this.detectorPointList_Conditioned[i].Response=
					this.detectorPointList_Conditioned[i].Response * this.detectorCondition.ResponseScalling;

				this.detectorPointList_Conditioned[i].Time=
					this.detectorPointList_Conditioned[i].Time + this.detectorCondition.TimeOffSet/60;
				this.detectorPointList_Conditioned[i].Response=
					this.detectorPointList_Conditioned[i].Response + this.detectorCondition.ResponseOffSet;
			}
			// The tail response is copied again after scaling, and the tail times are shifted
			// and scaled too. Times are taken from the raw points, so the next call, which
			// recomputes the tail, does not scale them twice.
			for (int i=endIndex-this.detectorCondition.SmoothingPoint+1;
				i<this.detectorPointList_Conditioned.Count;
				i++)
			{
				this.detectorPointList_Conditioned[i].Response=
					this.detectorPointList_Conditioned[endIndex-this.detectorCondition.SmoothingPoint].Response;  
				this.detectorPointList_Conditioned[i].Time=this.detectorPointList_Raw[i].Time
					* this.detectorCondition.TimeScalling + this.detectorCondition.TimeOffSet/60;
			}

			// below is to deriving order_of_Derivations
            if (this.detectorCondition.orderOfDerivations>0)
            {
				processPercent=60;
				processingStatus= Convert.ToString (this.detectorCondition.orderOfDerivations)+" order Derivatives" ;
				if (!duringDHAutomation && this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
					&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
				{
					Threadings.BeginInvoke (this.detectorCurve_UserControl,
						this.detectorCurve_UserControl.updateProgressingControls_Delegate,
						new object[3] {DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.ProgressPercent,  processPercent, processingStatus});
                    Thread.Sleep(500);
				}
 
				// Each pass replaces a response with the forward difference to the next point,
				// divided by their time gap in minutes. Because the loop runs in ascending order,
				// point i+1 still holds the previous pass's value when i is computed. An order of
				// 2 repeats this on the result.
				for (int i_derive=0;i_derive < this.detectorCondition.orderOfDerivations ;i_derive++)
				{
					for (int i=beginIndex-this.detectorCondition.SmoothingPoint;
						i<=endIndex-this.detectorCondition.SmoothingPoint;
						i++)
					{
						this.detectorPointList_Conditioned[i].Response=(this.detectorPointList_Conditioned[i+1].Response
							-this.detectorPointList_Conditioned[i].Response)/
							(this.detectorPointList_Conditioned[i+1].Time - this.detectorPointList_Conditioned[i].Time);
					}
				}

				// After differencing, the tail again copies the last computed value.
				for (int i=endIndex-this.detectorCondition.SmoothingPoint+1;
					i<this.detectorPointList_Conditioned.Count;
					i++)
				{
					this.detectorPointList_Conditioned[i].Response=
						this.detectorPointList_Conditioned[endIndex-this.detectorCondition.SmoothingPoint].Response;  
				}

				// On the first pass the front, up to index S/2-1+orderOfDerivations, copies the
				// value at S/2+orderOfDerivations.
				if (isFirstConditioning)
				{
					for (int i=beginIndex-this.detectorCondition.SmoothingPoint-1+this.detectorCondition.orderOfDerivations;
						i>=0;
						i--)
					{
						this.detectorPointList_Conditioned[i].Response=
							this.detectorPointList_Conditioned[beginIndex-this.detectorCondition.SmoothingPoint+this.detectorCondition.orderOfDerivations].Response;  
					}
				}

            }
			
			processPercent=100;
			processingStatus="RawData Conditionning finished";
			if (!duringDHAutomation && this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.updateProgressingControls_Delegate,
					new object[3] {DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.ProgressPercent,  processPercent, processingStatus});
				Thread.Sleep(500);
			}
		}

		/// <summary>
		/// Opens interval storing on the raw, conditioned and peak lists together, under the list
		/// mutex. ImportRawData pairs it with CloseIntervalStorrings.
		/// </summary>
		public void Initial_IntervalStorrings ()
		{
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			this.detectorPointList_Raw.Initial_IntervalStorrings ();
			this.detectorPointList_Conditioned.Initial_IntervalStorrings ();
			this.peakList.Initial_IntervalStorrings ();

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
		}
		/// <summary>
		/// Runs one interval-storing step on all three lists under the list mutex.
		/// </summary>
		public void Do_IntervalStorrings ()
		{
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			this.detectorPointList_Raw.Do_IntervalStorrings ();
			this.detectorPointList_Conditioned.Do_IntervalStorrings ();
			this.peakList.Do_IntervalStorrings ();

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
		}
		/// <summary>
		/// Closes interval storing on all three lists; ImportRawData also calls it on its failure
		/// path.
		/// </summary>
		public void CloseIntervalStorrings ()
		{
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			this.detectorPointList_Raw.CloseIntervalStorrings ();
			this.detectorPointList_Conditioned.CloseIntervalStorrings ();
			this.peakList.CloseIntervalStorrings ();

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
		}

		/// <summary>
		/// Fits the time axis and the displayed curves' response ranges to the data. If the first
		/// curve is Generic and its channel has no conditioned points, the time axis runs from its
		/// minimum to the sample's RunTime and nothing else changes.
		/// </summary>
		public void InitialDisplayedRanges (DisplayedCurveList displayedCurveList)
		{
			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");
			GUI_TimeProgram guiTimeProgram=(GUI_TimeProgram)this.Get_ParentObject ("GUI_TimeProgram");
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			DisplayedCurveList displayedCurveList_Used=null;
			if (displayedCurveList !=null)
			{displayedCurveList_Used=displayedCurveList;}
			else
			{displayedCurveList_Used=this.displayedCurveList;}

			// The list must hold at least one curve, because its first curve is read
			// unconditionally.
			if (displayedCurveList_Used[0].purpose ==DisplayedCurve.enum_Purposes.Generic)
			{
				DetectorData detectorData=null;
				detectorData=(DetectorData)detectorDataList[displayedCurveList_Used[0].IndexInList];
				if (detectorData.detectorPointList_Conditioned.Count==0)
				{
					Sample sample=(Sample)this.Get_ParentObject ("Sample");
					displayedCurveList_Used.displayedTimeAxis.displayedBegin=displayedCurveList_Used.displayedTimeAxis.minimum;
					displayedCurveList_Used.displayedTimeAxis.displayedEnd=(float)sample.RunTime.TotalMinutes;
					displayedCurveList_Used.displayedTimeAxis.maximum=displayedCurveList_Used.displayedTimeAxis.displayedEnd;
					detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
					return;
				}
			}

			SampleRun sampleRun=(SampleRun)this.Get_ParentObject ("SampleRun");
			// In Generic display mode the time axis spans from its minimum to the longest
			// conditioned time, and never less than the sample's RunTime.
			if (sampleRun.displayMode ==Used_Device.enum_DisplayMode.Generic)
			{
				displayedCurveList_Used.displayedTimeAxis.displayedBegin=displayedCurveList_Used.displayedTimeAxis.minimum;
    
				displayedCurveList_Used.displayedTimeAxis.displayedEnd=
					this.GetMaximumTime_In_displayedCurveList_detectorPointList_Conditioned (displayedCurveList_Used,true);
				displayedCurveList_Used.displayedTimeAxis.maximum=displayedCurveList_Used.displayedTimeAxis.displayedEnd;
			}
		
			// Here -1 marks the common range as unset. Every displayed Generic or Compared curve
			// with data contributes its range: first widened to include
			// sequence.displayRangeWhileRunning's FloatValue_1 to FloatValue_2, then padded by a
			// tenth of its span and clamped to the curve's limits. Data from 0 to 100 gives -10 to
			// 110.
			float minResponse=(float)-1;
			float maxResponse=(float)-1;
			for (int i=0;i<displayedCurveList_Used.Count;i++)
			{
				DisplayedCurve displayedCurve=displayedCurveList_Used[i];
				DetectorData detectorData=null;
				if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Generic)
				{
					detectorData=(DetectorData)detectorDataList[displayedCurve.IndexInList];
				}
				else if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Compared)
				{
					detectorData=(DetectorData)guiTimeProgram.detectorDataList_Compared.GetDetectorData_RandomID
						(displayedCurve.sourceRandomID);
				}
				else if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.GPC_CaliCurve)
				{
						continue;
				}
				if (detectorData.detectorPointList_Conditioned.Count==0)
				{
					continue;
				}

				if (displayedCurve.CurveDisplayed)
				{
					float minResponse_detectorData=(float)detectorData.GetMinimumResponse_Conditioned();
					float maxResponse_detectorData=(float)detectorData.GetMaximumResponse_Conditioned();

					if (minResponse_detectorData>sequence.displayRangeWhileRunning.FloatValue_1)
						minResponse_detectorData=sequence.displayRangeWhileRunning.FloatValue_1;
					if (maxResponse_detectorData<sequence.displayRangeWhileRunning.FloatValue_2)
						maxResponse_detectorData=sequence.displayRangeWhileRunning.FloatValue_2;

					float detaResponse=(maxResponse_detectorData-minResponse_detectorData)/10;

					// A channel whose minimum and maximum are both zero uses the curve's own
					// limits instead of a zero-width range.
					if (minResponse_detectorData ==0 && maxResponse_detectorData ==0)
					{
						minResponse_detectorData=displayedCurve.minimum;
						maxResponse_detectorData=displayedCurve.maximum;
					}

					float new_minResponse_detectorData=minResponse_detectorData-detaResponse;
					if (new_minResponse_detectorData <displayedCurve.minimum)
					{new_minResponse_detectorData=displayedCurve.minimum;}
					float new_maxResponse_detectorData=maxResponse_detectorData+detaResponse;
					if (new_maxResponse_detectorData >displayedCurve.maximum)
					{new_maxResponse_detectorData=displayedCurve.maximum;}

					if (minResponse ==-1)
					{minResponse=new_minResponse_detectorData;}
					else if (minResponse>new_minResponse_detectorData)
					{minResponse=new_minResponse_detectorData;}

					if (maxResponse==-1)
					{maxResponse=new_maxResponse_detectorData;}
					else if (maxResponse<new_maxResponse_detectorData)
					{maxResponse=new_maxResponse_detectorData;}
				}
			}

			// Every displayed data curve then gets the same common range, so they share one
			// response scale. GPC curves and channels without points are skipped.
			for (int i=0;i<displayedCurveList_Used.Count;i++)
			{
				DisplayedCurve displayedCurve=displayedCurveList_Used[i];
				DetectorData detectorData=null;
				if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Generic)
				{
					detectorData=(DetectorData)detectorDataList[displayedCurve.IndexInList];
				}
				else if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Compared)
				{
					detectorData=(DetectorData)guiTimeProgram.detectorDataList_Compared.GetDetectorData_RandomID
						(displayedCurve.sourceRandomID);
				}
				else if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.GPC_CaliCurve)
				{
					continue;
				}
				if (detectorData.detectorPointList_Conditioned.Count==0)
				{
					continue;
				}

				if (displayedCurve.CurveDisplayed)
				{
					displayedCurve.DisplayedBegin=minResponse;
					if (displayedCurve.DisplayedBegin<displayedCurve.minimum)
					{displayedCurve.DisplayedBegin=displayedCurve.minimum;}
                    
					displayedCurve.DisplayedEnd=maxResponse;
					if (displayedCurve.DisplayedEnd>displayedCurve.maximum)
					{displayedCurve.DisplayedEnd=displayedCurve.maximum;}
				}
			}
			// The GPC calibration curve gets its own range: its data padded by a tenth, or its
			// curve limits when it has no points or is all zero. Only the first GPC curve is
			// handled, and a hidden one ends the search.
			for (int i=0;i<displayedCurveList_Used.Count;i++)
			{
				DisplayedCurve displayedCurve=displayedCurveList_Used[i];
				DetectorData detectorData=null;
				if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.GPC_CaliCurve)
				{
					if (!displayedCurve.CurveDisplayed)
					{break;}
					detectorData=(DetectorData)guiTimeProgram.detectorDataList_GPC_CaliCurve[0];

					float minResponse_detectorData=0;
					float maxResponse_detectorData=0;
					if (detectorData.detectorPointList_Conditioned.Count >0)
					{
						minResponse_detectorData=(float)detectorData.GetMinimumResponse_Conditioned();
						maxResponse_detectorData=(float)detectorData.GetMaximumResponse_Conditioned();

						if (minResponse_detectorData ==0 && maxResponse_detectorData ==0)
						{
							minResponse_detectorData=displayedCurve.minimum;
							maxResponse_detectorData=displayedCurve.maximum;
						}
					}
					else
					{
						minResponse_detectorData=displayedCurve.minimum;
						maxResponse_detectorData=displayedCurve.maximum;
					}

					float detaResponse=(maxResponse_detectorData-minResponse_detectorData)/10;

					displayedCurve.DisplayedBegin=minResponse_detectorData-detaResponse;
					displayedCurve.DisplayedEnd=maxResponse_detectorData+detaResponse;
					break;
				}
			}

			// For the device monitor list this method always writes this object's own list, even
			// when another list was passed in.
			if (detectorDataList.name=="detectorDataList_DeviceMonitorCurve_UserControl_Load")
			{
				this.displayedCurveList.displayedTimeAxis.minimum=0;
				this.displayedCurveList.displayedTimeAxis.displayedBegin=0;
				this.displayedCurveList.displayedTimeAxis.maximum=(float)DeviceMonitorCurve_UserControl.maximumTime;
				this.displayedCurveList.displayedTimeAxis.displayedEnd=(float)DeviceMonitorCurve_UserControl.maximumTime;
			}

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
		}
		/// <summary>
		/// Only the time-axis part of InitialDisplayedRanges, with the same fallback to RunTime
		/// when the first channel is empty.
		/// </summary>
		public void InitialDisplayedRanges_displayedTimeAxis (DisplayedCurveList displayedCurveList)
		{
			GUI_TimeProgram guiTimeProgram=(GUI_TimeProgram)this.Get_ParentObject ("GUI_TimeProgram");
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			DisplayedCurveList displayedCurveList_Used=null;
			if (displayedCurveList !=null)
			{displayedCurveList_Used=displayedCurveList;}
			else
			{displayedCurveList_Used=this.displayedCurveList;}

			if (displayedCurveList_Used[0].purpose ==DisplayedCurve.enum_Purposes.Generic)
			{
				DetectorData detectorData=null;
				detectorData=(DetectorData)detectorDataList[displayedCurveList_Used[0].IndexInList];
				if (detectorData.detectorPointList_Conditioned.Count==0)
				{
					Sample sample=(Sample)this.Get_ParentObject ("Sample");
					displayedCurveList_Used.displayedTimeAxis.displayedBegin=displayedCurveList_Used.displayedTimeAxis.minimum;
					displayedCurveList_Used.displayedTimeAxis.displayedEnd=(float)sample.RunTime.TotalMinutes;
					displayedCurveList_Used.displayedTimeAxis.maximum=displayedCurveList_Used.displayedTimeAxis.displayedEnd;
					detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
					return;
				}
			}

			SampleRun sampleRun=(SampleRun)this.Get_ParentObject ("SampleRun");
			if (sampleRun.displayMode ==Used_Device.enum_DisplayMode.Generic)
			{
				displayedCurveList_Used.displayedTimeAxis.displayedBegin=displayedCurveList_Used.displayedTimeAxis.minimum;
    
				displayedCurveList_Used.displayedTimeAxis.displayedEnd=
					this.GetMaximumTime_In_displayedCurveList_detectorPointList_Conditioned (displayedCurveList_Used,true);
				displayedCurveList_Used.displayedTimeAxis.maximum=displayedCurveList_Used.displayedTimeAxis.displayedEnd;
			}
		
			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
		}
		/// <summary>
		/// Sets the shared time axis and each displayed curve's response range; -1 for any argument
		/// leaves that part unchanged. A response clamped to one curve's limits is stored back into
		/// the argument, so later curves receive the clamped value.
		/// </summary>
		public void SetDisplayedDataRanges (float displayedBegin_Time, float displayedEnd_Time,
			float displayedBegin_Response, float displayedEnd_Response)
		{
			GUI_TimeProgram guiTimeProgram=(GUI_TimeProgram)this.Get_ParentObject ("GUI_TimeProgram");
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			DisplayedCurveList displayedCurveList_Used=this.displayedCurveList;
			if (displayedBegin_Time !=-1)
			{displayedCurveList_Used.displayedTimeAxis.displayedBegin=displayedBegin_Time;}
			if (displayedEnd_Time !=-1)
			{displayedCurveList_Used.displayedTimeAxis.displayedEnd=displayedEnd_Time;}

			for (int i=0;i<displayedCurveList_Used.Count;i++)
			{
				DisplayedCurve displayedCurve=displayedCurveList_Used[i];
				DetectorData detectorData=null;
				if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Generic)
				{
					detectorData=(DetectorData)detectorDataList[displayedCurve.IndexInList];
				}
				else if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.Compared)
				{
					detectorData=(DetectorData)guiTimeProgram.detectorDataList_Compared.GetDetectorData_RandomID
						(displayedCurve.sourceRandomID);
				}
				else if (displayedCurve.purpose ==DisplayedCurve.enum_Purposes.GPC_CaliCurve)
				{
					detectorData=(DetectorData)guiTimeProgram.detectorDataList_GPC_CaliCurve[0];
				}

				if (displayedCurve.CurveDisplayed)
				{
					if (displayedBegin_Response!=-1)
					{
						if (displayedBegin_Response<displayedCurve.minimum)
						{displayedBegin_Response=displayedCurve.minimum;}
						displayedCurve.DisplayedBegin=displayedBegin_Response;
					}
					if (displayedEnd_Response!=-1)
					{
						if (displayedEnd_Response>displayedCurve.maximum)
						{displayedEnd_Response=displayedCurve.maximum;}
						displayedCurve.DisplayedEnd=displayedEnd_Response;
					}
				}
			}
			
			// The curve control is told about the new ranges only when notIDCPI is signaled.
			if (this.notIDCPI.WaitOne (0,true) && this.SampleRun!=null
				&& this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.updateDisplayedDataRanges_Delegate,new object[0]);
			}

			// The list mutex is released before the subscriber notification runs; that
			// notification waits for usingDoLoad.
			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();

			this.On_DaqUpdate_UpdateDisplayedDataRanges ();
		}
		/// <summary>
		/// Lowest conditioned response, or 99999 when the list is empty.
		/// </summary>
		public float GetMinimumResponse_Conditioned() 
		{
			float minReponse=99999;
			for (int i=0;i<this.detectorPointList_Conditioned.Count;i++)
			{
				if (this.detectorPointList_Conditioned[i].Response<minReponse)
				{
					minReponse=this.detectorPointList_Conditioned[i].Response;
				}
			}
			return minReponse;
		}
		/// <summary>
		/// Highest conditioned response, or -99999 when the list is empty.
		/// </summary>
		public float GetMaximumResponse_Conditioned() 
		{
			float maxReponse=-99999;
			for (int i=0;i<this.detectorPointList_Conditioned.Count;i++)
			{
				if (this.detectorPointList_Conditioned[i].Response>maxReponse)
				{
					maxReponse=this.detectorPointList_Conditioned[i].Response;
				}
			}
			return maxReponse;
		}
		/// <summary>
		/// Resets noise detection. It updates the pRCS slopes, clears the display-range tracking,
		/// starts at index S/2 and creates an empty node list; DO_NoiseDetection and
		/// Finalize_NoiseDetection rely on that list existing.
		/// </summary>
		public void Initial_NoiseDetection ()
		{
			MainForm mainForm=(MainForm)this.Get_ParentObject ("MainForm");
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			this.pRCS.UpdateSlopes ();

			have_SetDisplayedDataRanges_DO_NoiseDetection=false;
			this.max_Response_TotalBefore_SetDisplayedDataRanges=-1 ;
			this.min_Response_TotalBefore_SetDisplayedDataRanges=-1 ;
			index_DetectorPoint_NoiseDetection=this.detectorCondition.SmoothingPoint/2;
			noiseNodes=new DetectorPointList (this);
			noiseAmplititude=0.5f;
			noiseFrequency=30; // 30/min
			baseLineDrift=0;

			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.updateNoiseDisplay_Delegate,
					new object[1] {mainForm.phraseList["Deriving noise data ..."]});
			}

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
		}
		/// <summary>
		/// Finds local extremes in the conditioned curve from where the last call stopped, keeps
		/// only those from the last minute, and derives noise frequency, amplitude and baseline
		/// drift from them.
		/// </summary>
		public void DO_NoiseDetection ()
		{
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			// The scan stops S/2 points before the end and never beyond Count-3, so the next2
			// point always exists.
			int index_End=this.detectorPointList_Conditioned.Count -this.detectorCondition.SmoothingPoint/2-1;
			if (this.detectorPointList_Conditioned.Count-2-1 <index_End)
			{index_End=this.detectorPointList_Conditioned.Count-2-1;}
			GUI_TimeProgram guiTimeProgram=(GUI_TimeProgram)this.Get_ParentObject ("GUI_TimeProgram");
			TimeSpan ts=DateTime.Now-guiTimeProgram.runDateTime;
			while (this.index_DetectorPoint_NoiseDetection <=index_End)
			{
				DetectorPoint cur=(DetectorPoint)this.detectorPointList_Conditioned[this.index_DetectorPoint_NoiseDetection];
				// Points less than 0.1666 min (about 10 s) behind the time elapsed since
				// runDateTime are left for a later call.
				if (ts.TotalMinutes-cur.Time <0.1666)
				{break;}  // To Raw Detection not Done
				DetectorPoint next1=(DetectorPoint)this.detectorPointList_Conditioned[this.index_DetectorPoint_NoiseDetection+1];
				DetectorPoint next2=(DetectorPoint)this.detectorPointList_Conditioned[this.index_DetectorPoint_NoiseDetection+2];
				// Slopes are per second because times are in minutes. A point is a maximum node
				// when the slope before it is not negative and the slope after it not positive,
				// and a minimum node in the mirrored case. Two zero slopes add no node.
				float slope_Pre=(next1.Response-cur.Response)/((next1.Time-cur.Time) *60.0f);
				float slope_Back=(next2.Response-next1.Response)/((next2.Time-next1.Time) *60.0f);

				if (slope_Pre !=0 || slope_Back !=0)
				{
					if (slope_Pre >=0 && slope_Back <=0)
					{
						next1.isMaximumNode_NoiseDetection=true; // it is maximum
						this.noiseNodes.Add (next1); 
					}
					else if (slope_Pre <=0 && slope_Back >=0)
					{
						next1.isMaximumNode_NoiseDetection=false; // it is minimum
						this.noiseNodes.Add (next1);						
					}
				}

				this.index_DetectorPoint_NoiseDetection++;
			}

			if (this.noiseNodes.Count ==0)
			{
				detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
				return;
			}
			
			// to remove the nodes front 1.0 minutes;
			DetectorPoint latestNode=(DetectorPoint)this.noiseNodes[this.noiseNodes.Count-1];
			// Nodes more than 1.0 min older than the newest are dropped, so the node count serves
			// as a per-minute frequency.
			while (latestNode.Time -((DetectorPoint)this.noiseNodes [0]).Time > 1.0f)
			{
				this.noiseNodes.RemoveAt (0);
			}

			this.noiseFrequency=(float)(this.noiseNodes.Count);

			// Amplitude is the largest response step between consecutive nodes, and at least 0.5:
			// nodes at 1.0, 1.8 and 0.9 give 0.9. A single node sets the frequency to 1.
			this.noiseAmplititude=0.5f;
			if (this.noiseNodes.Count>1)
			{
				for (int i=0;i <this.noiseNodes.Count -1;i++)
				{
					float amptitude=(float)(Math.Abs(((DetectorPoint)this.noiseNodes[i+1]).Response
						-((DetectorPoint)this.noiseNodes[i]).Response) );
					if (amptitude>this.noiseAmplititude)
					{
						this.noiseAmplititude=amptitude;
					}
				}
			}
			else
			{
				this.noiseFrequency=1;
			}

			// calc baseLine
			this.baseLineDrift=0;
			// Drift uses maximum nodes only: the highest and lowest of them, signed by which came
			// later. Highest 3.0 at node 5 and lowest 2.0 at node 1 give +1.0; the reverse order
			// gives -1.0.
			float responseMax=-1;
			float responseMin=-1;
			int positionMax=-1;
			int positionMin=-1;
			if (this.noiseNodes.Count>1)
			{
				for (int i=0;i <this.noiseNodes.Count ;i++)
				{
					if (((DetectorPoint)this.noiseNodes[i]).isMaximumNode_NoiseDetection) // maximum node
					{
						if (responseMax==-1 && responseMin==-1)
						{
							responseMax=((DetectorPoint)this.noiseNodes[i]).Response;
							responseMin=((DetectorPoint)this.noiseNodes[i]).Response;
							positionMax=i;
							positionMin=i;
						}
						else
						{
							if (((DetectorPoint)this.noiseNodes[i]).Response >responseMax)
							{
								responseMax=((DetectorPoint)this.noiseNodes[i]).Response;
								positionMax=i;
							}
							else if (((DetectorPoint)this.noiseNodes[i]).Response <responseMin)
							{
								responseMin=((DetectorPoint)this.noiseNodes[i]).Response;
								positionMin=i;
							}
						}

						// use min and Max to calc DisplayedDataRanges
						if (max_Response_TotalBefore_SetDisplayedDataRanges==-1 
							&& min_Response_TotalBefore_SetDisplayedDataRanges==-1)
						{
							max_Response_TotalBefore_SetDisplayedDataRanges
								=((DetectorPoint)this.noiseNodes[i]).Response;
							min_Response_TotalBefore_SetDisplayedDataRanges
								=((DetectorPoint)this.noiseNodes[i]).Response;
						}
						else if (((DetectorPoint)this.noiseNodes[i]).Response>max_Response_TotalBefore_SetDisplayedDataRanges)
						{
							max_Response_TotalBefore_SetDisplayedDataRanges=
								((DetectorPoint)this.noiseNodes[i]).Response;
						}
						else if (((DetectorPoint)this.noiseNodes[i]).Response<min_Response_TotalBefore_SetDisplayedDataRanges)
						{
							min_Response_TotalBefore_SetDisplayedDataRanges=
								((DetectorPoint)this.noiseNodes[i]).Response;
						}
					}
				}				
						
				if (positionMax >positionMin)
				{
					this.baseLineDrift=responseMax-responseMin;
				}
				else if  (positionMax <positionMin)
				{
					this.baseLineDrift=responseMin-responseMax;
				}

				// Once per detection, after 30 s of run time, the display is set to 0 to 5.5 min.
				// Its response range is widened on each side by 100 times the span of the maximum
				// nodes.
				if (!this.have_SetDisplayedDataRanges_DO_NoiseDetection && ts.TotalMinutes >30.0/60)
				{
					this.have_SetDisplayedDataRanges_DO_NoiseDetection=true;
					if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
						&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
					{
						float displayRange=max_Response_TotalBefore_SetDisplayedDataRanges 
							-min_Response_TotalBefore_SetDisplayedDataRanges;
						this.SetDisplayedDataRanges (0, 5.5f,
							min_Response_TotalBefore_SetDisplayedDataRanges - displayRange * 100, 
							max_Response_TotalBefore_SetDisplayedDataRanges + displayRange*100);
					}
				}
			}

			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.updateNoiseDisplay_Delegate,
					new object[1] {""});
			}

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
		}
		/// <summary>
		/// With to_UpdateSlopes_PRCS set and nodes spanning more than 0.8 min, the measured noise
		/// values multiplied by their pRCS factors become the pRCS settings. The node list is then
		/// cleared and set to null, so DO_NoiseDetection needs Initial_NoiseDetection again before
		/// its next use.
		/// </summary>
		public void Finalize_NoiseDetection (bool to_UpdateSlopes_PRCS)
		{
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			// give prcs value
			if (to_UpdateSlopes_PRCS)
			{
				if (this.noiseNodes.Count>0)
				{
					DetectorPoint latestNode=(DetectorPoint)this.noiseNodes[this.noiseNodes.Count-1];
					if (latestNode.Time -((DetectorPoint)this.noiseNodes [0]).Time > 0.8)
					{						
						this.pRCS.NoiseAmplititude=noiseAmplititude*this.pRCS.FactorAutoRead_NoiseAmplititude;
						this.pRCS.NoiseFrequency=noiseFrequency*this.pRCS.FactorAutoRead_NoiseFrequency;
						this.pRCS.BaseLineDrift=(float)(this.baseLineDrift*this.pRCS.FactorAutoRead_BaseLineDrift);
					}
				}
			}

			this.noiseNodes.Clear ();
			this.noiseNodes=null;
			noiseAmplititude=0.5f;
			noiseFrequency=30; // 30/min
			baseLineDrift=0;

			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.updateNoiseDisplay_Delegate,
					new object[1] {""});
			}

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
        }

		/// <summary>
		/// Prepares a fresh detection. It decides the unknown-only mode, clears the peaks and the
		/// filtered view, updates the slopes, clears each auto-zero entry's checked flag, and
		/// resets the fixed-range state. It then moves index_DetectorPoint_PI to the first point at
		/// or after pRCS.minPeakTime.
		/// </summary>
		public void Initial_DO_PeakIdentification ()
		{
			Sample sample=(Sample)this.Get_ParentObject ("Sample");
			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");

			if (sequence.standards.usage==Standards.enum_Usage.GPC
				&& sample.calculations_usage == ChromManager.Calculations.enum_Usage.Unknown
				&& sequence.standards.stdComponetList_Unkown.Count >0)
			{onlyFor_stdComponetList_Unkown=true;}
			else	{onlyFor_stdComponetList_Unkown=false;}

			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorPeak_UserControl !=null && !this.detectorPeak_UserControl.Disposing)
			{
				this.detectorPeak_UserControl.BeginInvoke 
					(this.detectorPeak_UserControl.update_peakList_Filtered_Delegate,
					new object[3]  {DetectorPeak_UserControl.enum_Update_peakList_Filtered_Purposes.
										Clear_PeakList_Filtered,  null,-1});
			}

			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			this.pRCS.UpdateSlopes ();
			this.peakList.Clear ();
			
			for (int i=0;i<this.detectorCondition.autoZeroList.Count;i++)
			{
				this.detectorCondition.autoZeroList[i].haveCheckedToZeroPreviousData=false;
			}

			stdComponet_FixedTimeRange=null;
			newPeak_FixedTimeRange_Status=enum_newPeak_FixedTimeRange_Status.None;

			this.index_DetectorPoint_PI=0;
			while (this.index_DetectorPoint_PI <this.detectorPointList_Conditioned.Count-1)
			{
				if (this.detectorPointList_Conditioned[this.index_DetectorPoint_PI].time >=this.pRCS.minPeakTime)
				{break;}
				this.index_DetectorPoint_PI++;
			}

			this.curPeak_PI=null;
			this.previousAcceptdPeak_PI=null;
			this.pendingPeak_PI=null;
			this.negativeValueDetected_der_First_0=false;
			this.minimumValue_Afetr_negativeValueDetected_der_First_0=0;

			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorPeak_UserControl !=null && !this.detectorPeak_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorPeak_UserControl,
					this.detectorPeak_UserControl.update_peakList_Filtered_Delegate,
					new object[3] {DetectorPeak_UserControl.enum_Update_peakList_Filtered_Purposes.
									   Clear_PeakList_Filtered,  null,-1});
			}

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();

			return;
		}
		/// <summary>
		/// Walks the conditioned points from index_DetectorPoint_PI. A peak opens where the slope
		/// exceeds BeginSlope and closes when the tail flattens or a new rise starts. A closed peak
		/// is held as pending until the next one shows whether the two share a baseline, and is
		/// added after that. Fixed-time-range standard components force peaks over their range.
		/// Returns the begin index of the first peak handled in this call, or -1.
		/// </summary>
		public int DO_PeakIdentification()
		{
			SampleRun sampleRun=(SampleRun)this.Get_ParentObject ("SampleRun");
			Sample sample=(Sample)this.Get_ParentObject ("Sample");
			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");
			if (sequence.standards.usage==Standards.enum_Usage.GPC)
			{
				this.peakList_CountLimit=30;
			}
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			int detectorPointList_Conditioned_Count=this.detectorPointList_Conditioned.Count;         
			// index_End is Count-S-3, so the look-ahead at index+2 stays S points clear of the
			// end, where conditioning has only copied values.
			int index_End=detectorPointList_Conditioned_Count-this.detectorCondition.SmoothingPoint- 1;
			index_End=index_End-2;

			int index_Begin=30; // for initial, front 30 points are in thin base line not detecting
			// With fewer than S+33 points nothing is examined; the index is only raised to 30 if
			// it was lower.
			if (index_End <index_Begin || this.detectorPointList_Conditioned.Count-1 <index_End)
			{
				if (this.index_DetectorPoint_PI <index_Begin)
				{this.index_DetectorPoint_PI=index_Begin;}
				detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
				return -1;
			}
			int recalcIndex_Begin=-1;

			while (this.index_DetectorPoint_PI <this.detectorPointList_Conditioned.Count-1
				&& ((DetectorPoint)this.detectorPointList_Conditioned[this.index_DetectorPoint_PI]).time
				<this.pRCS.minPeakTime)
			{
				this.index_DetectorPoint_PI=this.index_DetectorPoint_PI+1;
			}

			while (this.index_DetectorPoint_PI <=index_End
				&& this.index_DetectorPoint_PI <this.detectorPointList_Conditioned.Count
				&&((DetectorPoint)this.detectorPointList_Conditioned [this.index_DetectorPoint_PI]).time>=this.pRCS.minPeakTime
				&& ((DetectorPoint)this.detectorPointList_Conditioned [this.index_DetectorPoint_PI]).time<this.pRCS.maxPeakTime)
			{
				DetectorPoint curPoint=(DetectorPoint)this.detectorPointList_Conditioned[this.index_DetectorPoint_PI];
       
				// Outside a fixed range, the standard component list (or the unknown list in
				// unknown-only mode) is asked for a component whose fixed range covers the current
				// time. A match discards any open and pending peak and requests a forced peak.
				if (this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.None)
				{
					if (!this.onlyFor_stdComponetList_Unkown)
					{stdComponet_FixedTimeRange=sequence.standards.
							 stdComponetList.IsStdComponetExist_FixedTimeRange (curPoint.Time);}
					else
					{stdComponet_FixedTimeRange=sequence.standards.
							 stdComponetList_Unkown.IsStdComponetExist_FixedTimeRange (curPoint.Time);}
					if (stdComponet_FixedTimeRange!=null)
					{
						newPeak_FixedTimeRange_Status=enum_newPeak_FixedTimeRange_Status.HaveToBeInitialized;
						this.curPeak_PI=null;
						this.pendingPeak_PI=null;
					}
				}
				else
				{
					// Inside a range, reaching timeEnd_BalseLine requests finalizing, in the
					// pending variant if the forced peak is already held as pending.
					if (curPoint.Time >=this.stdComponet_FixedTimeRange.timeEnd_BalseLine)
					{
						if (this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.IsProgressing_FixedTimeRange_pendingPeak_PI)
						{newPeak_FixedTimeRange_Status=enum_newPeak_FixedTimeRange_Status.HaveToBeFinalized_IsProgressing_FixedTimeRange_pendingPeak_PI;}
						else
						{newPeak_FixedTimeRange_Status=enum_newPeak_FixedTimeRange_Status.HaveToBeFinalized;}
					}
				}
				DetectorPoint nextPoint=(DetectorPoint)this.detectorPointList_Conditioned
					[this.index_DetectorPoint_PI+1];
				DetectorPoint next2Point=(DetectorPoint)this.detectorPointList_Conditioned
					[this.index_DetectorPoint_PI+2];
				// die(dt)/dt
				float der_First=(nextPoint.Response-curPoint.Response)/((nextPoint.Time-curPoint.Time)*60);
				// die2(dt2)/dt2
				float der_Second=(next2Point.Response-nextPoint.Response)/((next2Point.Time-nextPoint.Time)*60);
				float derAbs_Second=Math.Abs((der_Second-der_First)/((next2Point.Time-nextPoint.Time)*60));

				//双峰剥离要放在此处
				if (this.pendingPeak_PI!=null && this.curPeak_PI ==null)
				{
					// Decides whether to add the held peak now that no peak is open. Outside fixed
					// ranges, it is added when the gap since it ended exceeds a tenth of its
					// width: a width of 0.5 min and a point 0.06 min later give 0.12, so it is
					// added.
					bool stripPeakFlag=false;
					if (this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.None)
					{
						if (!this.onlyFor_stdComponetList_Unkown)
						{
							float previousPeakWidth=this.detectorPointList_Conditioned[this.pendingPeak_PI.indexInMatrix_End].Time
								-this.detectorPointList_Conditioned[this.pendingPeak_PI.indexInMatrix_Begin].Time;
                         
							float tmpPeakWidth=curPoint.Time -this.detectorPointList_Conditioned[this.pendingPeak_PI.indexInMatrix_End].Time;

							if (tmpPeakWidth/previousPeakWidth >0.1)
							{stripPeakFlag=true;}
						}
					}
					else if (this.newPeak_FixedTimeRange_Status==
						enum_newPeak_FixedTimeRange_Status.HaveToBeFinalized_IsProgressing_FixedTimeRange_pendingPeak_PI)
					{stripPeakFlag=true;}
					else if (this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.HaveToBeInitialized
						||this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.HaveToBeFinalized)
					{
						stripPeakFlag=true;
						// A forced boundary ends the pending peak at the current index.
						this.pendingPeak_PI.indexInMatrix_End=this.index_DetectorPoint_PI;
					}
					if (stripPeakFlag)
					{
						if (this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.HaveToBeFinalized_IsProgressing_FixedTimeRange_pendingPeak_PI)
						{
							// increment the peak_List
							this.curPeak_PI=new Peak (null);
							// In the pending-finalize case, the rest of the range up to here
							// becomes a second peak that starts where the pending one ended.
							this.curPeak_PI.indexInMatrix_Begin=pendingPeak_PI.indexInMatrix_End;
							this.curPeak_PI.indexInMatrix_End=this.index_DetectorPoint_PI;
							this.curPeak_PI.indexInMatrix_Max=this.index_DetectorPoint_PI;
							this.curPeak_PI.indexInMatrix_Min=this.index_DetectorPoint_PI;
							this.curPeak_PI.baseLineEndResponse=this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_End].Response;
							this.curPeak_PI.response_Max_DO_PeakIdentification=
								this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_Begin].Response;
							// slope Of previous
							float slopePreviousPeak=(
								this.detectorPointList_Conditioned[this.pendingPeak_PI.indexInMatrix_End].Response
								- this.pendingPeak_PI.baseLineBeginResponse)
								/ (this.detectorPointList_Conditioned[this.pendingPeak_PI.indexInMatrix_End].Time - 
								this.detectorPointList_Conditioned[this.pendingPeak_PI.indexInMatrix_Begin].Time);
							// slope of current
							float slopeCurPeak=(
								this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_End].Response
								- this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_Begin].Response)
								/ (this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_End].Time - 
								this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_Begin].Time);
							// slope of sepeted
							float slopeAddPeak=(
								this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_End].Response
								- this.pendingPeak_PI.baseLineBeginResponse)
								/ (this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_End].Time - 
								this.detectorPointList_Conditioned[this.pendingPeak_PI.indexInMatrix_Begin].Time);

							// Shared baseline: when the line from the pending peak's baseline
							// start to the current peak's end has a slope between the two peaks'
							// own slopes, the pending peak's baseline end is moved onto that line
							// at its end time. With a slope of 2 through the point (3, 10), b is
							// 4, and at time 2 the baseline end becomes 8.
							if (slopeAddPeak < slopePreviousPeak && slopeAddPeak > slopeCurPeak)
							{
								float b=this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_End].Response
									-slopeAddPeak*this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_End].Time;
								this.pendingPeak_PI.baseLineEndResponse=slopeAddPeak*this.detectorPointList_Conditioned[this.pendingPeak_PI.indexInMatrix_End].Time+b;
							}
							//slopedCurrent
							this.curPeak_PI.baseLineBeginResponse=this.pendingPeak_PI.baseLineEndResponse;
						}
						//detection of peak
						this.pendingPeak_PI.parent=this.peakList;
						// A peak is added only while fewer than peakList_CountLimit filtered peaks
						// exist and when its end index differs from its begin index. notIDCPI
						// chooses between Add and Add_Internal.
						if (this.peakList.GetPeakCount_Filtered ()< peakList_CountLimit
							&& this.pendingPeak_PI.indexInMatrix_End !=this.pendingPeak_PI.indexInMatrix_Begin)
						{
							if (this.notIDCPI.WaitOne (0,true))
							{this.peakList.Add (this.pendingPeak_PI);}
							else
							{this.peakList.Add_Internal (this.pendingPeak_PI);}
							StdComponet.enum_BaseLineType baseLineType=StdComponet.enum_BaseLineType.Baseline;
							this.pendingPeak_PI.CalcBasicPeakData(this.detectorPointList_Conditioned,true, ref baseLineType);
							this.pendingPeak_PI.manualRecognized=false;
							this.CheckTo_Update_DetectorPeak_UserControl_Add_PeakList_Filtered (this.pendingPeak_PI);
							this.pendingPeak_PI.haveToFillGraphPath=true;
						}
						// recalcIndex_Begin keeps the begin index of the first peak handled in
						// this call, even if that peak was not added.
						if (recalcIndex_Begin ==-1)
						{recalcIndex_Begin=this.pendingPeak_PI.indexInMatrix_Begin;}
						this.pendingPeak_PI=null;

						if (this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.HaveToBeFinalized_IsProgressing_FixedTimeRange_pendingPeak_PI)
						{
							this.curPeak_PI.parent=this.peakList;
							if (this.peakList.GetPeakCount_Filtered ()< peakList_CountLimit
								&& this.curPeak_PI.indexInMatrix_End !=this.curPeak_PI.indexInMatrix_Begin)
							{
								if (this.notIDCPI.WaitOne (0,true))
								{this.peakList.Add (this.curPeak_PI);}
								else
								{this.peakList.Add_Internal (this.curPeak_PI);}
								StdComponet.enum_BaseLineType baseLineType=StdComponet.enum_BaseLineType.Baseline;
								this.curPeak_PI.CalcBasicPeakData(this.detectorPointList_Conditioned,true, ref baseLineType);
								this.curPeak_PI.manualRecognized=false;
								this.CheckTo_Update_DetectorPeak_UserControl_Add_PeakList_Filtered (this.curPeak_PI);
								this.curPeak_PI.haveToFillGraphPath=true;
							}
							if (recalcIndex_Begin ==-1)
							{recalcIndex_Begin=this.curPeak_PI.indexInMatrix_Begin;}
							this.curPeak_PI=null;
							this.stdComponet_FixedTimeRange=null;
							this.newPeak_FixedTimeRange_Status=enum_newPeak_FixedTimeRange_Status.None;
      
							this.index_DetectorPoint_PI=this.index_DetectorPoint_PI+1;
							continue;
						}
					}            
				}

				if (this.curPeak_PI ==null)
				{
					// for the Begin of peak
					if (der_First >this.pRCS.BeginSlope 
						|| this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.HaveToBeInitialized)
					{
						// A new peak opens unless a forced peak is pending. Its baseline start and
						// maximum take the current response, and a HaveToBeInitialized request
						// moves to IsProgressing.
						if (this.newPeak_FixedTimeRange_Status !=enum_newPeak_FixedTimeRange_Status.IsProgressing_FixedTimeRange_pendingPeak_PI
							&& this.newPeak_FixedTimeRange_Status !=enum_newPeak_FixedTimeRange_Status.
							HaveToBeFinalized_IsProgressing_FixedTimeRange_pendingPeak_PI)
						{
							// increment the peak_List
							this.negativeValueDetected_der_First_0=false;
							this.minimumValue_Afetr_negativeValueDetected_der_First_0=0;
							this.curPeak_PI=new Peak (null);
							this.curPeak_PI.indexInMatrix_Begin=this.index_DetectorPoint_PI;
							this.curPeak_PI.indexInMatrix_Max=this.index_DetectorPoint_PI;
							this.curPeak_PI.indexInMatrix_Min=this.index_DetectorPoint_PI;
							this.curPeak_PI.baseLineBeginResponse=this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_Begin].Response;
							this.curPeak_PI.response_Max_DO_PeakIdentification=
								this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_Begin].Response;
							if (this.newPeak_FixedTimeRange_Status == enum_newPeak_FixedTimeRange_Status.HaveToBeInitialized)
							{
								this.newPeak_FixedTimeRange_Status=enum_newPeak_FixedTimeRange_Status.IsProgressing;
							}
							this.index_DetectorPoint_PI=this.index_DetectorPoint_PI+1;
							continue;
						}
					}
				}

				if (this.curPeak_PI !=null)
				{
					bool detroyPeakFlag=false;
					if (this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.None)
					{
						if (!this.onlyFor_stdComponetList_Unkown)
						{
							// The apex is tracked from the next point's response, but the current
							// index is recorded as its position.
							if (nextPoint.Response >=this.curPeak_PI.response_Max_DO_PeakIdentification)
							{
								this.curPeak_PI.response_Max_DO_PeakIdentification =nextPoint.Response;
								this.curPeak_PI.indexInMatrix_Max =this.index_DetectorPoint_PI;
							}

							// Tail logic: after the slope first turns negative, a rise above
							// BeginSlope ends the peak at a valley. Otherwise the most negative
							// slope is tracked; once the slope climbs back above EndSlope, the
							// peak ends if the points since the apex number at least half of those
							// from begin to apex. Begin 100 and apex 120 require index 130.
							if (!this. negativeValueDetected_der_First_0 && der_First <0)
							{
								this. negativeValueDetected_der_First_0=true;
								this.minimumValue_Afetr_negativeValueDetected_der_First_0=der_First;
							}
							if (this. negativeValueDetected_der_First_0 && der_First >this.pRCS.BeginSlope)
							{
								this. negativeValueDetected_der_First_0=false;
								this.minimumValue_Afetr_negativeValueDetected_der_First_0=0;
								detroyPeakFlag=true;
							}
							else if (this. negativeValueDetected_der_First_0)
							{
								if ( der_First <= this.minimumValue_Afetr_negativeValueDetected_der_First_0)
								{
									this.minimumValue_Afetr_negativeValueDetected_der_First_0=der_First;
								}
								else
								{
									if (der_First >this.pRCS.EndSlope)
									{
										if (this.index_DetectorPoint_PI -this.curPeak_PI.indexInMatrix_Max >=
											(this.curPeak_PI.indexInMatrix_Max -this.curPeak_PI.indexInMatrix_Begin)/2f)
										{
											detroyPeakFlag=true;
										}
									}
								}
							}
						}
					}
					else if (this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.HaveToBeInitialized
						|| this.newPeak_FixedTimeRange_Status == enum_newPeak_FixedTimeRange_Status.HaveToBeFinalized)
					{detroyPeakFlag=true;}
                
					// In IsProgressing nothing ends a forced peak, while HaveToBeInitialized or
					// HaveToBeFinalized ends the open peak at once. On ending, the peak's end and
					// its baseline end take the current point.
					if (detroyPeakFlag)
					{
						this.negativeValueDetected_der_First_0=false;
						// set the Peak_List
						this.curPeak_PI.indexInMatrix_End=this.index_DetectorPoint_PI;
						this.curPeak_PI.baseLineEndResponse=this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_End].Response;
						if (this.pendingPeak_PI==null)
						{
							// With nothing pending, a free peak becomes pending, or is not kept in
							// unknown-only mode. A peak ending at a range's end is added directly
							// and tagged with that component's randomID. A peak ended by a range
							// start becomes pending, in the
							// IsProgressing_FixedTimeRange_pendingPeak_PI state.
							if (this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.None)
							{
								if (!this.onlyFor_stdComponetList_Unkown)
								{
									this.pendingPeak_PI=this.curPeak_PI;
									this. pendingPeak_PI.baseLineBeginResponse=
										this.detectorPointList_Conditioned[this.pendingPeak_PI.indexInMatrix_Begin].Response;
								}
							}
							else if (this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.HaveToBeFinalized)
							{
								this.curPeak_PI.baseLineBeginResponse=this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_Begin].Response;

								this.curPeak_PI.parent=this.peakList;
								if (this.peakList.GetPeakCount_Filtered ()< peakList_CountLimit
									&& this.curPeak_PI.indexInMatrix_End !=this.curPeak_PI.indexInMatrix_Begin)
								{
									if (this.notIDCPI.WaitOne (0,true))
									{this.peakList.Add (this.curPeak_PI);}
									else
									{this.peakList.Add_Internal (this.curPeak_PI);}
									if (this.newPeak_FixedTimeRange_Status == enum_newPeak_FixedTimeRange_Status.
										HaveToBeFinalized)
									{
										this.curPeak_PI.randomID_StdComponet =
											this.stdComponet_FixedTimeRange.randomID;
									}
									StdComponet.enum_BaseLineType baseLineType=StdComponet.enum_BaseLineType.Baseline;
									if (this.newPeak_FixedTimeRange_Status == enum_newPeak_FixedTimeRange_Status.
										HaveToBeFinalized)
									{
										this.curPeak_PI.CalcBasicPeakData(this.detectorPointList_Conditioned,true, ref baseLineType);
									}
									else
									{
										this.curPeak_PI.CalcBasicPeakData(this.detectorPointList_Conditioned,true, ref baseLineType);
									}
									this.curPeak_PI.manualRecognized=false;
									this.CheckTo_Update_DetectorPeak_UserControl_Add_PeakList_Filtered (this.curPeak_PI);
									this.curPeak_PI.haveToFillGraphPath=true;
								}
								if (recalcIndex_Begin ==-1)
								{recalcIndex_Begin=this.curPeak_PI.indexInMatrix_Begin;}
								if (this.newPeak_FixedTimeRange_Status == enum_newPeak_FixedTimeRange_Status.
									HaveToBeFinalized)
								{
									this.stdComponet_FixedTimeRange=null;
									this.newPeak_FixedTimeRange_Status=enum_newPeak_FixedTimeRange_Status.None;
								}
							}
							else if (this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.HaveToBeInitialized)
							{
								this.pendingPeak_PI=this.curPeak_PI;
								this. pendingPeak_PI.indexInMatrix_End=this.index_DetectorPoint_PI;
								this.newPeak_FixedTimeRange_Status=enum_newPeak_FixedTimeRange_Status.IsProgressing_FixedTimeRange_pendingPeak_PI;
							}
						}
						else
						{
							// With a peak already pending, the pending one is added now (in
							// unknown-only mode only while a fixed range is active). Before that,
							// for free peaks and range starts, the current peak's begin moves to
							// the pending peak's end and their shared baseline is set as above.
							bool peakStripFlag=false;
							if (!onlyFor_stdComponetList_Unkown)
							{peakStripFlag=true;}
							else if	(this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.None)
							{peakStripFlag=false;}
							else
							{peakStripFlag=true;}

							if (peakStripFlag)
							{
								if (this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.None
									||this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.HaveToBeInitialized)
								{
									// slope Of previous
									float slopePreviousPeak=(
										this.detectorPointList_Conditioned[this.pendingPeak_PI.indexInMatrix_End].Response
										- this.pendingPeak_PI.baseLineBeginResponse)
										/ (this.detectorPointList_Conditioned[this.pendingPeak_PI.indexInMatrix_End].Time - 
										this.detectorPointList_Conditioned[this.pendingPeak_PI.indexInMatrix_Begin].Time);
									// slope of current
									float slopeCurPeak=(
										this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_End].Response
										- this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_Begin].Response)
										/ (this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_End].Time - 
										this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_Begin].Time);
									// slope of sepeted
									float slopeAddPeak=(
										this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_End].Response
										- this.pendingPeak_PI.baseLineBeginResponse)
										/ (this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_End].Time - 
										this.detectorPointList_Conditioned[this.pendingPeak_PI.indexInMatrix_Begin].Time);

									if (slopeAddPeak < slopePreviousPeak && slopeAddPeak > slopeCurPeak)
									{
										float b=this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_End].Response
											-slopeAddPeak*this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_End].Time;
										this.pendingPeak_PI.baseLineEndResponse=slopeAddPeak*this.detectorPointList_Conditioned[this.pendingPeak_PI.indexInMatrix_End].Time+b;
									}
									//slopedCurrent
									this.curPeak_PI.indexInMatrix_Begin=this.pendingPeak_PI.indexInMatrix_End;
									this.curPeak_PI.baseLineBeginResponse=this.pendingPeak_PI.baseLineEndResponse;
								}
								this.pendingPeak_PI.parent=this.peakList;
								if (this.peakList.GetPeakCount_Filtered ()< peakList_CountLimit
									&& this.pendingPeak_PI.indexInMatrix_End !=this.pendingPeak_PI.indexInMatrix_Begin)
								{
									if (this.notIDCPI.WaitOne (0,true))
									{this.peakList.Add (this.pendingPeak_PI);}
									else
									{this.peakList.Add_Internal (this.pendingPeak_PI);}
									StdComponet.enum_BaseLineType baseLineType=StdComponet.enum_BaseLineType.Baseline;
									this.pendingPeak_PI.CalcBasicPeakData(this.detectorPointList_Conditioned,true, ref baseLineType);

									// If the peak data reports a Valley baseline for a free peak,
									// the pending peak's baseline end snaps to the actual response
									// there, and the current peak's baseline starts from it.
									if (this.newPeak_FixedTimeRange_Status == enum_newPeak_FixedTimeRange_Status.None
										&& baseLineType == StdComponet.enum_BaseLineType.Valley)
									{
										this.pendingPeak_PI.baseLineEndResponse=
											this.detectorPointList_Conditioned[this.pendingPeak_PI.indexInMatrix_End].Response;
										this.curPeak_PI.baseLineBeginResponse=this.pendingPeak_PI.baseLineEndResponse;
									}
									this.pendingPeak_PI.manualRecognized=false;
									this.CheckTo_Update_DetectorPeak_UserControl_Add_PeakList_Filtered (this.pendingPeak_PI);
									this.pendingPeak_PI.haveToFillGraphPath=true;
								}
								if (recalcIndex_Begin ==-1)
								{recalcIndex_Begin=this.pendingPeak_PI.indexInMatrix_Begin;}
								// For free peaks and range starts the current peak becomes the new
								// pending one; at a range end it is not kept past the reset below.
								if (this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.None
									||this.newPeak_FixedTimeRange_Status==enum_newPeak_FixedTimeRange_Status.HaveToBeInitialized)
								{
									this.pendingPeak_PI=this.curPeak_PI;
								}
							}
						}
				
						// Reset
						this.curPeak_PI=null;						

						detroyPeakFlag=false;
						this.negativeValueDetected_der_First_0=false;
						this.minimumValue_Afetr_negativeValueDetected_der_First_0=0;
					}
				}

				this.index_DetectorPoint_PI=this.index_DetectorPoint_PI+1;
			}

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
			return recalcIndex_Begin;
		}

		/// <summary>
		/// Adds whatever is still held when the data ends: first the pending peak, then the open
		/// peak, which ends at the last examined index. When the point at that index is at or past
		/// maxPeakTime, either peak's end is set one before it. In unknown-only mode both are
		/// dropped. Afterwards it resets the walk, computes percent area and height, updates the
		/// sample's averages and refreshes the peak control.
		/// </summary>
		public int Finallize_DO_PeakIdentification()
		{
			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");
			Sample sample=(Sample)this.Get_ParentObject ("Sample");
			SampleRun sampleRun=(SampleRun)this.Get_ParentObject ("SampleRun");
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			int recalcIndex_Begin=-1;
			
			int detectorPointList_Conditioned_Count=this.detectorPointList_Conditioned.Count;
			int index_End=detectorPointList_Conditioned_Count-this.detectorCondition.SmoothingPoint-1;
			index_End=index_End-2;
			if (this.detectorPointList_Conditioned.Count-1 <index_End)
			{
				detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
				return -1;
			}
			// If the walk stopped before maxPeakTime, the index jumps to the last examinable
			// point, Count-S-3.
			if (this.index_DetectorPoint_PI <this.detectorPointList_Conditioned.Count 
				&& ((DetectorPoint)this.detectorPointList_Conditioned [this.index_DetectorPoint_PI]).time < this.pRCS.maxPeakTime)
			{this.index_DetectorPoint_PI=index_End;}
            
			if (!this.onlyFor_stdComponetList_Unkown)
			{
				if (this.pendingPeak_PI!=null)
				{
					this.pendingPeak_PI.parent=this.peakList;
					if (this.index_DetectorPoint_PI <this.detectorPointList_Conditioned.Count 
						&& ((DetectorPoint)this.detectorPointList_Conditioned [this.index_DetectorPoint_PI]).time >= this.pRCS.maxPeakTime)
					{this.pendingPeak_PI.indexInMatrix_End=this.index_DetectorPoint_PI-1;}
					if (this.peakList.GetPeakCount_Filtered ()< peakList_CountLimit
						&& this.pendingPeak_PI.indexInMatrix_End !=this.pendingPeak_PI.indexInMatrix_Begin)
					{
						if (this.notIDCPI.WaitOne (0,true))
						{this.peakList.Add (this.pendingPeak_PI);}
						else
						{this.peakList.Add_Internal (this.pendingPeak_PI);}
						StdComponet.enum_BaseLineType baseLineType=StdComponet.enum_BaseLineType.Baseline;
						this.pendingPeak_PI.CalcBasicPeakData(this.detectorPointList_Conditioned,true, ref baseLineType);
						this.pendingPeak_PI.manualRecognized=false;
						this.CheckTo_Update_DetectorPeak_UserControl_Add_PeakList_Filtered (this.pendingPeak_PI);
						this.pendingPeak_PI.haveToFillGraphPath=true;
					}
					if (recalcIndex_Begin ==-1)
					{recalcIndex_Begin=this.pendingPeak_PI.indexInMatrix_Begin;}
					this.pendingPeak_PI=null;
				}

				if (this.curPeak_PI !=null)
				{
					this.curPeak_PI.indexInMatrix_End=this.index_DetectorPoint_PI;
					this.curPeak_PI.baseLineEndResponse=this.detectorPointList_Conditioned[this.curPeak_PI.indexInMatrix_End].Response;
                       
					this.curPeak_PI.parent=this.peakList;
					if (this.index_DetectorPoint_PI <this.detectorPointList_Conditioned.Count 
						&& ((DetectorPoint)this.detectorPointList_Conditioned [this.index_DetectorPoint_PI]).time >= this.pRCS.maxPeakTime)
					{this.curPeak_PI.indexInMatrix_End=this.index_DetectorPoint_PI-1;}
					if (this.peakList.GetPeakCount_Filtered ()< peakList_CountLimit
						&& this.curPeak_PI.indexInMatrix_End !=this.curPeak_PI.indexInMatrix_Begin)
					{
						if (this.notIDCPI.WaitOne (0,true))
						{this.peakList.Add (this.curPeak_PI);}
						else
						{this.peakList.Add_Internal (this.curPeak_PI);}
						StdComponet.enum_BaseLineType baseLineType=StdComponet.enum_BaseLineType.Baseline;
						this.curPeak_PI.CalcBasicPeakData(this.detectorPointList_Conditioned,true, ref baseLineType);

						this.curPeak_PI.manualRecognized=false;
						this.CheckTo_Update_DetectorPeak_UserControl_Add_PeakList_Filtered (this.curPeak_PI);
						this.curPeak_PI.haveToFillGraphPath=true;
					}
					if (recalcIndex_Begin ==-1)
					{recalcIndex_Begin=this.curPeak_PI.indexInMatrix_Begin;}
					this.pendingPeak_PI=null;
				}
			}
			else
			{
				this.pendingPeak_PI=null;
				this.curPeak_PI=null;
			}
            
			// The index is left at S/2, not at the minPeakTime position;
			// Initial_DO_PeakIdentification sets it again before the next detection.
			this.index_DetectorPoint_PI=this.detectorCondition.SmoothingPoint/2;
			this.curPeak_PI=null;
			this.previousAcceptdPeak_PI=null;
			this.pendingPeak_PI=null;
			this.negativeValueDetected_der_First_0=false;
			this.minimumValue_Afetr_negativeValueDetected_der_First_0=0;

			// Percent area and height depend on every filtered peak, so they are computed only
			// after the final peaks are in; the sample's averages, taken peak by peak before, then
			// take them up.
			this.peakList.CalcPercentAreaAndPercentHeightOfFilteredPeaks ();
			this.CheckToSet_AveragedReady (Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, false, null);

			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorPeak_UserControl !=null && !this.detectorPeak_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorPeak_UserControl,
					this.detectorPeak_UserControl.update_peakList_Filtered_Delegate,
					new object[3] {DetectorPeak_UserControl.enum_Update_peakList_Filtered_Purposes.
									   Refresh_DetectorCurve_UserControl,  null,-1});
			}
			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
			return recalcIndex_Begin;
		}

		/// <summary>
		/// Posts a range reset to the curve control and a reload of the filtered peak table, each
		/// only when the form is loaded and the control is live.
		/// </summary>
		public void Update_SampleRun_Form ()
		{
			MainForm mainForm=(MainForm)this.Get_ParentObject ("MainForm");
			Sample sample=(Sample)this.Get_ParentObject ("Sample");
			SampleRun sampleRun=(SampleRun)this.Get_ParentObject ("SampleRun");

			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.initialDisplayedRanges_Delegate, new object[0]);
			}

			// to initialize initial peak list
			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorPeak_UserControl !=null && !this.detectorPeak_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorPeak_UserControl,
					this.detectorPeak_UserControl.update_peakList_Filtered_Delegate,
					new object[3] {DetectorPeak_UserControl.enum_Update_peakList_Filtered_Purposes.
									   Retrieve_PeakList_Filtered,  null,-1});
			}
		}
		/// <summary>
		/// Full re-detection of peaks for this channel: removes all peaks, then runs the three
		/// detection stages. The lock order here takes the list mutex before
		/// toUse_DO_PeakIdentificationProcess.
		/// </summary>
		public void UpdatePeakIdentification () 
		{
			// Every usage branch below first removes all peaks, with their log entries and average
			// updates. RemoveAllPeaks takes the sequence and list mutexes itself and releases them
			// before this method locks again for detection.
			MainForm mainForm=(MainForm)this.Get_ParentObject ("MainForm");
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");
			Sample sample=(Sample)this.Get_ParentObject ("Sample");
			if (sequence.standards.usage==Standards.enum_Usage.GPC)
			{
				if (sample.calculations_usage == ChromManager.Calculations.enum_Usage.Unknown)
				{
					this.RemoveAllPeaks ();
				}
				else
				{
					this.RemoveAllPeaks ();
				}
			}
			else if (sequence.standards.usage==Standards.enum_Usage.LCGC)
			{
				this.RemoveAllPeaks ();
			}

			// The progress form is shown at 5 of 10 and disposed at the end; it does not follow
			// the detection's actual progress.
			ProgressingForm progressingForm =new ProgressingForm();
			progressingForm.Show ();
			progressingForm.Text=mainForm.phraseList["Update peak identification"] +", "
				+ mainForm.phraseList["Sample"] + ": "+ sample.Name;
			progressingForm.totalCount=10;
			progressingForm.UpdateProgressingControls(5);

			SampleRun sampleRun=(SampleRun)this.Get_ParentObject ("SampleRun");
			sampleRun.memberModified_DetectionDemand=MBRObj.enum_memberModified_DetectionDemand.SetToTrue;
			detectorDataList.tobeExclusivelyUsed.WaitOne ();
			this.toUse_DO_PeakIdentificationProcess.WaitOne ();

			this.Initial_DO_PeakIdentification ();
			this.DO_PeakIdentification();
			this.Finallize_DO_PeakIdentification();

			this.toUse_DO_PeakIdentificationProcess.ReleaseMutex ();
			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();

			if (this.detectorPointList_Raw.Count>0)
			{
				this.SampleRun.RunTime=TimeSpan.FromMinutes
					(this.detectorPointList_Raw [this.detectorPointList_Raw.Count-1].Time);
				this.SampleRun.TimeRun=(float)this.SampleRun.RunTime.TotalMinutes;
			}

			// other detectorDataList
			for (int j=0;j<detectorDataList.Count;j++)
			{
				DetectorData detectorData_Other=(DetectorData)detectorDataList[j];
				if (detectorData_Other !=this 
					&& this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
					&& detectorData_Other.detectorCurve_UserControl!=null 
					&& !detectorData_Other.detectorCurve_UserControl.Disposing)
				{
					Threadings.BeginInvoke (detectorData_Other.detectorCurve_UserControl,
						detectorData_Other.detectorCurve_UserControl.initialDisplayedRanges_Delegate, new object[0]);
				}
			}

			// 要放在最后, detectorCurve_UserControl.initialDisplayedRanges ();要费些时间，让上面的有空的时间bedone
			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorCurve_UserControl!=null && !detectorCurve_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.updateProgressingControls_Delegate,
					new object[3] {DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.Dispose, 0, ""});

				Threadings.BeginInvoke (this.detectorCurve_UserControl,
					this.detectorCurve_UserControl.initialDisplayedRanges_Delegate, new object[0]);
			}
			if (this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorPeak_UserControl !=null && !this.detectorPeak_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorPeak_UserControl,
					this.detectorPeak_UserControl.update_peakList_Filtered_Delegate,
					new object[3] {DetectorPeak_UserControl.enum_Update_peakList_Filtered_Purposes.
									   Retrieve_PeakList_Filtered,  null,-1});
			}

			sampleRun.memberModified_DetectionDemand=MBRObj.enum_memberModified_DetectionDemand.Normal;
			sampleRun.MemberModified =true;
			sampleRun.MemberModified_InIndependentFiles=true;

			progressingForm.Dispose ();

			sequence.AddModiLog (DetectorData.enum_ModiLog_Type.DetectorData_UpdatePeakIdentification.ToString() ,
				sample.Name+"-" + sampleRun.IndexInList_1_Based.ToString()+"-"
				+ this.IndexInList_1_Based.ToString());
		}
		/// <summary>
		/// Like ClearAll_DisplayedCurve_Compared, but runs under the list mutex and does not
		/// dispose the curves' controls.
		/// </summary>
		public void Remove_AllComparedDisplayedCurve ()
		{
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			for (int i=0;i<this.displayedCurveList.Count ;i++)
			{
				DisplayedCurve displayedCurve=this.displayedCurveList [i];
				if (displayedCurve.purpose == DisplayedCurve.enum_Purposes.Compared)
				{
					this.displayedCurveList.RemoveAt (i);
					i--;
				}
			}

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
		}
		/// <summary>
		/// Removes every selected peak. Each is logged with its 1-based filtered index, taken
		/// before removal, and has its graphics paths cleared; when it was assigned to a standard
		/// component, the sample's averages are updated. Percent area and height are recomputed at
		/// the end.
		/// </summary>
		public void RemoveSelectedPeaks()
		{
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			for (int i=0; i<this.peakList.Count; i++)
			{
				Peak peak=(Peak)this.peakList[i];
				if (peak.Selected)
				{

					Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");
					Sample sample=(Sample)this.Get_ParentObject ("Sample");
					SampleRun sampleRun=(SampleRun)this.Get_ParentObject ("SampleRun");

					sequence.AddModiLog (
						DetectorData.enum_ModiLog_Type.DetectorData_PeakRemoved.ToString()   
						, sample.Name +"-" 
						+ sampleRun.IndexInList_1_Based.ToString() +"-" 
						+ this.IndexInList_1_Based.ToString()
						+ "-" + peak.IndexInList_Filtered_FromAll_1_Based.ToString());

					peak.ClearGraphicsPaths ();
					this.peakList.RemoveAt (i);
					i--;

					if (peak.randomID_StdComponet !=-1)
					{
						sample.CheckToSet_AveragedReady (ChromManager.Sample.enum_CheckToSet_AveragedReadyPurposes.
							PeakRemoved, 
							null, peak,true);
					}
				}
			}
			this.peakList.CalcPercentAreaAndPercentHeightOfFilteredPeaks ();

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
		}
		/// <summary>
		/// Selects every peak, then removes them all as RemoveSelectedPeaks does, holding the
		/// sequence's usingUserSerialization mutex and then the list mutex. An empty list returns
		/// at once, which also keeps the peakList[0] access below valid.
		/// </summary>
		public void RemoveAllPeaks()
		{
			if (this.peakList.Count ==0)
			{return;}
				
			Sequence sequence=(Sequence)this.Get_ParentObject ("Sequence");
			Sample sample=(Sample)this.Get_ParentObject ("Sample");
			SampleRun sampleRun=(SampleRun)this.Get_ParentObject ("SampleRun");
			MainForm mainForm=(MainForm)this.Get_ParentObject ("MainForm");

			ProgressingForm progressingForm =new ProgressingForm();
			progressingForm.Show ();
			progressingForm.Text=mainForm.phraseList["Remove peak(s)"] ;
			progressingForm.totalCount=10;
			progressingForm.UpdateProgressingControls(5);

			sequence.usingUserSerialization.WaitOne ();

			int i;
			for (i=0;i<this.peakList.Count;i++)
			{this.peakList[i].selected=true;}
            
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			// Each standard component with no peak in this channel is reported to the sample once,
			// with the first peak passed along.
			for (int i_std=0;i_std <sequence.standards.stdComponetList.Count;i_std++)
			{
				StdComponet stdComponet=sequence.standards.stdComponetList[i_std];
				bool haveAnyPeak=false;
				for (int jjj=0;jjj <this.peakList.Count;jjj++)
				{
					Peak peakJjj=(Peak)this.peakList[jjj];
					if (peakJjj.randomID_StdComponet ==stdComponet.randomID)
					{	
						haveAnyPeak=true;
						break;
					}
				}
				if (!haveAnyPeak)
				{
					sample.CheckToSet_AveragedReady (ChromManager.Sample.enum_CheckToSet_AveragedReadyPurposes.peak_Averaged_AveragedReady,
						stdComponet,
						(Peak)this.peakList[0],true);
				}
			}
            
			for (int i_Peak=0; i_Peak<this.peakList.Count; i_Peak++)
			{
				Peak peak=(Peak)this.peakList[i_Peak];
				if (peak.Selected)
				{
					progressingForm.Text=mainForm.phraseList["Remove peak(s)"] 
						+ this.peakList.Count;

					sequence.AddModiLog (
						DetectorData.enum_ModiLog_Type.DetectorData_PeakRemoved.ToString()   
						, sample.Name +"-" 
						+ sampleRun.IndexInList_1_Based.ToString() +"-" 
						+ IndexInList_1_Based.ToString()
						+ "-" + peak.IndexInList_Filtered_FromAll_1_Based.ToString());

					peak.ClearGraphicsPaths ();
					this.peakList.RemoveAt (i_Peak);
					i_Peak--;

					if (peak.randomID_StdComponet !=-1)
					{
						sample.CheckToSet_AveragedReady (ChromManager.Sample.enum_CheckToSet_AveragedReadyPurposes.
							PeakRemoved, 
							null, peak, true);
					}
				}
			}
			this.peakList.CalcPercentAreaAndPercentHeightOfFilteredPeaks ();
				
			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
			sequence.usingUserSerialization.ReleaseMutex ();

			progressingForm.Dispose ();
		}

		/// <summary>
		/// Passes a reassignment for one peak to the sample, but only if that exact peak object is
		/// in this channel's list.
		/// </summary>
		public void UpdateChanging_randomID_StdComponet_OnePeak(
			Sample.enum_CheckToSet_AveragedReadyPurposes purpose, StdComponet stdComponet_Sequence,  Peak selectedPeak)
		{
			Sample sample=(Sample)this.Get_ParentObject ("Sample");
			DetectorDataList detectorDataList=(DetectorDataList)this.Get_ParentObject ("DetectorDataList");
			detectorDataList.tobeExclusivelyUsed.WaitOne ();

			for (int i=0; i<this.peakList.Count; i++)
			{
				Peak peak=(Peak)this.peakList[i];
				if (peak ==selectedPeak)
				{
					sample.CheckToSet_AveragedReady (purpose, stdComponet_Sequence, peak,true);

					break;
				}
			}

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex ();
		}
		/// <summary>
		/// Only filtered peaks are added to the table, and only while notIDCPI is signaled and the
		/// form and control are live.
		/// </summary>
		public void CheckTo_Update_DetectorPeak_UserControl_Add_PeakList_Filtered(Peak peak)
		{
			if (peak.function == Peak.enum_SupportedFunctions.Filtered 
				&& this.notIDCPI.WaitOne (0,true)
				&& this.SampleRun.sampleRun_Form_Load.WaitOne (0,true)
				&& this.detectorPeak_UserControl!=null && !detectorPeak_UserControl.Disposing)
			{
				Threadings.BeginInvoke (this.detectorPeak_UserControl,
					this.detectorPeak_UserControl.update_peakList_Filtered_Delegate,
					new object[3] {DetectorPeak_UserControl.enum_Update_peakList_Filtered_Purposes.
									   Add_PeakList_Filtered,  peak,-1});
			}
		}
		public enum enum_PeakListViewFilters 
		{Filtered,Searched}
		/// <summary>
		/// Returns a new list holding the same peak objects, added with Add_Internal: for Filtered,
		/// peaks whose function is Filtered; for Searched, peaks with an assigned standard
		/// component.
		/// </summary>
		public PeakList RetrievePeakList_peakList_Filtered(
			DetectorData.enum_PeakListViewFilters peakListViewFilters)
		{
			bool flag=MemberModified;

			PeakList peakList=new PeakList(this,PeakList.enum_Usage.RetrievePeakList_peakList_Filtered);
			for (int i=0;i<this.peakList.Count;i++)
			{
				if (peakListViewFilters ==ChromManager.DetectorData.enum_PeakListViewFilters.Filtered)
				{
					if (this.peakList[i].function ==Peak.enum_SupportedFunctions.Filtered)
					{
						peakList.Add_Internal  (this.peakList[i]);
					}
				}
				else if (peakListViewFilters ==ChromManager.DetectorData.enum_PeakListViewFilters.Searched)
				{
					if (this.peakList[i].randomID_StdComponet !=-1)
					{
						peakList.Add_Internal  (this.peakList[i]);
					}
				}
			}
			return peakList;
		}

		/// <summary>
		/// Returns the response offset of the auto-zero entry in effect at the given time. Scanning
		/// from the last entry, the first entry whose time is not after the given time decides; the
		/// result is 0 if that entry is inactive or none qualifies. An unset offset (-1) is taken
		/// from the first conditioned point after the entry's time. The first time an entry is
		/// used, every conditioned point up to the given time is lowered by the offset. If the
		/// list's mutex is busy, it returns 0 without waiting.
		/// </summary>
		public float GetAutoZeroValue(float time)
		{
			float autoZeroValue=0;
			if (this.detectorCondition.autoZeroList.tobeExclusivelyUsed.WaitOne (0,true))
			{
				for (int i=this.detectorCondition.autoZeroList.Count-1;i>=0;i--)  // uset i>=0, not use i-- >0, because i for the lase one will reach -1
				{
					autoZeroValue=0;
					float autoZeroTime=this.detectorCondition.autoZeroList[i].time;
					if (time >=autoZeroTime)
					{
						if (this.detectorCondition.autoZeroList[i].Activated)
						{
							if (this.detectorCondition.autoZeroList[i].responseOffSet==-1)
							{
								for (int j=0;j<this.detectorPointList_Conditioned.Count;j++)
								{
									if (this.detectorPointList_Conditioned[j].time > autoZeroTime)
									{
										this.detectorCondition.autoZeroList[i].responseOffSet=
											this.detectorPointList_Conditioned[j].Response;
										break;
									}
								}
							}
							autoZeroValue=this.detectorCondition.autoZeroList[i].responseOffSet;  
							if (this.detectorCondition.autoZeroList[i].haveCheckedToZeroPreviousData)
							{break;}
							for (int j=0;j<this.detectorPointList_Conditioned.Count;j++)
							{
								if (this.detectorPointList_Conditioned[j].time >time)
									break;
								this.detectorPointList_Conditioned[j].response
									=this.detectorPointList_Conditioned[j].response-autoZeroValue;
							}
							this.detectorCondition.autoZeroList[i].haveCheckedToZeroPreviousData=true;
							break;
						}
						else
						{
							autoZeroValue=0;
							break;
						}
					}
				}
				this.detectorCondition.autoZeroList.tobeExclusivelyUsed.ReleaseMutex ();
			}
			return autoZeroValue;
		}
		
		/// <summary>
		/// Stream fields are written only when the section list is modified, a previous folder is
		/// given, or memberModified_Original is true. The point lists and the peak list always save
		/// to their own files in the folder. The stream order must match DeSerialize: base,
		/// randomID, usage, the response flag, detectorCondition, pRCS, peakListViewFilters,
		/// displayed curves, displayed objects, then print modules.
		/// </summary>
		public void Serialize (string folderToSaveTo, string folderToSaveTo_Prev, bool memberModified_Original,System.IO.Stream stream, IFormatter formatter)
		{
			RunnableSectionList runableSectionList=(RunnableSectionList)this.Get_ParentObject ("RunnableSectionList");
			if (runableSectionList.MemberModified || folderToSaveTo_Prev!="" || memberModified_Original)
			{
				base.Serialize (stream,formatter);
				formatter.Serialize(stream,this.randomID);
				formatter.Serialize(stream,this.usage);
				formatter.Serialize(stream,this.toUse_responseArrayList_DetectorPoint);
			}
			
			this.detectorPointList_Raw.Serialize (folderToSaveTo, folderToSaveTo_Prev);
			this.detectorPointList_Conditioned.Serialize (folderToSaveTo, folderToSaveTo_Prev);

			if (runableSectionList.MemberModified || folderToSaveTo_Prev!="" || memberModified_Original)
			{
				this.detectorCondition.Serialize(stream, formatter);
				this.pRCS.Serialize (stream,formatter);
			}

			this.peakList.Serialize (folderToSaveTo,folderToSaveTo_Prev);

			if (runableSectionList.MemberModified || folderToSaveTo_Prev!="" || memberModified_Original)
			{
				formatter.Serialize (stream,this.peakListViewFilters);

				this.displayedCurveList.Serialize (stream,formatter);
				this.displayedObjectList.Serialize (stream,formatter);
				this.printModuleList.Serialize (stream,formatter);
			}
		}
		public void Delete_ChildMembers_InIndependentFiles (string folderToSaveTo)
		{
			this.detectorPointList_Raw.Delete_ChildMembers_InIndependentFiles (folderToSaveTo,"Raw");
			this.detectorPointList_Conditioned.Delete_ChildMembers_InIndependentFiles (folderToSaveTo,"Conditioned");
			this.peakList.Delete_ChildMembers_InIndependentFiles (folderToSaveTo);
		}
		public void Clear_ChildMembers_ForNotExist ()
		{
			this.detectorPointList_Raw.Clear ();
			this.detectorPointList_Conditioned.Clear ();
			this.peakList.Clear ();
		}
		public enum enum_RawDataTextParsingStatus {None,MainPart,ExpPart}
		/// <summary>
		/// Reads the stream in Serialize's order. The point and peak files are loaded only for
		/// PasteComparedGraphs.
		/// </summary>
		public bool DeSerialize (string folderToSaveTo, System.IO.Stream stream,IFormatter formatter, enum_DeSerialize_Purpose deSerialize_Purpose)
		{
			base.DeSerialize (stream,formatter);
			
			bool toPopMessageReport=false;

			this.randomID=(int)formatter.Deserialize(stream);
			usage=(Used_Device.enum_Usage)formatter.Deserialize(stream);
			this.toUse_responseArrayList_DetectorPoint=(bool)formatter.Deserialize(stream);

			if (deSerialize_Purpose ==DetectorData.enum_DeSerialize_Purpose.PasteComparedGraphs)
			{
				this.detectorPointList_Raw.DeSerialize (folderToSaveTo ,false);
				this.detectorPointList_Conditioned.DeSerialize (folderToSaveTo ,false);
			}

			this.detectorCondition.DeSerialize (stream,formatter);
			this.pRCS.DeSerialize (stream,formatter);

			if (deSerialize_Purpose ==DetectorData.enum_DeSerialize_Purpose.PasteComparedGraphs)
			{
				this.peakList.DeSerialize (folderToSaveTo,false);
			}

			// When version_DeSerialize is below 61 the stream holds no peakListViewFilters, so the
			// default stays and the object is left marked modified; otherwise it ends up marked
			// unmodified.
			if (this.version_DeSerialize >=61)
			{this.peakListViewFilters=(DetectorData.enum_PeakListViewFilters)formatter.Deserialize(stream);}
			else
			{toPopMessageReport=true;}

			this.displayedCurveList.DeSerialize (stream,formatter);
			this.displayedObjectList.DeSerialize (stream,formatter);
			this.printModuleList.DeSerialize (stream,formatter);

			if (!toPopMessageReport)
			{
				this.MemberModified=false;
			}
			else
			{
				this.MemberModified=true;
			}
			return true;
		}

		/// <summary>
		/// Reloads the three lists from their files in the folder when they were released for idle;
		/// the _calculations_peakList variant reloads only the peak list.
		/// </summary>
		public void CheckToDeSerializeFromIdle(string folderToSaveTo) 
		{
			this.detectorPointList_Raw.CheckToDeSerializeFromIdle(folderToSaveTo);
			this.detectorPointList_Conditioned.CheckToDeSerializeFromIdle(folderToSaveTo);
			this.peakList.CheckToDeSerializeFromIdle(folderToSaveTo);
		}
		public void CheckToDeSerializeFromIdle_calculations_peakList (string folderToSaveTo) 
		{
			this.peakList.CheckToDeSerializeFromIdle(folderToSaveTo);
		}
		
		/// <summary>
		/// Lets the large arrays of all three lists be released while idle. The two variants below
		/// split the peak list from the point lists.
		/// </summary>
		public void CheckToReleaseLargeArrayForIdle()  
		{
			this.detectorPointList_Raw.CheckToReleaseLargeArrayForIdle();
			this.detectorPointList_Conditioned.CheckToReleaseLargeArrayForIdle();
			this.peakList.CheckToReleaseLargeArrayForIdle();
		}
		public void CheckToReleaseLargeArrayForIdle_calculations_peakList ()  
		{
			this.peakList.CheckToReleaseLargeArrayForIdle();
		}
		public void CheckToReleaseLargeArrayForIdle_calculations_peakList_Excluded()  
		{
			this.detectorPointList_Raw.CheckToReleaseLargeArrayForIdle();
			this.detectorPointList_Conditioned.CheckToReleaseLargeArrayForIdle();
		}

		/// <summary>
		/// Draws the curves into gf with its clip copied and its transform saved, restoring both
		/// afterwards. A layout or paint that reports failure triggers InitialDisplayedRanges and
		/// one retry.
		/// </summary>
		public void Draw_DisplayedCurveList(DisplayedCurveList displayedCurveList,PictureBox pictureBox_ToDisplay,
			DisplayedObject displayedObject,Rectangle providedRectangle,
			Graphics gf,Rectangle clippedRectangle, bool haveToReArrangeLayOut, bool haveToFillGraphPathOfPeaks,Rectangle primaryScreen_Bounds)
		{
			DisplayedCurveList displayedCurveList_Used=null;
			if (displayedCurveList !=null)
			{displayedCurveList_Used=displayedCurveList;}
			else
			{displayedCurveList_Used=this.displayedCurveList;}
		
			Region reg_Old=gf.Clip;
			gf.Clip=new Region(reg_Old.GetRegionData ());

			// To remember and resume
			System.Drawing.Drawing2D.Matrix matrix_Old=gf.Transform;

			if (haveToReArrangeLayOut)
			{
				int beginX=0;
				if (!GraphicRelateds.ReArrangeLayOut_DisplayedCurveList
					(ref beginX,displayedCurveList_Used,null,
					pictureBox_ToDisplay,gf,displayedObject, providedRectangle,this))
				{
					this.InitialDisplayedRanges (displayedCurveList_Used);
					GraphicRelateds.ReArrangeLayOut_DisplayedCurveList
						(ref beginX,displayedCurveList_Used,null,
						pictureBox_ToDisplay,gf,displayedObject, providedRectangle,this);
				}
			}

			if (haveToReArrangeLayOut || haveToFillGraphPathOfPeaks)
			{
				displayedCurveList_Used.SetAll_haveToFillGraphPathOfPeaks ();
			}

			if (!GraphicRelateds.PaintObjects_DisplayedCurveList
				(displayedCurveList_Used, null, gf, clippedRectangle, this,primaryScreen_Bounds))
			{
				this.InitialDisplayedRanges (displayedCurveList_Used);
				int beginX=0;
				GraphicRelateds.ReArrangeLayOut_DisplayedCurveList
					(ref beginX,displayedCurveList_Used,null,
					pictureBox_ToDisplay,gf,displayedObject, providedRectangle,this);
				GraphicRelateds.PaintObjects_DisplayedCurveList
					(displayedCurveList_Used, null, gf, clippedRectangle, this,primaryScreen_Bounds);
			}
			gf.Clip=reg_Old;
			gf.Transform=matrix_Old;
			
			// With a live curve control, both this object's list and the list just drawn are
			// marked to refill their peak paths.
			if (this.detectorCurve_UserControl !=null && !this.detectorCurve_UserControl.Disposing)
			{
				this.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks ();
				displayedCurveList_Used.SetAll_haveToFillGraphPathOfPeaks ();
			}
		}

		/// <summary>
		/// Reports filtered, component-assigned peaks to the sample's averaging. With a component
		/// given, only the first peak of that component is reported and the method returns;
		/// otherwise every such peak is reported.
		/// </summary>
		public void CheckToSet_AveragedReady (Sample.enum_CheckToSet_AveragedReadyPurposes purpose, 
			bool forFurtherCalculation, StdComponet stdComponet_Sequence)
		{
			Sample sample=(Sample)this.Get_ParentObject ("Sample");
			for (int i=0;i<this.peakList.Count ;i++)
			{
				Peak peak=(Peak)this.peakList[i];
				if (peak.function  ==Peak.enum_SupportedFunctions.Filtered
					&& peak.randomID_StdComponet !=-1 )
				{
					if (stdComponet_Sequence !=null)
					{
						if (peak.randomID_StdComponet== stdComponet_Sequence.randomID)
						{
							sample.CheckToSet_AveragedReady (purpose,null, peak,
								forFurtherCalculation);
							return;
						}
					}
					else
					{
						sample.CheckToSet_AveragedReady (purpose,null, peak,
							forFurtherCalculation);
					}
				}
			}
		}
		/// <summary>
		/// Asks each filtered peak to recheck its standard component assignment. The flag it sets
		/// is not used here.
		/// </summary>
		public void CheckToSet_randomID_StdComponet_AllPeaks ()
		{
			Sample sample=(Sample)this.Get_ParentObject ("Sample");
			for (int i=0;i<this.peakList.Count ;i++)
			{
				Peak peak=(Peak)this.peakList[i];
				if (peak.function  ==Peak.enum_SupportedFunctions.Filtered)
				{
					bool flag=false;
					peak.CheckToSet_randomID_StdComponet (ref flag);
				}
			}
		}
		//
		// Peak table of this run on a printed page: one row per filtered peak (within the list's index range
		//   unless all peaks are displayed), one column per selected peak property
		//
		public void DrawPeakList_Filtered(DisplayedPeakPropertyList displayedPeakPropertyList, PictureBox pictureBox_ToDisplay, DisplayedObject displayedObject, Rectangle locationRectangle, Graphics gf, DetectorData.enum_PeakListViewFilters peakListViewFilters)
		{
			System.Collections.ArrayList columns = new System.Collections.ArrayList(), widths = new System.Collections.ArrayList(), headerLines = new System.Collections.ArrayList(), rows = new System.Collections.ArrayList();
			displayedPeakPropertyList.GetSelectedColumns(columns, widths, headerLines);

			PeakList peakList_Filtered = RetrievePeakList_peakList_Filtered(peakListViewFilters);
			for (int j = 0; j < peakList_Filtered.Count; j++)
			{
				Peak peak = peakList_Filtered[j];
				int index = peak.IndexInList_Filtered_FromAll_1_Based;
				// Range filter: with begin 3 and end 5, only filtered peaks 3 to 5 are drawn. An
				// end of 0, or displayAllPeaks, shows every filtered peak.
				if (!displayedPeakPropertyList.displayAllPeaks && displayedPeakPropertyList.end_IndexInList_Filtered_FromAll_1_Based > 0
					&& (index < displayedPeakPropertyList.begin_IndexInList_Filtered_FromAll_1_Based || index > displayedPeakPropertyList.end_IndexInList_Filtered_FromAll_1_Based))
				{
					continue;
				}
				string[] row = new string[columns.Count];
				for (int i = 0; i < columns.Count; i++)
				{
					row[i] = peak.GetDisplayedPeakPropertyString((DisplayedPeakProperty)columns[i]);
				}
				rows.Add(row);
			}
			displayedPeakPropertyList.DrawTable(gf, locationRectangle, columns, widths, headerLines, rows);
		}
	}
}
