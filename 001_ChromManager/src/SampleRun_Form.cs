/*
 * A Windows Forms window that shows one sample run of a sequence by hosting an editor control for
 * one of the run's runnable sections. The constructor links the form and the run to each other and
 * looks up the parent sample, main form and sequence. Load then adds the form to the main form's
 * opened-form list, sets the title, picks the section to show and fills the client area through
 * ReLoad_displayed_RunnableSection. Public delegate fields are handed to Threadings.BeginInvoke so
 * that title updates and load notices run on the form's thread. Closing is blocked while the mutex
 * is held elsewhere or while the main form is waiting for a password.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using DevExpress.XtraVerticalGrid;
using DevExpress.Data;
using DevExpress.Utils;

using DevExpress.XtraBars.Docking;

using System.Runtime.Remoting;


namespace ChromManager
{
	/// <summary>
	/// Summary description for SampleRun.
	/// </summary>
	public class SampleRun_Form : System.Windows.Forms.Form
	{
		public DevExpress.XtraBars.Docking.DockManager dm ;

		/// <summary>
		/// Only the exact string "BringToFront();" has an effect, and any other command is ignored.
		/// </summary>
		public delegate void GenericCommandFromOtherThread_Delegate(string command);
		public GenericCommandFromOtherThread_Delegate genericCommandFromOtherThread_Delegate;
		public void GenericCommandFromOtherThread(string command)
		{
			if(command == "BringToFront();")
			{
				this.BringToFront();
			}
		}

		/// <summary>
		/// The mutex starts unowned. Closing tries to take it without waiting, so the window
		/// refuses to close while another holder owns it.
		/// </summary>
		public Mutex tobeExclusivelyUsed = new Mutex(false);
		public Sequence sequence = null;
		public Sample sample = null;
		public SampleRun sampleRun = null;
		public MainForm mainForm = null;
		public Sequence_Form sequence_Form = null;
		public DockPanel tab_Container = null;
		public int createdDockPanelCount =  -1;

		public RunnableSection displayed_RunnableSection = null;

		private System.ComponentModel.Container components = null;

		public SampleRun_Form
			(SampleRun sampleRun)
		{
			InitializeComponent();
			this.dm = new DevExpress.XtraBars.Docking.DockManager();

			this.sample = (Sample)sampleRun.Get_ParentObject("Sample");
			// The run points back to this form until Dispose clears the link.
			sampleRun.LinkedForm = this;
			this.sampleRun = sampleRun;
			sampleRun.latestUserInterActiveDateTime = System.DateTime.Now;
			this.mainForm = (MainForm)sampleRun.Get_ParentObject("MainForm");
			this.sequence = (Sequence)sampleRun.Get_ParentObject("Sequence");
			// This is called with the sequence name. Closed later calls the matching
			// CheckToReleaseLargeArrayForIdle.
			sampleRun.CheckToDeSerializeFromIdle(this.sequence.Name);
			this.sequence_Form = (Sequence_Form)sequence.LinkedForm;

			// The delegate is built in the constructor, so it is usable before Load runs.
			genericCommandFromOtherThread_Delegate = new SampleRun_Form.GenericCommandFromOtherThread_Delegate(GenericCommandFromOtherThread);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The back-link is cleared on every Dispose call, whether or not disposing is true.
			sampleRun.LinkedForm = null;


			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SampleRun_Form));
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(560, 342);
			this.ForeColor = System.Drawing.Color.Coral;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SampleRun_Form";
			this.Text = "SampleRun_Form";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.SampleRun_Form_Closing);
			this.SizeChanged += new System.EventHandler(this.SampleRun_Form_SizeChanged);
			this.Load += new System.EventHandler(this.SampleRun_Form_Load);
			this.Closed += new System.EventHandler(this.SampleRun_Form_Closed);

		}
		#endregion

		public delegate void MemberModified_Delegate(bool memberModified);
		public MemberModified_Delegate memberModified_Delegate;
		public void MemberModified(bool memberModified)
		{
			try
			{
				// For example, sample "S1", phrase "Run", index 3 and folder "D:\x" give
				// "S1(Run:3) from D:\x", plus "*" when modified. Any exception while building the
				// title is swallowed, and the old title stays.
				string titleString =	sample.Name
					+ "(" + mainForm.phraseList["SampleRun"]
					+ ":" + sampleRun.IndexInList_1_Based.ToString()  + ")"
					+ " from " + sequence_Form.FolderToSaveTo ;
				
				if(memberModified == true)
				{
					this.Text = titleString + "*";
				}
				else
				{
					this.Text = titleString;
				}
			}
			catch{}
		}

		public delegate void MemberModified_InIndependentFiles_Delegate(bool memberModified_InIndependentFiles);
		public MemberModified_InIndependentFiles_Delegate memberModified_InIndependentFiles_Delegate = null;
		public void MemberModified_InIndependentFiles(bool memberModified_InIndependentFiles)
		{
			try
			{
				// The title is built the same way as in MemberModified. Both methods write
				// this.Text, so the last call wins.
				string titleString =	sample.Name
					+ "(" + mainForm.phraseList["SampleRun"]
					+ ":" + sampleRun.IndexInList_1_Based.ToString()  + ")"
					+ " from " + sequence_Form.FolderToSaveTo ;

				if(memberModified_InIndependentFiles == true)
				{
					this.Text = titleString + "*";
				}
				else
				{
					this.Text = titleString;
				}
			}
			catch{}
		}

		public bool loaded = false;
		private void SampleRun_Form_Load(object sender, System.EventArgs e)
		{
			// This guard makes a second Load event do nothing.
			if(loaded == true)
				return ;
			else
				loaded = true;


			IntPtr ip =  sequence.bmp_Icon.GetHicon();
			this.Icon = System.Drawing.Icon.FromHandle(ip);

			this.GotFocus += new EventHandler(SamplePlate_UserControl_GotFocus);

			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.Text = mainForm.phraseList["Loading"]
				+ mainForm.phraseList["SampleRun"] + "(" +  sampleRun.IndexInList_1_Based + ") ...";
			// Steps 1, 2, 3 and 5 of 5 are reported, with 100 ms sleeps between them on the UI
			// thread.
			progressingForm.totalCount = 5;
			progressingForm.UpdateProgressingControls(1);
			Thread.Sleep(100);

			mainForm.openedFormList.Add(new OpenedForm(mainForm.openedFormList, this.sampleRun));
			memberModified_Delegate = new SampleRun_Form.MemberModified_Delegate(MemberModified);
			memberModified_InIndependentFiles_Delegate = new SampleRun_Form.MemberModified_InIndependentFiles_Delegate(MemberModified_InIndependentFiles);
			// The title gets "*" if either modified flag is set. The update is queued rather than
			// called directly.
			Threadings.BeginInvoke(this, memberModified_Delegate, new object[]{sampleRun.MemberModified || sampleRun.MemberModified_InIndependentFiles});


			this.dm.Form = this;
			
			// The first section whose runtime type name is exactly "GUI_TimeProgram" wins. If
			// there is none and the list is non-empty, Get_GUI_TimeProgram(0) is used. An empty
			// list leaves the form blank.
			for(int i = 0; i < sampleRun.runnableSectionList.Count; i++)
			{
				if(sampleRun.runnableSectionList[i].GetType().Name == "GUI_TimeProgram")
				{
					displayed_RunnableSection = sampleRun.runnableSectionList[i];
					break;
				}
			}

			if(displayed_RunnableSection == null && sampleRun.runnableSectionList.Count > 0)
			{
				displayed_RunnableSection = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);
			}

			progressingForm.UpdateProgressingControls(2);
			Thread.Sleep(100);
			if(displayed_RunnableSection != null)
				this.ReLoad_displayed_RunnableSection(displayed_RunnableSection);

			progressingForm.UpdateProgressingControls(3);
			Thread.Sleep(100);
			this.BringToFront();
			this.WindowState = FormWindowState.Maximized;

			// The run's load signal is set first. Then sampleRun_Form_Load_Delegate is queued,
			// which the editor added during the reload may have hooked. If nothing hooked it, the
			// delegate is null.
			sampleRun.sampleRun_Form_Load.Set();
			Threadings.BeginInvoke(this, sampleRun_Form_Load_Delegate, new object[]{});

			// This field stays null until the first Load reaches this point.
			this.reLoad_displayed_RunnableSection_Delegate += new ChromManager.SampleRun_Form.ReLoad_displayed_RunnableSection_Delegate(ReLoad_displayed_RunnableSection);

			progressingForm.UpdateProgressingControls(5);
			Thread.Sleep(100);

			progressingForm.Dispose();

		}

		public SampleRun_Form_Load_Delegate sampleRun_Form_Load_Delegate = null;
		public delegate void SampleRun_Form_Load_Delegate();

		public delegate void ReLoad_displayed_RunnableSection_Delegate(RunnableSection displayed_RunnableSection);
		public ReLoad_displayed_RunnableSection_Delegate reLoad_displayed_RunnableSection_Delegate = null;
		public void ReLoad_displayed_RunnableSection(RunnableSection displayed_RunnableSection)
		{
			// The previous editor is removed before the new one is added. The new control takes
			// the current client size.
			this.Controls.Clear();
			// Only the shown section's editor hooks the load notice (a time program's editor adds
			// itself; a task section has none), so the removed editor's hook is dropped here.
			this.sampleRun_Form_Load_Delegate = null;
			this.displayed_RunnableSection = displayed_RunnableSection;
			// The choice is made by type name string. A section of any other type leaves the form
			// empty.
			if(displayed_RunnableSection.GetType().Name == "GUI_TimeProgram")
			{
				GUI_TimeProgram_UserControl gui_TimePorgram_UserControl = new GUI_TimeProgram_UserControl((GUI_TimeProgram)displayed_RunnableSection, this);
				gui_TimePorgram_UserControl.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
				// Only the time program editor follows later resizes. The task editor keeps its
				// initial size.
				this.SizeChanged  += new EventHandler(gui_TimePorgram_UserControl.On_SizeChanged_sampleRun_Form);
				this.Controls.Add(gui_TimePorgram_UserControl);
			}
			else
			{
				if(displayed_RunnableSection.GetType().Name == "SampleRunTask")
				{
					SampleRunTask_UserControl sampleRunTask_UserControl = new SampleRunTask_UserControl((SampleRunTask)displayed_RunnableSection, this);
					sampleRunTask_UserControl.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
					this.Controls.Add(sampleRunTask_UserControl);
				}
			}
		}


		private void SampleRun_Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// While the main form waits for a password from its minimized state, closing is
			// refused and the main form is maximized instead.
			if(mainForm.ask_UserAccountPassWord_FromMinimizedState == true)
			{
				e.Cancel = true;
				mainForm.WindowState = FormWindowState.Maximized;
				return ;
			}

			// WaitOne(0, true) returns at once, and false means another holder owns the mutex, so
			// the close is cancelled.
			if(tobeExclusivelyUsed.WaitOne(0, true) == false)
			{
				e.Cancel = true;
				return ;
			}
			// The load signal is reset and the form leaves the opened list before the main form's
			// list view is refreshed. The mutex is released only after these steps.
			sampleRun.sampleRun_Form_Load.Reset();
			mainForm.openedFormList.Remove(this.sampleRun);
			Threadings.BeginInvoke(mainForm, mainForm.refresh_OpenedFormList_UserControl_Delegate, new object[]{});

			tobeExclusivelyUsed.ReleaseMutex();
		}

		private void SampleRun_Form_Closed(object sender, System.EventArgs e)
		{
			// Once the window is gone, the run checks whether it can release its large arrays.
			sampleRun.CheckToReleaseLargeArrayForIdle();
		}


		private void SamplePlate_UserControl_GotFocus(object sender, EventArgs e)
		{

		}


		private void SampleRun_Form_SizeChanged(object sender, System.EventArgs e)
		{
			// While the password prompt is pending, this keeps the form minimized and brings the
			// main form up maximized.
			if(this.mainForm != null && this.mainForm.ask_UserAccountPassWord_FromMinimizedState == true && this.WindowState != FormWindowState.Minimized)
			{
				this.WindowState = FormWindowState.Minimized;
				this.mainForm.WindowState = FormWindowState.Maximized;
			}
		}
	}
}
