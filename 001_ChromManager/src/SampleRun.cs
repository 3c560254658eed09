using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Timers;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Security.Cryptography;
using DevExpress.XtraEditors;
using Microsoft.Win32;

namespace ChromManager
{
	[Serializable()]
	public class SampleRun : MBRObj
	{
		public bool exist=false;
		public bool selected=false;
		public string rawDataASCIIFileName="";
		public TimeSpan runTime=TimeSpan.FromMinutes(100);//We have to make sure that it is a valid number
		public DateTime runDateTime=DateTime.MinValue;
		public float timeRun=0;
		public Used_Device.enum_DisplayMode displayMode=Used_Device.enum_DisplayMode.Generic;
		public bool includedForSampleAveraging=true;
		public int cycle=1;
		public ObjectTimer runTimeTimer=null;
		public ManualResetEvent isNotAskedToStop=new ManualResetEvent(true);
		public ManualResetEvent  isNotAskedToStop_Section_Scheduler=new ManualResetEvent(true);
		public ManualResetEvent isInWaitingState=new ManualResetEvent(false);
		public MainForm mainForm=null;
		public Sequence sequence=null;
		public Thread startToRun=null;
		public CEO_GraphicsPath cEO_GraphicsPath=null;
		
		private SampleRunList ownerList=null;
		
		public RunnableSectionList runnableSectionList=null;
		public RunnableSection runningRunnableSection=null;

		public ManualResetEvent allowNextRunnableSectionToRun=null;

		public string state="";
		public Thread section_Scheduler=null;
		public MBRObj.enum_memberModified_DetectionDemand memberModified_DetectionDemand=MBRObj.enum_memberModified_DetectionDemand.Normal;
		public DateTime latestUserInterActiveDateTime=DateTime.Now;
		public ManualResetEvent sampleRun_Form_Load=new ManualResetEvent(false);
		public bool simulationTesting=false;

		public enum enum_ModiLog_Type
		{
			SampleRun_RunnableResumed, SampleRun_Runnable_Disabled, SampleRun_StartToRun,
			SampleRun_Trigerred,
			SampleRun_StopToRun,
		}

