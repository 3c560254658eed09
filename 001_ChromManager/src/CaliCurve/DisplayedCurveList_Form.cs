/*
 * A dialog edits how the calibration curves of one list are displayed: per-curve axis text,
 * colour, line width, side, visibility and point icons in a grid, plus the list's back colour and
 * whether its displayed range is saved. It works in two modes, decided in the constructor by
 * whether the curve list has a DisplayedObject parent. With one, the toolbar also offers the
 * area/height choice, the displayed channel and the sample name; without one, changes are pushed
 * straight to a detector curve control. Load binds the grid to the list and calls
 * DO_Load_gridControl_DisplayedCurveList, which configures columns and hooks the grid events.
 * Those events write edits back into DisplayedCurve objects as they are typed.
 */
using DevExpress.XtraEditors.Repository;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ChromManager;



namespace CaliCurve
{
	public class DisplayedCurveList_Form : Form
	{
		/// <summary>
		/// Built at runtime in DO_Load_gridControl_DisplayedCurveList, which holds the integer line
		/// widths 1 to 9 that validation checks against.
		/// </summary>
		public RepositoryItemComboBox repositoryItemComboBox_CurveLineWidth;
		/// <summary>
		/// Shared by both icon columns; each item's image index points into caliIconImageList,
		/// which is filled in the same order.
		/// </summary>
		public RepositoryItemImageComboBox repositoryItemImageComboBox_CaliIconType;
		/// <summary>
		/// Built in Load with one entry per used detector, labelled "1" up to the detector count.
		/// </summary>
		public RepositoryItemComboBox repositoryItemComboBox_DisplayedChannel;
		/// <summary>
		/// Built in Load with the area and height phrases; only used when displayedObject is set.
		/// </summary>
		public RepositoryItemComboBox repositoryItemComboBox_ByArea_ByHeight;
		private DevExpress.XtraGrid.GridControl gridControl_DisplayedCurveList;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Ok;
		private CheckBox checkBox_DisplayedRangeSaved;
		private Button button_BackColor;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_InitialDisplayedRanges;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Remove;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox3;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox4;
		private DevExpress.XtraBars.BarEditItem barEditItem_ByArea_ByHeight;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox5;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox6;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_DisplayedChannel;
		private DevExpress.XtraBars.BarEditItem barEditItem_DisplayedChannel;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox7;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_SampleIndexAndName;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox8;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_SampleIndexAndName_Value;

		/// <summary>
		/// Supplies translated phrases and the font for every caption; Load dereferences it
		/// unconditionally.
		/// </summary>
		public MainForm mainForm = null;

        /// <summary>
        /// Only read when displayedObject is null, where validation refreshes its picture box
        /// without a null check, so callers opening the dialog in that mode must assign it first.
        /// </summary>
        public DetectorCurve_UserControl detectorCurve_UserControl = null;
        public CaliCurve.DisplayedCurveList displayedCurveList = null;
        /// <summary>
        /// Non-null only when the curve list sits under a DisplayedObject; this choice switches the
        /// toolbar and the way edits are propagated.
        /// </summary>
        public ChromManager.DisplayedObject displayedObject = null;
        public CaliCurve.DetectorData detectorData = null;
		public ChromManager.Sequence sequence =null;
		/// <summary>
		/// Set in Load to the grid's MainView, the same object as gridView1; while it is null the
		/// column setup is skipped.
		/// </summary>
		public DevExpress.XtraGrid.Views.Grid.GridView gridView_DisplayedCurveList = null;


		public System.Windows.Forms.ImageList caliIconImageList=null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Stays false until Load finishes, so the area/height handler fired by Load's own
		/// EditValue assignment does not recompute detector data.
		/// </summary>
		public bool loaded=false;

