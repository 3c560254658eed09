/*
 * Hosts a DevExpress bar manager and, on its first Load, a HoveredStep_SampleRun_PictureBox that
 * fills its client area. Load prepares the sample run's data, hands the shared context objects to
 * the picture box, initialises it, creates its handle and subscribes it to detector updates before
 * attaching its Paint handler. Size changes resize the picture box, and disposal unsubscribes it
 * and lets the sample run release its idle data.
 */
namespace ChromManager {
	
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Xml.Serialization;
	using DevExpress.XtraBars;
	public class HoveredStep_SampleRun_UserControl : System.Windows.Forms.UserControl {
		/// <summary>
		/// Public so the picture box can build its right-click popup menu on it.
		/// </summary>
		public BarManager                                              barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;

		public Sequence                                                sequence                                  = null;
		public StepList                                                stepList                                  = null;
		public SamplePlate                                             samplePlate                               = null;
		public SampleRun                                               sampleRun                                 = null;
		public MainForm                                                mainForm                                  = null;
		public Sequence_Form                                           sequence_Form                             = null;
        public Sequence_UserControl                                    sequence_UserControl                      = null;
		public DevExpress.XtraBars.Docking.DockPanel                             dockPanel                                 = null;
		public HoveredStep_SampleRun_PictureBox                        hoveredStep_SampleRun_PictureBox          = null;

		private System.ComponentModel.Container                        components                                = null;
		/// <summary>
		/// Makes Load run its setup only once, even when the Load event is raised again.
		/// </summary>
		public bool                                                    loaded                                    = false;
		public HoveredStep_SampleRun_UserControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// Resizes this control to the dock panel's client area.
		/// </summary>
		public void On_SizeChanged_DockPanel(object sender, System.EventArgs e) {
			this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // HoveredStep_SampleRun_UserControl
            // 
            this.Controls.Add(this.barDockControlTop);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Name = "HoveredStep_SampleRun_UserControl";
            this.Size = new System.Drawing.Size(432, 240);
            this.Load += new System.EventHandler(this.HoveredStep_SampleRun_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.HoveredStep_SampleRun_UserControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
		public void HoveredStep_SampleRun_UserControl_Load(object sender, System.EventArgs e) {
			if(loaded == true) {
				return;
			}
            // Runs before the picture box is built, since IntialObject reads the run's time
            // program and detector data.
            sampleRun.CheckToDeSerializeFromIdle(sequence.Name);
			this.Disposed += new System.EventHandler(HoveredStep_SampleRun_UserControl_Disposed);
			hoveredStep_SampleRun_PictureBox                    = new HoveredStep_SampleRun_PictureBox();
			hoveredStep_SampleRun_PictureBox.sequence           = sequence;
			hoveredStep_SampleRun_PictureBox.stepList           = stepList;
			hoveredStep_SampleRun_PictureBox.samplePlate        = samplePlate;
			hoveredStep_SampleRun_PictureBox.sampleRun          = sampleRun;
			hoveredStep_SampleRun_PictureBox.mainForm           = mainForm;
			hoveredStep_SampleRun_PictureBox.sequence_Form      = sequence_Form;
            hoveredStep_SampleRun_PictureBox.sequence_UserControl = sequence_UserControl;
			hoveredStep_SampleRun_PictureBox.hoveredStep_SampleRun_UserControl  = this;
            // The picture box is sized before IntialObject, so its layout starts from the
            // control's current client area.
            SetLocationRectangle();
            hoveredStep_SampleRun_PictureBox.IntialObject();
            base.Controls.Add(hoveredStep_SampleRun_PictureBox);
			// Creating the handle first lets the picture box's BeginInvoke calls work as soon as
			// acquisition updates arrive.
			hoveredStep_SampleRun_PictureBox.CreateControl();
            hoveredStep_SampleRun_PictureBox.CheckToSubscribe_DaqUpdate_Delegate();
            // The Paint handler is attached last, after the subscription exists.
            hoveredStep_SampleRun_PictureBox.Paint += new System.Windows.Forms.PaintEventHandler(hoveredStep_SampleRun_PictureBox.HoveredStep_SampleRun_PictureBox_Paint);
			loaded = true;
		}
		public void SetLocationRectangle() {
			hoveredStep_SampleRun_PictureBox.Location           = new System.Drawing.Point(0, 0);
			hoveredStep_SampleRun_PictureBox.Size               = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
			UpdatePhrases();
		}
		public void UpdatePhrases() {
		}
		private void HoveredStep_SampleRun_UserControl_SizeChanged(object sender, System.EventArgs e) {
			// Resizing waits until the sequence form has loaded and the picture box exists.
			if(sequence_Form == null) {
				return;
			}
			if(sequence_Form.loaded == true && hoveredStep_SampleRun_PictureBox != null) {
				SetLocationRectangle();
			}
		}

		private void HoveredStep_SampleRun_UserControl_Disposed(object sender, System.EventArgs e) {
			// Unsubscribing first stops detector updates from reaching the picture box before the
			// run's large arrays are released.
			hoveredStep_SampleRun_PictureBox.CheckToUnsubscribe_DaqUpdate_Delegate();
            sampleRun.CheckToReleaseLargeArrayForIdle();
		}
	}
}