		public SampleRun(object parent):base(parent)
		{
			this.mainForm=(MainForm)this.Get_ParentObject("MainForm");
			GetSequence();
			this.runnableSectionList=new RunnableSectionList(this);
			Sequence seq=(Sequence)Get_ParentObject("Sequence");
			if(seq.notUsingDeSerialization.WaitOne(0,true))
			{
				runnableSectionList.Add(new GUI_TimeProgram(this.runnableSectionList));
				runnableSectionList.memberModified=true;
			}

			this.allowNextRunnableSectionToRun=new ManualResetEvent(true);
		}
		public SampleRun(object parent, string name):base(parent)
		{
			this.mainForm=(MainForm)this.Get_ParentObject("MainForm");
			this.Name=name;
			this.runnableSectionList=new RunnableSectionList(this);
			Sequence seq=(Sequence)Get_ParentObject("Sequence");
			if(seq.notUsingDeSerialization.WaitOne(0,true))
			{
				runnableSectionList.Add(new GUI_TimeProgram(this.runnableSectionList));
				runnableSectionList.memberModified=true;
			}

			this.allowNextRunnableSectionToRun=new ManualResetEvent(true);
		}
		public void Serialize(string folderToSaveTo, string folderToSaveTo_Prev, bool memberModified_Original, Stream stream,IFormatter formatter)
		{
			Sequence seq=(Sequence)Get_ParentObject("Sequence");
			if(seq.MemberModified ||folderToSaveTo_Prev!="" ||memberModified_Original)
			{
				base.Serialize(stream,formatter);
				formatter.Serialize(stream,this.Activated);//1.0.2.64 the value the getter shows (repetitions_Activated of the Sample)
				
				formatter.Serialize(stream,this.runDateTime);
				formatter.Serialize(stream,this.timeRun);

				formatter.Serialize(stream,this.displayMode);
				formatter.Serialize(stream,this.includedForSampleAveraging);
			}
			runnableSectionList.Serialize(folderToSaveTo, folderToSaveTo_Prev);
			
			if(this.LinkedForm!=null && this.LinkedForm.GetType().Name=="SampleRun_Form")
			{
				SampleRun_Form sampleRun_Form=(SampleRun_Form)this.LinkedForm;
				sampleRun_Form.BeginInvoke(sampleRun_Form.memberModified_Delegate, new object[] {false});
			}
		}
		public bool DeSerialize(string folderToSaveTo, Stream stream,IFormatter formatter, string caller)
		{
			
			this.memberModified_DetectionDemand=enum_memberModified_DetectionDemand.SetToFalse;
			base.DeSerialize(stream,formatter);

			this.activated=(bool)formatter.Deserialize(stream);//1.0.2.64
			Sample spl_Activated=(Sample)Get_ParentObject("Sample");
			if(spl_Activated!=null) spl_Activated.repetitions_Activated[this.IndexInList]=this.activated;
			this.runDateTime=(DateTime)formatter.Deserialize(stream);
			this.timeRun=(float)formatter.Deserialize(stream);;

			this.displayMode=(Used_Device.enum_DisplayMode)formatter.Deserialize(stream);
			this.includedForSampleAveraging=(bool)formatter.Deserialize(stream);

			runnableSectionList.DeSerialize(folderToSaveTo, false);
			
			this.memberModified_DetectionDemand=enum_memberModified_DetectionDemand.Normal;
			this.MemberModified=false;
			this.MemberModified_InIndependentFiles=false;
			return true;
		}
		public void ToPrint_All_PrintModule()//1.0.4.80
		{
			runnableSectionList.ToPrint_All_PrintModule();

		}
		public int askedToKeepLargeArrayForIdle_Count=0;
		public Mutex toUse_askedToKeepLargeArrayForIdle_Count=new Mutex();
		public void CheckToDeSerializeFromIdle(string folderToSaveTo)
		{
			Sequence seq=(Sequence)Get_ParentObject("Sequence");
			seq.usingUserSerialization.WaitOne();
			Sample s=(Sample)Get_ParentObject("Sample");
			this.toUse_askedToKeepLargeArrayForIdle_Count.WaitOne();
#if !_Debug_No_Serailze_From_Idle
			Threadings.TryTo_GCCollect();
			s.calculations.CheckToDeSerializeFromIdle(folderToSaveTo);
			if(askedToKeepLargeArrayForIdle_Count==0)
			{
				this.memberModified_DetectionDemand=enum_memberModified_DetectionDemand.NotChanged;
				this.runnableSectionList.CheckToDeSerializeFromIdle(folderToSaveTo);
				this.memberModified_DetectionDemand=enum_memberModified_DetectionDemand.Normal;
			}
#endif
			askedToKeepLargeArrayForIdle_Count++;
			this.toUse_askedToKeepLargeArrayForIdle_Count.ReleaseMutex();
			seq.usingUserSerialization.ReleaseMutex();
		}
		public void Decrease_askedToKeepLargeArrayForIdle_Count_And_CheckToReleaseLargeArrayForIdle()
		{
			Sequence seq=(Sequence)Get_ParentObject("Sequence");
			seq.usingUserSerialization.WaitOne();
			this.toUse_askedToKeepLargeArrayForIdle_Count.WaitOne();
			askedToKeepLargeArrayForIdle_Count--;
			if(askedToKeepLargeArrayForIdle_Count==0)
			{
				this.memberModified_DetectionDemand=enum_memberModified_DetectionDemand.NotChanged;
				if(this.askedToKeepLargeArrayForIdle_Count_calculations_peakList==0)
				{
					this.runnableSectionList.CheckToReleaseLargeArrayForIdle();
				}
				else
				{
					this.runnableSectionList.CheckToReleaseLargeArrayForIdle_calculations_peakList_Excluded();
				}
				this.memberModified_DetectionDemand=enum_memberModified_DetectionDemand.Normal;
				Threadings.TryTo_GCCollect();
			}
			this.toUse_askedToKeepLargeArrayForIdle_Count.ReleaseMutex();
			seq.usingUserSerialization.ReleaseMutex();
		}
		public void CheckToReleaseLargeArrayForIdle()
		{
#if _Debug_No_Serailze_From_Idle
			return;
#endif
			Sequence seq=(Sequence)Get_ParentObject("Sequence");
			Sample s=(Sample)Get_ParentObject("Sample");
			if(s.calculations==null)
			{
				return;
			}
			seq.usingUserSerialization.WaitOne();
			this.toUse_askedToKeepLargeArrayForIdle_Count.WaitOne();
			if(this.askedToKeepLargeArrayForIdle_Count_calculations_peakList==0)
			{
				s.calculations.CheckToReleaseLargeArrayForIdle();
			}
			else
			{
				s.calculations.Decrease_askedToKeepLargeArrayForIdle_Count();
			}
			if(askedToKeepLargeArrayForIdle_Count>1)
			{
				askedToKeepLargeArrayForIdle_Count--;;
			}
			else if(askedToKeepLargeArrayForIdle_Count==1)
			{
				this.Decrease_askedToKeepLargeArrayForIdle_Count_And_CheckToReleaseLargeArrayForIdle();
			}
			this.toUse_askedToKeepLargeArrayForIdle_Count.ReleaseMutex();
			seq.usingUserSerialization.ReleaseMutex();
		}