		/// <summary>
		/// Resolves the sequence, display object and detector data from the curve list's parent
		/// chain before building controls. With a DisplayedObject parent, detector data is looked
		/// up by its random ID, and stays null when that ID is -1. Otherwise it comes from a
		/// DetectorData parent. In the first case sequence must be non-null.
		/// </summary>
		public DisplayedCurveList_Form(CaliCurve.DisplayedCurveList displayedCurveList,MainForm mainForm)
		{
            this.displayedCurveList = displayedCurveList;
            sequence = (Sequence)displayedCurveList.Get_ParentObject("Sequence");

            displayedObject = (ChromManager.DisplayedObject)displayedCurveList.Get_ParentObject("DisplayedObject");
            if (displayedObject != null)
            {
                if (displayedObject.randomID_DisplayedObject != -1)
                {
                    detectorData = sequence.Get_DetectorData_CaliCurve(displayedObject.randomID_DisplayedObject);
                }
            }
            else
            {
                detectorData = (DetectorData)displayedCurveList.Get_ParentObject("DetectorData");
            }
			
			// Assigned before InitializeComponent so that the Load handler, which reads phrases
			// and fonts from it, finds it set.
			this.mainForm=mainForm;
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed disposal releases the designer container; the base call runs in both
			// cases.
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
            this.gridControl_DisplayedCurveList = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
            this.checkBox_DisplayedRangeSaved = new System.Windows.Forms.CheckBox();
            this.button_BackColor = new System.Windows.Forms.Button();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonItem_InitialDisplayedRanges = new DevExpress.XtraBars.BarButtonItem();
            this.barEditItem_ByArea_ByHeight = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox5 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barStaticItem_DisplayedChannel = new DevExpress.XtraBars.BarStaticItem();
            this.barEditItem_DisplayedChannel = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox7 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barStaticItem_SampleIndexAndName = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItem_SampleIndexAndName_Value = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemComboBox3 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemComboBox4 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemComboBox6 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemComboBox8 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barButtonItem_Remove = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_DisplayedCurveList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl_DisplayedCurveList
            // 
            // 
            // gridControl_DisplayedCurveList.EmbeddedNavigator
            // 
            this.gridControl_DisplayedCurveList.EmbeddedNavigator.Name = "";
            this.gridControl_DisplayedCurveList.Location = new System.Drawing.Point(8, 24);
            this.gridControl_DisplayedCurveList.MainView = this.gridView1;
            this.gridControl_DisplayedCurveList.Name = "gridControl_DisplayedCurveList";
            this.gridControl_DisplayedCurveList.Size = new System.Drawing.Size(640, 167);
            this.gridControl_DisplayedCurveList.TabIndex = 0;
            this.gridControl_DisplayedCurveList.Text = "gridControl1";
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl_DisplayedCurveList;
            this.gridView1.Name = "gridView1";
            // 
            // simpleButton_Ok
            // 
            this.simpleButton_Ok.Location = new System.Drawing.Point(264, 272);
            this.simpleButton_Ok.Name = "simpleButton_Ok";
            this.simpleButton_Ok.Size = new System.Drawing.Size(134, 32);
            this.simpleButton_Ok.TabIndex = 1;
            this.simpleButton_Ok.Text = "OK";
            this.simpleButton_Ok.Click += new System.EventHandler(this.simpleButton_Ok_Click);
            // 
            // checkBox_DisplayedRangeSaved
            // 
            this.checkBox_DisplayedRangeSaved.Location = new System.Drawing.Point(120, 216);
            this.checkBox_DisplayedRangeSaved.Name = "checkBox_DisplayedRangeSaved";
            this.checkBox_DisplayedRangeSaved.Size = new System.Drawing.Size(144, 20);
            this.checkBox_DisplayedRangeSaved.TabIndex = 2;
            this.checkBox_DisplayedRangeSaved.Text = "Displayed Range Saved";
            this.checkBox_DisplayedRangeSaved.CheckedChanged += new System.EventHandler(this.checkBox_DisplayedRangeSaved_CheckedChanged);
            // 
            // button_BackColor
            // 
            this.button_BackColor.Location = new System.Drawing.Point(400, 216);
            this.button_BackColor.Name = "button_BackColor";
            this.button_BackColor.Size = new System.Drawing.Size(144, 24);
            this.button_BackColor.TabIndex = 4;
            this.button_BackColor.Text = "Back color";
            this.button_BackColor.Click += new System.EventHandler(this.button_BackColor_Click);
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
            this.barButtonItem_InitialDisplayedRanges,
            this.barEditItem_ByArea_ByHeight,
            this.barStaticItem_DisplayedChannel,
            this.barEditItem_DisplayedChannel,
            this.barStaticItem_SampleIndexAndName,
            this.barStaticItem_SampleIndexAndName_Value});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 21;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemComboBox2,
            this.repositoryItemComboBox3,
            this.repositoryItemTextEdit1,
            this.repositoryItemComboBox4,
            this.repositoryItemComboBox5,
            this.repositoryItemTextEdit2,
            this.repositoryItemComboBox6,
            this.repositoryItemComboBox7,
            this.repositoryItemComboBox8,
            this.repositoryItemTextEdit3});
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_InitialDisplayedRanges),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barEditItem_ByArea_ByHeight, "", false, true, true, 139),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_DisplayedChannel),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barEditItem_DisplayedChannel, "", false, true, true, 63),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_SampleIndexAndName),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_SampleIndexAndName_Value)});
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
            // barEditItem_ByArea_ByHeight
            // 
            this.barEditItem_ByArea_ByHeight.Caption = "barEditItem_ByArea_ByHeight";
            this.barEditItem_ByArea_ByHeight.Edit = this.repositoryItemComboBox5;
            this.barEditItem_ByArea_ByHeight.Id = 12;
            this.barEditItem_ByArea_ByHeight.Name = "barEditItem_ByArea_ByHeight";
            this.barEditItem_ByArea_ByHeight.EditValueChanged += new System.EventHandler(this.barEditItem_ByArea_ByHeight_EditValueChanged);
            // 
            // repositoryItemComboBox5
            // 
            this.repositoryItemComboBox5.AutoHeight = false;
            this.repositoryItemComboBox5.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox5.Name = "repositoryItemComboBox5";
            // 
            // barStaticItem_DisplayedChannel
            // 
            this.barStaticItem_DisplayedChannel.Caption = "Displayed Channel";
            this.barStaticItem_DisplayedChannel.Id = 15;
            this.barStaticItem_DisplayedChannel.Name = "barStaticItem_DisplayedChannel";
            this.barStaticItem_DisplayedChannel.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barEditItem_DisplayedChannel
            // 
            this.barEditItem_DisplayedChannel.Caption = "barEditItem_DisplayedChannel";
            this.barEditItem_DisplayedChannel.Edit = this.repositoryItemComboBox7;
            this.barEditItem_DisplayedChannel.Id = 16;
            this.barEditItem_DisplayedChannel.Name = "barEditItem_DisplayedChannel";
            this.barEditItem_DisplayedChannel.EditValueChanged += new System.EventHandler(this.barEditItem_DisplayedChannel_EditValueChanged);
            // 
            // repositoryItemComboBox7
            // 
            this.repositoryItemComboBox7.AutoHeight = false;
            this.repositoryItemComboBox7.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox7.Name = "repositoryItemComboBox7";
            // 
            // barStaticItem_SampleIndexAndName
            // 
            this.barStaticItem_SampleIndexAndName.Caption = "SampleIndexAndName";
            this.barStaticItem_SampleIndexAndName.Id = 17;
            this.barStaticItem_SampleIndexAndName.Name = "barStaticItem_SampleIndexAndName";
            this.barStaticItem_SampleIndexAndName.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barStaticItem_SampleIndexAndName_Value
            // 
            this.barStaticItem_SampleIndexAndName_Value.Caption = "SampleName";
            this.barStaticItem_SampleIndexAndName_Value.Id = 20;
            this.barStaticItem_SampleIndexAndName_Value.Name = "barStaticItem_SampleIndexAndName_Value";
            this.barStaticItem_SampleIndexAndName_Value.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // repositoryItemComboBox2
            // 
            this.repositoryItemComboBox2.AutoHeight = false;
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            // 
            // repositoryItemComboBox3
            // 
            this.repositoryItemComboBox3.AutoHeight = false;
            this.repositoryItemComboBox3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox3.Name = "repositoryItemComboBox3";
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemComboBox4
            // 
            this.repositoryItemComboBox4.AutoHeight = false;
            this.repositoryItemComboBox4.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox4.Name = "repositoryItemComboBox4";
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.AutoHeight = false;
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // repositoryItemComboBox6
            // 
            this.repositoryItemComboBox6.AutoHeight = false;
            this.repositoryItemComboBox6.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox6.Name = "repositoryItemComboBox6";
            // 
            // repositoryItemComboBox8
            // 
            this.repositoryItemComboBox8.AutoHeight = false;
            this.repositoryItemComboBox8.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox8.Name = "repositoryItemComboBox8";
            // 
            // repositoryItemTextEdit3
            // 
            this.repositoryItemTextEdit3.AutoHeight = false;
            this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
            // 
            // barButtonItem_Remove
            // 
            this.barButtonItem_Remove.Id = -1;
            this.barButtonItem_Remove.Name = "barButtonItem_Remove";
            // 
            // DisplayedCurveList_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(688, 334);
            this.ControlBox = false;
            this.Controls.Add(this.button_BackColor);
            this.Controls.Add(this.checkBox_DisplayedRangeSaved);
            this.Controls.Add(this.simpleButton_Ok);
            this.Controls.Add(this.gridControl_DisplayedCurveList);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "DisplayedCurveList_Form";
            this.Text = "Displayed Curve List";
            this.Load += new System.EventHandler(this.DisplayedCurveList_Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_DisplayedCurveList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		

		/// <summary>
		/// Translates captions, binds the grid, copies the list's saved-range flag and back colour
		/// into the controls, then configures the toolbar for the current mode. Setting loaded last
		/// marks the point after which edit handlers may recompute.
		/// </summary>
		private void DisplayedCurveList_Form_Load(object sender, System.EventArgs e)
		{
            Text = mainForm.phraseList["Displayed Calibration Curve"];
            Font = mainForm.UsedFont;

            barButtonItem_InitialDisplayedRanges.Caption = mainForm.phraseList["Initial displayed ranges"];
            barButtonItem_InitialDisplayedRanges.UseOwnFont = true;
            barButtonItem_InitialDisplayedRanges.OwnFont = mainForm.UsedFont;
			gridControl_DisplayedCurveList.DataSource=displayedCurveList;
			gridView_DisplayedCurveList=(DevExpress.XtraGrid.Views.Grid.GridView)gridControl_DisplayedCurveList.MainView;
			// Forces the grid to be created before the column setup below, which indexes columns
			// by the bound list's field names.
			gridControl_DisplayedCurveList.CreateControl();
			DO_Load_gridControl_DisplayedCurveList();


            checkBox_DisplayedRangeSaved.Checked = displayedCurveList.DisplayedRangeSaved;

            button_BackColor.BackColor = displayedCurveList.BackColor;

            checkBox_DisplayedRangeSaved.Text = mainForm.phraseList["Displayed Range saved"];
            checkBox_DisplayedRangeSaved.Font = mainForm.UsedFont;
            button_BackColor.Text = mainForm.phraseList["Back color"];
            button_BackColor.Font = mainForm.UsedFont;


            // Without a display object, the area/height selector, the channel selector and the
            // sample captions are hidden, leaving only the initial-ranges button.
            if (displayedObject == null)
            {
                barEditItem_ByArea_ByHeight.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                barStaticItem_DisplayedChannel.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                barEditItem_DisplayedChannel.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                barStaticItem_SampleIndexAndName.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                barStaticItem_SampleIndexAndName_Value.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
            else
            {
                repositoryItemComboBox_ByArea_ByHeight = new RepositoryItemComboBox();
                repositoryItemComboBox_ByArea_ByHeight.Items.Clear();
                repositoryItemComboBox_ByArea_ByHeight.Items.Add(
                    mainForm.phraseList.GetPhrase_CaliCurve_DetectorData_enum_Update_caliCurveData_ByArea_ByHeight(
                        DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea));
                repositoryItemComboBox_ByArea_ByHeight.Items.Add(
                    mainForm.phraseList.GetPhrase_CaliCurve_DetectorData_enum_Update_caliCurveData_ByArea_ByHeight(
                        DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByHeight));
                barEditItem_ByArea_ByHeight.Edit = repositoryItemComboBox_ByArea_ByHeight;
                // Setting EditValue raises barEditItem_ByArea_ByHeight_EditValueChanged; because
                // loaded is still false, it only writes the enum back and does not update detector
                // data.
                barEditItem_ByArea_ByHeight.EditValue =
                    mainForm.phraseList.GetPhrase_CaliCurve_DetectorData_enum_Update_caliCurveData_ByArea_ByHeight(displayedObject.ByArea_ByHeight_CaliCurve);

                barStaticItem_DisplayedChannel.Caption = mainForm.phraseList["Displayed Channel"];
                barStaticItem_DisplayedChannel.UseOwnFont = true;
                barStaticItem_DisplayedChannel.OwnFont = mainForm.UsedFont;
                repositoryItemComboBox_DisplayedChannel = new RepositoryItemComboBox();

                for (int x = 0; x < sequence.usedDetectorList.Count; x++)
                {
                    repositoryItemComboBox_DisplayedChannel.Items.Add((x + 1).ToString());
                }
                repositoryItemComboBox_DisplayedChannel.AutoHeight = false;
                repositoryItemComboBox_DisplayedChannel.Name = "repositoryItemComboBox_DisplayedChannel";
                barEditItem_DisplayedChannel.Edit = repositoryItemComboBox_DisplayedChannel;
                // Channels are stored 0-based but shown 1-based: stored channel 0 appears as 1,
                // and the change handler subtracts 1 again.
                barEditItem_DisplayedChannel.EditValue = displayedObject.DisplayedChannel_CaliCurve + 1;

                ChromManager.Sample sample = null;
                // An ID of -1 means the sample is the display object's own parent; any other value
                // is looked up in the sequence.
                if (displayedObject.randomID_DisplayedObject_Sample_CaliCurve == -1)
                {
                    sample = (ChromManager.Sample)displayedObject.Get_ParentObject("Sample");
                }
                else
                {
                    sample = sequence.Get_Sample(displayedObject.randomID_DisplayedObject_Sample_CaliCurve);
                }
                if (sample != null)
                {
                    barStaticItem_SampleIndexAndName.Caption = mainForm.phraseList["Sample"] + ": ";
                    barStaticItem_SampleIndexAndName.UseOwnFont = true;
                    barStaticItem_SampleIndexAndName.OwnFont = mainForm.UsedFont;

                    // An unnamed sample shows its list index in brackets, e.g. index 3 gives
                    // "(3)". The same text is appended to the window title after ": ".
                    if (sample.Name != "")
                    {
                        barStaticItem_SampleIndexAndName_Value.Caption = sample.Name;
                    }
                    else
                    {
                        barStaticItem_SampleIndexAndName_Value.Caption = "(" + sample.IndexInList.ToString() + ")";
                    }
                    barStaticItem_SampleIndexAndName_Value.UseOwnFont = true;
                    barStaticItem_SampleIndexAndName_Value.OwnFont = mainForm.UsedFont;
                    this.Text = this.Text + ": " + barStaticItem_SampleIndexAndName.Caption + barStaticItem_SampleIndexAndName_Value.Caption;
                }
                else
                {
                    barStaticItem_SampleIndexAndName.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    barStaticItem_SampleIndexAndName_Value.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                }
            }
			loaded=true;
		}

        /// <summary>
        /// Maps the selected phrase back to the area/height enum. After loading, it also rebuilds
        /// the display object's detector data from the standard component at the detector data's
        /// list index, then reconfigures the grid.
        /// </summary>
        private void barEditItem_ByArea_ByHeight_EditValueChanged(object sender, EventArgs e)
        {
            displayedObject.ByArea_ByHeight_CaliCurve=mainForm.phraseList.Get_enum_CaliCurve_DetectorData_enum_Update_caliCurveData_ByArea_ByHeight(
                Convert.ToString(barEditItem_ByArea_ByHeight.EditValue));

            if (loaded)
            {
                displayedObject.Update_detectorData_CaliCurve(
                    sequence.standards.stdComponetList[sequence.Get_DetectorData_CaliCurve(displayedObject.randomID_DisplayedObject).IndexInList]);
                this.DO_Load_gridControl_DisplayedCurveList();
            }
        }

        private void barEditItem_DisplayedChannel_EditValueChanged(object sender, EventArgs e)
        {
            // Converts the 1-based label back to the stored 0-based channel, e.g. "2" becomes 1.
            displayedObject.DisplayedChannel_CaliCurve = Convert.ToInt32(barEditItem_DisplayedChannel.EditValue) - 1;
        }

		/// <summary>
		/// Idempotent grid setup that may be called again after an area/height change. It recreates
		/// the editors and image list, and removes each handler before adding it so repeated calls
		/// don't stack duplicate subscriptions.
		/// </summary>
		private void DO_Load_gridControl_DisplayedCurveList()
		{
			if(gridView_DisplayedCurveList==null)
			{
				return;
			}
			gridView_DisplayedCurveList.OptionsCustomization.AllowSort=false;
			gridView_DisplayedCurveList.OptionsSelection.MultiSelect=false;
			gridView_DisplayedCurveList.GroupPanelText="";
			gridView_DisplayedCurveList.OptionsView.ColumnAutoWidth=true;
			gridView_DisplayedCurveList.OptionsView.ShowGroupPanel=false;
			
			// Hides every bound column first, so only the nine configured below show, in the order
			// given by VisibleIndex 0 to 8.
			for(int x=0;x<gridView_DisplayedCurveList.Columns.Count;x++)
			{
				gridView_DisplayedCurveList.Columns[x].VisibleIndex=-1;
			}

			gridView_DisplayedCurveList.Columns["IndexInList_1_Based"].VisibleIndex=0;
			gridView_DisplayedCurveList.Columns["IndexInList_1_Based"].Width=80;
			gridView_DisplayedCurveList.Columns["IndexInList_1_Based"].Options|=DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
			gridView_DisplayedCurveList.Columns["IndexInList_1_Based"].Caption=mainForm.phraseList["Index"];
			
			gridView_DisplayedCurveList.Columns["AxisText"].VisibleIndex=1;
			gridView_DisplayedCurveList.Columns["AxisText"].Width=180;
			gridView_DisplayedCurveList.Columns["AxisText"].Caption=mainForm.phraseList["Axis Text"];

			gridView_DisplayedCurveList.Columns["AxisColor"].VisibleIndex=2;
			gridView_DisplayedCurveList.Columns["AxisColor"].Width=180;
			gridView_DisplayedCurveList.Columns["AxisColor"].Caption=mainForm.phraseList["Axis Color"];
			
			gridView_DisplayedCurveList.Columns["CurveLineWidth"].VisibleIndex=3;
			gridView_DisplayedCurveList.Columns["CurveLineWidth"].Width=180;
			gridView_DisplayedCurveList.Columns["CurveLineWidth"].Caption=mainForm.phraseList["Curve line width"];
			
			gridView_DisplayedCurveList.Columns["AxisLocatedLeft"].VisibleIndex=4;
			gridView_DisplayedCurveList.Columns["AxisLocatedLeft"].Width=180;
			gridView_DisplayedCurveList.Columns["AxisLocatedLeft"].Caption=mainForm.phraseList["Left Aligned"];
			
			gridView_DisplayedCurveList.Columns["CurveDisplayed"].VisibleIndex=5;
			gridView_DisplayedCurveList.Columns["CurveDisplayed"].Width=180;
			gridView_DisplayedCurveList.Columns["CurveDisplayed"].Caption=mainForm.phraseList["Curve Displayed"];
			
			gridView_DisplayedCurveList.Columns["AxisDisplayed"].VisibleIndex=6;
			gridView_DisplayedCurveList.Columns["AxisDisplayed"].Width=180;
			gridView_DisplayedCurveList.Columns["AxisDisplayed"].Caption=mainForm.phraseList["Axis Displayed"];

			gridView_DisplayedCurveList.Columns["CaliIconType_ForStdPoints"].VisibleIndex=7;
			gridView_DisplayedCurveList.Columns["CaliIconType_ForStdPoints"].Width=180;
			gridView_DisplayedCurveList.Columns["CaliIconType_ForStdPoints"].Caption=mainForm.phraseList["Std Icon"];
			
			gridView_DisplayedCurveList.Columns["CaliIconType_ForUnkownPoints"].VisibleIndex=8;
			gridView_DisplayedCurveList.Columns["CaliIconType_ForUnkownPoints"].Width=180;
			gridView_DisplayedCurveList.Columns["CaliIconType_ForUnkownPoints"].Caption=mainForm.phraseList["Unknown Icon"];	

			repositoryItemComboBox_CurveLineWidth=new RepositoryItemComboBox();
			// Widths are stored as boxed ints, so validation's Contains check compares against int
			// values 1 to 9.
			for(int x=1;x<=9;x++)
			{
				repositoryItemComboBox_CurveLineWidth.Items.Add(x);
			}

			DisplayedCurve.enum_CaliIconType[] caliIconTypes=DisplayedCurve.Get_enum_CaliIconTypes_ForComboList();

			caliIconImageList=new System.Windows.Forms.ImageList();
			for(int x=0;x<caliIconTypes.Length;x++)
			{
				caliIconImageList.Images.Add(
					GraphicRelateds.GetSmallCaliIconImage((DisplayedCurve.enum_CaliIconType)caliIconTypes.GetValue(x))
					);
			}

			repositoryItemImageComboBox_CaliIconType=new RepositoryItemImageComboBox();

			for(int x=0;x<caliIconTypes.Length;x++)
			{
				// Each item has an empty description, the enum as its value and x as its image
				// index, matching the image added at position x above.
				repositoryItemImageComboBox_CaliIconType.Items.Add(
					new DevExpress.XtraEditors.Controls.ImageComboBoxItem("",
					(DisplayedCurve.enum_CaliIconType)caliIconTypes.GetValue(x),x)
					);
			}
			repositoryItemImageComboBox_CaliIconType.SmallImages=caliIconImageList;



			gridView_DisplayedCurveList.CustomDrawCell -=new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(gridView_DisplayedCurveList_CustomDrawCell);
			gridView_DisplayedCurveList.CustomDrawCell +=new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(gridView_DisplayedCurveList_CustomDrawCell);

			gridView_DisplayedCurveList.ShowingEditor -= new System.ComponentModel.CancelEventHandler(gridView_DisplayedCurveList_ShowingEditor);
			gridView_DisplayedCurveList.ShowingEditor += new System.ComponentModel.CancelEventHandler(gridView_DisplayedCurveList_ShowingEditor);
			gridView_DisplayedCurveList.ShownEditor -=new EventHandler(gridView_DisplayedCurveList_ShownEditor);
			gridView_DisplayedCurveList.ShownEditor +=new EventHandler(gridView_DisplayedCurveList_ShownEditor);

			gridView_DisplayedCurveList.MouseDown -=new System.Windows.Forms.MouseEventHandler(gridView_DisplayedCurveList_MouseDown);
			gridView_DisplayedCurveList.MouseDown +=new System.Windows.Forms.MouseEventHandler(gridView_DisplayedCurveList_MouseDown);

			gridView_DisplayedCurveList.CustomRowCellEdit -=new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.On_CustomRowCellEdit_gridView_DisplayedCurveList);
			gridView_DisplayedCurveList.CustomRowCellEdit +=new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.On_CustomRowCellEdit_gridView_DisplayedCurveList);


			gridView_DisplayedCurveList.ValidatingEditor -=new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(On_ValidatingEditor_gridView_DisplayedCurveList);
			gridView_DisplayedCurveList.ValidatingEditor +=new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(On_ValidatingEditor_gridView_DisplayedCurveList);

			
			// These widths override those set earlier in this method and are the ones in effect.
			gridView_DisplayedCurveList.Columns["IndexInList_1_Based"].Width=30;
			gridView_DisplayedCurveList.Columns["AxisText"].Width=80;

			gridView_DisplayedCurveList.Columns["AxisColor"].Width=40;
			gridView_DisplayedCurveList.Columns["CurveLineWidth"].Width=60;
			gridView_DisplayedCurveList.Columns["AxisLocatedLeft"].Width=50;
			gridView_DisplayedCurveList.Columns["CurveDisplayed"].Width=50;
			gridView_DisplayedCurveList.Columns["AxisDisplayed"].Width=60;
			gridView_DisplayedCurveList.Columns["CaliIconType_ForStdPoints"].Width=80;
			gridView_DisplayedCurveList.Columns["CaliIconType_ForUnkownPoints"].Width=80;
		}

		/// <summary>
		/// Paints the colour cell as a solid block and the two icon cells as drawn icons. Setting
		/// Handled stops the grid from drawing the raw values. Standard-point icons use the curve's
		/// axis colour, unknown-point icons always red, and other columns fall through to default
		/// drawing.
		/// </summary>
		private void gridView_DisplayedCurveList_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView gridView=(DevExpress.XtraGrid.Views.Grid.GridView)sender;
			// Painting is skipped entirely while the focused row handle lies outside the list,
			// e.g. -1 when nothing is focused.
			if(gridView.FocusedRowHandle<0||gridView.FocusedRowHandle>=displayedCurveList.Count)
			{
				return;
			}
			DisplayedCurve displayedCurve=(DisplayedCurve)gridView.GetRow(e.RowHandle);

			if(e.Column.FieldName=="AxisColor")
			{
				e.Graphics.FillRectangle(
					new SolidBrush(displayedCurve.AxisColor),
					e.Bounds.Left,e.Bounds.Top,e.Bounds.Width,e.Bounds.Height);
				

				e.Handled=true;
				return;
			}
			if(e.Column.FieldName=="CaliIconType_ForStdPoints")
			{
				GraphicRelateds.DrawIcon_CaliIcon(e.Graphics,e.Bounds,
					displayedCurve.CaliIconType_ForStdPoints,
					displayedCurve.AxisColor);
				e.Handled=true;
				return;
			}
			if(e.Column.FieldName=="CaliIconType_ForUnkownPoints")
			{
				GraphicRelateds.DrawIcon_CaliIcon(e.Graphics,e.Bounds,
					displayedCurve.CaliIconType_ForUnkownPoints,
					Color.Red);
				e.Handled=true;
				return;
			}

			e.Handled=false;
		}

		/// <summary>
		/// Blocks inline editing of the colour column, which is changed through a colour dialog on
		/// mouse down. It also locks CurveDisplayed for curves whose matching standard component is
		/// internal.
		/// </summary>
		private void gridView_DisplayedCurveList_ShowingEditor(object sender, CancelEventArgs e)
		{
			if(gridView_DisplayedCurveList.FocusedColumn.FieldName=="AxisColor")
			{
				e.Cancel=true;
				return;
			}
			if(gridView_DisplayedCurveList.FocusedColumn.FieldName=="CurveDisplayed")
			{
				DisplayedCurve displayedCurve=displayedCurveList[gridView_DisplayedCurveList.FocusedRowHandle];
				// The curve's IndexInList indexes the sequence's standard components directly, so
				// the two lists must stay aligned.
				if(sequence.standards.stdComponetList[displayedCurve.IndexInList].IsInternal)
				{
					e.Cancel=true;
					return;
				}
			}

		}

		/// <summary>
		/// Except for the icon columns, each opened editor has its text, value and mouse handlers
		/// attached. They are removed first so reopening an editor does not subscribe twice.
		/// </summary>
		private void gridView_DisplayedCurveList_ShownEditor(object sender, EventArgs e)
		{
			if(gridView_DisplayedCurveList.FocusedColumn.FieldName=="CaliIconType_ForStdPoints"||
				gridView_DisplayedCurveList.FocusedColumn.FieldName=="CaliIconType_ForUnkownPoints"
				)
			{
				return;
			}
			
			DevExpress.XtraEditors.BaseEdit edit=gridView_DisplayedCurveList.ActiveEditor;
			edit.TextChanged -=new EventHandler(gridView_DisplayedCurveList_editor_TextChanged);
			edit.EditValueChanged -=new EventHandler(editor_EditValueChanged);
			edit.MouseDown -=new System.Windows.Forms.MouseEventHandler(editor_MouseDown);
			edit.TextChanged +=new EventHandler(gridView_DisplayedCurveList_editor_TextChanged);
			edit.EditValueChanged +=new EventHandler(editor_EditValueChanged);
			edit.MouseDown +=new System.Windows.Forms.MouseEventHandler(editor_MouseDown);

		}

		/// <summary>
		/// Validating on every keystroke raises On_ValidatingEditor_gridView_DisplayedCurveList
		/// immediately, so edits reach the DisplayedCurve while still typing rather than on commit.
		/// </summary>
		private void gridView_DisplayedCurveList_editor_TextChanged(object sender, EventArgs e)
		{
			gridView_DisplayedCurveList.ValidateEditor();
		}

		/// <summary>
		/// Same immediate validation for value changes such as a combo selection.
		/// </summary>
		private void editor_EditValueChanged(object sender, EventArgs e)
		{
			gridView_DisplayedCurveList.ValidateEditor();
		}

		/// <summary>
		/// Hit-tests the click against the grid. A click in a colour cell opens a colour dialog
		/// seeded with the current colour. On OK it stores the new colour, repaints the cell and
		/// commits the row.
		/// </summary>
		private void gridView_DisplayedCurveList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo gridHitInfo=
				gridView_DisplayedCurveList.CalcHitInfo(new Point(e.X,e.Y));
			if(!gridHitInfo.InRowCell)
			{
				return;
			}
			if(gridHitInfo.Column.FieldName=="AxisColor")
			{
				DisplayedCurve displayedCurve=displayedCurveList[gridHitInfo.RowHandle];

				ColorDialog colorDialog=new ColorDialog();
				colorDialog.Color=displayedCurve.AxisColor;
				if(colorDialog.ShowDialog(this)==DialogResult.OK)
				{
					displayedCurve.AxisColor=colorDialog.Color;
					gridView_DisplayedCurveList.InvalidateRowCell(gridHitInfo.RowHandle,gridHitInfo.Column);
					gridView_DisplayedCurveList.UpdateCurrentRow();
				}
			}


		}

		
		/// <summary>
		/// Opens the colour dialog for the focused cell when the click lands on an active editor.
		/// It returns early when the focused row is outside the list or no column is focused.
		/// </summary>
		private void editor_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(gridView_DisplayedCurveList.FocusedRowHandle<0||gridView_DisplayedCurveList.FocusedRowHandle>=displayedCurveList.Count||
				gridView_DisplayedCurveList.FocusedColumn==null)
			{
				return;
			}

			if(gridView_DisplayedCurveList.FocusedColumn.FieldName=="AxisColor")
			{
				DisplayedCurve displayedCurve=displayedCurveList[gridView_DisplayedCurveList.FocusedRowHandle];

				ColorDialog colorDialog=new ColorDialog();
				colorDialog.Color=displayedCurve.AxisColor;
				if(colorDialog.ShowDialog(this)==DialogResult.OK)
				{

					displayedCurve.AxisColor=colorDialog.Color;
					gridView_DisplayedCurveList.InvalidateRowCell(gridView_DisplayedCurveList.FocusedRowHandle,gridView_DisplayedCurveList.FocusedColumn);
					gridView_DisplayedCurveList.UpdateCurrentRow();
				}
			}
		}
		

		/// <summary>
		/// Chooses the editor per column. The colour column gets none. Line width gets the 1 to 9
		/// combo, and both icon columns share the image combo. Other columns keep the grid's
		/// default editor.
		/// </summary>
		private void On_CustomRowCellEdit_gridView_DisplayedCurveList(
            object sender, 
            DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
            switch (e.Column.FieldName)
            {
                case "AxisColor":

                    e.RepositoryItem = null;
                    break;


                case "CurveLineWidth":

                    e.RepositoryItem = repositoryItemComboBox_CurveLineWidth;
                    break;


                case "CaliIconType_ForStdPoints":

                    e.RepositoryItem = repositoryItemImageComboBox_CaliIconType;
                    break;


                case "CaliIconType_ForUnkownPoints":

                    e.RepositoryItem = repositoryItemImageComboBox_CaliIconType;
                    break;
            }

		}

		/// <summary>
		/// Applies the edited value of the focused cell to its DisplayedCurve. Curves edited
		/// directly on a detector control are redrawn immediately; side changes flag a layout
		/// rearrangement in either mode.
		/// </summary>
		private void On_ValidatingEditor_gridView_DisplayedCurveList(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView gridView=(DevExpress.XtraGrid.Views.Grid.GridView)sender;
			if(gridView.FocusedRowHandle<0||gridView.FocusedRowHandle>=displayedCurveList.Count)
			{
				return;
			}
			DisplayedCurve displayedCurve=(DisplayedCurve)gridView.GetRow(gridView.FocusedRowHandle);

			if(gridView.FocusedColumn.FieldName=="CurveLineWidth")
			{
				// A width outside the nine listed values is rejected with a translated error text
				// and CurveLineWidth keeps its old value.
				if(!repositoryItemComboBox_CurveLineWidth.Items.Contains(e.Value))
				{
					e.ErrorText=mainForm.phraseList["The specified Curve line width is not supported, use available one instead"];
					e.Valid=false;
				}
				else
				{
					displayedCurve.CurveLineWidth=Convert.ToInt32(e.Value);
				}
			}
			if(gridView.FocusedColumn.FieldName=="CaliIconType_ForStdPoints")
			{

				// The backing field is written directly and MemberModified is set explicitly
				// alongside it.
				displayedCurve.caliIconType_ForStdPoints=(DisplayedCurve.enum_CaliIconType)e.Value;
				displayedCurve.MemberModified = true;
				if (displayedObject == null)
				{
					detectorCurve_UserControl.pictureBox_DetectorCurve.Refresh();
				}
			}
			if(gridView.FocusedColumn.FieldName=="CaliIconType_ForUnkownPoints")
			{
				displayedCurve.caliIconType_ForUnkownPoints=(DisplayedCurve.enum_CaliIconType)e.Value;
				displayedCurve.MemberModified = true;
				if (displayedObject == null)
				{
					detectorCurve_UserControl.pictureBox_DetectorCurve.Refresh();
				}

			}
			if(gridView.FocusedColumn.FieldName=="AxisLocatedLeft")
			{
				// Moving an axis to the other side changes the layout. On a detector control, the
				// rearrange flag is set before the refresh so the redraw recomputes layout.
				// Otherwise the display object records the need.
				displayedCurve.axisLocatedLeft=(bool)e.Value;
                displayedCurve.MemberModified = true;
                if (displayedObject == null)
                {
                    detectorCurve_UserControl.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
                    detectorCurve_UserControl.pictureBox_DetectorCurve.Refresh();
                }
                else
                {
                    displayedObject.Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage();
                }
			}

            // Runs for every validation that reaches this point, including rejected widths and
            // columns not handled above.
            displayedCurve.MemberModified = true;
		}

		/// <summary>
		/// Copies the owner's position and size onto this dialog before closing with OK; Owner must
		/// be set.
		/// </summary>
		private void simpleButton_Ok_Click(object sender, System.EventArgs e)
		{
            Location = Owner.Location;
            Size = Owner.Size;

			DialogResult=DialogResult.OK;
		}

		/// <summary>
		/// Writes the flag straight to the list; there is no cancel path.
		/// </summary>
		private void checkBox_DisplayedRangeSaved_CheckedChanged(object sender, System.EventArgs e)
		{
			displayedCurveList.DisplayedRangeSaved=checkBox_DisplayedRangeSaved.Checked;
		}

		/// <summary>
		/// Picks a new list background colour and mirrors it on the button. In the standalone mode
		/// it also recolours the detector's picture box when it exists and is not being disposed.
		/// </summary>
		private void button_BackColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog=new ColorDialog();
			colorDialog.Color=displayedCurveList.backColor;
			if(colorDialog.ShowDialog()==DialogResult.OK)
			{
				displayedCurveList.BackColor=colorDialog.Color;
				button_BackColor.BackColor=displayedCurveList.BackColor;
                if (displayedObject == null)
                {
                    if (detectorData != null && detectorData.detectorCurve_UserControl != null && !detectorData.detectorCurve_UserControl.Disposing)
                    {
                        detectorData.detectorCurve_UserControl.pictureBox_DetectorCurve.BackColor = displayedCurveList.BackColor;
                    }
                }
			}

		}


		/// <summary>
		/// Resets displayed ranges through the display object when there is one, otherwise through
		/// the detector data's own curve list. Nothing is reset if detector data is null. In every
		/// case the dialog then takes the owner's location and client size and closes with OK.
		/// </summary>
		private void barButtonItem_InitialDisplayedRanges_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            if (displayedObject != null)
            {
                if (detectorData != null)
                {
                    displayedObject.CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage_CaliCurve(detectorData);
                }
            }
            else
            {
                if (detectorData != null)
                {
                    detectorData.InitialDisplayedRanges(detectorData.displayedCurveList);
                }
            }

            Location = Owner.Location;
            this.Size = Owner.ClientSize;
            this.DialogResult = DialogResult.OK;
		}
	}
}
