/*
 * A modal dialog that shows, for one sequence, a grid of per-step calculation rows for a chosen
 * standard component, and lets the user edit each step's calculation factors and its name. On load
 * it fills the channel and component combo boxes with reloading turned off. It then builds a
 * CalcFactorManager_StepList for every standard component on the displayed channel, binds the
 * current component's list to the grid and lays out the columns. Changing the channel rebuilds
 * every component's list, while changing the component only rebinds the grid. Factor edits are
 * checked, passed through the sequence's calculation calls, and the grid is rebound later through
 * BeginInvoke. Closing drops all lists and asks the sequence to release its large arrays.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;

namespace ChromManager
{
	/// <summary>
	/// Summary description for SampleUnknown_CalculationFactors_Manager_Form.
	/// </summary>
	public class SampleUnknown_CalculationFactors_Manager_Form : System.Windows.Forms.Form
	{
        /// <summary>
        /// Supplies the phraseList translations for captions and messages, and the UsedFont for bar
        /// items and cell drawing.
        /// </summary>
        public MainForm mainForm = null;
        public Sequence sequence = null;
        public StepList stepList = null;
        public StdComponetList stdComponetList = null;
        /// <summary>
        /// The component whose calcFactorManager_StepList is bound to the grid and indexed by
        /// CustomDrawCell and ValidatingEditor. It starts as the first component and follows the
        /// component combo.
        /// </summary>
        public StdComponet stdComponet = null;
        /// <summary>
        /// Zero-based detector index. The channel combo shows it plus one, so the item "1" means
        /// displayedChannel 0. Each CalcFactorManager_StepList built on a full reload receives it.
        /// </summary>
        public int displayedChannel = 0;

        private System.ComponentModel.Container components = null;

        private System.Drawing.Font textFont_On_CustomDrawCell = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point , ((System.Byte)(136)));

        /// <summary>
        /// Built at load by Update_repositoryItemComboBox_DisplayedChannel, with one item per used
        /// detector. It replaces the designer's repositoryItemComboBox1 as the channel editor.
        /// </summary>
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_DisplayedChannel;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        /// <summary>
        /// While false, CheckToReLoad_All does nothing. Load clears it while the combo boxes are
        /// filled, so setting their EditValue cannot start a reload part-way through.
        /// </summary>
        public bool enabled_CheckToReLoad_All = true;
        private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
        private DevExpress.XtraGrid.GridControl gridControl_SampleUnknown_CalculationFactors_Manager;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView_SampleUnknown_CalculationFactors_Manager;
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraBars.BarStaticItem barStaticItem_DisplayedChannel;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        /// <summary>
        /// Built at load by Update_repositoryItemComboBox_StdComponet, with one item per component
        /// name. It replaces the designer's repositoryItemComboBox2 as the component editor.
        /// </summary>
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_StdComponet;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarEditItem barEditItem_DisplayedChannel;
        private DevExpress.XtraBars.BarStaticItem barStaticItem_StdComponet;
        private DevExpress.XtraBars.BarEditItem barEditItem_StdComponet;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_calcFactorList;

        public delegate void GridControl_StdComponetList_Calculations_RefreshDataSourceDelegate();
        /// <summary>
        /// Bound in the constructor to GridControl_StdComponetList_Calculations_RefreshDataSource,
        /// and handed to Threadings.BeginInvoke after a factor edit.
        /// </summary>
        public GridControl_StdComponetList_Calculations_RefreshDataSourceDelegate gridControl_SampleUnknown_CalculationFactors_Manager_RefreshDataSourceDelegate = null;


		public SampleUnknown_CalculationFactors_Manager_Form(Sequence sequence)
		{
			InitializeComponent();

            // The cast needs the sequence's parent lookup for "MainForm" to return a MainForm.
            this.mainForm = (MainForm)sequence.Get_ParentObject("MainForm");
            this.sequence = sequence;
            this.stepList = sequence.stepList;
            this.stdComponetList = sequence.standards.stdComponetList;
            // Index 0 needs the standards to hold at least one component. The reload and the
            // component combo rely on this too.
            this.stdComponet = stdComponetList[0];

            // Created once here, so every refresh queued after a factor edit runs the same rebind
            // method on this form.
            gridControl_SampleUnknown_CalculationFactors_Manager_RefreshDataSourceDelegate = new GridControl_StdComponetList_Calculations_RefreshDataSourceDelegate(GridControl_StdComponetList_Calculations_RefreshDataSource);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only designer components are disposed here. The step lists attached to each
			// component are released in the Closed handler instead.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code

		/// <summary>
		/// Designer layout: a top bar with channel and component labels, their combo editors and a
		/// Calculation Factors button, plus the grid and an OK button. The combo repository items
		/// set here are swapped at load for those built by the Update_repositoryItemComboBox_
		/// methods. The grid's CustomDrawCell and ValidatingEditor handlers are attached in Load,
		/// not here.
		/// </summary>
		private void InitializeComponent()
		{
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barStaticItem_DisplayedChannel = new DevExpress.XtraBars.BarStaticItem();
            this.barEditItem_DisplayedChannel = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barStaticItem_StdComponet = new DevExpress.XtraBars.BarStaticItem();
            this.barEditItem_StdComponet = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barButtonItem_calcFactorList = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.gridControl_SampleUnknown_CalculationFactors_Manager = new DevExpress.XtraGrid.GridControl();
            this.gridView_SampleUnknown_CalculationFactors_Manager = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_SampleUnknown_CalculationFactors_Manager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_SampleUnknown_CalculationFactors_Manager)).BeginInit();
            this.SuspendLayout();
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
            this.barStaticItem_DisplayedChannel,
            this.barEditItem_DisplayedChannel,
            this.barStaticItem_StdComponet,
            this.barEditItem_StdComponet,
            this.barButtonItem_calcFactorList});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 5;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemComboBox2});
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_DisplayedChannel),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_DisplayedChannel),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_StdComponet),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barEditItem_StdComponet, "", false, true, true, 232),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_calcFactorList)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // barStaticItem_DisplayedChannel
            // 
            this.barStaticItem_DisplayedChannel.Caption = "Displayed Channel";
            this.barStaticItem_DisplayedChannel.Id = 0;
            this.barStaticItem_DisplayedChannel.Name = "barStaticItem_DisplayedChannel";
            this.barStaticItem_DisplayedChannel.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barEditItem_DisplayedChannel
            // 
            this.barEditItem_DisplayedChannel.Caption = "Displayed Channel";
            this.barEditItem_DisplayedChannel.Edit = this.repositoryItemComboBox1;
            this.barEditItem_DisplayedChannel.Id = 1;
            this.barEditItem_DisplayedChannel.Name = "barEditItem_DisplayedChannel";
            this.barEditItem_DisplayedChannel.EditValueChanged += new System.EventHandler(this.barEditItem_DisplayedChannel_EditValueChanged);
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // barStaticItem_StdComponet
            // 
            this.barStaticItem_StdComponet.Caption = "Standard Component";
            this.barStaticItem_StdComponet.Id = 2;
            this.barStaticItem_StdComponet.Name = "barStaticItem_StdComponet";
            this.barStaticItem_StdComponet.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barEditItem_StdComponet
            // 
            this.barEditItem_StdComponet.Caption = "Standard Component";
            this.barEditItem_StdComponet.Edit = this.repositoryItemComboBox2;
            this.barEditItem_StdComponet.Id = 3;
            this.barEditItem_StdComponet.Name = "barEditItem_StdComponet";
            this.barEditItem_StdComponet.EditValueChanged += new System.EventHandler(this.barEditItem_StdComponet_EditValueChanged);
            // 
            // repositoryItemComboBox2
            // 
            this.repositoryItemComboBox2.AutoHeight = false;
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            // 
            // barButtonItem_calcFactorList
            // 
            this.barButtonItem_calcFactorList.Caption = "Calculation Factors";
            this.barButtonItem_calcFactorList.Id = 4;
            this.barButtonItem_calcFactorList.Name = "barButtonItem_calcFactorList";
            this.barButtonItem_calcFactorList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_calcFactorList_ItemClick);
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.Location = new System.Drawing.Point(552, 424);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(152, 23);
            this.simpleButton_OK.TabIndex = 12;
            this.simpleButton_OK.Text = "OK";
            this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
            // 
            // gridControl_SampleUnknown_CalculationFactors_Manager
            // 
            // 
            // gridControl_SampleUnknown_CalculationFactors_Manager.EmbeddedNavigator
            // 
            this.gridControl_SampleUnknown_CalculationFactors_Manager.EmbeddedNavigator.Name = "";
            this.gridControl_SampleUnknown_CalculationFactors_Manager.Location = new System.Drawing.Point(8, 32);
            this.gridControl_SampleUnknown_CalculationFactors_Manager.MainView = this.gridView_SampleUnknown_CalculationFactors_Manager;
            this.gridControl_SampleUnknown_CalculationFactors_Manager.Name = "gridControl_SampleUnknown_CalculationFactors_Manager";
            this.gridControl_SampleUnknown_CalculationFactors_Manager.Size = new System.Drawing.Size(904, 376);
            this.gridControl_SampleUnknown_CalculationFactors_Manager.TabIndex = 11;
            this.gridControl_SampleUnknown_CalculationFactors_Manager.Text = "gridControl1";
            // 
            // gridView_SampleUnknown_CalculationFactors_Manager
            // 
            this.gridView_SampleUnknown_CalculationFactors_Manager.GridControl = this.gridControl_SampleUnknown_CalculationFactors_Manager;
            this.gridView_SampleUnknown_CalculationFactors_Manager.Name = "gridView_SampleUnknown_CalculationFactors_Manager";
            this.gridView_SampleUnknown_CalculationFactors_Manager.OptionsView.ShowGroupPanel = false;
            // 
            // barStaticItem1
            // 
            this.barStaticItem1.Caption = "Displayed Channel";
            this.barStaticItem1.Id = 4;
            this.barStaticItem1.Name = "barStaticItem1";
            this.barStaticItem1.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // SampleUnknown_CalculationFactors_Manager_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(936, 470);
            this.ControlBox = false;
            this.Controls.Add(this.simpleButton_OK);
            this.Controls.Add(this.gridControl_SampleUnknown_CalculationFactors_Manager);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "SampleUnknown_CalculationFactors_Manager_Form";
            this.Text = "SampleUnknown_CalculationFactors_Manager_Form";
            this.Load += new System.EventHandler(this.SampleUnknown_CalculationFactors_Manager_Form_Load);
            this.Closed += new System.EventHandler(this.SampleUnknown_CalculationFactors_Manager_Form_Closed);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_SampleUnknown_CalculationFactors_Manager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_SampleUnknown_CalculationFactors_Manager)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion


        /// <summary>
        /// Rebuilds the step lists only on a full reload, signalled by a null argument. A component
        /// switch passes the new component and returns at once, which keeps the existing lists.
        /// </summary>
        public void CheckToReLoadAll_stdComponet_calcFactorManager_StepList(StdComponet stdComponet_Switched)
        {
            if (stdComponet_Switched != null)
                return;

            // A null list on the first component is read as the calculations not being loaded, for
            // example after a close released them, so they are deserialized from idle before
            // building. Only component 0 is checked.
            if (stdComponetList[0].calcFactorManager_StepList == null)
                sequence.CheckToDeSerializeFromIdle_calculations_All();

            // Every component gets a fresh list for the current displayedChannel, replacing any
            // previous one. A channel change therefore affects all components, not only the one
            // shown.
            for (int i = 0; i < stdComponetList.Count; i++)
            {
                StdComponet aStdComponet = (StdComponet)stdComponetList[i];
                aStdComponet.calcFactorManager_StepList = new CalcFactorManager_StepList(null, aStdComponet, displayedChannel);
            }
        }

        private void SampleUnknown_CalculationFactors_Manager_Form_Load(object sender, System.EventArgs e)
        {
            // Filling the combos sets their EditValue. With the flag off, any EditValueChanged
            // this raises reaches CheckToReLoad_All and is ignored.
            enabled_CheckToReLoad_All = false;
            Update_repositoryItemComboBox_DisplayedChannel();
            Update_repositoryItemComboBox_StdComponet();
            enabled_CheckToReLoad_All = true;

            // The first full reload: it builds every list for channel 0 and binds the first
            // component's list.
            CheckToReLoad_All(null);
            // Uses +=, so calling this a second time would attach both grid handlers twice.
            SetEventHnadlers_gridView_SampleUnknown_CalculationFactors_Manager();

            UpdatePhrases();
        }

        /// <summary>
        /// Replaces the designer's captions with phraseList translations and applies
        /// mainForm.UsedFont to the two bar labels and the button. Grid column captions are set
        /// separately in DO_Load_gridControl_SampleUnknown_CalculationFactors_Manager.
        /// </summary>
        public void UpdatePhrases()
        {
            this.Text = mainForm.phraseList["Sample(Unknown) Calculation Factors Manager"];

            barStaticItem_DisplayedChannel.Caption = (String)mainForm.phraseList["Displayed Channel"];
            barStaticItem_DisplayedChannel.UseOwnFont = true;
            barStaticItem_DisplayedChannel.OwnFont = (System.Drawing.Font)mainForm.UsedFont;

            barStaticItem_StdComponet.Caption = (String)mainForm.phraseList["Standard Component"];
            barStaticItem_StdComponet.UseOwnFont = true;
            barStaticItem_StdComponet.OwnFont = (System.Drawing.Font)mainForm.UsedFont;

            barButtonItem_calcFactorList.Caption = mainForm.phraseList["Calculation Factors"];
            barButtonItem_calcFactorList.UseOwnFont = true;
            barButtonItem_calcFactorList.OwnFont = (System.Drawing.Font)mainForm.UsedFont;

        }

        public void SetEventHnadlers_gridView_SampleUnknown_CalculationFactors_Manager()
        {
            gridView_SampleUnknown_CalculationFactors_Manager.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_SampleUnknown_CalculationFactors_Manager_CustomDrawCell);
            gridView_SampleUnknown_CalculationFactors_Manager.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_SampleUnknown_CalculationFactors_Manager);
        }

        public void Update_repositoryItemComboBox_DisplayedChannel()
        {
            // Resets the choice to the first channel on every call, keeping displayedChannel and
            // the combo in step.
            displayedChannel = 0;
            repositoryItemComboBox_DisplayedChannel = new RepositoryItemComboBox();
            // Items are labelled from 1; three used detectors give "1", "2" and "3".
            for (int i = 0; i < sequence.usedDetectorList.Count; i++)
                repositoryItemComboBox_DisplayedChannel.Items.Add((i + 1).ToString());

            repositoryItemComboBox_DisplayedChannel.AutoHeight = false;
            repositoryItemComboBox_DisplayedChannel.Name = "repositoryItemComboBox_DisplayedChannel";
            barEditItem_DisplayedChannel.Edit = repositoryItemComboBox_DisplayedChannel;

            // The EditValue is an int while the items are strings. The change handler compares
            // both through Convert.ToInt32, so the two forms match.
            barEditItem_DisplayedChannel.EditValue = displayedChannel + 1;
        }

        /// <summary>
        /// Accepts the new value only if it parses as an integer and equals an item; otherwise it
        /// puts back displayedChannel + 1. With two detectors, typing "2" sets displayedChannel to
        /// 1, while "abc" or "5" restores the previous channel.
        /// </summary>
        private void barEditItem_DisplayedChannel_EditValueChanged(object sender, System.EventArgs e)
        {
            bool valid_0 = true;
            try
            {
                // A parse check only; the result is thrown away and the conversion is repeated
                // below.
                Convert.ToInt32(barEditItem_DisplayedChannel.EditValue);
            }
            catch
            {
                valid_0 = false;
            }

            bool valid_1 = false;
            if (valid_0)
            {
                for (int i = 0; i < repositoryItemComboBox_DisplayedChannel.Items.Count; i++)
                {
                    if (Convert.ToInt32(repositoryItemComboBox_DisplayedChannel.Items[i]) == Convert.ToInt32(barEditItem_DisplayedChannel.EditValue))
                        valid_1 = true;
                }
            }

            if ((valid_0 == false) || (valid_1 == false))
            {
                barEditItem_DisplayedChannel.EditValue = displayedChannel + 1;
            }


            // Stored zero-based. An invalid value was replaced just above, so the conversion here
            // sees a valid channel.
            displayedChannel = Convert.ToInt32(barEditItem_DisplayedChannel.EditValue) - 1;

            // Null asks for a full reload, so every component's list is rebuilt for the new
            // channel.
            CheckToReLoad_All(null);
        }

        public void Update_repositoryItemComboBox_StdComponet()
        {
            // Like the channel combo, this resets to the first component on every call.
            stdComponet = stdComponetList[0];
            repositoryItemComboBox_StdComponet = new RepositoryItemComboBox();
            for (int i = 0; i < stdComponetList.Count; i++)
                repositoryItemComboBox_StdComponet.Items.Add(stdComponetList[i].Name.ToString());

            repositoryItemComboBox_StdComponet.AutoHeight = false;
            repositoryItemComboBox_StdComponet.Name = "repositoryItemComboBox_StdComponet";
            barEditItem_StdComponet.Edit = repositoryItemComboBox_StdComponet;

            barEditItem_StdComponet.EditValue = stdComponet.Name;
        }

        /// <summary>
        /// Compares the edited text with component names using string equality, so case matters. An
        /// unmatched name reverts to the current component's name before the name lookup in
        /// stdComponetList.
        /// </summary>
        private void barEditItem_StdComponet_EditValueChanged(object sender, System.EventArgs e)
        {
            bool valid_1 = false;
            for (int i = 0; i < repositoryItemComboBox_StdComponet.Items.Count; i++)
            {
                if (Convert.ToString(repositoryItemComboBox_StdComponet.Items[i]) == Convert.ToString(barEditItem_StdComponet.EditValue))
                    valid_1 = true;
            }

            if (valid_1 == false)
            {
                barEditItem_StdComponet.EditValue = stdComponet.Name;
            }

            stdComponet = stdComponetList[Convert.ToString(barEditItem_StdComponet.EditValue)];

            // Passing the component instead of null makes the rebuild step return early. Only the
            // grid is rebound, to that component's existing list.
            CheckToReLoad_All(stdComponet);
        }

        /// <summary>
        /// Binding and column layout run together, so the layout is always reapplied after the
        /// DataSource changes.
        /// </summary>
        public void CheckToReLoad_All(StdComponet stdComponet_Switched)
        {
            if (enabled_CheckToReLoad_All)
            {
                CheckToReLoadAll_stdComponet_calcFactorManager_StepList(stdComponet_Switched);
                gridControl_SampleUnknown_CalculationFactors_Manager.DataSource = stdComponet.calcFactorManager_StepList;

                DO_Load_gridControl_SampleUnknown_CalculationFactors_Manager();
            }
        }

        /// <summary>
        /// Hides every column, then shows five columns fixed at the left in a set order. For LCGC
        /// standards it also shows one column per unknown calculation factor. Sorting is turned
        /// off, so row handles stay equal to list positions, which the draw and validate handlers
        /// use to index the step list.
        /// </summary>
        public void DO_Load_gridControl_SampleUnknown_CalculationFactors_Manager()
        {
            gridView_SampleUnknown_CalculationFactors_Manager.OptionsCustomization.AllowSort = false;
            gridView_SampleUnknown_CalculationFactors_Manager.OptionsSelection.MultiSelect = false;
            gridView_SampleUnknown_CalculationFactors_Manager.OptionsView.ColumnAutoWidth = false;
            gridView_SampleUnknown_CalculationFactors_Manager.OptionsView.ShowGroupPanel = false;

            // A VisibleIndex of -1 hides the columns the grid created for the list's other
            // properties.
            for (int i = 0; i < gridView_SampleUnknown_CalculationFactors_Manager.Columns.Count; i++)
                gridView_SampleUnknown_CalculationFactors_Manager.Columns[i].VisibleIndex = -1;

            gridView_SampleUnknown_CalculationFactors_Manager.Columns["IndexInList_1_Based"].VisibleIndex = 0;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["IndexInList_1_Based"].Width = 40;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["IndexInList_1_Based"].Caption = (String)mainForm.phraseList["#"];
            // Of the five fixed columns, only Name is left editable; its edits are checked in
            // ValidatingEditor.
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["IndexInList_1_Based"].Options |= ColumnOptions.ReadOnly;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["IndexInList_1_Based"].Fixed = FixedStyle.Left;

            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Name"].VisibleIndex = 1;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Name"].Width = 100;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Name"].Caption = (String)mainForm.phraseList["Name"];
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Name"].Fixed = FixedStyle.Left;

            gridView_SampleUnknown_CalculationFactors_Manager.Columns["RunDateTime"].VisibleIndex = 2;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["RunDateTime"].Width = 60;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["RunDateTime"].Caption = (String)mainForm.phraseList["Run Date Time"];
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["RunDateTime"].Options |= ColumnOptions.ReadOnly;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["RunDateTime"].Fixed = FixedStyle.Left;


            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Assay_ByArea_Averaged"].VisibleIndex = 3;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Assay_ByArea_Averaged"].Width = 60;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Assay_ByArea_Averaged"].Caption = (String)mainForm.phraseList["Assay Averaged(ByArea)"];
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Assay_ByArea_Averaged"].Options |= ColumnOptions.ReadOnly;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Assay_ByArea_Averaged"].Fixed = FixedStyle.Left;

            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Assay_ByHeight_Averaged"].VisibleIndex = 4;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Assay_ByHeight_Averaged"].Width = 60;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Assay_ByHeight_Averaged"].Caption = (String)mainForm.phraseList["Assay Averaged(ByHeight)"];
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Assay_ByHeight_Averaged"].Options |= ColumnOptions.ReadOnly;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Assay_ByHeight_Averaged"].Fixed = FixedStyle.Left;


            // Factor columns follow the five fixed ones, so the first factor column gets visible
            // index 5.
            int visibleIndex = 4;
            if (sequence.standards.usage == Standards.enum_Usage.LCGC)
            {
                for (int i = 0; i < sequence.calcFactorList_Unknown.Count; i++)
                {
                    visibleIndex++;
                    // Columns are looked up as CalcFactor_ plus the factor's position in
                    // calcFactorList_Unknown, so position i maps to property CalcFactor_i of each
                    // step.
                    string columnName = "CalcFactor_" + i.ToString();
                    gridView_SampleUnknown_CalculationFactors_Manager.Columns[columnName].VisibleIndex = visibleIndex;
                    gridView_SampleUnknown_CalculationFactors_Manager.Columns[columnName].Width = 80;
                    gridView_SampleUnknown_CalculationFactors_Manager.Columns[columnName].Caption = sequence.calcFactorList_Unknown[i].Name;
                    // The caption shows the factor name and its operation: a factor named
                    // "Dilution" reads "Dilution(*)" when ToMultiplyOrDevide is true and
                    // "Dilution(/)" when it is false.
                    if (sequence.calcFactorList_Unknown[i].ToMultiplyOrDevide == true)
                    {
                        gridView_SampleUnknown_CalculationFactors_Manager.Columns[columnName].Caption = gridView_SampleUnknown_CalculationFactors_Manager.Columns[columnName].Caption + "(*)";
                    }
                    else
                    {
                        gridView_SampleUnknown_CalculationFactors_Manager.Columns[columnName].Caption = gridView_SampleUnknown_CalculationFactors_Manager.Columns[columnName].Caption + "(/)";
                    }
                }
            }

            // These override the widths set above, so the final widths are 40, 180, 80, 80, 80,
            // and 80 for each factor column.
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["IndexInList_1_Based"].Width = 40;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Name"].Width = 180;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["RunDateTime"].Width = 80;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Assay_ByArea_Averaged"].Width = 80;
            gridView_SampleUnknown_CalculationFactors_Manager.Columns["Assay_ByHeight_Averaged"].Width = 80;

            if (sequence.standards.usage == Standards.enum_Usage.LCGC)
            {
                for (int i = 0; i < sequence.calcFactorList_Unknown.Count; i++)
                {
                    string columnName = "CalcFactor_" + i.ToString();
                    gridView_SampleUnknown_CalculationFactors_Manager.Columns[columnName].Width = 80;
                }
            }

        }

        /// <summary>
        /// Draws factor and assay cells itself, right-aligned in a fitted font. Any other column
        /// sets Handled to false and keeps the grid's own painting.
        /// </summary>
        private void gridView_SampleUnknown_CalculationFactors_Manager_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView aView = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
            CalcFactorManager_Step aCalcFactorManager_Step = (CalcFactorManager_Step)stdComponet.calcFactorManager_StepList[e.RowHandle];
            string s = "";

            if (e.Column.FieldName.IndexOf("CalcFactor_") > -1)
            {
                float cf = 0.0f;
                // Factor values are separate step properties, mapped here from CalcFactor_0 to
                // CalcFactor_5 in order. A factor column that matches none of them is drawn with
                // cf left at 0.
                if (e.Column.FieldName.IndexOf("CalcFactor_0") > -1)
                    cf = aCalcFactorManager_Step.CalcFactor_0;
                else if (e.Column.FieldName.IndexOf("CalcFactor_1") > -1)
                    cf = aCalcFactorManager_Step.CalcFactor_1;
                else if (e.Column.FieldName.IndexOf("CalcFactor_2") > -1)
                    cf = aCalcFactorManager_Step.CalcFactor_2;
                else if (e.Column.FieldName.IndexOf("CalcFactor_3") > -1)
                    cf = aCalcFactorManager_Step.CalcFactor_3;
                else if (e.Column.FieldName.IndexOf("CalcFactor_4") > -1)
                    cf = aCalcFactorManager_Step.CalcFactor_4;
                else if (e.Column.FieldName.IndexOf("CalcFactor_5") > -1)
                    cf = aCalcFactorManager_Step.CalcFactor_5;

                s = Convert.ToString(cf);
                e.Handled = true;
            }
            else if (e.Column.FieldName == "Assay_ByArea_Averaged")
            {
                // Shown rounded to five decimals, so 12.3456789 is drawn as 12.34568; the stored
                // value is not changed.
                s = Convert.ToString(Math.Round(aCalcFactorManager_Step.Assay_ByArea_Averaged, 5));
                e.Handled = true;
            }
            else if (e.Column.FieldName == "Assay_ByHeight_Averaged")
            {
                s = Convert.ToString(Math.Round(aCalcFactorManager_Step.Assay_ByHeight_Averaged, 5));
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }

            if (e.Handled == true)
            {
                // GetFont derives a font from mainForm.UsedFont that fits the text into the cell
                // bounds.
                Font aFont = GraphicRelateds.GetFont(e.Graphics, e.Bounds, s, GraphicRelateds.enum_RegardedStringLength_For_RezingFont.Half, mainForm.UsedFont);
                SizeF size = e.Graphics.MeasureString(s, aFont);

                // Right alignment: x is the cell's right edge minus the measured width. A 40-pixel
                // string in a cell ending at 300 starts at 260, level with the cell's top.
                System.Drawing.PointF startPoint = new PointF(e.Bounds.Right - size.Width, e.Bounds.Top);
                e.Graphics.DrawString(s, aFont, new SolidBrush(Color.Black), startPoint);
            }
        }

        /// <summary>
        /// Runs before the grid accepts an edited value. A focused row outside the current list is
        /// ignored. Setting e.Valid to false rejects the value and shows e.ErrorText.
        /// </summary>
        private void On_ValidatingEditor_gridView_SampleUnknown_CalculationFactors_Manager(
            object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView gv = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
            if (gv.FocusedRowHandle < 0)
                return;
            if (gv.FocusedRowHandle >= stdComponet.calcFactorManager_StepList.Count)
                return;

            CalcFactorManager_Step calcFactorManager_Step = (CalcFactorManager_Step)stdComponet.calcFactorManager_StepList[gv.FocusedRowHandle];

            if (gv.FocusedColumn.FieldName.IndexOf("CalcFactor_") > -1)
            {
                // Zero is rejected as well as negatives: 0 and -1.5 fail, while 0.5 passes.
                if (Convert.ToDouble(e.Value) <= 0)
                {
                    e.ErrorText = mainForm.phraseList["The Factor does not exist, use available one instead"];
                    e.Valid = false;
                    return;
                }

                // The factor is found by the column's field name. The comparison is done as a
                // float, so entering the same number again returns without any recalculation.
                CalcFactor calcFactor = calcFactorManager_Step.Get_CalcFactor(gv.FocusedColumn.FieldName);
                if (calcFactor.Factor == (float)Convert.ToDouble(e.Value))
                    return;

                // The sequence calls run in this order: Reverse_... with calcFactor before
                // Set_CalcFactor stores the new value, then PropagateCalcFactor_Calculations after
                // it. Both calls get the Factor kind and the factor's IndexInList.
                Standards.enum_PropagateCalcFactor enumerate = Standards.enum_PropagateCalcFactor.Factor;
                sequence.Reverse_metaData_AsUnkown_ForAveragedPeakData_PropagateCalcFactor_Calculations(
                    calcFactor,
                    enumerate,
                    calcFactor.IndexInList);

                calcFactorManager_Step.Set_CalcFactor(gv.FocusedColumn.FieldName, (float)Convert.ToDouble(e.Value));
                if (null != calcFactor)
                {
                    sequence.PropagateCalcFactor_Calculations(
                        calcFactor,
                        enumerate,
                        calcFactor.IndexInList);

                    // The thread only passes the rebind delegate to Threadings.BeginInvoke with
                    // this form, so the grid is rebound later, not inside this validation handler.
                    System.Threading.Thread aThread = new System.Threading.Thread(
                        new System.Threading.ThreadStart(Thread_gridControl_SampleUnknown_CalculationFactors_Manager_RefreshDataSource));
                    aThread.Start();
                }
            }
            else if (gv.FocusedColumn.FieldName == "Name")
            {
                Step aStep = calcFactorManager_Step.step;
                // Uniqueness is checked against the step's own parent StepList; aStep is passed so
                // the check can tell that step apart from the others.
                StepList aStepList = (StepList)aStep.Get_ParentObject("StepList");
                string newName = Convert.ToString(e.Value);
                if (aStepList.CheckExistStepName(aStep, newName, true) == true)
                {
                    e.ErrorText = (String)mainForm.phraseList["Item names have to be unique"];
                    e.Valid = false;
                    return;
                }
                else if (MainForm.ValidFileName(newName) == false)
                {
                    e.ErrorText = mainForm.phraseList["Invalid item name"];
                    e.Valid = false;
                    return;
                }
            }
        }

        public void Thread_gridControl_SampleUnknown_CalculationFactors_Manager_RefreshDataSource()
        {
            Threadings.BeginInvoke(this, gridControl_SampleUnknown_CalculationFactors_Manager_RefreshDataSourceDelegate, new object[] { });
        }

        public void GridControl_StdComponetList_Calculations_RefreshDataSource()
        {
            // Clearing DataSource first makes the grid rebind even though the same list object is
            // assigned again. The layout method then reapplies the visible columns, captions and
            // widths.
            gridControl_SampleUnknown_CalculationFactors_Manager.DataSource = null;
            gridControl_SampleUnknown_CalculationFactors_Manager.DataSource = stdComponet.calcFactorManager_StepList;
            gridControl_SampleUnknown_CalculationFactors_Manager.RefreshDataSource();
            DO_Load_gridControl_SampleUnknown_CalculationFactors_Manager();
        }


        private void simpleButton_OK_Click(object sender, System.EventArgs e)
        {
            // Closes the dialog when it is shown modally; the Closed handler then releases the
            // lists.
            this.DialogResult = DialogResult.OK;
        }

        private void SampleUnknown_CalculationFactors_Manager_Form_Closed(object sender, System.EventArgs e)
        {
            // Dropping every list also means the next full reload finds component 0's list null
            // and deserializes the calculations again.
            for (int i = 0; i < stdComponetList.Count; i++)
            {
                StdComponet aStdComponet = (StdComponet)stdComponetList[i];
                aStdComponet.calcFactorManager_StepList = null;
            }

            // The counterpart of CheckToDeSerializeFromIdle_calculations_All, which is called when
            // the lists are first built.
            sequence.CheckToReleaseLargeArrayForIdle_calculations_All();

        }

        /// <summary>
        /// Opens the factor-list editor modally on the sequence's unknown-sample factor list. This
        /// needs sequence.sequence_Form to be set. Only an OK with memberModified set rebinds the
        /// grid and reapplies the layout, so factor columns and captions follow the edited
        /// calcFactorList_Unknown. The step lists are rebound, not rebuilt.
        /// </summary>
        private void barButtonItem_calcFactorList_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CalcFactorList_Form aCalcFactorList_Form = new CalcFactorList_Form();
            aCalcFactorList_Form.sequence = this.sequence;
            aCalcFactorList_Form.mainForm = this.mainForm;
            aCalcFactorList_Form.sequence_Form = this.sequence.sequence_Form;
            aCalcFactorList_Form.sequence_UserControl = this.sequence.sequence_Form.sequence_UserControl;
            aCalcFactorList_Form.standards = this.sequence.standards;
            aCalcFactorList_Form.calcFactorList = this.sequence.calcFactorList_Unknown;

            if (aCalcFactorList_Form.ShowDialog(this) == DialogResult.OK)
            {
                if (aCalcFactorList_Form.memberModified)
                {
                    gridControl_SampleUnknown_CalculationFactors_Manager.DataSource = null;
                    gridControl_SampleUnknown_CalculationFactors_Manager.DataSource = stdComponet.calcFactorManager_StepList;
                    gridControl_SampleUnknown_CalculationFactors_Manager.RefreshDataSource();
                    DO_Load_gridControl_SampleUnknown_CalculationFactors_Manager();
                }
            }
        }
	}
}