		public int askedToKeepLargeArrayForIdle_Count_calculations_peakList=0;
		public void CheckToDeSerializeFromIdle_calculations_peakList(string folderToSaveTo)
		{
			Sequence seq=(Sequence)Get_ParentObject("Sequence");
			seq.usingUserSerialization.WaitOne();
			Sample s=(Sample)Get_ParentObject("Sample");
			this.toUse_askedToKeepLargeArrayForIdle_Count.WaitOne();
#if !_Debug_No_Serailze_From_Idle
			Threadings.TryTo_GCCollect();
			s.calculations.CheckToDeSerializeFromIdle(folderToSaveTo);
			if(askedToKeepLargeArrayForIdle_Count_calculations_peakList==0 && askedToKeepLargeArrayForIdle_Count==0)
			{
				this.memberModified_DetectionDemand=enum_memberModified_DetectionDemand.NotChanged;
				this.runnableSectionList.CheckToDeSerializeFromIdle_calculations_peakList(folderToSaveTo);
				this.memberModified_DetectionDemand=enum_memberModified_DetectionDemand.Normal;
				Threadings.TryTo_GCCollect();
			}
#endif
			askedToKeepLargeArrayForIdle_Count_calculations_peakList++;
			this.toUse_askedToKeepLargeArrayForIdle_Count.ReleaseMutex();
			seq.usingUserSerialization.ReleaseMutex();
		}
		
		public void Decrease_askedToKeepLargeArrayForIdle_Count_And_CheckToReleaseLargeArrayForIdle_calculations_peakList()
		{
			Sequence seq=(Sequence)Get_ParentObject("Sequence");
			seq.usingUserSerialization.WaitOne();
			this.toUse_askedToKeepLargeArrayForIdle_Count.WaitOne();
			askedToKeepLargeArrayForIdle_Count_calculations_peakList--;
			if(askedToKeepLargeArrayForIdle_Count_calculations_peakList==0 && askedToKeepLargeArrayForIdle_Count==0)
			{
				this.memberModified_DetectionDemand=enum_memberModified_DetectionDemand.NotChanged;
				this.runnableSectionList.CheckToReleaseLargeArrayForIdle_calculations_peakList();
				this.memberModified_DetectionDemand=enum_memberModified_DetectionDemand.Normal;
				Threadings.TryTo_GCCollect();
			}
			this.toUse_askedToKeepLargeArrayForIdle_Count.ReleaseMutex();
			seq.usingUserSerialization.ReleaseMutex();
		}
		public void CheckToReleaseLargeArrayForIdle_calculations_peakList()
		{
#if _Debug_No_Serailze_From_Idle
			return;
#endif			
			Sequence seq=(Sequence)Get_ParentObject("Sequence");
			Sample s=(Sample)Get_ParentObject("Sample");
			if(s.calculations==null)
			{
				return;
			}
			seq.usingUserSerialization.WaitOne();
			this.toUse_askedToKeepLargeArrayForIdle_Count.WaitOne();
			s.calculations.CheckToReleaseLargeArrayForIdle(); 
			if(askedToKeepLargeArrayForIdle_Count_calculations_peakList>1)
			{
				askedToKeepLargeArrayForIdle_Count_calculations_peakList--;;
			}
			else if(askedToKeepLargeArrayForIdle_Count_calculations_peakList==1)
			{
				this.Decrease_askedToKeepLargeArrayForIdle_Count_And_CheckToReleaseLargeArrayForIdle_calculations_peakList();
			}
			this.toUse_askedToKeepLargeArrayForIdle_Count.ReleaseMutex();
			seq.usingUserSerialization.ReleaseMutex();
		}


