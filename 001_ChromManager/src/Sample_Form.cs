/*
 * Shows one Sample in a maximized form whose title carries the sequence's save folder, with a
 * trailing asterisk while changes are unsaved. The constructor links sample and form both ways and
 * takes the main form, sequence and sequence form from the sample's parents; Dispose breaks the
 * sample's link again.
 */
namespace ChromManager
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using DevExpress.XtraBars.Docking;

	public class Sample_Form : System.Windows.Forms.Form
	{
		#region locals

		public DockManager dm;

        /// <summary>
        /// This and memberModified_InIndependentFiles_Delegate are public hooks whose signatures
        /// match the two title-updating methods below.
        /// </summary>
        public MemberModified_Delegate memberModified_Delegate;

		public delegate void MemberModified_Delegate( bool memberModified );
		
		public Sequence sequence = null;
		public Sample sample = null;

		public MainForm mainForm = null;
		public Sequence_Form sequence_Form = null;
		
		public DockPanel tab_Container = null;
		public int createdDockPanelCount = -1;

		public RunnableSection displayed_RunnableSection = null;

		public Sample_Form_Load_Delegate sampleRun_Form_Load_Delegate = null;
		public delegate void Sample_Form_Load_Delegate();

		private System.ComponentModel.Container components = null;

		public MemberModified_InIndependentFiles_Delegate memberModified_InIndependentFiles_Delegate = null;
		public delegate void MemberModified_InIndependentFiles_Delegate( bool memberModified_InIndependentFiles );

		#endregion

		#region Constructors
		public Sample_Form( Sample sample )
		{
			InitializeComponent();

			sample.LinkedForm = this;
			this.sample = sample;

			this.mainForm = ( MainForm ) ( sample.Get_ParentObject("MainForm") );
			this.sequence = ( Sequence ) ( sample.Get_ParentObject("Sequence") );

			// The sequence must already have its form linked, since the title methods read
			// FolderToSaveTo from it.
			this.sequence_Form = ( Sequence_Form ) ( sequence.LinkedForm );

			//-------------------------------------------------------------

			this.dm = new DockManager();
		}
		#endregion

		#region Methods
		protected override void Dispose( bool disposing )
		{
			// The sample's back-link is cleared on every dispose path, even when disposing is
			// false, so the sample stops referring to this form.
			sample.LinkedForm = null;
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The title becomes "&lt;sample name&gt; from &lt;folder&gt;", with "*" appended while
		/// memberModified is true; the method below applies the same rule to the independent-files
		/// flag.
		/// </summary>
		public void MemberModified( bool memberModified )
		{
			if ( memberModified )
			{
				this.Text = sample.Name + " from " + this.sequence_Form.FolderToSaveTo + "*";
			}
			else
			{
				this.Text = sample.Name + " from " + this.sequence_Form.FolderToSaveTo;
			}
		}

		public void MemberModified_InIndependentFiles( bool memberModified_InIndependentFiles )
		{
			if ( memberModified_InIndependentFiles )
			{
				this.Text = sample.Name + " from " + this.sequence_Form.FolderToSaveTo + "*";
			}
			else
			{
				this.Text = sample.Name + " from " + this.sequence_Form.FolderToSaveTo;
			}
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Sample_Form));
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(486, 333);
			this.ForeColor = System.Drawing.Color.Coral;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Sample_Form";
			this.Text = "Sample_Form";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Sample_Form_Closing);
			this.SizeChanged += new System.EventHandler(this.Sample_Form_SizeChanged);
			this.Load += new System.EventHandler(this.Sample_Form_Load);
			this.Closed += new System.EventHandler(this.Sample_Form_Closed);

		}
		#endregion

		#region events
		private void Sample_Form_Load(object sender, System.EventArgs e)
		{
		}

		public void ReLoad_displayed_RunnableSection( RunnableSection displayed_RunnableSection )
		{
		}

		private void Sample_Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void Sample_Form_Closed(object sender, System.EventArgs e)
		{
		}

		private void Sample_Form_SizeChanged(object sender, System.EventArgs e)
		{
			if ( this.ClientSize.Width == 0 )
			{
				if ( this.ClientSize.Height == 0 )
				{
				}
			}
		}
		#endregion
	}
}
