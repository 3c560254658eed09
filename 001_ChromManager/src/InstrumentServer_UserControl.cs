/*
 * Shows device status for a connected instrument server and builds one tabbed dock panel per
 * device. It has a status text box, a painted background picture and a DevExpress dock manager. On
 * the first Load it connects to the server and asks it to load devices if its devicesLoaded signal
 * is not yet set. It then waits up to ten seconds for that signal and checks the devices with
 * IsAllDevicesValid. Only when every device is valid does StartToLoad marshal one AddPanel call
 * per device onto the UI thread. Resizing keeps the device panels filling the control, and
 * disposal disconnects from the server and aborts the background thread if one is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Threading;

using DevExpress.XtraBars;

namespace ChromManager
{
	public class InstrumentServer_UserControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Created in the constructor but bound to this control only in Load (dm.Form = this), so
        /// panels can be added only after Load has run.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockManager dm;
        private System.Windows.Forms.TextBox textBox_Status;
        private System.Windows.Forms.PictureBox pictureBox_BackgroundImage;

        /// <summary>
        /// Meant to be attached to a dock panel's SizeChanged event; it resizes this control to the
        /// panel's client area, and the cast throws if the sender is not a DockPanel.
        /// </summary>
        public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
        {
            this.Size = new System.Drawing.Size( ((DevExpress.XtraBars.Docking.DockPanel)sender).ClientSize.Width,
                                                   ((DevExpress.XtraBars.Docking.DockPanel)sender).ClientSize.Height);
        }
        
      
        /// <summary>
        /// Filled by the remoting connect call in Load and released by the disconnect call on
        /// disposal; it stays null when the connection fails.
        /// </summary>
        public InstrumentServer instrumentServer = null;
        /// <summary>
        /// Must be assigned by the creator before Load, because Load reads phrases, the font and
        /// the system directory from it without a null check.
        /// </summary>
        public MainForm mainForm = null;
        public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
        /// <summary>
        /// Starts at -1 and each AddPanel call adds one, so after n panels it holds n-1.
        /// </summary>
        public int createdDockPanelCount = -1;

        public delegate void AddPanel_Delegate(string text, object obj);
        /// <summary>
        /// Assigned in Load to point at AddPanel; StartToLoad hands it to BeginInvoke so that panel
        /// creation runs on the UI thread.
        /// </summary>
        public AddPanel_Delegate addPanel_Delegate;
        

		/// <summary>
		/// 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.Container components = null;    
        public Thread backgroundImageSwitching = null;
        /// <summary>
        /// Lets the Load handler run its body once, so a repeated Load does not reconnect or
        /// subscribe Disposed a second time.
        /// </summary>
        public bool loaded = false;

		public InstrumentServer_UserControl()
		{
			// 이 호출은 Windows.Forms 양식 디자이너에 필요합니다.
			InitializeComponent();
            dm = new DevExpress.XtraBars.Docking.DockManager();
		}
        
		/// <summary>
		/// 사용중인 모든 리소스를 정리합니다.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region 구성 요소 디자이너에서 생성한 코드 
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다.
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
            this.textBox_Status = new System.Windows.Forms.TextBox();
            this.pictureBox_BackgroundImage = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // textBox_Status
            // 
            this.textBox_Status.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBox_Status.ForeColor = System.Drawing.Color.Red;
            this.textBox_Status.Location = new System.Drawing.Point(0, 0);
            this.textBox_Status.Multiline = true;
            this.textBox_Status.Name = "textBox_Status";
            this.textBox_Status.Size = new System.Drawing.Size(840, 48);
            this.textBox_Status.TabIndex = 2;
            this.textBox_Status.Text = "textBox1";
            // 
            // pictureBox_BackgroundImage
            // 
            this.pictureBox_BackgroundImage.Location = new System.Drawing.Point(32, 64);
            this.pictureBox_BackgroundImage.Name = "pictureBox_BackgroundImage";
            this.pictureBox_BackgroundImage.Size = new System.Drawing.Size(744, 256);
            this.pictureBox_BackgroundImage.TabIndex = 3;
            this.pictureBox_BackgroundImage.TabStop = false;
            this.pictureBox_BackgroundImage.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_BackgroundImage_Paint);
            // 
            // InstrumentServer_UserControl
            // 
            this.Controls.Add(this.pictureBox_BackgroundImage);
            this.Controls.Add(this.textBox_Status);
            this.Name = "InstrumentServer_UserControl";
            this.Size = new System.Drawing.Size(840, 344);
            this.Load += new System.EventHandler(this.InstrumentServer_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.InstrumentServer_UserControl_SizeChanged);
            this.ResumeLayout(false);

		}
		#endregion

        void InstrumentServer_UserControl_Load(object sender, System.EventArgs e)
        {
            if( loaded ) return;
            
            loaded = true;

            dm.Form = this;
            
            this.Disposed += new EventHandler(InstrumentServer_UserControl_Disposed);
            
            addPanel_Delegate = new AddPanel_Delegate(AddPanel);

            Exception ex = new Exception();

            Remotings.CheckToConnectToInstrumentServer("Local Instrument", ref instrumentServer, ref ex);

            if( instrumentServer == null ) return;

            textBox_Status.Text = mainForm.phraseList["Loading Device(s) if available, please wait few seconds ...  "];
            
            textBox_Status.Font = mainForm.UsedFont;

            // WaitOne(0) only tests the signal, so loading is requested only when the server has
            // not already signalled that its devices are loaded.
            if (!instrumentServer.devicesLoaded.WaitOne(0, true))
            {
                instrumentServer.LoadDevice(mainForm.systemDirectory);
            }

            // Blocks the UI thread for up to 10000 ms; on timeout Load returns and the loading
            // message stays in the status box.
            if (!instrumentServer.devicesLoaded.WaitOne(10000, true)) // try to wait devices loaded within 10 seconds
            {
                return;
            }

            if (IsAllDevicesValid())
            {
                StartToLoad();

                this.pictureBox_BackgroundImage.Visible = false;
                // Asks the main form, through its generic command delegate and on its own thread,
                // to run the named command string.
                Threadings.BeginInvoke(mainForm, mainForm.genericCommandFromOtherThread_Delegate, new object[] { "Do_RetryToLoad_cEO_ReleaseManager();" });

                if( instrumentServer != null )
                {
                    // An empty default-sequence path leads to a reminder about power management.
                    if (instrumentServer.DefaultSequenceToRunWhileApplicationExecutedPath == "")
                    {
                        MessageBox.Show(mainForm.phraseList["Keep The Power Management of your Computer Never Sleep for monitor and collect detector data"]);
                    }
                }
            }
            else
            {
                // Appends one line to the existing status text: the existing lines are copied in
                // order and the not-available phrase is placed last, so three lines become four.
                string[] lines = new string[this.textBox_Status.Lines.Length + 1];
                for (int i = 0; i < textBox_Status.Lines.Length; i++)
                {
                    lines[i] = textBox_Status.Lines[i];

                }
                lines[textBox_Status.Lines.Length] = mainForm.phraseList["Data collection is not available"];

                textBox_Status.Lines = lines;
            }
            
        }

        /// <summary>
        /// Sleeps in 200 ms steps until ten seconds have passed, then checks the devices again. On
        /// success it queues the panels; otherwise it raises the priority of the thread stored in
        /// backgroundImageSwitching, which must therefore be set. In both cases it sends the retry
        /// command to the main form.
        /// </summary>
        public void BackgroundImageSwitching()
        {
            DateTime dt = DateTime.Now;
            bool pictureLoaded = false;

            // Lists the .jpg files in the BackgroundImage subfolder of the system directory;
            // Directory.GetFiles throws if that folder does not exist.
            string[] list = Directory.GetFiles(mainForm.systemDirectory + "\\BackgroundImage", "*.jpg");

            // Index 0 is reset only on wrap; every step, the wrap too, waits 200 ms until a picture
            // is loaded, and 800 ms after that, so a folder with no or one picture does not spin.
            for (int i = 0 ; ; )
            {
                ++i;

                // With three files, i runs 1, 2, 0, 1, and so on.
                if (i >= list.Length)
                {
                    i = 0;
                }
                else
                {
                    string file = list[i];
                }

                if (!pictureLoaded)
                {
                    Thread.Sleep(200);
                }
                else
                {
                    Thread.Sleep(800);
                }

                // The loop exits only through this check, once more than ten seconds have passed
                // while no picture is marked as loaded.
                if (!pictureLoaded && DateTime.Now - dt > TimeSpan.FromSeconds(10)) break;
            }
            
            pictureLoaded = true;

            bool result = IsAllDevicesValid();

            
            if (result)
            {
                StartToLoad();
            }
            else
            {
                this.backgroundImageSwitching.Priority = ThreadPriority.AboveNormal;
            }
            Threadings.BeginInvoke(mainForm, mainForm.genericCommandFromOtherThread_Delegate, new object[] { "Do_RetryToLoad_cEO_ReleaseManager();" });
        }

        /// <summary>
        /// Returns true only when a server exists, it reports at least one device and every device
        /// is valid; the status box is then hidden. Otherwise the reason is written into the status
        /// box and false is returned.
        /// </summary>
        public bool IsAllDevicesValid()
        {
            if (instrumentServer == null)
            {
                textBox_Status.Text = mainForm.phraseList["No Instrument Server available!"];
                textBox_Status.Font = mainForm.UsedFont;
                
                return false;
            }

            int deviceCount = instrumentServer.GetDeviceCount();

            if( deviceCount == 0 )
            {
                textBox_Status.Text = mainForm.phraseList["No Device available!"];

                return false;
            }

            int validDeviceCount = 0;

            for (int i = 0; i < deviceCount; i++)
            {
                if (instrumentServer.IsDeviceValid(i))
                {
                    validDeviceCount++;
                }
            }

            if (validDeviceCount == deviceCount)
            {
                textBox_Status.Visible = false;
            }
            else
            {
                // Holds the invalid devices first and the valid ones after, each prefixed by its
                // zero-based index. For example, if device 1 of 3 is invalid, the lines are "(1)…
                // Is Not Available!", then "(0)…" and "(2)…".
                string[] lines = new string[deviceCount];
                int printLineCount = 0;

                for (int i = 0; i < deviceCount; i++)
                {
                    if (!instrumentServer.IsDeviceValid(i))
                    {
                        lines[printLineCount] = "(" + i.ToString() + ")" + instrumentServer.GetDevice(i).DeviceType + " " + mainForm.phraseList["Is Not Available!"];
                        printLineCount++;
                    }
                }

                for (int i = 0; i < deviceCount; i++)
                {
                    if (instrumentServer.IsDeviceValid(i))
                    {
                        lines[printLineCount] = "(" + i.ToString() + ")" + instrumentServer.GetDevice(i).DeviceType + " " + mainForm.phraseList["is available!"];
                        printLineCount++;
                    }
                }
                

                this.textBox_Status.Lines = lines;
                textBox_Status.Font = mainForm.UsedFont;

                return false;
            }


            return true;
           
        }

        /// <summary>
        /// Queues one AddPanel call per device and returns before any panel exists. Titles are
        /// one-based, so device 0 of type X becomes "#1 ,X". This needs addPanel_Delegate, which is
        /// set in Load.
        /// </summary>
        public void StartToLoad()
        {
            

            int deviceCount = instrumentServer.GetDeviceCount();

            for (int i = 0; i < deviceCount; i++)
            {
                Device d = instrumentServer.GetDevice(i);

                this.BeginInvoke(this.addPanel_Delegate, new object[2] { "#" + (i + 1).ToString() + " ," + d.DeviceType, d });
            }
        }
        

        private void InstrumentServer_UserControl_SizeChanged(object sender, System.EventArgs e)
        {
            // With commandHeight at zero, panels take the full client height.
            int commandHeight = 0;

            for( int i = 0 ; i < dm.Panels.Count ; i++ )
            {
                if (dm.Panels[i].Count > 0)
                {
                    // Resize errors on a panel or its children are swallowed, so one failing panel
                    // does not stop the others from being resized.
                    try
                    {
                        dm.Panels[i].Size = new Size(this.ClientSize.Width, this.ClientSize.Height - commandHeight);
                        for( int j = 0 ; j < dm.Panels[i].Controls.Count ; j++ )
                        {
                            dm.Panels[i].Controls[j].Size = new Size( dm.Panels[i].ClientSize.Width, dm.Panels[i].ClientSize.Height );
                        }
                    }
                    catch
                    {
                    }

                }
                else // 아직 채워지는 도중에 멈춰 있는 경우
                {
                    // A panel with no children is resized only if it carries a Tag, which AddPanel
                    // sets to the device.
                    if (dm.Panels[i].Tag != null)
                        dm.Panels[i].Size = new Size(this.ClientSize.Width, this.ClientSize.Height - commandHeight);
                }
            }

            // Places the background picture directly under the status box so that it fills the
            // rest of the client area.
            pictureBox_BackgroundImage.Location = new Point(0, this.textBox_Status.Height);
            pictureBox_BackgroundImage.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - this.textBox_Status.Height );
        }


        /// <summary>
        /// Creates a top-docked panel, tags it with the device and tabs it into the existing
        /// container. If there is none, it tabs into the first other tagged panel, which creates
        /// the tab parent that later calls find through Tab_Container.
        /// </summary>
        public void AddPanel(string text, object obj)
        {
            DevExpress.XtraBars.Docking.DockPanel d = null;
            
            d = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
            createdDockPanelCount++;

            d.Name = text;

            d.Options.ShowAutoHideButton = false;
            d.Options.ShowAutoHideButton = false;
            d.Options.AllowFloating =  false;
            d.Options.AllowDockFill =  false;
            d.Options.ShowMaximizeButton = false;
            d.Options.ShowCloseButton = false;
            
            d.Tag = obj;

            Type type = obj.GetType();

            d.Text = text;
            d.TabText = text;

            if( Tab_Container != null )
                d.DockAsTab(Tab_Container);
            else
            {
                for( int i = 0 ; i < dm.Panels.Count ; i++ )
                {
                    if( dm.Panels[i] != d && dm.Panels[i].Tag != null )
                    {
                        d.DockAsTab(dm.Panels[i]);
                        // Lets pending messages run so that the dock manager has built the tab
                        // parent before ParentPanel is used.
                        Application.DoEvents();
                        d.ParentPanel.TabsPosition =  DevExpress.XtraBars.Docking.TabsPosition.Right;
                        d.ParentPanel.Size = new Size(this.ClientSize.Width, this.ClientSize.Height);
                        break;
                    }
                }
            }

            // Only these four types get a curve control; the test compares the runtime class name
            // of obj, so it matches only when that class is named exactly like the enum member.
            if(type.Name == Device.enum_DeviceType.MP640.ToString()
                ||type.Name == Device.enum_DeviceType.PDaq55.ToString()
                || type.Name == Device.enum_DeviceType.MP9401.ToString()  
                || type.Name == Device.enum_DeviceType.MP411.ToString())
            {

                DeviceMonitorCurve_UserControl dcuc = new DeviceMonitorCurve_UserControl();
                dcuc.Location = new System.Drawing.Point(0, 0);
                dcuc.Size = new System.Drawing.Size(d.ClientSize.Width, d.ClientSize.Height);
                dcuc.Name = "Detector_UserControl";
                dcuc.dockPanel = d;
                dcuc.mainForm = this.mainForm;
                dcuc.instrumentServer = instrumentServer;
                dcuc.device = (Device)obj;
                // Subscribes the curve control to the panel's resize events so that it follows the
                // panel's client size.
                d.SizeChanged += new System.EventHandler(dcuc.On_SizeChanged_DockPanel);
                
                d.ControlContainer.Controls.Add(dcuc);

                d.Size = new Size(this.ClientSize.Width, this.ClientSize.Height);

            }
        }

        /// <summary>
        /// Returns the parent of the first panel whose Tag's runtime class is named exactly
        /// "Device" and that has a parent panel, or null if there is none.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockPanel Tab_Container
        {
            get
            {
                for (int i = 0; i < dm.Panels.Count; i++)
                {
                    if (dm.Panels[i].Tag != null && dm.Panels[i].Tag.GetType().Name == "Device" && dm.Panels[i].ParentPanel != null)
                    {
                        return dm.Panels[i].ParentPanel;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Same test as Tab_Container, but it returns the panel itself and does not require a
        /// parent.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockPanel FirstDevicePanel
        {
            get
            {
                for (int i = 0; i < dm.Panels.Count; i++)
                {
                    if (dm.Panels[i].Tag != null && dm.Panels[i].Tag.GetType().Name == "Device")
                    {
                        return dm.Panels[i];
                    }
                }

                return null;
            }
        }

        private void InstrumentServer_UserControl_Disposed(object sender, System.EventArgs e)
        {
            // Disconnects through the remoting helper, which takes the field by ref.
            if (instrumentServer != null)
            {
                Remotings.CheckToDisConnectToInstrumentServer(ref instrumentServer);
            }
            if( backgroundImageSwitching != null )
            {
                backgroundImageSwitching.Abort();
            }
        }
        
       

        /// <summary>
        /// Runs only while the picture is visible. It loads the bitmap again on each paint,
        /// stretches it over the picture box and then draws two yellow text lines near the bottom.
        /// </summary>
        private void pictureBox_BackgroundImage_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (pictureBox_BackgroundImage.Visible)
            {

                e.Graphics.DrawImage(MainForm.Image_FromFile(mainForm.systemDirectory + "\\Images\\Bliss_Ground.bmp"), 0, 0, pictureBox_BackgroundImage.Width, pictureBox_BackgroundImage.Height);

                String welcomeMessage = "Wellcome to use ChromManager 6.n from Brightfield Labs Ltd.";
                // The bands are placed from the clip bounds: a 30-pixel band starting 65 pixels
                // above the clip bottom, and the next one starting 30 pixels above it, so they sit
                // one over the other.
                Rectangle rect = new Rectangle((int)e.Graphics.ClipBounds.Left, (int)e.Graphics.ClipBounds.Bottom - 65, (int)e.Graphics.ClipBounds.Width, 30);
                Font font = new Font("Arial", 14);
                e.Graphics.DrawString(welcomeMessage, font, new SolidBrush(System.Drawing.Color.Yellow), rect);

                welcomeMessage = "For more product informations, please see our WebPages, http://www.product-info.example";
                rect = new Rectangle((int)e.Graphics.ClipBounds.Left, (int)e.Graphics.ClipBounds.Bottom - 30, (int)e.Graphics.ClipBounds.Width, 30);
                e.Graphics.DrawString(welcomeMessage, font, new SolidBrush(System.Drawing.Color.Yellow), rect);
            }
            
        }
	}
}
