/*
 * Shows a live curve of a device's channels in a dock panel, drawing through a
 * PictureBox_DeviceMonitorCurve_Tag that gets the picture box's paint and mouse events. On first
 * load it builds one DetectorData per channel and starts a background thread that polls the device
 * every 5 seconds, turns new samples into points timed in minutes, and posts a redraw range to the
 * control. The thread and the redraw code share detectorDataList, guarded by its
 * tobeExclusivelyUsed mutex. Disposal resets two events so the thread stops polling and stops
 * posting updates.
 */
namespace ChromManager
{
	using System;
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;

	public class DeviceMonitorCurve_UserControl : System.Windows.Forms.UserControl
	{
		public static float		maximumTime = 31;

		// Designer Generated Codes
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_InitialDisplayedRanges;
		public System.Windows.Forms.PictureBox pictureBox_DeviceMonitorCurve;

		/// <summary>
		/// Matches the dock panel's client area, keeping the height 24 pixels smaller.
		/// </summary>
		public void On_SizeChanged_DockPanel(object sender, EventArgs e)
		{
			Size = new Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height - 24);
			return;
		}
        
		public Device				device				= null;
		public MainForm			mainForm			= null;
		public DevExpress.XtraBars.Docking.DockPanel		dockPanel = null;
		public InstrumentServer	instrumentServer	= null;
		public DetectorDataList	detectorDataList	= null;
		public DetectorData		detectorData		= null;
		public PictureBox_DeviceMonitorCurve_Tag pictureBox_DeviceMonitorCurve_Tag = null;
		public ManualResetEvent isNotAskedToStop_DeviceMonitor_Scheduler = new ManualResetEvent(true);
		public ManualResetEvent isNotDisposed = new ManualResetEvent(true);
		public Thread deviceMonitor_Scheduler  = null;

		public delegate void	DaqUpdate_Delegate(float beginTime_detectorPoint, float endTime_detectorPoint);
		public DaqUpdate_Delegate daqUpdate_Delegate = null;

		public bool				loaded				= false;

