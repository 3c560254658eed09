/*
 * Edits one DisplayedObject in a dialog. On Load it walks the object's parents to find the
 * MainForm and Sequence, fills the rich text box with lines chosen by the object's usage, and
 * locks the controls for usages that are not free remarks or images. The style buttons, radio
 * buttons and image picker write straight into the displayed object as soon as they are used. OK
 * copies the text box lines back into the list that the usage owns, and Remove takes the object
 * out of its parent list. Both close the dialog with DialogResult.OK. Load has to run first,
 * because UpdatePhrases and the image picker read the mainForm and sequence fields that it sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Security.Principal;
using System.Security.AccessControl;

namespace ChromManager
{
	/// <summary>
	/// DisplayedObjectForm.
	/// </summary>
	public class DisplayedObjectForm: System.Windows.Forms.Form
	{
		/// <summary>
		/// Each radio button here has AutoCheck off, so its Checked state changes only when the
		/// click handlers below set it from the displayed object's values.
		/// </summary>
		private System.Windows.Forms.RadioButton radioButton_MultiLineRemark;
		private System.Windows.Forms.RadioButton radioButton_Image;
		private System.Windows.Forms.GroupBox groupBox__MultiLineRemark;
        private System.Windows.Forms.RichTextBox richTextBox_Remarks;
		private System.Windows.Forms.Button button_Font;
		private System.Windows.Forms.Button button_Color;
		private System.Windows.Forms.Button button_BackColor;
		private System.Windows.Forms.RadioButton radioButton_needSurroundingRectangle;
        private System.Windows.Forms.GroupBox groupBox_Image;
		private System.Windows.Forms.Label label_ImageFileName;
		private System.Windows.Forms.TextBox textBox_ImageFileName;
        private System.ComponentModel.Container components = null;
        private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Remove;
		/// <summary>
		/// The object being edited. Style, usage, rectangle and image changes are written into it
		/// at once, not held until OK.
		/// </summary>
		public DisplayedObject displayedObject = null;
		/// <summary>
		/// Set in Load from the parent chain. It supplies the phrase list and UsedFont for
		/// UpdatePhrases.
		/// </summary>
		public MainForm mainForm = null;
		/// <summary>
		/// Set in Load. It is used to look samples and runs up by id, and its Name is used as the
		/// folder for image files.
		/// </summary>
		public Sequence sequence = null;

		/// <summary>
		/// Class constructer.
		/// </summary>
		public DisplayedObjectForm( DisplayedObject displayedObject)
		{
			// The controls must exist before Load fires, because Load writes into them.
			InitializeComponent();
			this.displayedObject = displayedObject;
		}

		/// <summary>
		/// Clean up any resources being used
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose, not during finalization.
			if( disposing && (components != null) )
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DisplayedObjectForm));
			this.radioButton_MultiLineRemark = new System.Windows.Forms.RadioButton();
			this.radioButton_Image = new System.Windows.Forms.RadioButton();
			this.groupBox__MultiLineRemark = new System.Windows.Forms.GroupBox();
            this.button_BackColor = new System.Windows.Forms.Button();
            this.button_Color = new System.Windows.Forms.Button();
            this.button_Font = new System.Windows.Forms.Button();
            this.richTextBox_Remarks = new System.Windows.Forms.RichTextBox();
            this.radioButton_needSurroundingRectangle = new System.Windows.Forms.RadioButton();
            this.groupBox_Image = new System.Windows.Forms.GroupBox();
            this.textBox_ImageFileName = new System.Windows.Forms.TextBox();
            this.label_ImageFileName = new System.Windows.Forms.Label();
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Remove = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox__MultiLineRemark.SuspendLayout();
            this.groupBox_Image.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButton_MultiLineRemark
            // 
            this.radioButton_MultiLineRemark.AutoCheck = false;
            this.radioButton_MultiLineRemark.Location = new System.Drawing.Point(16, 8);
            this.radioButton_MultiLineRemark.Name = "radioButton_MultiLineRemark";
            this.radioButton_MultiLineRemark.Size = new System.Drawing.Size(160, 24);
            this.radioButton_MultiLineRemark.TabIndex = 0;
            this.radioButton_MultiLineRemark.Text = "Remark";
            this.radioButton_MultiLineRemark.Click += new System.EventHandler(this.radioButton_MultiLineRemark_Click);
            // 
            // radioButton_Image
            // 
            this.radioButton_Image.AutoCheck = false;
            this.radioButton_Image.Location = new System.Drawing.Point(16, 248);
            this.radioButton_Image.Name = "radioButton_Image";
            this.radioButton_Image.Size = new System.Drawing.Size(168, 16);
            this.radioButton_Image.TabIndex = 1;
            this.radioButton_Image.Text = "Image";
            this.radioButton_Image.Click += new System.EventHandler(this.radioButton_Image_Click);
            // 
            // groupBox__MultiLineRemark
            // 
            this.groupBox__MultiLineRemark.Controls.Add(this.button_BackColor);
            this.groupBox__MultiLineRemark.Controls.Add(this.button_Color);
            this.groupBox__MultiLineRemark.Controls.Add(this.button_Font);
            this.groupBox__MultiLineRemark.Controls.Add(this.richTextBox_Remarks);
            this.groupBox__MultiLineRemark.Location = new System.Drawing.Point(40, 40);
            this.groupBox__MultiLineRemark.Name = "groupBox__MultiLineRemark";
            this.groupBox__MultiLineRemark.Size = new System.Drawing.Size(464, 184);
            this.groupBox__MultiLineRemark.TabIndex = 2;
            this.groupBox__MultiLineRemark.TabStop = false;
            // 
            // button_BackColor
            // 
            this.button_BackColor.Location = new System.Drawing.Point(240, 112);
            this.button_BackColor.Name = "button_BackColor";
            this.button_BackColor.Size = new System.Drawing.Size(144, 24);
            this.button_BackColor.TabIndex = 3;
            this.button_BackColor.Text = "Back color";
            this.button_BackColor.Click += new System.EventHandler(this.button_BackColor_Click);
            // 
            // button_Color
            // 
            this.button_Color.Location = new System.Drawing.Point(32, 112);
            this.button_Color.Name = "button_Color";
            this.button_Color.Size = new System.Drawing.Size(144, 24);
            this.button_Color.TabIndex = 2;
            this.button_Color.Text = "Color";
            this.button_Color.Click += new System.EventHandler(this.button_Color_Click);
            // 
            // button_Font
            // 
            this.button_Font.Location = new System.Drawing.Point(32, 144);
            this.button_Font.Name = "button_Font";
            this.button_Font.Size = new System.Drawing.Size(144, 24);
            this.button_Font.TabIndex = 1;
            this.button_Font.Text = "Font";
            this.button_Font.Click += new System.EventHandler(this.button_Font_Click);
            // 
            // richTextBox_Remarks
            // 
            this.richTextBox_Remarks.Location = new System.Drawing.Point(32, 24);
            this.richTextBox_Remarks.Name = "richTextBox_Remarks";
            this.richTextBox_Remarks.Size = new System.Drawing.Size(416, 72);
            this.richTextBox_Remarks.TabIndex = 0;
            this.richTextBox_Remarks.Text = "Remarks";
            this.richTextBox_Remarks.TextChanged += new System.EventHandler(this.richTextBox_Remarks_TextChanged);
            // 
            // radioButton_needSurroundingRectangle
            // 
            this.radioButton_needSurroundingRectangle.AutoCheck = false;
            this.radioButton_needSurroundingRectangle.Location = new System.Drawing.Point(16, 360);
            this.radioButton_needSurroundingRectangle.Name = "radioButton_needSurroundingRectangle";
            this.radioButton_needSurroundingRectangle.Size = new System.Drawing.Size(232, 24);
            this.radioButton_needSurroundingRectangle.TabIndex = 4;
            this.radioButton_needSurroundingRectangle.Text = "Need surrounding rectangle";
            this.radioButton_needSurroundingRectangle.Click += new System.EventHandler(this.radioButton_needSurroundingRectangle_Click);
            // 
            // groupBox_Image
            // 
            this.groupBox_Image.Controls.Add(this.textBox_ImageFileName);
            this.groupBox_Image.Controls.Add(this.label_ImageFileName);
            this.groupBox_Image.Location = new System.Drawing.Point(40, 272);
            this.groupBox_Image.Name = "groupBox_Image";
            this.groupBox_Image.Size = new System.Drawing.Size(464, 64);
            this.groupBox_Image.TabIndex = 3;
            this.groupBox_Image.TabStop = false;
            // 
            // textBox_ImageFileName
            // 
            this.textBox_ImageFileName.Location = new System.Drawing.Point(192, 24);
            this.textBox_ImageFileName.Name = "textBox_ImageFileName";
            this.textBox_ImageFileName.ReadOnly = true;
            this.textBox_ImageFileName.Size = new System.Drawing.Size(256, 22);
            this.textBox_ImageFileName.TabIndex = 1;
            this.textBox_ImageFileName.Text = "ImageFileName";
            this.textBox_ImageFileName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBox_ImageFileName_MouseDown);
            this.textBox_ImageFileName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_ImageFileName_KeyDown);
            // 
            // label_ImageFileName
            // 
            this.label_ImageFileName.Location = new System.Drawing.Point(24, 24);
            this.label_ImageFileName.Name = "label_ImageFileName";
            this.label_ImageFileName.Size = new System.Drawing.Size(144, 23);
            this.label_ImageFileName.TabIndex = 0;
            this.label_ImageFileName.Text = "Image file name";
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.Location = new System.Drawing.Point(128, 392);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(88, 24);
            this.simpleButton_OK.TabIndex = 4;
            this.simpleButton_OK.Text = "OK";
            this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
            // 
            // simpleButton_Remove
            // 
            this.simpleButton_Remove.Location = new System.Drawing.Point(296, 392);
            this.simpleButton_Remove.Name = "simpleButton_Remove";
            this.simpleButton_Remove.Size = new System.Drawing.Size(88, 24);
            this.simpleButton_Remove.TabIndex = 5;
            this.simpleButton_Remove.Text = "Remove";
            this.simpleButton_Remove.Click += new System.EventHandler(this.simpleButton_Remove_Click);
            // 
            // DisplayedObjectForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(520, 430);
            this.ControlBox = false;
            this.Controls.Add(this.simpleButton_Remove);
            this.Controls.Add(this.simpleButton_OK);
            this.Controls.Add(this.groupBox_Image);
            this.Controls.Add(this.groupBox__MultiLineRemark);
            this.Controls.Add(this.radioButton_Image);
            this.Controls.Add(this.radioButton_MultiLineRemark);
            this.Controls.Add(this.radioButton_needSurroundingRectangle);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DisplayedObjectForm";
            this.Text = "DisplayedObjectForm";
            this.Load += new System.EventHandler(this.DisplayedObjectForm_Load);
            this.groupBox__MultiLineRemark.ResumeLayout(false);
            this.groupBox_Image.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Builds the text box content from the usage, then applies the object's style and the
		/// localized texts. For computed usages the text is a snapshot taken when the dialog opens.
		/// </summary>
		private void DisplayedObjectForm_Load(object sender, System.EventArgs e)
		{
			// Both lookups go by type name through the object's parents. Later code uses these
			// fields without a null check.
			this.mainForm = (MainForm) this.displayedObject.Get_ParentObject("MainForm");
			this.sequence = (Sequence) this.displayedObject.Get_ParentObject("Sequence");
			// Only the two editable usages mark a radio button. For any other usage both buttons
			// stay unchecked.
			if ( this.displayedObject.usage == DisplayedObject.enum_Usage.MultiLineRemark)
			{
				this.radioButton_MultiLineRemark.Checked = true;
				this.radioButton_Image.Checked = false;
			}
			else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.Image)
			{
				this.radioButton_MultiLineRemark.Checked = false;
				this.radioButton_Image.Checked = true;
			}
			string[] strings = new string[this.displayedObject.remarks.Count];
			// Usages outside this list skip the whole block. For those, the text box keeps its
			// designer text and every control stays enabled.
			if ( this.displayedObject.usage == DisplayedObject.enum_Usage.CurrentDate
				|| this.displayedObject.usage == DisplayedObject.enum_Usage.CurrentDateTime
				|| this.displayedObject.usage == DisplayedObject.enum_Usage.Image
				|| this.displayedObject.usage == DisplayedObject.enum_Usage.MultiLineRemark
				|| this.displayedObject.usage == DisplayedObject.enum_Usage.PageIndex
				|| this.displayedObject.usage == DisplayedObject.enum_Usage.SampleDescriptions
				|| this.displayedObject.usage == DisplayedObject.enum_Usage.SampleIndex
				|| this.displayedObject.usage == DisplayedObject.enum_Usage.SampleName
				|| this.displayedObject.usage == DisplayedObject.enum_Usage.SampleRun_runDateTime
				|| this.displayedObject.usage == DisplayedObject.enum_Usage.SampleRunIndex
				|| this.displayedObject.usage == DisplayedObject.enum_Usage.SequenceDescriptions
				|| this.displayedObject.usage == DisplayedObject.enum_Usage.InstrumentDescriptions
				|| this.displayedObject.usage == DisplayedObject.enum_Usage.OperationDescriptions
				|| this.displayedObject.usage == DisplayedObject.enum_Usage.SequenceName
				|| this.displayedObject.usage == DisplayedObject.enum_Usage.TotalPage
				|| this.displayedObject.usage == DisplayedObject.enum_Usage.UserName)
			{
				// Single-value fields fill just this one line. Description and remark branches
				// replace the array with one entry per stored line. If the sample or run is not
				// found, the line stays empty.
				strings = new string[] { "" };
				// An id of -1 takes the sample from the object's own parent chain. Any other id
				// looks it up in the sequence.
				if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SampleName
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.SampleDescriptions
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.SampleIndex)
				{
					Sample sample = null;
					if ( this.displayedObject.randomID_DisplayedObject == -1)
						sample = (Sample) this.displayedObject.Get_ParentObject("Sample");
					else
						sample = this.sequence.Get_Sample( this.displayedObject.randomID_DisplayedObject);
					// If no sample is found, the single empty line from above is shown.
					if ( sample != null)
					{
						if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SampleName)
							strings[0] = sample.Name;
						else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SampleDescriptions)
						{
							// The array is replaced with one line per description, so three stored
							// descriptions show as three lines.
							strings = new string[sample.descriptions.Count];
							for ( int i=0; i<sample.descriptions.Count; i++)
								strings[i] = (string) sample.descriptions[i];
						}
						else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SampleIndex)
							strings[0] = sample.IndexInList_1_Based.ToString();
					}
				}
				else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SampleRunIndex
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.SampleRun_runDateTime)
				{
					SampleRun sampleRun = null;
					if ( this.displayedObject.randomID_DisplayedObject == -1)
						sampleRun = (SampleRun) this.displayedObject.Get_ParentObject("SampleRun");
					else
						sampleRun = this.sequence.Get_SampleRun( this.displayedObject.randomID_DisplayedObject);
					if ( sampleRun != null)
					{
						if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SampleRunIndex)
							strings[0] = sampleRun.IndexInList_1_Based.ToString();
						else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SampleRun_runDateTime)
						{
							// DateTime.ToString with no format uses the current culture's general
							// date and time pattern.
							DateTime dt = sampleRun.runDateTime;
							strings[0] = dt.ToString();
						}
					}
				}
				else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SequenceName
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.SequenceDescriptions
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.InstrumentDescriptions
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.OperationDescriptions)
				{
					// Keeps only the last path segment, so a sequence named "C:\Data\Seq1" shows
					// as "Seq1".
					if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SequenceName)
						strings[0] = Path.GetFileName( this.sequence.Name);
					else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SequenceDescriptions)
					{
						strings = new string[this.sequence.descriptions.Count];
						for ( int i=0; i<this.sequence.descriptions.Count; i++)
							strings[i] = (string) this.sequence.descriptions[i];
					}
					else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.InstrumentDescriptions)
					{
						strings = new string[this.sequence.instrumentDescriptions.Count];
						for ( int i=0; i<this.sequence.instrumentDescriptions.Count; i++)
							strings[i] = (string) this.sequence.instrumentDescriptions[i];
					}
					else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.OperationDescriptions)
					{
						strings = new string[this.sequence.operationDescriptions.Count];
						for ( int i=0; i<this.sequence.operationDescriptions.Count; i++)
							strings[i] = (string) this.sequence.operationDescriptions[i];
					}
				}
				else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.Image)
				{
					// The same field is written again after this block, so the result is the same
					// either way.
					this.textBox_ImageFileName.Text = this.displayedObject.imageFileName;
					strings = new string[this.displayedObject.remarks.Count];
					for ( int i=0; i<this.displayedObject.remarks.Count; i++)
						strings[i] = (string) this.displayedObject.remarks[i];
				}
				else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.MultiLineRemark)
				{
					strings = new string[this.displayedObject.remarks.Count];
					for ( int i=0; i<this.displayedObject.remarks.Count; i++)
						strings[i] = (string) this.displayedObject.remarks[i];
				}
				else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.UserName)
				{
					WindowsIdentity wi = WindowsIdentity.GetCurrent();
					strings[0] = Path.GetFileName( wi.Name);
				}
				else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.CurrentDate)
				{
					DateTime dt;
					dt = System.DateTime.Now;
					// The parts are not zero-padded and are joined with colons, so month 3 and day
					// 5 end in ":3:5".
					strings[0] = dt.Year.ToString() + ":" + dt.Month.ToString() + ":" + dt.Day.ToString();
				}
				else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.CurrentDateTime)
				{
					DateTime dt;
					dt = System.DateTime.Now;
					strings[0] = dt.ToString();
				}
				else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.TotalPage)
				{
					// The page total is the item count of the PrintedPageList parent.
					PrintedPageList printedPageList = (PrintedPageList) this.displayedObject.Get_ParentObject("PrintedPageList");
					strings[0] = printedPageList.Count.ToString();
				}
				// Assigning Lines replaces all of the text box content, including its designer
				// default.
				this.richTextBox_Remarks.Lines = strings;
				// The description usages are shown read-only with the usage and image controls
				// disabled, so OK writes back the same lines it loaded.
				if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SampleDescriptions
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.SequenceDescriptions
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.InstrumentDescriptions
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.OperationDescriptions)
				{
					this.radioButton_Image.Enabled = false;
					this.groupBox_Image.Enabled = false;
					this.label_ImageFileName.Enabled = false;
					this.textBox_ImageFileName.Enabled = false;
					this.richTextBox_Remarks.ReadOnly = true;
					this.radioButton_MultiLineRemark.Enabled = false;
					this.radioButton_Image.Enabled = false;
					this.richTextBox_Remarks.ReadOnly = true;
					this.groupBox_Image.Enabled = false;
					this.label_ImageFileName.Enabled = false;
					this.textBox_ImageFileName.Enabled = false;
				}
				else if ( this.displayedObject.usage != DisplayedObject.enum_Usage.Image
					&& this.displayedObject.usage != DisplayedObject.enum_Usage.MultiLineRemark)
				{
					this.richTextBox_Remarks.ReadOnly = true;
					this.radioButton_MultiLineRemark.Enabled = false;
					this.radioButton_Image.Enabled = false;
					this.richTextBox_Remarks.ReadOnly = true;
					this.groupBox_Image.Enabled = false;
					this.label_ImageFileName.Enabled = false;
					this.textBox_ImageFileName.Enabled = false;
				}
			}

			// Everything from here on runs for every usage, including those skipped by the block
			// above.
			this.radioButton_needSurroundingRectangle.Checked = this.displayedObject.NeedSurroundingRectangle;
			this.textBox_ImageFileName.Text = this.displayedObject.imageFileName;
			// Font, fore color and back color go onto the text box and onto the three style
			// buttons, so they preview the object's style.
			this.richTextBox_Remarks.Font = this.displayedObject.font;
			this.button_Font.Font = this.displayedObject.font;
			this.button_Color.Font = this.displayedObject.font;
			this.button_BackColor.Font = this.displayedObject.font;
			this.richTextBox_Remarks.ForeColor = this.displayedObject.color;
			this.button_Font.ForeColor = this.displayedObject.color;
			this.button_Color.ForeColor = this.displayedObject.color;
			this.button_BackColor.ForeColor = this.displayedObject.color;
			this.richTextBox_Remarks.BackColor = this.displayedObject.backColor;
			this.button_Font.BackColor = this.displayedObject.backColor;
			this.button_Color.BackColor = this.displayedObject.backColor;
			this.button_BackColor.BackColor = this.displayedObject.backColor;
			// Must come after mainForm is set above. It also overwrites the three buttons' fonts
			// with UsedFont, while their colors stay as set here.
			UpdatePhrases();
		}

		/// <summary>
		/// UpdatePhrases.
		/// </summary>
		public void UpdatePhrases()
		{
			// The title is built as "<Displayed Object> -- <usage phrase>". A sample name, a run
			// index or a "Current object" note may follow.
			this.Text = this.mainForm.phraseList[ "Displayed Object"];
			this.Text += " -- ";
			// Convert.ToString on an enum gives the member name, for example "SampleName", which
			// is passed as the phrase key.
			this.Text += this.mainForm.phraseList.GetDisplayedObjectUsagePhrase( Convert.ToString( this.displayedObject.usage));
			// A non-default id means the object points at a specific sample or run, and the title
			// names it.
			if ( this.displayedObject.randomID_DisplayedObject != -1)
			{
				// Resolves the sequence through the parent chain again instead of reading the
				// field that Load set.
				Sequence sequence = (Sequence) this.displayedObject.Get_ParentObject("Sequence");
				if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SampleIndex
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.SampleName
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.SampleDescriptions)
				{
					var sample = sequence.Get_Sample( this.displayedObject.randomID_DisplayedObject);
					if ( sample != null)
					{
						this.Text += ", ";
						// The "Sample" and "Name" phrases are joined with no separator between
						// them, then ": " and the sample name follow.
						this.Text = this.Text + this.mainForm.phraseList[ "Sample"] + this.mainForm.phraseList[ "Name"]+": "+sample.Name;
					}
				}
				if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SampleRun_runDateTime
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.SampleRunIndex)
				{
					var sampleRun = sequence.Get_SampleRun( this.displayedObject.randomID_DisplayedObject);
					if ( sampleRun != null)
					{
						// A run's title shows the name of the run's parent sample, followed by the
						// run's one-based index in parentheses.
						var sample = (Sample) sampleRun.Get_ParentObject("Sample");
						this.Text += ", ";
						this.Text += this.mainForm.phraseList[ "Sample"] + this.mainForm.phraseList[ "Name"]+": "+sample.Name;
						this.Text += ", " + this.mainForm.phraseList[ "SampleRun"] + ": ("+ sampleRun.IndexInList_1_Based +")";
					}
				}
			}
			else if ( this.displayedObject != null
				&& this.displayedObject.randomID_DisplayedObject == -1)
			{
				if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SampleIndex
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.SampleName
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.SampleDescriptions
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.SampleRun_runDateTime
					|| this.displayedObject.usage == DisplayedObject.enum_Usage.SampleRunIndex)
				{
					this.Text += ", ";
					this.Text += this.mainForm.phraseList[ "Current object"];
				}
			}
			// UsedFont is applied to the form and to each labelled control. This replaces the
			// object's font that Load set on the style buttons, but the text box keeps it.
			this.Font = this.mainForm.UsedFont;
			this.radioButton_MultiLineRemark.Text = this.mainForm.phraseList[ "Remark"];
			this.radioButton_MultiLineRemark.Font = this.mainForm.UsedFont;
			this.radioButton_Image.Text = this.mainForm.phraseList[ "Image"];
			this.radioButton_Image.Font = this.mainForm.UsedFont;
			this.button_Font.Text = this.mainForm.phraseList[ "Font"];
			this.button_Font.Font = this.mainForm.UsedFont;
			this.button_Color.Text = this.mainForm.phraseList[ "Color"];
			this.button_Color.Font = this.mainForm.UsedFont;
			this.button_BackColor.Text = this.mainForm.phraseList[ "Back color"];
			this.button_BackColor.Font = this.mainForm.UsedFont;
			this.radioButton_needSurroundingRectangle.Text = this.mainForm.phraseList[ "Need surrounding rectangle"];
			this.radioButton_needSurroundingRectangle.Font = this.mainForm.UsedFont;
			this.label_ImageFileName.Text = this.mainForm.phraseList[ "Image file name"];
			this.label_ImageFileName.Font = this.mainForm.UsedFont;
			this.simpleButton_OK.Text = this.mainForm.phraseList[ "OK"];
			this.simpleButton_OK.Font = this.mainForm.UsedFont;
			this.simpleButton_Remove.Text = this.mainForm.phraseList[ "Remove"];
			this.simpleButton_Remove.Font = this.mainForm.UsedFont;
		}

		/// <summary>
		/// Switches the object's usage at once. With AutoCheck off, the checked states are then set
		/// by hand, and after this assignment the first branch is the one taken.
		/// </summary>
		private void radioButton_MultiLineRemark_Click(object sender, System.EventArgs e)
		{
			this.displayedObject.usage = DisplayedObject.enum_Usage.MultiLineRemark;
			if ( this.displayedObject.usage == DisplayedObject.enum_Usage.MultiLineRemark)
			{
				this.radioButton_MultiLineRemark.Checked = true;
				this.radioButton_Image.Checked = false;
			}
			else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.Image)
			{
				this.radioButton_MultiLineRemark.Checked = false;
				this.radioButton_Image.Checked = true;
			}
		}

		/// <summary>
		/// Same as the remark handler, but sets Image, so the second branch is the one taken.
		/// </summary>
		private void radioButton_Image_Click(object sender, System.EventArgs e)
		{
			this.displayedObject.usage = DisplayedObject.enum_Usage.Image;
			if ( this.displayedObject.usage == DisplayedObject.enum_Usage.MultiLineRemark)
			{
				this.radioButton_MultiLineRemark.Checked = true;
				this.radioButton_Image.Checked = false;
			}
			else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.Image)
			{
				this.radioButton_MultiLineRemark.Checked = false;
				this.radioButton_Image.Checked = true;
			}
		}

		/// <summary>
		/// Text edits are not tracked here. OK reads the text box lines when it is clicked.
		/// </summary>
		private void richTextBox_Remarks_TextChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The font dialog opens on the current font. Cancel changes nothing. On OK the new font is
		/// stored and all three style properties are reapplied to the preview controls.
		/// </summary>
		private void button_Font_Click(object sender, System.EventArgs e)
		{
			FontDialog fDialog = new FontDialog();
			fDialog.Font = this.displayedObject.font;
			if ( fDialog.ShowDialog() == DialogResult.OK)
			{
				this.displayedObject.font = fDialog.Font;
				this.richTextBox_Remarks.Font = this.displayedObject.font;
				this.button_Font.Font = this.displayedObject.font;
				this.button_Color.Font = this.displayedObject.font;
				this.button_BackColor.Font = this.displayedObject.font;
				this.richTextBox_Remarks.ForeColor = this.displayedObject.color;
				this.button_Font.ForeColor = this.displayedObject.color;
				this.button_Color.ForeColor = this.displayedObject.color;
				this.button_BackColor.ForeColor = this.displayedObject.color;
				this.richTextBox_Remarks.BackColor = this.displayedObject.backColor;
				this.button_Font.BackColor = this.displayedObject.backColor;
				this.button_Color.BackColor = this.displayedObject.backColor;
				this.button_BackColor.BackColor = this.displayedObject.backColor;
				// Marks the object as changed. The OK handler does this too, but only for remarks.
				this.displayedObject.MemberModified = true;
			}
		}

		/// <summary>
		/// Each click flips the stored flag, and the button mirrors it because AutoCheck is off. A
		/// second click clears it, which a normal radio button would not do.
		/// </summary>
		private void radioButton_needSurroundingRectangle_Click(object sender, System.EventArgs e)
		{
			this.displayedObject.NeedSurroundingRectangle = ! this.displayedObject.NeedSurroundingRectangle;
			this.radioButton_needSurroundingRectangle.Checked = this.displayedObject.NeedSurroundingRectangle;
		}

		/// <summary>
		/// Same flow as the font button, but for the fore color.
		/// </summary>
		private void button_Color_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = this.displayedObject.color;
			if ( colorDialog.ShowDialog() == DialogResult.OK)
			{
				this.displayedObject.color = colorDialog.Color;
				this.richTextBox_Remarks.Font = this.displayedObject.font;
				this.button_Font.Font = this.displayedObject.font;
				this.button_Color.Font = this.displayedObject.font;
				this.button_BackColor.Font = this.displayedObject.font;
				this.richTextBox_Remarks.ForeColor = this.displayedObject.color;
				this.button_Font.ForeColor = this.displayedObject.color;
				this.button_Color.ForeColor = this.displayedObject.color;
				this.button_BackColor.ForeColor = this.displayedObject.color;
				this.richTextBox_Remarks.BackColor = this.displayedObject.backColor;
				this.button_Font.BackColor = this.displayedObject.backColor;
				this.button_Color.BackColor = this.displayedObject.backColor;
				this.button_BackColor.BackColor = this.displayedObject.backColor;
				this.displayedObject.MemberModified = true;
			}
		}

		/// <summary>
		/// Same flow as the font button, but for the back color.
		/// </summary>
		private void button_BackColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = this.displayedObject.backColor;
			if ( colorDialog.ShowDialog() == DialogResult.OK)
			{
				this.displayedObject.backColor = colorDialog.Color;
				this.richTextBox_Remarks.Font = this.displayedObject.font;
				this.button_Font.Font = this.displayedObject.font;
				this.button_Color.Font = this.displayedObject.font;
				this.button_BackColor.Font = this.displayedObject.font;
				this.richTextBox_Remarks.ForeColor = this.displayedObject.color;
				this.button_Font.ForeColor = this.displayedObject.color;
				this.button_Color.ForeColor = this.displayedObject.color;
				this.button_BackColor.ForeColor = this.displayedObject.color;
				this.richTextBox_Remarks.BackColor = this.displayedObject.backColor;
				this.button_Font.BackColor = this.displayedObject.backColor;
				this.button_Color.BackColor = this.displayedObject.backColor;
				this.button_BackColor.BackColor = this.displayedObject.backColor;
				this.displayedObject.MemberModified = true;
			}
		}

		/// <summary>
		/// The name box is read-only, so any mouse press on it opens the file dialog. That is the
		/// only way to change the image name.
		/// </summary>
		private void textBox_ImageFileName_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            SetImageFileName_OpenFileDialog();
		}

		/// <summary>
		/// Any key press in the name box also opens the file dialog.
		/// </summary>
		private void textBox_ImageFileName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            SetImageFileName_OpenFileDialog();
		}

        /// <summary>
        /// Lets the user pick an image file and stores only its file name. A file chosen outside
        /// the sequence folder is copied into that folder first.
        /// </summary>
        private void SetImageFileName_OpenFileDialog()
        {
            var openFileDialog1 = new OpenFileDialog();
            // CheckFileExists makes the dialog reject names that do not exist, so the copy below
            // has a source file.
            openFileDialog1.CheckFileExists = true;
            openFileDialog1.InitialDirectory = this.sequence.Name;
            openFileDialog1.FileName = this.displayedObject.imageFileName;
            openFileDialog1.Filter = "Image Files(*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF|All files (*.*)|*.*";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Only the name is kept, so choosing "D:\pics\logo.bmp" stores "logo.bmp".
                string newFileName = Path.GetFileName(openFileDialog1.FileName);
                // Picking a file with the same name as the current one changes nothing, even if it
                // comes from another folder.
                if (this.displayedObject.imageFileName != newFileName)
                {
                    string imageFilePath = Path.GetDirectoryName(openFileDialog1.FileName);
                    // The folders are compared as plain strings, so a path that differs only in
                    // letter case counts as a different folder.
                    if (imageFilePath != this.sequence.Name)
                    {
                        // A file of that name already in the sequence folder is kept, not
                        // replaced.
                        if (!File.Exists(this.sequence.Name + "\\" + newFileName))
                            File.Copy(imageFilePath + "\\" + newFileName,
                                this.sequence.Name + "\\" + newFileName);
                    }
                    // The stored name is resolved against the sequence folder, which is where the
                    // copy above places the file.
                    this.displayedObject.imageFileName = newFileName;
                    this.textBox_ImageFileName.Text = this.displayedObject.imageFileName;
                }
            }
        }

		/// <summary>
		/// Writes the text box lines into the list that the usage owns. Image and computed usages
		/// write nothing here.
		/// </summary>
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			Sequence sequence = (Sequence) this.displayedObject.Get_ParentObject("Sequence");
			if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SequenceDescriptions)
			{
				string[] strings = this.richTextBox_Remarks.Lines;
				// Clearing first makes the list hold exactly the current lines, one entry per
				// line.
				sequence.descriptions.Clear();
				for ( int i=0; i<strings.Length; i++)
					sequence.descriptions.Add( strings[i]);
			}
			else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.InstrumentDescriptions)
			{
				string[] strings = this.richTextBox_Remarks.Lines;
				sequence.instrumentDescriptions.Clear();
				for ( int i=0; i<strings.Length; i++)
					sequence.instrumentDescriptions.Add( strings[i]);
			}
			else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.OperationDescriptions)
			{
				string[] strings = this.richTextBox_Remarks.Lines;
				sequence.operationDescriptions.Clear();
				for ( int i=0; i<strings.Length; i++)
					sequence.operationDescriptions.Add( strings[i]);
			}
			else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.SampleDescriptions)
			{
				string[] strings = this.richTextBox_Remarks.Lines;
				Sample sample = null;
				// Uses the same sample lookup as Load. If no sample is found, nothing is written.
				if ( this.displayedObject.randomID_DisplayedObject == -1)
					sample = (Sample) this.displayedObject.Get_ParentObject("Sample");
				else
					sample = sequence.Get_Sample(this.displayedObject.randomID_DisplayedObject);
				if ( sample != null)
				{
					sample.descriptions.Clear();
					for ( int i=0; i<strings.Length; i++)
						sample.descriptions.Add( strings[i]);
				}
			}
			else if ( this.displayedObject.usage == DisplayedObject.enum_Usage.MultiLineRemark)
			{
				string[] strings = this.richTextBox_Remarks.Lines;
				// The remarks are rebuilt from the text box, and the object is flagged as
				// modified.
				this.displayedObject.remarks.Clear();
				for ( int i=0; i<strings.Length; i++)
					this.displayedObject.remarks.Add( strings[i]);
				this.displayedObject.MemberModified = true;
			}

            // Before closing, the form takes its owner's position and size.
            if (this.Owner != null)
            {
                this.Location = this.Owner.Location;
                this.Size = this.Owner.Size;
            }
			// Setting DialogResult closes a form that was shown with ShowDialog.
			this.DialogResult = DialogResult.OK;
		}

        /// <summary>
        /// Removes the edited object from its parent list and redraws the detector curve control,
        /// if there is one, so the object no longer appears.
        /// </summary>
        private void simpleButton_Remove_Click(object sender, System.EventArgs e)
        {
            DisplayedObjectList displayedObjectList = (DisplayedObjectList)this.displayedObject.Get_ParentObject("DisplayedObjectList");
            displayedObjectList.Remove(this.displayedObject);
            DetectorData detectorData = (DetectorData)this.displayedObject.Get_ParentObject("DetectorData");
            if (detectorData != null && detectorData.detectorCurve_UserControl != null)
            {
                // The refresh runs only when both the detector data and its curve control are
                // found.
                detectorData.detectorCurve_UserControl.Refresh();
            }

            // Same owner position and size handling as in the OK handler.
            if (this.Owner != null)
            {
                this.Location = this.Owner.Location;
                this.Size = this.Owner.Size;
            }
            // Closes with the same result as OK, so the caller cannot tell a removal from a save
            // by the DialogResult alone.
            this.DialogResult = DialogResult.OK;
        }
    }
}