		public String Name
		{
			get
			{
				return name;
			}
			set 
			{
				if(this.Name==(value)) return;

				name=value;
				this.OnRecordChanged();
				this.MemberModified=true;

			}
		}
		public String SampleName
		{
			get
			{
				Sample s=(Sample)this.Get_ParentObject("Sample");
				return s.Name;
			}
		}
		public int IndexInList_1_Based_In_Sample
		{
			get
			{
				Sample spl=(Sample)this.Get_ParentObject("Sample");
				return spl.sampleRunList.IndexOf(this)+1;
			}
		}

		public String Descriptions
		{
			get
			{
				return descriptions;
			}
			set 
			{
				if(this.Descriptions==(value)) return;

				descriptions=value;
				this.OnRecordChanged();
				this.MemberModified=true;
			}
		}

		public bool Activated
		{
			get
			{
				Sample spl=(Sample)this.Get_ParentObject("Sample");
				if(spl!=null)
				{
					return (bool)spl.repetitions_Activated[this.IndexInList];
				}
				return activated;
			}
			set 
			{
				if(this.Activated==value) return;
				activated=value;

				Sample spl=(Sample)this.Get_ParentObject("Sample");
				if(spl!=null)
				{
					spl.repetitions_Activated[this.IndexInList]=activated;
				}
				Sequence seq=(Sequence)Get_ParentObject("Sequence");
				if (activated)
				{
					seq.AddModiLog( enum_ModiLog_Type.SampleRun_RunnableResumed.ToString(), spl.Name + "-" + this.IndexInList_1_Based.ToString());
				}
				else
				{
					seq.AddModiLog( enum_ModiLog_Type.SampleRun_Runnable_Disabled.ToString(), spl.Name + "-" + this.IndexInList_1_Based.ToString());
				}
				this.OnRecordChanged();
				this.MemberModified=true;
			}
		}

		public bool Selected
		{
			get
			{
				return selected;
			}
			set 
			{
				if(this.Selected==value) return;

				selected=value;
				this.OnRecordChanged();
			}
		}

		public String RawDataASCIIFileName
		{
			get
			{
				return rawDataASCIIFileName;
			}
			set 
			{
				if(this.RawDataASCIIFileName==(value)) return;

				rawDataASCIIFileName=value;
				this.OnRecordChanged();
				this.MemberModified=true;
			}
		}

		public TimeSpan RunTime
		{
			get
			{
				return runTime;
			}
			set 
			{
				if(this.RunTime==(value)) return;

				runTime=value;
				
				this.CheckToChange_RunTimeTimer_GUI_TimeProgram();

				this.OnRecordChanged();
				this.MemberModified=true;
			}
		}
		public DateTime RunDateTime
		{
			get
			{
				return runDateTime;
			}
			set 
			{
				if(this.RunDateTime==(value)) return;

				runDateTime=value;
				this.OnRecordChanged();
				this.MemberModified=true;

				Sample spl=(Sample)this.Get_ParentObject("Sample");
				spl.runDateTime=runDateTime;

				this.sequence=(Sequence)Get_ParentObject("Sequence");
				if(this.sequence.sequence_Form!=null && this.sequence.sequence_Form.sequence_UserControl!=null && this.sequence.sequence_Form.sequence_UserControl.samplePlate_StepList_UserControl!=null && this.sequence.sequence_Form.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl!=null)
				{			
				this.sequence.sequence_Form.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl.BeginInvoke(this.sequence.sequence_Form.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl.refreshDataSource_Delegate);
				}
			}
		}
		public float TimeRun
		{
			get
			{
				return timeRun;
			}
			set 
			{
				if(this.TimeRun==(value)) return;

				timeRun=value;
				
				Sample spl=(Sample)this.Get_ParentObject("Sample");
				spl.timeRun=timeRun;

				this.OnRecordChanged();
				this.MemberModified=true;
			}
		}

		public Used_Device.enum_DisplayMode DisplayMode
		{
			get
			{
				return displayMode;
			}
			set 
			{
				if(value==this.DisplayMode) return;

				displayMode=value;
				this.OnRecordChanged();
				this.MemberModified=true;
			}
		}

		public bool IncludedForSampleAveraging
		{
			get
			{
				return includedForSampleAveraging;
			}
			set 
			{
				if(value==this.IncludedForSampleAveraging) return;

				includedForSampleAveraging=value;
				this.OnRecordChanged();
				this.MemberModified=true;
			}
		}

		public int Cycle
		{
			get
			{
				return cycle;
			}
			set 
			{
				if(this.Cycle==value) return;

				cycle=value;
				this.MemberModified=true;
			}
		}