		public DeviceMonitorCurve_UserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox_DeviceMonitorCurve = new System.Windows.Forms.PictureBox();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonItem_InitialDisplayedRanges = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox_DeviceMonitorCurve
            // 
            this.pictureBox_DeviceMonitorCurve.BackColor = System.Drawing.Color.LightGreen;
            this.pictureBox_DeviceMonitorCurve.Location = new System.Drawing.Point(24, 32);
            this.pictureBox_DeviceMonitorCurve.Name = "pictureBox_DeviceMonitorCurve";
            this.pictureBox_DeviceMonitorCurve.Size = new System.Drawing.Size(472, 176);
            this.pictureBox_DeviceMonitorCurve.TabIndex = 0;
            this.pictureBox_DeviceMonitorCurve.TabStop = false;
            this.pictureBox_DeviceMonitorCurve.MouseEnter += new System.EventHandler(this.pictureBox_DeviceMonitorCurve_MouseEnter);
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem_InitialDisplayedRanges});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 1;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_InitialDisplayedRanges)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // barButtonItem_InitialDisplayedRanges
            // 
            this.barButtonItem_InitialDisplayedRanges.Caption = "Initial displayed ranges";
            this.barButtonItem_InitialDisplayedRanges.Id = 0;
            this.barButtonItem_InitialDisplayedRanges.Name = "barButtonItem_InitialDisplayedRanges";
            this.barButtonItem_InitialDisplayedRanges.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_InitialDisplayedRanges_ItemClick);
            // 
            // DeviceMonitorCurve_UserControl
            // 
            this.Controls.Add(this.pictureBox_DeviceMonitorCurve);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "DeviceMonitorCurve_UserControl";
            this.Size = new System.Drawing.Size(512, 264);
            this.Load += new System.EventHandler(this.DeviceMonitorCurve_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.DeviceMonitorCurve_UserControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

		/// <summary>
		/// The loaded flag makes the setup run only once even if Load fires again; device and
		/// mainForm must be set before this runs.
		/// </summary>
		private void DeviceMonitorCurve_UserControl_Load(object sender, System.EventArgs e)
		{
			if(loaded)
				return;

			loaded = true;
			
			detectorDataList		= new DetectorDataList(mainForm);
			detectorDataList.name	= "detectorDataList_DeviceMonitorCurve_UserControl_Load";

			for(int i = 0; i < device.AvailableChannels; i++)
			{
				DetectorData detectorData_Ith	= new DetectorData(detectorDataList);
				detectorData_Ith.name			= "Ch#" + i;
				detectorDataList.Add(detectorData_Ith);
			}

			// With zero available channels there is no entry 0 and this index fails; channel 0 is
			// the one initially drawn.
			detectorData = detectorDataList[0];
			detectorData.Update_displayedCurveList(device);


			pictureBox_DeviceMonitorCurve_Tag	= new PictureBox_DeviceMonitorCurve_Tag(pictureBox_DeviceMonitorCurve);
			pictureBox_DeviceMonitorCurve_Tag.deviceCurve_UserControl = this;
			pictureBox_DeviceMonitorCurve_Tag.device = device;
			pictureBox_DeviceMonitorCurve_Tag.detectorDataList = detectorDataList;
			pictureBox_DeviceMonitorCurve_Tag.detectorData	= detectorData;

			detectorData.deviceCurve_UserControl	= this;

			pictureBox_DeviceMonitorCurve.Paint += new PaintEventHandler(pictureBox_DeviceMonitorCurve_Tag.On_Paint);
			pictureBox_DeviceMonitorCurve.SizeChanged += new EventHandler(pictureBox_DeviceMonitorCurve_Tag.On_SizeChanged);
			pictureBox_DeviceMonitorCurve.MouseEnter += new EventHandler(pictureBox_DeviceMonitorCurve_Tag.On_MouseEnter);
			pictureBox_DeviceMonitorCurve.MouseLeave += new EventHandler(pictureBox_DeviceMonitorCurve_Tag.On_MouseLeave);
			pictureBox_DeviceMonitorCurve.DoubleClick += new EventHandler(pictureBox_DeviceMonitorCurve_Tag.On_DoubleClick);
			pictureBox_DeviceMonitorCurve.MouseDown += new MouseEventHandler(pictureBox_DeviceMonitorCurve_Tag.On_MouseDown);
			pictureBox_DeviceMonitorCurve.MouseMove += new MouseEventHandler(pictureBox_DeviceMonitorCurve_Tag.On_MouseMove);
			pictureBox_DeviceMonitorCurve.MouseUp += new MouseEventHandler(pictureBox_DeviceMonitorCurve_Tag.On_MouseUp);
			pictureBox_DeviceMonitorCurve.MouseWheel += new MouseEventHandler(pictureBox_DeviceMonitorCurve_Tag.On_MouseWheel);

			this.Disposed += new EventHandler(this.DeviceMonitorCurve_UserControl_Disposed);

			daqUpdate_Delegate = new DaqUpdate_Delegate(On_DaqUpdate);

			barButtonItem_InitialDisplayedRanges.Caption			= mainForm.phraseList["Initial displayed ranges"];

			// The polling thread reads the device's channels and asks for redraws until the
			// control is disposed.
			deviceMonitor_Scheduler = new Thread(new ThreadStart(DeviceMonitor_Scheduler));
			// As a background thread it does not keep the process running after the forms close.
			deviceMonitor_Scheduler.IsBackground = true;
			deviceMonitor_Scheduler.Start();
		}

		/// <summary>
		/// Places the picture box just under the top bar, 20 pixels narrower than the client area
		/// and shorter by twice the bar height.
		/// </summary>
		private void DeviceMonitorCurve_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
			this.pictureBox_DeviceMonitorCurve.Location = new Point(0, barDockControlTop.Size.Height);
			this.pictureBox_DeviceMonitorCurve.Size = new Size(this.ClientSize.Width - 20, this.ClientSize.Height - barDockControlTop.Size.Height * 2);
		}

		/// <summary>
		/// Stops the polling loop at its next check, detaches the displayed data from this control,
		/// and resets isNotDisposed so no further redraws are posted.
		/// </summary>
		private void DeviceMonitorCurve_UserControl_Disposed(object sender, EventArgs e)
		{
			isNotAskedToStop_DeviceMonitor_Scheduler.Reset();
			detectorData.deviceCurve_UserControl = null;
			pictureBox_DeviceMonitorCurve_Tag.On_DeviceCurve_UserControl_Disposed();
			isNotDisposed.Reset();
		}

		/// <summary>
		/// Setting both indices to -1 makes Device.GetAD start each channel from scratch; after
		/// each call the returned indices are stored so the next poll continues where this one
		/// stopped.
		/// </summary>
		public void DeviceMonitor_Scheduler()
		{
			DateTime		baseTime = DateTime.Now;
			for(int i = 0; i < detectorDataList.Count; i++)
			{
				detectorDataList[i].indexOfRawDetectorPointInDevice = -1;
				detectorDataList[i].indexLatestUpdated_Response  = -1;
			}
			// WaitOne(0, true) only tests the event without blocking, so the loop ends within one
			// 5-second cycle after disposal resets it.
			while(isNotAskedToStop_DeviceMonitor_Scheduler.WaitOne(0,true))
			{
				Thread.Sleep(5000);
				float			minTime = -1;
				float			maxTime = -1;
				bool			doClear = true;
				detectorDataList.tobeExclusivelyUsed.WaitOne();
				for(int i = 0; i < detectorDataList.Count; i++)
				{
					// Add new interval
					float[]		data				= new float[0];
					DateTime[]	dataTime			= new DateTime[0];
					int			dataTimeIndexStart	= detectorDataList[i].indexOfRawDetectorPointInDevice;
					int			rangeOfTimeIndex	= detectorDataList[i].indexLatestUpdated_Response;
					Device.GetAD(device, i, ref dataTimeIndexStart, ref data, ref dataTime, ref rangeOfTimeIndex, Device.enum_RemoteCallerType.DeviceMonitor_Scheduler);
					detectorDataList[i].indexOfRawDetectorPointInDevice = dataTimeIndexStart;
					detectorDataList[i].indexLatestUpdated_Response = rangeOfTimeIndex;

					// minTime becomes the earliest, across channels, of the last point held before
					// the new samples, e.g. last points at 2.0 and 1.5 minutes give 1.5; a channel
					// with data but an empty list puts minTime back to -1.
					if(data.Length > 0)
					{
						doClear			= false;
						if(detectorDataList[i].detectorPointList_Conditioned.Count > 0)
						{
							float minTime_Ith = detectorDataList[i].detectorPointList_Conditioned[detectorDataList[i].detectorPointList_Conditioned.Count - 1].Time;
							if(minTime == -1)
								minTime = minTime_Ith;
							else if(minTime_Ith < minTime)
								minTime = minTime_Ith;
						}
						else
							minTime = -1;
					}

					for(int j = 0; j < data.Length; j++)
					{
						// Construct DetectorPoint
						TimeSpan	timeSpan = dataTime[j] - baseTime;
						// A sample stamped before baseTime marks the round for clearing and drops
						// the rest of that channel's samples.
						if(timeSpan.TotalSeconds < 0)
						{
							doClear	= true; 
							break;
						}
						DetectorPoint detectorPoint = new DetectorPoint(detectorDataList[i].detectorPointList_Conditioned, (float)(timeSpan.TotalMinutes), data[j]);
						// Add to list
						detectorDataList[i].detectorPointList_Conditioned.Add(detectorPoint);
					}
					// maxTime is the latest last-point time across channels after adding, e.g. 2.1
					// and 2.0 give 2.1, but stays -1 while minTime is -1.
					if(!doClear)
					{
						if(detectorDataList[i].detectorPointList_Conditioned.Count > 0)
						{
							if(minTime == -1)
								maxTime = -1;
							else
							{
								float maxTime_tmp = detectorDataList[i].detectorPointList_Conditioned[detectorDataList[i].detectorPointList_Conditioned.Count - 1].Time;
								if(maxTime == -1)
									maxTime = maxTime_tmp;
								else if(maxTime_tmp > maxTime)
									maxTime = maxTime_tmp;
							}
						}
					}
					// Clear detectorPointList_Conditioned if necessary
					if(detectorDataList[0].detectorPointList_Conditioned.Count > 100 && detectorDataList[0].detectorPointList_Conditioned[detectorDataList[0].detectorPointList_Conditioned.Count - 1].Time > 30)
					{
						// Once channel 0 holds over 100 points and its last point is past 30
						// minutes, time restarts from now and every channel is emptied; the inner
						// loop reuses i, and the break ends the channel loop so the remaining
						// channels wait for the next poll.
						baseTime		= DateTime.Now;
						for(i = 0; i < detectorDataList.Count; i++)
						{
							detectorDataList[i].detectorPointList_Conditioned.Clear();
						}
						minTime			= -1;
						maxTime			= -1;
						break;
					}
				}
				detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
				// Posts the range only when some channel returned data and nothing forced a clear,
				// and only while the control is not disposed.
				if(!doClear && isNotDisposed.WaitOne(0,true))
					Threadings.BeginInvoke(this, daqUpdate_Delegate, new Object[] {minTime, maxTime});
			}
		}

		/// <summary>
		/// Runs through the delegate posted by the polling thread and passes the new time range to
		/// the drawing tag.
		/// </summary>
		public void On_DaqUpdate(float beginTime_detectorPoint, float endTime_detectorPoint)
		{
			pictureBox_DeviceMonitorCurve_Tag.On_DaqUpdate(beginTime_detectorPoint, endTime_detectorPoint);
		}

		private void pictureBox_DeviceMonitorCurve_MouseEnter(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Asks the drawing tag to reset the displayed ranges for the channel currently shown.
		/// </summary>
		private void barButtonItem_InitialDisplayedRanges_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.pictureBox_DeviceMonitorCurve_Tag.InitialDisplayedRanges_MonitorDefault(this.detectorData);			
		}
	}
}
