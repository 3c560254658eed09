/*
 * A WinForms dialog that edits a DisplayedPeakPropertyList: whether all peaks are shown or only a
 * 1-based begin/end index range, which peak properties are listed, and, for selected-samples or
 * summary-report pages, which samples are chosen. The constructor resolves the sequence, displayed
 * object and main form through Get_ParentObject; Load fills the two index combos from the list and
 * then calls UpdatePhrases, which builds the localized caption and decides which controls are
 * visible. The begin and end combos constrain each other: each Validated handler stores its value
 * in the list and rebuilds the other combo's suggestion items. The OK, new-property and remove
 * actions close the dialog by setting DialogResult.OK; the remove action does so only when the
 * object has a printed page.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;


namespace ChromManager
{
	/// <summary>
	/// Summary description for DisplayedPeakPropertyListForm.
	/// </summary>
	public class DisplayedPeakPropertyListForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton radioButton_DisplayAllPeaks;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_EndIndex;
		private System.Windows.Forms.Label label_EndIndex;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_BeginIndex;
		private System.Windows.Forms.Label label_BeginIndex;
        public DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		public DevExpress.XtraEditors.SimpleButton simpleButton_NewDisplayedPeakProperty;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Remove;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Selections;
		/// <summary>
		/// Resolved once in the constructor from the list's parents; UpdatePhrases re-resolves
		/// displayedObject but reads the sequence into a local variable instead of this field.
		/// </summary>
		public Sequence sequence=null;
		public DisplayedObject displayedObject=null;
		public DisplayedPeakPropertyList displayedPeakPropertyList=null;
		public MainForm mainForm=null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// InitializeComponent must run first so the controls exist before Load and UpdatePhrases
		/// touch them; parents are found by type-name string, and mainForm is needed for every
		/// phrase lookup later.
		/// </summary>
		public DisplayedPeakPropertyListForm(DisplayedPeakPropertyList displayedPeakPropertyList)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.displayedPeakPropertyList=displayedPeakPropertyList;
			
			sequence=(Sequence)displayedPeakPropertyList.Get_ParentObject("Sequence");
			displayedObject=(DisplayedObject)displayedPeakPropertyList.Get_ParentObject("DisplayedObject");
			mainForm=(MainForm)displayedPeakPropertyList.Get_ParentObject("MainForm");
		    
			
		}

		/// <summary>
		/// Clean up any resources being used.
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
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.radioButton_DisplayAllPeaks = new System.Windows.Forms.RadioButton();
			this.comboBoxEdit_EndIndex = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_EndIndex = new System.Windows.Forms.Label();
			this.comboBoxEdit_BeginIndex = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_BeginIndex = new System.Windows.Forms.Label();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_NewDisplayedPeakProperty = new DevExpress.XtraEditors.SimpleButton();
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barButtonItem_Remove = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.simpleButton_Selections = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_EndIndex.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BeginIndex.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// radioButton_DisplayAllPeaks
			// 
			this.radioButton_DisplayAllPeaks.AutoCheck = false;
			this.radioButton_DisplayAllPeaks.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular)), ((System.Drawing.GraphicsUnit)(System.Drawing.GraphicsUnit.Point)), ((System.Byte)(136)));
			this.radioButton_DisplayAllPeaks.Location = new System.Drawing.Point(104, 40);
			this.radioButton_DisplayAllPeaks.Name = "radioButton_DisplayAllPeaks";
			this.radioButton_DisplayAllPeaks.Size = new System.Drawing.Size(312, 20);
			this.radioButton_DisplayAllPeaks.TabIndex = 9;
			this.radioButton_DisplayAllPeaks.Text = "Display All Peaks";
			this.radioButton_DisplayAllPeaks.Click += new System.EventHandler(this.radioButton_DisplayAllPeaks_Click);
			// 
			// comboBoxEdit_EndIndex
			// 
			this.comboBoxEdit_EndIndex.EditValue = "EndIndex";
			this.comboBoxEdit_EndIndex.Location = new System.Drawing.Point(360, 96);
			this.comboBoxEdit_EndIndex.Name = "comboBoxEdit_EndIndex";
			this.comboBoxEdit_EndIndex.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																															new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_EndIndex.Size = new System.Drawing.Size(63, 21);
			this.comboBoxEdit_EndIndex.TabIndex = 13;
			this.comboBoxEdit_EndIndex.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_EndIndex_Validating);
			this.comboBoxEdit_EndIndex.Validated += new System.EventHandler(this.comboBoxEdit_EndIndex_Validated);
			this.comboBoxEdit_EndIndex.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_EndIndex_KeyUp);
			this.comboBoxEdit_EndIndex.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_EndIndex_SelectedIndexChanged);
			// 
			// label_EndIndex
			// 
			this.label_EndIndex.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular)), ((System.Drawing.GraphicsUnit)(System.Drawing.GraphicsUnit.Point)), ((System.Byte)(136)));
			this.label_EndIndex.Location = new System.Drawing.Point(104, 96);
			this.label_EndIndex.Name = "label_EndIndex";
			this.label_EndIndex.Size = new System.Drawing.Size(240, 19);
			this.label_EndIndex.TabIndex = 12;
			this.label_EndIndex.Text = "End Index :";
			// 
			// comboBoxEdit_BeginIndex
			// 
			this.comboBoxEdit_BeginIndex.EditValue = "BeginIndex";
			this.comboBoxEdit_BeginIndex.Location = new System.Drawing.Point(360, 72);
			this.comboBoxEdit_BeginIndex.Name = "comboBoxEdit_BeginIndex";
			this.comboBoxEdit_BeginIndex.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																															new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_BeginIndex.Size = new System.Drawing.Size(63, 21);
			this.comboBoxEdit_BeginIndex.TabIndex = 11;
			this.comboBoxEdit_BeginIndex.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_BeginIndex_Validating);
			this.comboBoxEdit_BeginIndex.Validated += new System.EventHandler(this.comboBoxEdit_BeginIndex_Validated);
			this.comboBoxEdit_BeginIndex.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_BeginIndex_KeyUp);
			this.comboBoxEdit_BeginIndex.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_BeginIndex_SelectedIndexChanged);
			// 
			// label_BeginIndex
			// 
			this.label_BeginIndex.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular)), ((System.Drawing.GraphicsUnit)(System.Drawing.GraphicsUnit.Point)), ((System.Byte)(136)));
			this.label_BeginIndex.Location = new System.Drawing.Point(104, 72);
			this.label_BeginIndex.Name = "label_BeginIndex";
			this.label_BeginIndex.Size = new System.Drawing.Size(240, 19);
			this.label_BeginIndex.TabIndex = 10;
			this.label_BeginIndex.Text = "Begin Index :";
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(224, 224);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(88, 40);
			this.simpleButton_OK.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
			this.simpleButton_OK.TabIndex = 34;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// simpleButton_NewDisplayedPeakProperty
			// 
			this.simpleButton_NewDisplayedPeakProperty.Location = new System.Drawing.Point(136, 152);
			this.simpleButton_NewDisplayedPeakProperty.Name = "simpleButton_NewDisplayedPeakProperty";
			this.simpleButton_NewDisplayedPeakProperty.Size = new System.Drawing.Size(264, 32);
			this.simpleButton_NewDisplayedPeakProperty.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
			this.simpleButton_NewDisplayedPeakProperty.TabIndex = 35;
			this.simpleButton_NewDisplayedPeakProperty.Text = "New Displayed Peak Property";
			this.simpleButton_NewDisplayedPeakProperty.Click += new System.EventHandler(this.simpleButton_NewDisplayedPeakProperty_Click);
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
																				  this.barButtonItem_Remove});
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
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Remove)});
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// barButtonItem_Remove
			// 
			this.barButtonItem_Remove.Caption = "Remove";
			this.barButtonItem_Remove.Id = 0;
			this.barButtonItem_Remove.Name = "barButtonItem_Remove";
			this.barButtonItem_Remove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Remove_ItemClick);
			// 
			// simpleButton_Selections
			// 
			this.simpleButton_Selections.Location = new System.Drawing.Point(136, 88);
			this.simpleButton_Selections.Name = "simpleButton_Selections";
			this.simpleButton_Selections.Size = new System.Drawing.Size(264, 32);
			this.simpleButton_Selections.TabIndex = 36;
			this.simpleButton_Selections.Text = "Selections";
			this.simpleButton_Selections.Click += new System.EventHandler(this.simpleButton_Selections_Click);
			// 
			// DisplayedPeakPropertyListForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(560, 286);
			this.ControlBox = false;
			this.Controls.Add(this.simpleButton_Selections);
			this.Controls.Add(this.simpleButton_NewDisplayedPeakProperty);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.comboBoxEdit_EndIndex);
			this.Controls.Add(this.label_EndIndex);
			this.Controls.Add(this.comboBoxEdit_BeginIndex);
			this.Controls.Add(this.label_BeginIndex);
			this.Controls.Add(this.radioButton_DisplayAllPeaks);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "DisplayedPeakPropertyListForm";
			this.Text = "DisplayedPeakPropertyListForm";
			this.Load += new System.EventHandler(this.DisplayedPeakPropertyListForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_EndIndex.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BeginIndex.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void DisplayedPeakPropertyListForm_Load(object sender, System.EventArgs e)
		{
			
			// The radio button has AutoCheck off, so its state is set only from the model here and
			// in the click handler.
			radioButton_DisplayAllPeaks.Checked=displayedPeakPropertyList.displayAllPeaks;
			// Begin suggestions are the powers of ten up to the end index, plus the end index
			// itself. With end 250: 1, 10, 100, then i becomes 1000 which exceeds 250, so 250 is
			// added and the loop ends. With end 100, i reaches 100 and the equality break stops
			// after adding it. With end 0 or less nothing is added.
			int i=1;
			while(i<=displayedPeakPropertyList.end_IndexInList_Filtered_FromAll_1_Based)
			{
				// Caps the suggestions at 1000; with an end of 20000 the items are 1, 10, 100,
				// 1000 and the end value itself is never added.
				if(i>1000)
				{
					break;
				}
				comboBoxEdit_BeginIndex.Properties.Items.Add(i);
				if(i==displayedPeakPropertyList.end_IndexInList_Filtered_FromAll_1_Based)
				{
					break;
				}
				i*=10;
				if(i>displayedPeakPropertyList.end_IndexInList_Filtered_FromAll_1_Based)
				{
					comboBoxEdit_BeginIndex.Properties.Items.Add(displayedPeakPropertyList.end_IndexInList_Filtered_FromAll_1_Based);
				}
			}
			comboBoxEdit_BeginIndex.EditValue=displayedPeakPropertyList.begin_IndexInList_Filtered_FromAll_1_Based;
			// Validation is driven explicitly by DoValidate from the KeyUp and
			// SelectedIndexChanged handlers rather than by focus changes.
			comboBoxEdit_BeginIndex.CausesValidation=false;

			// End suggestions start with the begin index and then list the powers of ten from 1 to
			// 1000 that exceed it; begin 5 gives 5, 10, 100, 1000, and begin 1000 gives only 1000.
			comboBoxEdit_EndIndex.Properties.Items.Add(displayedPeakPropertyList.begin_IndexInList_Filtered_FromAll_1_Based);
			for(i=1; i<=1000; i*=10)
			{
				if(i>displayedPeakPropertyList.begin_IndexInList_Filtered_FromAll_1_Based)
				{
					comboBoxEdit_EndIndex.Properties.Items.Add(i);
				}
			}
			comboBoxEdit_EndIndex.EditValue=displayedPeakPropertyList.end_IndexInList_Filtered_FromAll_1_Based;
			comboBoxEdit_EndIndex.CausesValidation=false;

			// The range controls are usable only when not all peaks are displayed; the click
			// handler repeats this rule after each toggle.
			if(displayedPeakPropertyList.displayAllPeaks==true)
			{
				comboBoxEdit_BeginIndex.Enabled=false;
				label_BeginIndex.Enabled=false;
				comboBoxEdit_EndIndex.Enabled=false;
				label_EndIndex.Enabled=false;
			}
			else
			{
				comboBoxEdit_BeginIndex.Enabled=true;
				label_BeginIndex.Enabled=true;
				comboBoxEdit_EndIndex.Enabled=true;
				label_EndIndex.Enabled=true;
			}

			// Called last so its visibility changes override the enabled state set above for the
			// selected-samples and summary-report usages.
			UpdatePhrases();
		}

		/// <summary>
		/// Builds the caption as the localized "Displayed Peak Property List: " followed by a
		/// description chosen by the displayed object's usage, then applies mainForm.UsedFont and
		/// localized text to every control and sets which controls are visible.
		/// </summary>
		public void UpdatePhrases()
		{
			this.Text=mainForm.phraseList["Displayed Peak Property List"];
			this.Text=this.Text+": ";

			// The local sequence shadows the field of the same name for the rest of this method.
			displayedObject=(DisplayedObject)displayedPeakPropertyList.Get_ParentObject("DisplayedObject");
			Sequence sequence=(Sequence)displayedPeakPropertyList.Get_ParentObject("Sequence");

			if(displayedObject.usage==DisplayedObject.enum_Usage.DetectorPeak_PrintedPage)
			{
               if(displayedObject.usage_DetectorPeak_PrintedPage==DisplayedObject.enum_Usage_DetectorPeak_PrintedPage.Generic)
			   {
				   DetectorData	detectorData=null;

				   // A randomID_DisplayedObject of -1 marks the page's own object: its detector
				   // data comes from the parent chain and the caption says "Current object";
				   // otherwise the detector data is looked up in the sequence.
				   if(displayedObject!=null && displayedObject.randomID_DisplayedObject==-1)
				   {
				     detectorData=(DetectorData)displayedObject.Get_ParentObject("DetectorData");
					 this.Text=this.Text+mainForm.phraseList["Current object"];

					if(detectorData!=null)
					{
				      this.Text=this.Text+", "+mainForm.phraseList["Channel"]+": "+detectorData.IndexInList_1_Based.ToString();
					}
				   }
				   else
				   {
		               detectorData=sequence.Get_DetectorData(displayedObject);

					   if(detectorData!=null)
					   {
					   Sample sample=(Sample)detectorData.Get_ParentObject("Sample");
					   this.Text=this.Text+mainForm.phraseList["Sample"]+mainForm.phraseList["Name"]+": "+sample.Name;
					   // The run number is appended only when the sample has more than one run,
					   // giving for example "Name: S1(2)".
					   if(sample.sampleRunList.Count>1)
					   {
						   SampleRun sampleRun=(SampleRun)detectorData.Get_ParentObject("SampleRun");
						   this.Text=this.Text+"("+(sampleRun.IndexInList_1_Based)+")";
					   }
					   }
					   if(detectorData!=null)
					   {
						   this.Text=this.Text+", "+mainForm.phraseList["Channel"]+": "+detectorData.IndexInList_1_Based.ToString();
					   }
			       }
			    }
			    else if(displayedObject.usage_DetectorPeak_PrintedPage==DisplayedObject.enum_Usage_DetectorPeak_PrintedPage.AveragedData)
			    {
                    // Averaged-data pages name the sample found by its random ID, then add the
                    // "Averaged data" phrase.
                    Sample sample=sequence.Get_Sample(displayedObject.randomID_DisplayedObject_Sample_CaliCurve);
					this.Text=this.Text+mainForm.phraseList["Sample"]+mainForm.phraseList["Name"]+": "+sample.Name;
					this.Text=this.Text+", "+mainForm.phraseList["Averaged data"];
			    }
			}
			else if(displayedObject.usage==DisplayedObject.enum_Usage.DetectorPeak_SelectedSamples_PrintedPage)
			{
				StdComponet stdComponet=null;
				// LCGC and GPC standards use different lookups for the component; for GPC, an
				// empty component name falls back to its 1-based index in the caption.
				if(sequence.standards.usage==Standards.enum_Usage.LCGC)
				{
			        stdComponet=sequence.standards.Get_StdComponet_randomID_StdComponet(displayedObject.randomID_StdComponet_Sequence);
					// The stored channel is 0-based and is shown 1-based, so a
					// DisplayedChannel_CaliCurve of 0 appears as "Channel: 1".
					this.Text=this.Text+mainForm.phraseList["Selected"]+mainForm.phraseList["Sample"]+", "+mainForm.phraseList["Standard Components"]+": "+stdComponet.Name+", "+mainForm.phraseList["Channel"]+": "+(displayedObject.DisplayedChannel_CaliCurve+1).ToString();
				}
				else if(sequence.standards.usage==Standards.enum_Usage.GPC)
				{
					stdComponet=sequence.standards.Get_StdComponet_randomID_StdComponet_GPCUnkown(displayedObject.randomID_StdComponet_Sequence);
					if(stdComponet.Name!="")
					{
				        this.Text=this.Text+mainForm.phraseList["Selected"]+mainForm.phraseList["Sample"]+", "+mainForm.phraseList["Standard Components"]+": "+stdComponet.Name+", "+mainForm.phraseList["Channel"]+": "+(displayedObject.DisplayedChannel_CaliCurve+1).ToString();
					}
					else
					{
				        this.Text=this.Text+mainForm.phraseList["Selected"]+mainForm.phraseList["Sample"]+", "+mainForm.phraseList["Standard Components"]+": "+stdComponet.IndexInList_1_Based+", "+mainForm.phraseList["Channel"]+": "+(displayedObject.DisplayedChannel_CaliCurve+1).ToString();
					}
				}

			}
			else if(displayedObject.usage==DisplayedObject.enum_Usage.SummaryReport_PrintedPage)
			{
				this.Text=this.Text+mainForm.phraseList["Selected"]+mainForm.phraseList["Sample"]+", "+mainForm.phraseList["Summary Report"]+": , "+mainForm.phraseList["Channel"]+": "+(displayedObject.DisplayedChannel_CaliCurve+1).ToString();
			}

			this.Font=mainForm.UsedFont;

			barButtonItem_Remove.Caption=mainForm.phraseList["Remove"];
			barButtonItem_Remove.UseOwnFont=true;
			barButtonItem_Remove.OwnFont=(System.Drawing.Font)mainForm.UsedFont;

            radioButton_DisplayAllPeaks.Text=mainForm.phraseList["Display All Peaks"];
			radioButton_DisplayAllPeaks.Font=mainForm.UsedFont;

			label_BeginIndex.Text=mainForm.phraseList["Begin Index"]+" : ";
			label_BeginIndex.Font=mainForm.UsedFont;

			label_EndIndex.Text=mainForm.phraseList["End Index"]+" : ";
			label_EndIndex.Font=mainForm.UsedFont;

			simpleButton_NewDisplayedPeakProperty.Text=mainForm.phraseList["New Displayed Peak Property"];
			simpleButton_NewDisplayedPeakProperty.Font=mainForm.UsedFont;

			simpleButton_Selections.Text=mainForm.phraseList["Change Selections"];
			simpleButton_Selections.Font=mainForm.UsedFont;

			// These two usages work from a chosen sample set rather than an index range, so the
			// range controls are hidden and the Selections button is shown instead.
			if(displayedObject.usage==DisplayedObject.enum_Usage.DetectorPeak_SelectedSamples_PrintedPage
				|| displayedObject.usage==DisplayedObject.enum_Usage.SummaryReport_PrintedPage)
			{
				this.radioButton_DisplayAllPeaks.Visible=false;
				this.comboBoxEdit_EndIndex.Visible=false;
				this.label_EndIndex.Visible=false;
				this.comboBoxEdit_BeginIndex.Visible=false;
				this.label_BeginIndex.Visible=false;
				this.simpleButton_Selections.Visible=true;
			}
			else
			{
				this.simpleButton_Selections.Visible=false;
			}

		}

		/// <summary>
		/// Because AutoCheck is off, a click does not change the button by itself; this handler
		/// flips the model flag, marks the list modified and mirrors the flag back into Checked and
		/// the range controls' enabled state.
		/// </summary>
		private void radioButton_DisplayAllPeaks_Click(object sender, System.EventArgs e)
		{
			displayedPeakPropertyList.displayAllPeaks=!displayedPeakPropertyList.displayAllPeaks;
			displayedPeakPropertyList.MemberModified=true;
			radioButton_DisplayAllPeaks.Checked=displayedPeakPropertyList.displayAllPeaks;
			if(displayedPeakPropertyList.displayAllPeaks==true)
			{
				comboBoxEdit_BeginIndex.Enabled=false;
				label_BeginIndex.Enabled=false;
				comboBoxEdit_EndIndex.Enabled=false;
				label_EndIndex.Enabled=false;
			}
			else
			{
				comboBoxEdit_BeginIndex.Enabled=true;
				label_BeginIndex.Enabled=true;
				comboBoxEdit_EndIndex.Enabled=true;
				label_EndIndex.Enabled=true;
			}
		}

		/// <summary>
		/// Every key except Enter forces validation, so typed values are checked as they are
		/// entered.
		/// </summary>
		private void comboBoxEdit_BeginIndex_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode!=System.Windows.Forms.Keys.Enter)
			{
				comboBoxEdit_BeginIndex.DoValidate();	
			}

		}

		private void comboBoxEdit_BeginIndex_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			comboBoxEdit_BeginIndex.DoValidate();
		}

		/// <summary>
		/// Accepts only whole numbers from 1 to the current end index; with end 250, typing 300 or
		/// text that Convert.ToInt32 cannot parse shows the message, and Cancel stops the Validated
		/// handler from storing the value.
		/// </summary>
		private void comboBoxEdit_BeginIndex_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			int begin_IndexInList_Filtered_FromAll_1_Based_New=-1;
			try
			{
				begin_IndexInList_Filtered_FromAll_1_Based_New=Convert.ToInt32(comboBoxEdit_BeginIndex.EditValue);
				if(begin_IndexInList_Filtered_FromAll_1_Based_New>displayedPeakPropertyList.end_IndexInList_Filtered_FromAll_1_Based
					||begin_IndexInList_Filtered_FromAll_1_Based_New<1)
				{
					MessageBox.Show(mainForm.phraseList["The Begin Index is not supported"]);
					e.Cancel=true;
				}
			}
			catch
			{
				MessageBox.Show(mainForm.phraseList["The Begin Index is not supported"]);
				e.Cancel=true;
			}
		}

		/// <summary>
		/// Runs only after Validating passes, so the conversion here sees an accepted value; the
		/// end combo's items are then rebuilt so its suggestions start at the new begin index.
		/// </summary>
		private void comboBoxEdit_BeginIndex_Validated(object sender, System.EventArgs e)
		{
			displayedPeakPropertyList.begin_IndexInList_Filtered_FromAll_1_Based=Convert.ToInt32(comboBoxEdit_BeginIndex.EditValue);
			displayedPeakPropertyList.MemberModified=true;
			comboBoxEdit_EndIndex.Properties.Items.Clear();
			comboBoxEdit_EndIndex.Properties.Items.Add(displayedPeakPropertyList.begin_IndexInList_Filtered_FromAll_1_Based);
			for(int i=1; i<=1000; i*=10)
			{
				if(i>displayedPeakPropertyList.begin_IndexInList_Filtered_FromAll_1_Based)
				{
					comboBoxEdit_EndIndex.Properties.Items.Add(i);
				}
			}
		}

		private void comboBoxEdit_EndIndex_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode!=System.Windows.Forms.Keys.Enter)
			{
				comboBoxEdit_EndIndex.DoValidate();	
			}			
		}

		private void comboBoxEdit_EndIndex_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			comboBoxEdit_EndIndex.DoValidate();
		}

		/// <summary>
		/// Accepts whole numbers from the current begin index up to 1000; with begin 10, both 5 and
		/// 1500 are rejected and nothing is stored.
		/// </summary>
		private void comboBoxEdit_EndIndex_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			int end_IndexInList_Filtered_FromAll_1_Based_New=-1;
			try
			{
				end_IndexInList_Filtered_FromAll_1_Based_New=Convert.ToInt32(comboBoxEdit_EndIndex.EditValue);
				if(end_IndexInList_Filtered_FromAll_1_Based_New<displayedPeakPropertyList.begin_IndexInList_Filtered_FromAll_1_Based
					||end_IndexInList_Filtered_FromAll_1_Based_New>1000)
				{
					MessageBox.Show(mainForm.phraseList["The End Index is not supported"]);
					e.Cancel=true;
				}
			}
			catch
			{
				MessageBox.Show(mainForm.phraseList["The End Index is not supported"]);
				e.Cancel=true;
			}
		}

		/// <summary>
		/// Stores the accepted end index and rebuilds the begin suggestions with the same
		/// powers-of-ten loop used in Load, so they never pass the new end.
		/// </summary>
		private void comboBoxEdit_EndIndex_Validated(object sender, System.EventArgs e)
		{
			displayedPeakPropertyList.end_IndexInList_Filtered_FromAll_1_Based=Convert.ToInt32(comboBoxEdit_EndIndex.EditValue);
			displayedPeakPropertyList.MemberModified=true;
			comboBoxEdit_BeginIndex.Properties.Items.Clear();
			int i=1;
			while(i<=displayedPeakPropertyList.end_IndexInList_Filtered_FromAll_1_Based)
			{
				if(i>1000)
				{
					break;
				}
				comboBoxEdit_BeginIndex.Properties.Items.Add(i);
				if(i==displayedPeakPropertyList.end_IndexInList_Filtered_FromAll_1_Based)
				{
					break;
				}
				i*=10;
				if(i>displayedPeakPropertyList.end_IndexInList_Filtered_FromAll_1_Based)
				{
					comboBoxEdit_BeginIndex.Properties.Items.Add(displayedPeakPropertyList.end_IndexInList_Filtered_FromAll_1_Based);
				}
			}
		}

		/// <summary>
		/// Copies the owner's bounds onto the dialog before closing, which requires the form to
		/// have been shown with an owner.
		/// </summary>
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			this.Location=this.Owner.Location;
			this.Size=this.Owner.Size;
			this.DialogResult=DialogResult.OK;
		}

		/// <summary>
		/// Offers the available property names as localized phrases; the list box items are added
		/// in the same order as the raw names, so the selected index maps straight back into list.
		/// </summary>
		private void simpleButton_NewDisplayedPeakProperty_Click(object sender, System.EventArgs e)
		{
			GenericListBoxForm genericListBoxForm=new GenericListBoxForm();
			genericListBoxForm.mainForm=mainForm;
			genericListBoxForm.Text=mainForm.phraseList["Please select a Peak Property"];
			genericListBoxForm.textBox_Descriptions.Text=mainForm.phraseList["Please select a Peak Property"];
			
			ArrayList list=DisplayedPeakPropertyList.GetPeakPropertyNames(sequence, displayedObject);

			for(int i=0; i<list.Count; i++)
			{
				genericListBoxForm.listBox_Items.Items.Add(mainForm.phraseList.GetDisplayedPeakPropertyPhrase(list[i].ToString()));
			}

			genericListBoxForm.listBox_Items.SelectedIndex=-1;

			if(genericListBoxForm.ShowDialog(this)==DialogResult.OK)
			{
				// A name already in the list adds nothing; a new one is created, appended and then
				// passed to Adjust_locationRatio_Width. Every path through this handler ends with
				// DialogResult.OK.
				if(genericListBoxForm.listBox_Items.SelectedIndex!=-1)
				{
                    string newDisplayedPeakPropertyName=(string)list[genericListBoxForm.listBox_Items.SelectedIndex];
					DisplayedPeakProperty displayedPeakProperty=displayedPeakPropertyList[newDisplayedPeakPropertyName];
					if(displayedPeakProperty!=null)
					{
						this.DialogResult=DialogResult.OK;
						return;
					}
					else
					{
					    DisplayedPeakProperty displayedPeakProperty_New=new DisplayedPeakProperty(displayedPeakPropertyList, newDisplayedPeakPropertyName);
					    displayedPeakPropertyList.Add(displayedPeakProperty_New);
                        displayedPeakPropertyList.Adjust_locationRatio_Width(displayedPeakProperty_New);
					}
				}
			}
			this.DialogResult=DialogResult.OK;
		}

		/// <summary>
		/// Removes the displayed object from its printed page and redraws the picture box, which is
		/// read before the removal; the dialog closes only when both the displayed object and its
		/// printed page are found.
		/// </summary>
		private void barButtonItem_Remove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			DisplayedObject displayedObject=(DisplayedObject)displayedPeakPropertyList.Get_ParentObject("DisplayedObject");
			if(displayedObject!=null)
			{
				PrintedPage printedPage=(PrintedPage)displayedObject.Get_ParentObject("PrintedPage");
				if(printedPage!=null)
				{
					PictureBox_PrintModule pictureBox_PrintModule=(PictureBox_PrintModule)displayedObject.pictureBox_ToDisplay;

					printedPage.displayedObjectList.Remove(displayedObject);
					if(pictureBox_PrintModule!=null)
					{
						pictureBox_PrintModule.Refresh();
				    }
					this.Location=this.Owner.Location;
					this.Size=this.Owner.Size;
					this.DialogResult=DialogResult.OK;
				}
			}
		}
		/// <summary>
		/// Writes each property's list index, name and locationRatio_Width to a text file under the
		/// sequence name's folder, three lines per property; FileMode.Create replaces any existing
		/// file, and any exception is ignored.
		/// </summary>
		private void Write_DisplayedPeakProperty_locationRatio_Width()
		{
			Sequence sequence=(Sequence)displayedPeakPropertyList.Get_ParentObject("Sequence");
		
			string filename=sequence.Name+@"\RawDataFiles_TXT\All_displayedPeakPropertys_Locations.txt";

			System.IO.Stream myStream=null;
			System.IO.StreamWriter myFile=null;

			try
			{
				myStream=new System.IO.FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read);
				myFile=new System.IO.StreamWriter(myStream);
				for(int i=0; i<displayedPeakPropertyList.Count; i++)
				{
					DisplayedPeakProperty displayedPeakProperty=displayedPeakPropertyList[i];
					myFile.WriteLine("{0}, {1}", i, displayedPeakProperty.propertyName);
					myFile.WriteLine("{0}", displayedPeakProperty.locationRatio_Width);
					myFile.WriteLine("---------------------------------------");
				}
				myFile.Close();
				myStream.Close();
			}
			catch(Exception)
			{

			}

		}

		/// <summary>
		/// Marks each existing sample as selected when its randomID appears in
		/// displayedObject.selectedSamples, then shows the multi-select list; on OK the selection
		/// is rebuilt from samples that exist, are selected and whose Function is Sample, in
		/// data-source order.
		/// </summary>
		private void simpleButton_Selections_Click(object sender, System.EventArgs e)
		{
			if(displayedObject.usage==DisplayedObject.enum_Usage.DetectorPeak_SelectedSamples_PrintedPage
				|| displayedObject.usage==DisplayedObject.enum_Usage.SummaryReport_PrintedPage)
			{
				GenericListForMultiSelectionForm genericListForMultiSelectionForm=new GenericListForMultiSelectionForm();
				genericListForMultiSelectionForm.mainForm=mainForm;
				genericListForMultiSelectionForm.usage=GenericListForMultiSelectionForm.enum_Usage.SelectedSamples;
				Step_ProSimpList existingSamples=null;

				// LCGC standards use all existing sample steps and GPC standards use only the
				// unknown-sample steps as the data source.
				if(sequence.standards.usage==Standards.enum_Usage.LCGC)
				{
					existingSamples=sequence.stepList.GetExistingSamples_Step_ProSimp();
					genericListForMultiSelectionForm.dataSource=existingSamples;
				}
				else if(sequence.standards.usage==Standards.enum_Usage.GPC)
				{
					existingSamples=sequence.stepList.GetExistingSamples_Unkown_Step_ProSimp();
					genericListForMultiSelectionForm.dataSource=existingSamples;
				}

				// Every Selected flag is cleared first so that only the current selection is
				// marked when the list opens.
				for(int i=0; i<existingSamples.Count; i++)
				{
					existingSamples[i].Selected=false;
				}
				for(int i=0; i<displayedObject.selectedSamples.Count; i++)
				{
					int randomID=(int)displayedObject.selectedSamples[i];
					for(int j=0; j<existingSamples.Count; j++)
					{
						if(existingSamples[j].randomID==randomID)
						{
							existingSamples[j].Selected=true;
						}
					}
				}
				if(genericListForMultiSelectionForm.dataSource!=null){
				if(genericListForMultiSelectionForm.ShowDialog()==DialogResult.OK)
				{
					displayedObject.selectedSamples.Clear();
					for(int i=0; i<existingSamples.Count; i++)
					{
						if(existingSamples[i].Exist==true && existingSamples[i].Selected==true 
							&& existingSamples[i].Function==Step.enum_SupportedFunctions.Sample.ToString())
						{
							displayedObject.selectedSamples.Add(existingSamples[i].randomID);
						}
					}
				}}
			}
		}
	}

}