		public void OnRecordChanged()
		{
			if(this.OwnerList!=null)
			{
				this.OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, this.OwnerList.IndexOf(this)));
			}
		}

		internal SampleRunList OwnerList
		{
			get
			{
				return ownerList;
			}
			set
			{
				ownerList=value;
			}
		}

		public int IndexInList
		{
			get
			{
				SampleRunList repetitionList=(SampleRunList)Get_ParentObject("SampleRunList");
				return repetitionList.IndexOf(this);
			}
		}
		public int IndexInList_1_Based
		{
			get
			{
				SampleRunList repetitionList=(SampleRunList)Get_ParentObject("SampleRunList");
				return repetitionList.IndexOf(this)+1;
			}
		}

		public void CheckToChange_RunTimeTimer_GUI_TimeProgram()//2014/11/17
		{
			for(int i=0; i<this.runnableSectionList.Count; i++)
			{
				RunnableSection runningRunnableSection=this.runnableSectionList[i];
				if(runningRunnableSection.runnableSectionType==RunnableSection.enum_RunnableSectionType.GUI_TimeProgram)
				{
					GUI_TimeProgram ctr=(GUI_TimeProgram)runningRunnableSection;
					if(!ctr.isNotRunning_Detector_Scheduler.WaitOne(0,true) && ctr.detector_Scheduler.IsAlive && ctr.isNotAskedToStop_Detector_Scheduler.WaitOne(0,true))
					{
						if(ctr.runTimeTimer!=null)
						{
							if(ctr.runTimeTimer.Enabled)
							{
								TimeSpan timeSpanAfterggarrunNTimePeriod=DateTime.Now-ctr.runDateTime;
								if(ctr.RunTime.TotalMilliseconds>timeSpanAfterggarrunNTimePeriod.TotalMilliseconds)
								{
									ctr.runTimeTimer.Interval=ctr.RunTime.TotalMilliseconds-timeSpanAfterggarrunNTimePeriod.TotalMilliseconds;
								}
								else
								{
									ctr.runTimeTimer.Interval=1;
								}
							}
							else
							{
								ctr.runTimeTimer.Interval=ctr.RunTime.TotalMilliseconds;
							}
						}
					}
				}
			}
		}
		public Sequence GetSequence()
		{
			if(this.sequence==null)
			{
				this.sequence=(Sequence)Get_ParentObject("Sequence");
			}
			return this.sequence;
		}
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox Create_RepositoryItemComboBox_Displayed_RunnableSection()
		{
			MainForm mainForm=(MainForm)Get_ParentObject("MainForm");
			DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Displayed_RunnableSection=new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			for(int i=0; i<this.runnableSectionList.Count; i++)
			{
				if(this.runnableSectionList[i].GetType().Name=="GUI_TimeProgram")
				{
					repositoryItemComboBox_Displayed_RunnableSection.Items.Add((i+1).ToString()+":"+mainForm.phraseList["GUI_TimeProgram"]);
				}
				else if(this.runnableSectionList[i].GetType().Name=="SampleRunTask")
				{
					repositoryItemComboBox_Displayed_RunnableSection.Items.Add((i+1).ToString()+":"+mainForm.phraseList["SampleRunTask"]);
				}
			}
			repositoryItemComboBox_Displayed_RunnableSection.AutoHeight=false;
			repositoryItemComboBox_Displayed_RunnableSection.Name="repositoryItemComboBox_Displayed_RunnableSection";
			return repositoryItemComboBox_Displayed_RunnableSection;
		}
		public void Test_1()
		{
		}

		public void StartToRun()
		{
			Threadings.TryTo_GCCollect();

			MainForm mainForm=(MainForm)this.Get_ParentObject("MainForm");
			this.GetSequence();

			Sample spl=(Sample)this.Get_ParentObject("Sample");

			spl.controlStatus=Step.enum_ControlStatus.SampleRun_isCollectiingChromatogram;
			spl.repetitions_Running++;
			this.sequence.AddModiLog(SampleRun.enum_ModiLog_Type.SampleRun_StartToRun.ToString(),spl.Name + "-" + this.IndexInList_1_Based.ToString());

			this.CheckToDeSerializeFromIdle(sequence.Name);

			Sequence_UserControl  sequence_SampleRunList_UserControl=this.sequence.stepList.samplePlate.sequence_UserControl;

			this.runDateTime=System.DateTime.Now;
			if(this.runTime.TotalMilliseconds!=0)
			{
				this.runTimeTimer=new ObjectTimer(runTime.TotalMilliseconds, this);
			}
			else //Disable Turn-off
			{
				this.runTimeTimer=new ObjectTimer(1, this);
			}
			runTimeTimer.AutoReset=false;

			System.Timers.ElapsedEventHandler tmr_Tick=new System.Timers.ElapsedEventHandler(this.OnTimedEvent_runTimeTimer);
			runTimeTimer.Elapsed += tmr_Tick;

			this.isNotAskedToStop=new ManualResetEvent(true);

			this.section_Scheduler=new Thread(new ThreadStart(this.Section_Scheduler));
			this.section_Scheduler.Start();

			if(sequence_SampleRunList_UserControl!=null && !sequence_SampleRunList_UserControl.Disposing)
			{
				sequence_SampleRunList_UserControl.BeginInvoke(sequence_SampleRunList_UserControl.stepRunningStatus_FillRectangle_samplePlate_Delegate, new Object[]{spl, true});
			}
			while(this.isNotAskedToStop.WaitOne(0,true))
			{
				System.Threading.Thread.Sleep(200);

			}
			this.StopToRun_Section_Scheduler();

			while(this.section_Scheduler!=null)
			{
				System.Threading.Thread.Sleep(200);
			}
			spl.controlStatus=Step.enum_ControlStatus.Ready;

			if(sequence_SampleRunList_UserControl!=null && !sequence_SampleRunList_UserControl.Disposing)
			{
				 sequence_SampleRunList_UserControl.BeginInvoke(sequence_SampleRunList_UserControl.stepRunningStatus_FillRectangle_samplePlate_Delegate, new Object[]{spl, false});
			}
			Threadings.BeginInvoke(mainForm, mainForm.updateFromOtherThreads_Delegate, new Object[]{spl, "RunningStepStopped"});
			
			runTimeTimer.Elapsed -= tmr_Tick;
			runTimeTimer.Enabled=false;

			if(this.IndexInList==0)
			{
				spl.Update_bitmap_Contained();
			}

			if(this.sequence.standards.usage==Standards.enum_Usage.LCGC
				&& this.sequence.gUI_TimeProgramStopOptions.toStartFromStandardOrSample 
				 && !this.sequence.processingUserStartRequest.WaitOne(0,true)
					&& spl.calculations_usage==Calculations.enum_Usage.Standard)
			{
				this.sequence.CheckToUpdateRTsOfStdComponets(this);					
			}

			this.CheckToReleaseLargeArrayForIdle();

			this.sequence.AddModiLog(SampleRun.enum_ModiLog_Type.SampleRun_StopToRun.ToString(),spl.Name + "-" + this.IndexInList_1_Based.ToString());

			runTimeTimer.Enabled = false;
			runTimeTimer=null;
			isNotAskedToStop=null;//don't comment it out
			startToRun=null;

			spl.allowNextSampleRunToRun.Set();
				
			MainForm.Beep(1000,5); System.Threading.Thread.Sleep(500);
			MainForm.Beep(1000,5); System.Threading.Thread.Sleep(500);

			this.inReplayDemo.Reset();
			this.latestUserInterActiveDateTime=DateTime.Now;

			if(this.sequence.usedDetectorList.Count>0)
			{
				for(int i=0; i<this.runnableSectionList.Count; i++)
				{
					runningRunnableSection=this.runnableSectionList[i];
					if(runningRunnableSection.runnableSectionType==RunnableSection.enum_RunnableSectionType.GUI_TimeProgram)
					{
						GUI_TimeProgram ctr=(GUI_TimeProgram)runningRunnableSection;
						
						if(this.simulationTesting || this.sequence.simulationTesting)
						{
							ctr.detectorDataList[0].detectorPointList_Raw_ReplayDemo.Clear();
							this.simulationTesting=false;
						}
					}
				}
			}


		}
		public void BringToFront(bool tobeMaximized)
		{
			if(this.LinkedForm==null)
			{
				SampleRun_Form sampleRun_Form=new SampleRun_Form(this);
				sampleRun_Form.Show();
			}
			else
			{
				SampleRun_Form sampleRun_Form=(SampleRun_Form)this.LinkedForm;
				sampleRun_Form.Visible=true;
				sampleRun_Form.BringToFront();
				if(tobeMaximized)
				{
					sampleRun_Form.WindowState=FormWindowState.Maximized;
				}
			}
		}
		
		public void OnTimedEvent_runTimeTimer(Object source, ElapsedEventArgs e) 
		{
			this.StopToRun();
		}



		public void StopToRun()
		{
			if(this.isNotAskedToStop!=null)
			{
				if(this.isNotAskedToStop.WaitOne(0,true))
				{
					isNotAskedToStop.Reset();

				}
			}
		}


		public void ClearRunningMembers()
		{
		}
		public ManualResetEvent inReplayDemo=new ManualResetEvent(false);

		public void Section_Scheduler()
		{
			this.GetSequence();
			this.isNotAskedToStop_Section_Scheduler=new ManualResetEvent(true);

			if(this.runnableSectionList.Count==0)
			{
				this.runningRunnableSection=null;

				this.section_Scheduler=null;

				this.allowNextRunnableSectionToRun.Set();

				this.isNotAskedToStop_Section_Scheduler.Set();

				this.StopToRun();

				return;
			}

			//start all detectors in a samplerun when sampleRun starts, so that Idle timers will not be stopped 
			if(this.sequence.usedDetectorList.Count>0)
			{
				for(int i=0; i<this.runnableSectionList.Count; i++)
				{
					runningRunnableSection=this.runnableSectionList[i];
					if(runningRunnableSection.runnableSectionType==RunnableSection.enum_RunnableSectionType.GUI_TimeProgram)
					{
						GUI_TimeProgram ctr=(GUI_TimeProgram)runningRunnableSection;
						if(this.simulationTesting || this.sequence.simulationTesting)
						{
							ctr.detectorDataList[0].detectorPointList_Raw_ReplayDemo=new DetectorPointList(ctr.detectorDataList[0]);
							ctr.detectorDataList[0].detectorPointList_Raw_ReplayDemo.CopyFrom(ctr.detectorDataList[0].detectorPointList_Raw);
						}

						ctr.detectorDataList.Clear_AllDetectorData(true);


						ctr.detector_Scheduler=new Thread(new ThreadStart(ctr.Detector_Scheduler));
						ctr.detector_Scheduler.Start();
					}
				}
			}
			int indexOfNextRunnableSection=0;
			while(this.isNotAskedToStop_Section_Scheduler.WaitOne(0,true))
			{
				if(indexOfNextRunnableSection==this.runnableSectionList.Count)
				{
					if(this.allowNextRunnableSectionToRun.WaitOne(0,true))
					{
						runningRunnableSection=null;
						break;
					}
					else//Another job is running to start or stop this runnable section to run
					{
						System.Threading.Thread.Sleep(200);

						continue;
					}
				}

				if(allowNextRunnableSectionToRun.WaitOne(0,true))
				{
					allowNextRunnableSectionToRun.Reset();
					this.runningRunnableSection=this.runnableSectionList[indexOfNextRunnableSection];
					if(this.runningRunnableSection.runnableSectionType==RunnableSection.enum_RunnableSectionType.GUI_TimeProgram)
					{
						GUI_TimeProgram guiPro=(GUI_TimeProgram)this.runningRunnableSection;
						guiPro.startToRun=new Thread(new ThreadStart(guiPro.StartToRun));
						guiPro.startToRun.Start();
					}
					else if(this.runningRunnableSection.runnableSectionType==RunnableSection.enum_RunnableSectionType.SampleRunTask)
					{
						SampleRunTask sampleRunTask=(SampleRunTask)this.runningRunnableSection;
						sampleRunTask.task_Scheduler=new Thread(new ThreadStart(sampleRunTask.Task_Scheduler));
						sampleRunTask.task_Scheduler.Start();
					}
					indexOfNextRunnableSection++;
				}
				else
				{
					System.Threading.Thread.Sleep(200);
				}




			}

			if(this.runningRunnableSection!=null)
			{
				if(this.runningRunnableSection.runnableSectionType==RunnableSection.enum_RunnableSectionType.GUI_TimeProgram)
				{
					GUI_TimeProgram guiTimePro=(GUI_TimeProgram)this.runningRunnableSection;

					if(guiTimePro.startToRun!=null)
					{
						guiTimePro.StopToRun();
						while(guiTimePro.startToRun!=null)
						{
							System.Threading.Thread.Sleep(100);
						}
					}
				}
				else if(this.runningRunnableSection.runnableSectionType==RunnableSection.enum_RunnableSectionType.SampleRunTask)
				{
					SampleRunTask sampleRunTask=(SampleRunTask)this.runningRunnableSection;
					if(sampleRunTask.task_Scheduler!=null)
					{
						sampleRunTask.StopToRun();
						while(sampleRunTask.task_Scheduler!=null)
						{
							System.Threading.Thread.Sleep(100);
						}
					}
				}
				this.runningRunnableSection=null;
			}



			if(this.sequence.usedDetectorList.Count>0)
			{
				for(int i=0; i<this.runnableSectionList.Count; i++)
				{
					runningRunnableSection=this.runnableSectionList[i];
					if(runningRunnableSection.runnableSectionType==RunnableSection.enum_RunnableSectionType.GUI_TimeProgram)
					{
						GUI_TimeProgram ctr=(GUI_TimeProgram)runningRunnableSection;

						if(!ctr.isNotRunning_Detector_Scheduler.WaitOne(0,true))
						{
							ctr.StopToRun_detector_Scheduler();
						}
					}
				}
				while(true)
				{
					bool isAnyDetectorSchedulerRunning=false;
					for(int i=0; i<this.runnableSectionList.Count; i++)
					{
						runningRunnableSection=this.runnableSectionList[i];
						if(runningRunnableSection.runnableSectionType==RunnableSection.enum_RunnableSectionType.GUI_TimeProgram)
						{
							GUI_TimeProgram ctr=(GUI_TimeProgram)runningRunnableSection;
							if(!ctr.isNotRunning_Detector_Scheduler.WaitOne(0,true))
							{
								isAnyDetectorSchedulerRunning=true;
								break;
							}
						}
					}
					if(!isAnyDetectorSchedulerRunning)break;
					System.Threading.Thread.Sleep(100);
				}
			}

			this.section_Scheduler=null;
			
			this.allowNextRunnableSectionToRun.Set();

			this.isNotAskedToStop_Section_Scheduler=null;

			this.StopToRun();
		}
		public void StopToRun_Section_Scheduler()
		{
			if(this.isNotAskedToStop_Section_Scheduler!=null)
			{
				if(this.isNotAskedToStop_Section_Scheduler.WaitOne(0,true))
				{
					isNotAskedToStop_Section_Scheduler.Reset();
				}
			}
		}

		public DetectorData GetFirst_DetectorData()
		{
			for(int indexOfRunnableSection=0; indexOfRunnableSection<runnableSectionList.Count; indexOfRunnableSection++)
			{
				if(this.runnableSectionList[indexOfRunnableSection].GetType().Name=="GUI_TimeProgram")
				{
					GUI_TimeProgram guiTimeProgram=(GUI_TimeProgram)this.runnableSectionList[indexOfRunnableSection];
					return  guiTimeProgram.detectorDataList[0];
				}
			}
			return null;
		}		
		public DetectorData GetFirst_DetectorData_SelectedIndexDlg()
		{
			DetectorData detectorData=null;
			for(int indexOfRunnableSection=0; indexOfRunnableSection<runnableSectionList.Count; indexOfRunnableSection++)
			{
				if(this.runnableSectionList[indexOfRunnableSection].GetType().Name=="GUI_TimeProgram")
				{
					GUI_TimeProgram guiTimeProgram=(GUI_TimeProgram)this.runnableSectionList[indexOfRunnableSection];
					if(guiTimeProgram.detectorDataList.Count>1)
					{
						GenericListBoxForm genericListBoxForm=new GenericListBoxForm();
						genericListBoxForm.mainForm=mainForm;
						genericListBoxForm.Text=mainForm.phraseList["Please select a Detector"];
						for(int i=0; i<guiTimeProgram.detectorDataList.Count; i++)
						{
							genericListBoxForm.listBox_Items.Items.Add(guiTimeProgram.detectorDataList[i].IndexInList_1_Based.ToString());
						}
						genericListBoxForm.listBox_Items.SelectedIndex=-1;
						if(genericListBoxForm.ShowDialog()==DialogResult.OK && genericListBoxForm.listBox_Items.SelectedIndex!=-1)
						{
							detectorData=guiTimeProgram.detectorDataList[genericListBoxForm.listBox_Items.SelectedIndex];
							genericListBoxForm.Dispose();
							return detectorData;
						}
						else
						{
							genericListBoxForm.Dispose();
						}
					}
					else if(guiTimeProgram.detectorDataList.Count==1)
					{
						return guiTimeProgram.detectorDataList[0];
					}
				}
			}
			return null;
		}
	}
}
