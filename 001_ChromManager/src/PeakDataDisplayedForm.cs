/*
 * Presents a dialog of seven radio buttons that switch the peak-label display flags of one
 * DisplayedCurve on and off. The caller must set displayedCurve before the form loads. The Load
 * handler then finds the MainForm through the curve, copies each flag into its button, and calls
 * UpdatePhrases to apply translated captions and the shared font. Each click inverts one flag on
 * the curve, sets MemberModified, and mirrors the new value back to the button, so changes reach
 * the curve at once rather than on OK. OK only sets the dialog result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ChromManager
{
	public class PeakDataDisplayedForm : System.Windows.Forms.Form
	{
		DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		/// <summary>
		/// AutoCheck is false on every button, so a click neither toggles the button nor clears its
		/// siblings. The buttons act as independent on/off switches whose checked state the click
		/// handlers set from the curve's flags.
		/// </summary>
		private System.Windows.Forms.RadioButton radioButton_PeakDataDisplayed;
		private System.Windows.Forms.RadioButton radioButton_PeakNumberDisplayed;
		private System.Windows.Forms.RadioButton radioButton_PeakTimeDisplayed;
		private System.Windows.Forms.RadioButton radioButton_PeakAreaDisplayed;
		private System.Windows.Forms.RadioButton radioButton_PeakHeightDisplayed;
		private System.Windows.Forms.RadioButton radioButton_PeakConcentrationDisplayed;
		private System.Windows.Forms.RadioButton radioButton_PeakNameDisplayed;

		/// <summary>
		/// Curve whose flags this form reads and changes. It must be assigned before Load runs,
		/// because Load and every click handler dereference it.
		/// </summary>
		public DisplayedCurve displayedCurve = null;
		
        /// <summary>
        /// Overwritten in Load by the MainForm found through the curve. It supplies the phrase list
        /// and font that UpdatePhrases reads.
        /// </summary>
        public MainForm mainForm = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PeakDataDisplayedForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only when disposing is true; the base form is
			// disposed in both cases.
			if( disposing )
			{
				if(components != null)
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
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.radioButton_PeakDataDisplayed = new System.Windows.Forms.RadioButton();
            this.radioButton_PeakNumberDisplayed = new System.Windows.Forms.RadioButton();
            this.radioButton_PeakTimeDisplayed = new System.Windows.Forms.RadioButton();
            this.radioButton_PeakAreaDisplayed = new System.Windows.Forms.RadioButton();
            this.radioButton_PeakHeightDisplayed = new System.Windows.Forms.RadioButton();
            this.radioButton_PeakConcentrationDisplayed = new System.Windows.Forms.RadioButton();
            this.radioButton_PeakNameDisplayed = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.Location = new System.Drawing.Point(160, 248);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(88, 24);
            this.simpleButton_OK.TabIndex = 6;
            this.simpleButton_OK.Text = "OK";
            this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
            // 
            // radioButton_PeakDataDisplayed
            // 
            this.radioButton_PeakDataDisplayed.AutoCheck = false;
            this.radioButton_PeakDataDisplayed.Location = new System.Drawing.Point(16, 16);
            this.radioButton_PeakDataDisplayed.Name = "radioButton_PeakDataDisplayed";
            this.radioButton_PeakDataDisplayed.Size = new System.Drawing.Size(352, 24);
            this.radioButton_PeakDataDisplayed.TabIndex = 5;
            this.radioButton_PeakDataDisplayed.Text = "PeakData Displayed";
            this.radioButton_PeakDataDisplayed.Click += new System.EventHandler(this.radioButton_PeakDataDisplayed_Click);
            // 
            // radioButton_PeakNumberDisplayed
            // 
            this.radioButton_PeakNumberDisplayed.AutoCheck = false;
            this.radioButton_PeakNumberDisplayed.Location = new System.Drawing.Point(32, 48);
            this.radioButton_PeakNumberDisplayed.Name = "radioButton_PeakNumberDisplayed";
            this.radioButton_PeakNumberDisplayed.Size = new System.Drawing.Size(344, 24);
            this.radioButton_PeakNumberDisplayed.TabIndex = 0;
            this.radioButton_PeakNumberDisplayed.Text = "PeakNumber Displayed";
            this.radioButton_PeakNumberDisplayed.Click += new System.EventHandler(this.radioButton_PeakNumberDisplayed_Click);
            // 
            // radioButton_PeakTimeDisplayed
            // 
            this.radioButton_PeakTimeDisplayed.AutoCheck = false;
            this.radioButton_PeakTimeDisplayed.Location = new System.Drawing.Point(32, 80);
            this.radioButton_PeakTimeDisplayed.Name = "radioButton_PeakTimeDisplayed";
            this.radioButton_PeakTimeDisplayed.Size = new System.Drawing.Size(344, 24);
            this.radioButton_PeakTimeDisplayed.TabIndex = 1;
            this.radioButton_PeakTimeDisplayed.Text = "PeakTime Displayed";
            this.radioButton_PeakTimeDisplayed.Click += new System.EventHandler(this.radioButton_PeakTimeDisplayed_Click);
            // 
            // radioButton_PeakAreaDisplayed
            // 
            this.radioButton_PeakAreaDisplayed.AutoCheck = false;
            this.radioButton_PeakAreaDisplayed.Location = new System.Drawing.Point(32, 144);
            this.radioButton_PeakAreaDisplayed.Name = "radioButton_PeakAreaDisplayed";
            this.radioButton_PeakAreaDisplayed.Size = new System.Drawing.Size(344, 24);
            this.radioButton_PeakAreaDisplayed.TabIndex = 2;
            this.radioButton_PeakAreaDisplayed.Text = "PeakArea Displayed";
            this.radioButton_PeakAreaDisplayed.Click += new System.EventHandler(this.radioButton_PeakAreaDisplayed_Click);
            // 
            // radioButton_PeakHeightDisplayed
            // 
            this.radioButton_PeakHeightDisplayed.AutoCheck = false;
            this.radioButton_PeakHeightDisplayed.Location = new System.Drawing.Point(32, 176);
            this.radioButton_PeakHeightDisplayed.Name = "radioButton_PeakHeightDisplayed";
            this.radioButton_PeakHeightDisplayed.Size = new System.Drawing.Size(344, 24);
            this.radioButton_PeakHeightDisplayed.TabIndex = 3;
            this.radioButton_PeakHeightDisplayed.Text = "PeakHeight Displayed";
            this.radioButton_PeakHeightDisplayed.Click += new System.EventHandler(this.radioButton_PeakHeightDisplayed_Click);
            // 
            // radioButton_PeakConcentrationDisplayed
            // 
            this.radioButton_PeakConcentrationDisplayed.AutoCheck = false;
            this.radioButton_PeakConcentrationDisplayed.Location = new System.Drawing.Point(32, 208);
            this.radioButton_PeakConcentrationDisplayed.Name = "radioButton_PeakConcentrationDisplayed";
            this.radioButton_PeakConcentrationDisplayed.Size = new System.Drawing.Size(344, 24);
            this.radioButton_PeakConcentrationDisplayed.TabIndex = 4;
            this.radioButton_PeakConcentrationDisplayed.Text = "PeakConcentration Displayed";
            this.radioButton_PeakConcentrationDisplayed.Click += new System.EventHandler(this.radioButton_PeakConcentrationDisplayed_Click);
            // 
            // radioButton_PeakNameDisplayed
            // 
            this.radioButton_PeakNameDisplayed.AutoCheck = false;
            this.radioButton_PeakNameDisplayed.Location = new System.Drawing.Point(32, 112);
            this.radioButton_PeakNameDisplayed.Name = "radioButton_PeakNameDisplayed";
            this.radioButton_PeakNameDisplayed.Size = new System.Drawing.Size(344, 24);
            this.radioButton_PeakNameDisplayed.TabIndex = 7;
            this.radioButton_PeakNameDisplayed.Text = "PeakName Displayed";
            this.radioButton_PeakNameDisplayed.Click += new System.EventHandler(this.radioButton_PeakNameDisplayed_Click);
            // 
            // PeakDataDisplayedForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(416, 294);
            this.ControlBox = false;
            this.Controls.Add(this.radioButton_PeakNameDisplayed);
            this.Controls.Add(this.simpleButton_OK);
            this.Controls.Add(this.radioButton_PeakDataDisplayed);
            this.Controls.Add(this.radioButton_PeakAreaDisplayed);
            this.Controls.Add(this.radioButton_PeakConcentrationDisplayed);
            this.Controls.Add(this.radioButton_PeakTimeDisplayed);
            this.Controls.Add(this.radioButton_PeakNumberDisplayed);
            this.Controls.Add(this.radioButton_PeakHeightDisplayed);
            this.Name = "PeakDataDisplayedForm";
            this.Text = "PeakDataDisplayedForm";
            this.Load += new System.EventHandler(this.PeakDataDisplayedForm_Load);
            this.ResumeLayout(false);

		}
		#endregion

		//     ***************************************************************************
		private void PeakDataDisplayedForm_Load(object sender, System.EventArgs e)
		{
			// Must run before UpdatePhrases, which reads phraseList and UsedFont from mainForm.
			mainForm = (MainForm)displayedCurve.Get_ParentObject("MainForm");

			// Setting Checked from code does not raise Click, so loading the current flags leaves
			// the curve and MemberModified untouched.
			radioButton_PeakDataDisplayed.Checked        = displayedCurve.PeakDataDisplayed;
			radioButton_PeakNumberDisplayed.Checked      = displayedCurve.peakNumberDisplayed;
			radioButton_PeakTimeDisplayed.Checked        = displayedCurve.peakTimeDisplayed;
			radioButton_PeakNameDisplayed.Checked        = displayedCurve.peakNameDisplayed;
			radioButton_PeakAreaDisplayed.Checked        = displayedCurve.peakAreaDisplayed;
			radioButton_PeakHeightDisplayed.Checked      = displayedCurve.peakHeightDisplayed;
			radioButton_PeakConcentrationDisplayed.Checked = displayedCurve.peakConcentrationDisplayed;
			
            UpdatePhrases();
		}
		//     ***************************************************************************
		public void UpdatePhrases()
		{
			// Each caption is looked up in the main form's phrase list, keyed by its English text,
			// and all seven buttons take the main form's font; the OK button keeps its designer
			// caption.
			radioButton_PeakDataDisplayed.Text       = mainForm.phraseList["PeakData Displayed"];
			radioButton_PeakDataDisplayed.Font       = mainForm.UsedFont;
			radioButton_PeakNumberDisplayed.Text     = mainForm.phraseList["PeakNumber Displayed"];
			radioButton_PeakNumberDisplayed.Font     = mainForm.UsedFont;
			radioButton_PeakTimeDisplayed.Text       = mainForm.phraseList["PeakTime Displayed"];
			radioButton_PeakTimeDisplayed.Font       = mainForm.UsedFont;
			radioButton_PeakNameDisplayed.Text       = mainForm.phraseList["PeakName Displayed"];
			radioButton_PeakNameDisplayed.Font       = mainForm.UsedFont;
			radioButton_PeakAreaDisplayed.Text       = mainForm.phraseList["PeakArea Displayed"];
			radioButton_PeakAreaDisplayed.Font       = mainForm.UsedFont;
			radioButton_PeakHeightDisplayed.Text     = mainForm.phraseList["PeakHeight Displayed"];
			radioButton_PeakHeightDisplayed.Font     = mainForm.UsedFont;
			radioButton_PeakConcentrationDisplayed.Text = mainForm.phraseList["PeakConcentration Displayed"];
			radioButton_PeakConcentrationDisplayed.Font = mainForm.UsedFont;
		}
		//     ***************************************************************************
		private void radioButton_PeakDataDisplayed_Click(object sender, System.EventArgs e)
		{
			// Inverts the flag. For example, true becomes false, MemberModified is set to true,
			// and the button is then unchecked to match.
			displayedCurve.PeakDataDisplayed = ! displayedCurve.PeakDataDisplayed;
			// MemberModified is set on every click, even when a second click restores the earlier
			// value.
			displayedCurve.MemberModified    = true;

			radioButton_PeakDataDisplayed.Checked = displayedCurve.PeakDataDisplayed;
		}

		//     ***************************************************************************
		private void radioButton_PeakNumberDisplayed_Click(object sender, System.EventArgs e)
		{
			// Same invert, mark and mirror steps as the PeakData handler, applied to the peak
			// number flag.
			displayedCurve.peakNumberDisplayed = ! displayedCurve.peakNumberDisplayed;
			displayedCurve.MemberModified                     = true;

			radioButton_PeakNumberDisplayed.Checked = displayedCurve.peakNumberDisplayed;
		}

		//     ***************************************************************************
		private void radioButton_PeakTimeDisplayed_Click(object sender, System.EventArgs e)
		{
			displayedCurve.peakTimeDisplayed = ! displayedCurve.peakTimeDisplayed;
			displayedCurve.MemberModified                = true;

			radioButton_PeakTimeDisplayed.Checked = displayedCurve.peakTimeDisplayed;
		}

		//     ***************************************************************************
		private void radioButton_PeakNameDisplayed_Click(object sender, System.EventArgs e)
		{
			displayedCurve.peakNameDisplayed = ! displayedCurve.peakNameDisplayed;
			displayedCurve.MemberModified    = true;

			radioButton_PeakNameDisplayed.Checked = displayedCurve.peakNameDisplayed;
		}

		//     ***************************************************************************
		private void radioButton_PeakAreaDisplayed_Click(object sender, System.EventArgs e)
		{
			displayedCurve.peakAreaDisplayed = ! displayedCurve.peakAreaDisplayed;
			displayedCurve.MemberModified              = true;

			radioButton_PeakAreaDisplayed.Checked = displayedCurve.peakAreaDisplayed;
		}

		//     ***************************************************************************
		private void radioButton_PeakHeightDisplayed_Click(object sender, System.EventArgs e)
		{
			displayedCurve.peakHeightDisplayed = ! displayedCurve.peakHeightDisplayed;
			displayedCurve.MemberModified                = true;

			radioButton_PeakHeightDisplayed.Checked = displayedCurve.peakHeightDisplayed;
		}

		//     ***************************************************************************
		private void radioButton_PeakConcentrationDisplayed_Click(object sender, System.EventArgs e)
		{
			// The concentration flag follows the same pattern, so the button always shows the
			// curve's value after a click.
			displayedCurve.peakConcentrationDisplayed = ! displayedCurve.peakConcentrationDisplayed;
			displayedCurve.MemberModified                          = true;

			radioButton_PeakConcentrationDisplayed.Checked = displayedCurve.peakConcentrationDisplayed;
		}

		//     ***************************************************************************
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			// With ControlBox false the form has no close box, so this button is the way out.
			// Setting DialogResult closes a form shown with ShowDialog and leaves the flag changes
			// already made in place.
			this.DialogResult = DialogResult.OK;
		}
		//     ***************************************************************************
	}
}
