/*
 * Edits the peak-search settings of the PRCS object that Load takes from detectorData: a search
 * window in peak-time percent, a relative peak time in minutes, and a flag that turns the relative
 * time on. Both combo boxes re-validate on every key release and selection change. Validating
 * rejects input that does not parse or is out of range, and Validated writes the value into pRCS.
 * The Edit menu can copy pRCS to a shared binary file, paste its peak-search part back, or push
 * the settings to the whole parent sequence, and can then re-run peak identification. The host
 * must set detectorData, mainForm and sampleRun before Load runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ChromManager
{
	/// <summary>
	/// PeakSearch_UserControl.
	/// </summary>
	public class PeakSearch_UserControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label_PeakSearchWindow_Unit;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_PeakSearchWindow;
		private System.Windows.Forms.Label label_PeakSearchWindow;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label_RelativePeakTimeToSearchPeak_Unit;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_RelativePeakTimeToSearchPeak;
		private System.Windows.Forms.Label label_RelativePeakTimeToSearchPeak;
		private System.Windows.Forms.RadioButton radioButton_UseRelativePeakTimeToSearchPeak;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarSubItem barSubItem_Edit;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Copy;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Paste;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ApplyToAllSamples;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set on the first Load so Load runs only once; until then UpdateControls returns without
		/// touching anything.
		/// </summary>
		public bool loaded = false;

		/// <summary>
		/// Public references filled in by the host; the handlers below read detectorData, mainForm,
		/// sampleRun and dockPanel, and Load overwrites pRCS.
		/// </summary>
		public GUI_TimeProgram_UserControl gUI_TimeProgram_UserControl = null;
		public Sequence sequence = null;
		public SampleRun sampleRun = null;
		public GUI_TimeProgram gUI_TimeProgram = null;
		public DetectorData detectorData = null;
		public PRCS pRCS = null;
		public MainForm mainForm = null;
		public SampleRun_Form sampleRun_Form = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;

		public PeakSearch_UserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label_PeakSearchWindow_Unit = new System.Windows.Forms.Label();
			this.comboBoxEdit_PeakSearchWindow = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_PeakSearchWindow = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioButton_UseRelativePeakTimeToSearchPeak = new System.Windows.Forms.RadioButton();
			this.label_RelativePeakTimeToSearchPeak_Unit = new System.Windows.Forms.Label();
			this.comboBoxEdit_RelativePeakTimeToSearchPeak = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_RelativePeakTimeToSearchPeak = new System.Windows.Forms.Label();
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barSubItem_Edit = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_Copy = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Paste = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ApplyToAllSamples = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_PeakSearchWindow.Properties)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_RelativePeakTimeToSearchPeak.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// label_PeakSearchWindow_Unit
			// 
			this.label_PeakSearchWindow_Unit.Location = new System.Drawing.Point(360, 48);
			this.label_PeakSearchWindow_Unit.Name = "label_PeakSearchWindow_Unit";
			this.label_PeakSearchWindow_Unit.Size = new System.Drawing.Size(136, 23);
			this.label_PeakSearchWindow_Unit.TabIndex = 47;
			this.label_PeakSearchWindow_Unit.Text = "peak time%";
			// 
			// comboBoxEdit_PeakSearchWindow
			// 
			this.comboBoxEdit_PeakSearchWindow.EditValue = "Peak Search Window";
			this.comboBoxEdit_PeakSearchWindow.Location = new System.Drawing.Point(272, 48);
			this.comboBoxEdit_PeakSearchWindow.Name = "comboBoxEdit_PeakSearchWindow";
			this.comboBoxEdit_PeakSearchWindow.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																													new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_PeakSearchWindow.Size = new System.Drawing.Size(80, 21);
			this.comboBoxEdit_PeakSearchWindow.TabIndex = 45;
			this.comboBoxEdit_PeakSearchWindow.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_PeakSearchWindow_Validating);
			this.comboBoxEdit_PeakSearchWindow.Validated += new System.EventHandler(this.comboBoxEdit_PeakSearchWindow_Validated);
			this.comboBoxEdit_PeakSearchWindow.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_PeakSearchWindow_SelectedValueChanged);
			this.comboBoxEdit_PeakSearchWindow.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_PeakSearchWindow_KeyUp);
			// 
			// label_PeakSearchWindow
			// 
			this.label_PeakSearchWindow.Location = new System.Drawing.Point(40, 48);
			this.label_PeakSearchWindow.Name = "label_PeakSearchWindow";
			this.label_PeakSearchWindow.Size = new System.Drawing.Size(224, 23);
			this.label_PeakSearchWindow.TabIndex = 43;
			this.label_PeakSearchWindow.Text = "Peak Search Window";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radioButton_UseRelativePeakTimeToSearchPeak);
			this.groupBox1.Controls.Add(this.label_RelativePeakTimeToSearchPeak_Unit);
			this.groupBox1.Controls.Add(this.comboBoxEdit_RelativePeakTimeToSearchPeak);
			this.groupBox1.Controls.Add(this.label_RelativePeakTimeToSearchPeak);
			this.groupBox1.Location = new System.Drawing.Point(128, 80);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(512, 88);
			this.groupBox1.TabIndex = 50;
			this.groupBox1.TabStop = false;
			// 
			// radioButton_UseRelativePeakTimeToSearchPeak
			// 
			this.radioButton_UseRelativePeakTimeToSearchPeak.Location = new System.Drawing.Point(8, 16);
			this.radioButton_UseRelativePeakTimeToSearchPeak.Name = "radioButton_UseRelativePeakTimeToSearchPeak";
			this.radioButton_UseRelativePeakTimeToSearchPeak.Size = new System.Drawing.Size(320, 24);
			this.radioButton_UseRelativePeakTimeToSearchPeak.TabIndex = 51;
			this.radioButton_UseRelativePeakTimeToSearchPeak.Text = "Use relative peak time to search peak(s)";
			this.radioButton_UseRelativePeakTimeToSearchPeak.Click += new System.EventHandler(this.radioButton_UseRelativePeakTimeToSearchPeak_Click);
			// 
			// label_RelativePeakTimeToSearchPeak_Unit
			// 
			this.label_RelativePeakTimeToSearchPeak_Unit.Location = new System.Drawing.Point(424, 48);
			this.label_RelativePeakTimeToSearchPeak_Unit.Name = "label_RelativePeakTimeToSearchPeak_Unit";
			this.label_RelativePeakTimeToSearchPeak_Unit.Size = new System.Drawing.Size(72, 23);
			this.label_RelativePeakTimeToSearchPeak_Unit.TabIndex = 50;
			this.label_RelativePeakTimeToSearchPeak_Unit.Text = "(Min)";
			// 
			// comboBoxEdit_RelativePeakTimeToSearchPeak
			// 
			this.comboBoxEdit_RelativePeakTimeToSearchPeak.EditValue = "RelativePeakTimeToSearchPeak";
			this.comboBoxEdit_RelativePeakTimeToSearchPeak.Location = new System.Drawing.Point(336, 48);
			this.comboBoxEdit_RelativePeakTimeToSearchPeak.Name = "comboBoxEdit_RelativePeakTimeToSearchPeak";
			this.comboBoxEdit_RelativePeakTimeToSearchPeak.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																																	new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_RelativePeakTimeToSearchPeak.Size = new System.Drawing.Size(80, 21);
			this.comboBoxEdit_RelativePeakTimeToSearchPeak.TabIndex = 49;
			this.comboBoxEdit_RelativePeakTimeToSearchPeak.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_RelativePeakTimeToSearchPeak_Validating);
			this.comboBoxEdit_RelativePeakTimeToSearchPeak.Validated += new System.EventHandler(this.comboBoxEdit_RelativePeakTimeToSearchPeak_Validated);
			this.comboBoxEdit_RelativePeakTimeToSearchPeak.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_RelativePeakTimeToSearchPeak_SelectedValueChanged);
			this.comboBoxEdit_RelativePeakTimeToSearchPeak.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_RelativePeakTimeToSearchPeak_KeyUp);
			// 
			// label_RelativePeakTimeToSearchPeak
			// 
			this.label_RelativePeakTimeToSearchPeak.Location = new System.Drawing.Point(56, 48);
			this.label_RelativePeakTimeToSearchPeak.Name = "label_RelativePeakTimeToSearchPeak";
			this.label_RelativePeakTimeToSearchPeak.Size = new System.Drawing.Size(272, 23);
			this.label_RelativePeakTimeToSearchPeak.TabIndex = 48;
			this.label_RelativePeakTimeToSearchPeak.Text = "Relative peak time to search peak(s)";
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
																																					this.barSubItem_Edit,
																																					this.barButtonItem_Copy,
																																					this.barButtonItem_Paste,
																																					this.barButtonItem_ApplyToAllSamples});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 4;
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																																											new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Edit)});
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// barSubItem_Edit
			// 
			this.barSubItem_Edit.Caption = "Edit";
			this.barSubItem_Edit.Id = 0;
			this.barSubItem_Edit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																																																 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Copy),
																																																 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Paste),
																																																 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ApplyToAllSamples)});
			this.barSubItem_Edit.Name = "barSubItem_Edit";
			// 
			// barButtonItem_Copy
			// 
			this.barButtonItem_Copy.Caption = "Copy";
			this.barButtonItem_Copy.Id = 1;
			this.barButtonItem_Copy.Name = "barButtonItem_Copy";
			this.barButtonItem_Copy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Copy_ItemClick);
			// 
			// barButtonItem_Paste
			// 
			this.barButtonItem_Paste.Caption = "Paste";
			this.barButtonItem_Paste.Id = 2;
			this.barButtonItem_Paste.Name = "barButtonItem_Paste";
			this.barButtonItem_Paste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Paste_ItemClick);
			// 
			// barButtonItem_ApplyToAllSamples
			// 
			this.barButtonItem_ApplyToAllSamples.Caption = "Apply To All Samples";
			this.barButtonItem_ApplyToAllSamples.Id = 3;
			this.barButtonItem_ApplyToAllSamples.Name = "barButtonItem_ApplyToAllSamples";
			this.barButtonItem_ApplyToAllSamples.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ApplyToAllSamples_ItemClick);
			// 
			// PeakSearch_UserControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																this.groupBox1,
																																this.label_PeakSearchWindow_Unit,
																																this.comboBoxEdit_PeakSearchWindow,
																																this.label_PeakSearchWindow,
																																this.barDockControlLeft,
																																this.barDockControlRight,
																																this.barDockControlBottom,
																																this.barDockControlTop});
			this.Name = "PeakSearch_UserControl";
			this.Size = new System.Drawing.Size(696, 184);
			this.Load += new System.EventHandler(this.PeakSearch_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.PeakSearch_UserControl_SizeChanged);
			this.MouseEnter += new System.EventHandler(this.PeakSearch_UserControl_MouseEnter);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_PeakSearchWindow.Properties)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_RelativePeakTimeToSearchPeak.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Meant to be attached to the dock panel's SizeChanged event so the control always fills
		/// the panel's client area; dockPanel must be set first.
		/// </summary>
		public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
		{
			this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
		}

		private void PeakSearch_UserControl_Load(object sender, System.EventArgs e)
		{
			// A second Load event returns at once, so pRCS is not fetched again and the control is
			// not disabled a second time.
			if(loaded == true) return;
			loaded = true;

			this.pRCS = this.detectorData.pRCS;
			this.UpdateControls();
			this.UpdatePhrases();
			// The control starts disabled; the shown code never enables it.
			this.Enabled = false;
		}

		public void UpdateControls()
		{
			if(loaded == false) return; 

			// Clearing first stops repeated calls from adding duplicate entries. Both lists offer
			// the integers 1 to 100, but users can type values outside that list.
			this.comboBoxEdit_PeakSearchWindow.Properties.Items.Clear();
			{
				for(int i=1; i<=100; i++)
				{
					this.comboBoxEdit_PeakSearchWindow.Properties.Items.Add(i);
				}
			}
			this.comboBoxEdit_PeakSearchWindow.EditValue = this.pRCS.PeakSearchWindow;

			this.comboBoxEdit_RelativePeakTimeToSearchPeak.Properties.Items.Clear();
			{
				for(int i=1; i<=100; i++)
				{
					this.comboBoxEdit_RelativePeakTimeToSearchPeak.Properties.Items.Add(i);
				}
			}
			// The stored value is shown as is, so a non-list value such as 2.5 minutes still
			// appears.
			this.comboBoxEdit_RelativePeakTimeToSearchPeak.EditValue = this.pRCS.RelativePeakTimeToSearchPeak;

			// The check mark and the enabled state of the relative-time box both follow the pRCS
			// flag.
			this.radioButton_UseRelativePeakTimeToSearchPeak.Checked = this.pRCS.UseRelativePeakTimeToSearchPeak;
			if(this.pRCS.UseRelativePeakTimeToSearchPeak == true)
			{
				this.comboBoxEdit_RelativePeakTimeToSearchPeak.Enabled = true;
			}
			else
			{
				this.comboBoxEdit_RelativePeakTimeToSearchPeak.Enabled = false;
			}
		}

		/// <summary>
		/// Looks up each caption in mainForm.phraseList by its English text and applies UsedFont;
		/// the bar items need UseOwnFont set to true or OwnFont is ignored.
		/// </summary>
		public void UpdatePhrases()
		{
			this.label_PeakSearchWindow.Text = this.mainForm.phraseList["Peak Search Window"];
			this.label_PeakSearchWindow.Font = this.mainForm.UsedFont;
			this.label_PeakSearchWindow_Unit.Text = this.mainForm.phraseList["peak time%"];
			this.label_PeakSearchWindow_Unit.Font = this.mainForm.UsedFont;
			this.label_RelativePeakTimeToSearchPeak.Text = this.mainForm.phraseList["Relative peak time to search peak(s)"];
			this.label_RelativePeakTimeToSearchPeak.Font = this.mainForm.UsedFont;
			this.label_RelativePeakTimeToSearchPeak_Unit.Text = this.mainForm.phraseList["(Min)"];
			this.label_RelativePeakTimeToSearchPeak_Unit.Font = this.mainForm.UsedFont;
			this.radioButton_UseRelativePeakTimeToSearchPeak.Text = this.mainForm.phraseList["Use relative peak time to search peak(s)"];
			this.radioButton_UseRelativePeakTimeToSearchPeak.Font = this.mainForm.UsedFont;

			this.barSubItem_Edit.Caption = this.mainForm.phraseList["Edit"];
			this.barSubItem_Edit.UseOwnFont = true;
			this.barSubItem_Edit.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_Copy.Caption = this.mainForm.phraseList["Copy"];
			this.barButtonItem_Copy.UseOwnFont = true;
			this.barButtonItem_Copy.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_Paste.Caption = this.mainForm.phraseList["Paste"];
			this.barButtonItem_Paste.UseOwnFont = true;
			this.barButtonItem_Paste.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_ApplyToAllSamples.Caption = this.mainForm.phraseList["Apply to all Samples"];
			this.barButtonItem_ApplyToAllSamples.UseOwnFont = true;
			this.barButtonItem_ApplyToAllSamples.OwnFont = this.mainForm.UsedFont;

		}

		private void PeakSearch_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
		}

		private void comboBoxEdit_PeakSearchWindow_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Validates on every keystroke instead of waiting for focus to leave, so each accepted
			// value reaches pRCS at once.
			this.comboBoxEdit_PeakSearchWindow.DoValidate();
		}

		private void comboBoxEdit_PeakSearchWindow_SelectedValueChanged(object sender, System.EventArgs e)
		{
			this.comboBoxEdit_PeakSearchWindow.DoValidate();
		}

		/// <summary>
		/// Accepts whole numbers from 1 to 200 inclusive: "150" passes, while "0", "201" and "abc"
		/// are rejected. Setting Cancel keeps the focus in the box and stops Validated from
		/// running, so pRCS keeps its old value.
		/// </summary>
		private void comboBoxEdit_PeakSearchWindow_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			float OutPutValue = 0.0f;

			try
			{
				// Convert.ToInt32 throws on a text such as "2.5", so only whole numbers pass this
				// step.
				OutPutValue = Convert.ToInt32(this.comboBoxEdit_PeakSearchWindow.EditValue);
			}
			catch
			{
				e.Cancel = true;
				MessageBox.Show(this.mainForm.phraseList["The value is out of limits"]);
				return;
			}

			if(OutPutValue < 1.0f || OutPutValue > 200.0f)
			{
				e.Cancel = true;
				MessageBox.Show("The value is out of limits");
				return;
			}
		}

		private void comboBoxEdit_PeakSearchWindow_Validated(object sender, System.EventArgs e)
		{
			// Runs only after Validating has accepted the value, so this conversion succeeds.
			this.pRCS.PeakSearchWindow = Convert.ToInt32(this.comboBoxEdit_PeakSearchWindow.EditValue);
		}

		private void comboBoxEdit_RelativePeakTimeToSearchPeak_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.comboBoxEdit_RelativePeakTimeToSearchPeak.DoValidate();
		}

		private void comboBoxEdit_RelativePeakTimeToSearchPeak_SelectedValueChanged(object sender, System.EventArgs e)
		{
			this.comboBoxEdit_RelativePeakTimeToSearchPeak.DoValidate();
		}

		/// <summary>
		/// Accepts any number from 0 to 9999 minutes inclusive; "12.5" passes and "-1" is rejected.
		/// </summary>
		private void comboBoxEdit_RelativePeakTimeToSearchPeak_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			float OutPutValue = 0.0f;

			try
			{
				OutPutValue = (float)Convert.ToDouble(this.comboBoxEdit_RelativePeakTimeToSearchPeak.EditValue);
			}
			catch
			{
				e.Cancel = true;
				MessageBox.Show(this.mainForm.phraseList["The value is out of limits"]);
				return;
			}

			if(OutPutValue < 0.0f || OutPutValue > 9999.0f)
			{
				e.Cancel = true;
				MessageBox.Show("The value is out of limits");
				return;
			}
		}

		private void comboBoxEdit_RelativePeakTimeToSearchPeak_Validated(object sender, System.EventArgs e)
		{
			this.pRCS.RelativePeakTimeToSearchPeak = (float)Convert.ToDouble(this.comboBoxEdit_RelativePeakTimeToSearchPeak.EditValue);
		}

		/// <summary>
		/// Toggles the stored flag and then overwrites whatever Checked state the click produced.
		/// This lets a second click clear the radio button, which on its own would stay checked.
		/// </summary>
		private void radioButton_UseRelativePeakTimeToSearchPeak_Click(object sender, System.EventArgs e)
		{
			this.pRCS.UseRelativePeakTimeToSearchPeak = !this.pRCS.UseRelativePeakTimeToSearchPeak;
			this.radioButton_UseRelativePeakTimeToSearchPeak.Checked = this.pRCS.UseRelativePeakTimeToSearchPeak;
			if(this.pRCS.UseRelativePeakTimeToSearchPeak == true)
			{
				this.comboBoxEdit_RelativePeakTimeToSearchPeak.Enabled = true;
			}
			else
			{
				this.comboBoxEdit_RelativePeakTimeToSearchPeak.Enabled = false;
			}
		}

		private void PeakSearch_UserControl_MouseEnter(object sender, System.EventArgs e)
		{
			// Records the time of the user's last activity on the sample run; sampleRun must be
			// set.
			this.sampleRun.latestUserInterActiveDateTime = DateTime.Now;
		}

		private void barButtonItem_Copy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Removes earlier copied files first. FileMode.Create then overwrites any existing
			// PeakSearch.bin.
			MainForm.RemoveCopyedFiles_DeviceListPath_localInstrumentServer();
			string path = MainForm.Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy();

			string fname = path + "\\" + "PeakSearch.bin";

			System.IO.Stream stream = System.IO.File.Open(fname, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			this.pRCS.Serialize(stream, formatter);
			stream.Close();
		}

		private void barButtonItem_Paste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			string path = MainForm.Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy();
			string fname = path + "\\" + "PeakSearch.bin";
			// Paste does nothing, silently, when nothing has been copied.
			if(!System.IO.File.Exists(fname)) return;

			System.IO.Stream stream = System.IO.File.Open(fname, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// Reads the file into a scratch PRCS so that only the peak-search part, through
			// CopyFrom_PeakSearch, changes the live pRCS.
			PRCS pRCS_Fake = new PRCS(null);
			pRCS_Fake.DeSerialize(stream, formatter);
			this.pRCS.CopyFrom_PeakSearch(pRCS_Fake);
			stream.Close();

			// Refreshes the combo boxes and radio button so they show the pasted values.
			this.UpdateControls();

			System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(this.mainForm.phraseList["Update peak identification"], this.mainForm.phraseList["Update peak identification"], MessageBoxButtons.YesNo);
			if(dialogResult == DialogResult.Yes)
			{
				GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)this.detectorData.Get_ParentObject("GUI_TimeProgram");
				// notIDCPI acts as a gate: the code waits up to 10 seconds for it, Reset holds it
				// while identification runs, and Set releases it. If the wait times out, the paste
				// stands but identification is skipped without a message.
				if(this.detectorData.notIDCPI.WaitOne(10000, true) == true)
				{
					this.detectorData.notIDCPI.Reset();

					// Peak identification runs only when the time program has no detector
					// scheduler; otherwise the user is told it is running.
					if(gUI_TimeProgram.detector_Scheduler == null)
					{
						// Update peak identification:
						this.detectorData.UpdatePeakIdentification();
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(this.mainForm.phraseList["The GUI_TimeProgram is running"]);
					}

					this.detectorData.notIDCPI.Set();
				}
			}
		}

		private void barButtonItem_ApplyToAllSamples_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Sequence sequence = (Sequence)this.pRCS.Get_ParentObject("Sequence");
			// Pushes the settings to the sequence before asking, so they apply even if the user
			// answers No.
			sequence.Update_PeakFilters(this.detectorData); 

			System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(this.mainForm.phraseList["Update peak identification"], this.mainForm.phraseList["Update peak identification"], MessageBoxButtons.YesNo);
			if(dialogResult != DialogResult.Yes) return;
			// A running sequence (stepsScheduler set) blocks re-identification.
			if(sequence.stepsScheduler != null) 
			{
				System.Windows.Forms.MessageBox.Show(this.mainForm.phraseList["The Sequence is running"]);
				return;
			}

			// Re-identifies peaks for standards and unknowns, then runs the random-ID check, then
			// the metadata update, and rebuilds the standard curves last.
			sequence.UpdatePeakIdentification_AllPeaks(this.detectorData, Calculations.enum_Usage.Both_Standard_Unknown, true);
			sequence.CheckToSet_randomID_StdComponet_AllPeaks(null, Calculations.enum_Usage.Both_Standard_Unknown); 
			sequence.UpdateAll_MetaData(null, Calculations.enum_Usage.Both_Standard_Unknown);
			sequence.standards.UpdateAllStandardCurve();
		}
	}
}
