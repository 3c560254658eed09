/*
 * Hosts a time-program view that shows one tabbed dock panel per detector, each filled with a
 * Detector_UserControl, under a toolbar whose combo box switches the runnable section shown by the
 * owning SampleRun_Form. The second constructor resolves the main form, sequence and sample run
 * from the time program's parents. The Load handler, which runs once, builds the combo box,
 * creates every panel and then every child control, and picks the first tab. Size changes of this
 * control relay through Do_SizeChanged, which stretches the tab container, or the single panel,
 * below the toolbar.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraVerticalGrid;
using Microsoft.Win32;

namespace ChromManager {
	/// <summary>
	/// Summary description for GUI_TimeProgram_UserControl.
	/// </summary>
	public class GUI_TimeProgram_UserControl : System.Windows.Forms.UserControl {
        public Sequence sequence = null;
        public SampleRun sampleRun = null;
        public GUI_TimeProgram gUI_TimeProgram = null;
        public MainForm mainForm = null;
        public SampleRun_Form sampleRun_Form = null;
        /// <summary>
        /// Dock manager that owns the detector panels; both constructors create it, but its Form is
        /// only assigned in the Load handler, so panels can be added only after Load starts.
        /// </summary>
        public DockManager dm;


        public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
        private DevExpress.XtraBars.Docking.DockPanel dockPanel_AllCurves = null;
        private DevExpress.XtraBars.Docking.DockPanel dockPanel_CE_HV_GradientSettings = null;
        private DevExpress.XtraBars.Docking.DockPanel dockPanel_Pump_GradientSettings = null;

        /// <summary>
        /// Starts at -1 and AddPanel increments it once per panel, so after creating n panels it
        /// holds n - 1, the index of the newest panel.
        /// </summary>
        public int createdDockPanelCount = -1;

		/// <summary> 
		/// 必须的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public GUI_TimeProgram_UserControl() {
			InitializeComponent();
            dm = new DockManager();
		}

        /// <summary>
        /// Every later step reads mainForm, sequence and sampleRun, so the time program must be
        /// able to resolve its MainForm, Sequence and SampleRun parents.
        /// </summary>
        public GUI_TimeProgram_UserControl(GUI_TimeProgram gUI_TimeProgram, SampleRun_Form sampleRun_Form) {
            InitializeComponent();

            this.gUI_TimeProgram = gUI_TimeProgram;
            this.sampleRun_Form = sampleRun_Form;
            mainForm = (MainForm)this.gUI_TimeProgram.Get_ParentObject("MainForm"); ;
            sequence = (Sequence)this.gUI_TimeProgram.Get_ParentObject("Sequence");
            sampleRun = (SampleRun)this.gUI_TimeProgram.Get_ParentObject("SampleRun");

            dm = new DockManager();
        }

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent() {
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barEditItem_Displayed_RunnableSection = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barEditItem_Descriptions = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemTextEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemImageComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barButtonItem_test = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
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
            this.barEditItem_Displayed_RunnableSection,
            this.barEditItem_Descriptions,
            this.barButtonItem_test
		    });
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 8;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemImageComboBox1,
            this.repositoryItemTextEdit2,
            this.repositoryItemTextEdit3,
            this.repositoryItemComboBox1,
            this.repositoryItemTextEdit4});
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barEditItem_Displayed_RunnableSection, "", false, true, true, 159),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barEditItem_Descriptions, "", false, true, true, 293),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_test)
            });
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // barEditItem_Displayed_RunnableSection
            // 
            this.barEditItem_Displayed_RunnableSection.Caption = "barEditItem1";
            this.barEditItem_Displayed_RunnableSection.Edit = this.repositoryItemComboBox1;
            this.barEditItem_Displayed_RunnableSection.Id = 4;
            this.barEditItem_Displayed_RunnableSection.Name = "barEditItem_Displayed_RunnableSection";
            this.barEditItem_Displayed_RunnableSection.EditValueChanged += new System.EventHandler(this.barEditItem_Displayed_RunnableSection_EditValueChanged);
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // barEditItem_Descriptions
            // 
            this.barEditItem_Descriptions.Caption = "Descriptions";
            this.barEditItem_Descriptions.Edit = this.repositoryItemTextEdit4;
            this.barEditItem_Descriptions.EditValue = "Descriptions";
            this.barEditItem_Descriptions.Id = 6;
            this.barEditItem_Descriptions.Name = "barEditItem_Descriptions";
            this.barEditItem_Descriptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barEditItem_Descriptions_ItemClick);
            // 
            // repositoryItemTextEdit4
            // 
            this.repositoryItemTextEdit4.AutoHeight = false;
            this.repositoryItemTextEdit4.Name = "repositoryItemTextEdit4";
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemImageComboBox1
            // 
            this.repositoryItemImageComboBox1.AutoHeight = false;
            this.repositoryItemImageComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageComboBox1.Name = "repositoryItemImageComboBox1";
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.AutoHeight = false;
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // repositoryItemTextEdit3
            // 
            this.repositoryItemTextEdit3.AutoHeight = false;
            this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
            // 
            // barButtonItem_test
            // 
            this.barButtonItem_test.Caption = "test";
            this.barButtonItem_test.Id = 7;
            this.barButtonItem_test.Name = "barButtonItem_test";
            this.barButtonItem_test.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItem_test.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_test_ItemClick);
            // 
            // GUI_TimeProgram_UserControl
            // 
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "GUI_TimeProgram_UserControl";
            this.Size = new System.Drawing.Size(568, 344);
            this.Load += new System.EventHandler(this.GUI_TimeProgram_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.GUI_TimeProgram_UserControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
            this.ResumeLayout(false);

		}
        #endregion

        private DevExpress.XtraBars.BarManager barManager1;
        public DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Displayed_RunnableSection;
        private DevExpress.XtraBars.BarEditItem barEditItem_Displayed_RunnableSection;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
       
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
        
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit4;
        private DevExpress.XtraBars.BarEditItem barEditItem_Descriptions;
        

        private DevExpress.XtraBars.BarButtonItem barButtonItem_test;
        
        /// <summary>
        /// Guards the Load handler so panels and event subscriptions are created only once, even if
        /// Load is raised again.
        /// </summary>
        public bool loaded = false;
        public ArrayList dockPanels = new ArrayList();
        /// <summary>
        /// The first panel created; it is the layout target in Do_SizeChanged until a second panel
        /// exists.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockPanel firstDockPanel = null;
        /// <summary>
        /// Parent panel produced when the second panel is docked as a tab onto firstDockPanel; all
        /// later panels are docked into it, and once set it replaces firstDockPanel as the layout
        /// target.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockPanel tab_Container = null;
        public ArrayList userControls = new ArrayList();
        public void On_SizeChanged_sampleRun_Form(object sender, EventArgs e) {
            // While the form is minimized the size is left unchanged, so restoring keeps the last
            // layout.
            if (sampleRun_Form.WindowState == FormWindowState.Minimized) {
                return;
            }
            this.Size = new System.Drawing.Size(sampleRun_Form.ClientSize.Width,
                                                sampleRun_Form.ClientSize.Height);

        }
        public void GUI_TimeProgram_UserControl_Load(object sender, System.EventArgs e) {
            if (this.loaded == true) {
                return;
            }
            this.loaded = true;
            this.bar1.Appearance.BackColor = Color.LightGray;
            this.bar1.Appearance.BackColor2 = Color.LightGray;
            
            repositoryItemComboBox_Displayed_RunnableSection = sampleRun.Create_RepositoryItemComboBox_Displayed_RunnableSection();
            this.barEditItem_Displayed_RunnableSection.Edit = repositoryItemComboBox_Displayed_RunnableSection;
            // Preselects the combo item whose index matches this time program's position in
            // runnableSectionList; the program must be in that list, and the combo items must
            // share its order.
            this.barEditItem_Displayed_RunnableSection.EditValue = this.repositoryItemComboBox_Displayed_RunnableSection.Items[this.sampleRun.runnableSectionList.IndexOf(this.gUI_TimeProgram)];

            this.dm.Form = this;
            // All panels are created before any child control is added, so the tab container and
            // sizes are settled first.
            for (int i = 0; i < gUI_TimeProgram.detectorDataList.Count; i++) {
                string text = mainForm.phraseList["Detector"] + ": " + (i + 1).ToString();
                DevExpress.XtraBars.Docking.DockPanel newPanel = AddPanel(text, gUI_TimeProgram.detectorDataList[i]);
                dockPanels.Add(newPanel);
            }
            for (int j = 0; j < gUI_TimeProgram.detectorDataList.Count; j++) {
                AddPanel_UserControl((DevExpress.XtraBars.Docking.DockPanel)dockPanels[j], gUI_TimeProgram.detectorDataList[j]);
            }
            // Activating every later panel and then panel 0 leaves the first detector as the
            // selected tab; the child controls are already subscribed to ActivePanelChanged by
            // now, so they see these changes.
            for (int i = 1; i < gUI_TimeProgram.detectorDataList.Count; i++) {
                dm.ActivePanel = (DevExpress.XtraBars.Docking.DockPanel)dockPanels[i];
            }
            for (int i = 0; i < 1; i++) {
                dm.ActivePanel = (DevExpress.XtraBars.Docking.DockPanel)dockPanels[i];
            }

            // Registers for the form's load callback so the layout can be corrected once the host
            // form has loaded.
            sampleRun_Form.sampleRun_Form_Load_Delegate += new SampleRun_Form.SampleRun_Form_Load_Delegate(SampleRun_Form_Load);
        }

        public void SampleRun_Form_Load() {
            // With more than two detectors the control is resized one pixel smaller than the
            // form's client area, which raises SizeChanged and runs the layout again.
            if (this.PanelCount > 2)
            {
                this.Size = new System.Drawing.Size(sampleRun_Form.ClientSize.Width - 1,
                                                     sampleRun_Form.ClientSize.Height - 1);
            }
        }
        private void barEditItem_Displayed_RunnableSection_EditValueChanged(object sender, System.EventArgs e) {
            // Combo items and runnableSectionList are matched by position; == on object compares
            // references, so only the exact item instance from the combo matches.
            for (int i = 0; i < this.repositoryItemComboBox_Displayed_RunnableSection.Items.Count; i++) {
                if (this.barEditItem_Displayed_RunnableSection.EditValue == this.repositoryItemComboBox_Displayed_RunnableSection.Items[i]) {
                    // Choosing the section already displayed does nothing; any other choice asks
                    // the form to reload with that section.
                    if (this.sampleRun.runnableSectionList[i] == this.sampleRun_Form.displayed_RunnableSection) {
                        return;
                    } else {
                        this.sampleRun_Form.ReLoad_displayed_RunnableSection((RunnableSection)this.sampleRun.runnableSectionList[i]);
                        return;
                    }
                }
            }
        }
        private void GUI_TimeProgram_UserControl_SizeChanged(object sender, System.EventArgs e) {
            Do_SizeChanged();
        }

        /// <summary>
        /// Places the tab container, or the lone first panel, just below the toolbar and fills the
        /// rest; for example a 344-pixel-high client with a 24-pixel toolbar gives top 24 and
        /// height 320.
        /// </summary>
        private void Do_SizeChanged() {
            int rc_HeightTop = barDockControlTop.Size.Height;
            if (tab_Container != null) {
                tab_Container.Location = new System.Drawing.Point(0, rc_HeightTop);
                tab_Container.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height - rc_HeightTop);
            }
            else if (firstDockPanel != null) {
                firstDockPanel.Location = new System.Drawing.Point(0, rc_HeightTop);
                firstDockPanel.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height - rc_HeightTop);

            }
        }

        public void On_ClosingPanel(object sender, DevExpress.XtraBars.Docking.DockPanelCancelEventArgs e) {
            // Every close request is cancelled, so detector panels cannot be closed by the user.
            e.Cancel = true;
        }

        public void On_ClosedPanel(object sender, DevExpress.XtraBars.Docking.DockPanelEventArgs e) {

        }

        /// <summary>
        /// Counts the detectors, not the panels created so far, so AddPanel sizes each panel for
        /// the final panel count even while panels are still being added.
        /// </summary>
        public int PanelCount {
            get {
                int num = gUI_TimeProgram.detectorDataList.Count;
                return num;
            }
        }

        /// <summary>
        /// Creates a docked panel and makes it a tab: the first call keeps it as firstDockPanel,
        /// the second docks it onto that panel and keeps the resulting parent as tab_Container, and
        /// later calls dock into tab_Container.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockPanel AddPanel(string text, object obj) {
            DevExpress.XtraBars.Docking.DockPanel newPanel = null;
            newPanel = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);

            if (this.firstDockPanel == null) {
                this.firstDockPanel = newPanel;
                firstDockPanel.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Top;
            }
            else if (tab_Container != null) {
                newPanel.DockAsTab(tab_Container); 
            }
            else {
                newPanel.DockAsTab(firstDockPanel);
                tab_Container = newPanel.ParentPanel;

                // The container gets the same locked-down options as each panel, so it cannot be
                // floated, maximized or closed.
                tab_Container.Options.ShowAutoHideButton = false;
                tab_Container.Options.ShowAutoHideButton = false;
                tab_Container.Options.AllowFloating = false;
                tab_Container.Options.AllowDockFill = false;
                tab_Container.Options.ShowMaximizeButton = false;
                tab_Container.Options.ShowCloseButton = false;
            }

            newPanel.Name = text;
            newPanel.Options.ShowAutoHideButton = false;
            newPanel.Options.ShowAutoHideButton = false;
            newPanel.Options.AllowFloating = false;
            newPanel.Options.AllowDockFill = false;
            newPanel.Options.ShowMaximizeButton = false;
            newPanel.Options.ShowCloseButton = false;
            
            
            createdDockPanelCount++;

            int rc_heightTop = barDockControlTop.Size.Height;

            if (PanelCount == 1)
            {
                newPanel.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
            }
            else if (PanelCount == 2)
            {
                newPanel.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
            }
            else if (PanelCount > 2)
            {
                // With more than two panels the panel is made taller than the client by twice the
                // toolbar height; for example a 300-pixel client and a 24-pixel toolbar give 348.
                newPanel.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height + 2 * rc_heightTop);
            }
            newPanel.Tag = obj;

            System.Type objType = obj.GetType();
            // Sets the object's LinkedDockPanel property through reflection; the object's type
            // must have a settable property of that name, or InvokeMember throws.
            objType.InvokeMember("LinkedDockPanel", BindingFlags.SetProperty, null, obj, new object[] { newPanel });
            newPanel.Text = text;
            newPanel.TabText = text;

            return newPanel;
        }

        /// <summary>
        /// Only DetectorData objects get a child control; for any other type the panel stays empty
        /// and nothing is added to userControls.
        /// </summary>
        public void AddPanel_UserControl(DevExpress.XtraBars.Docking.DockPanel newPanel, object obj) {
            System.Type objType = obj.GetType();
            
            if (objType.Name == "DetectorData") {
                DetectorData detectorData = (DetectorData)obj;
                Detector_UserControl detector_UserControl = new Detector_UserControl();
                detector_UserControl.Location = new System.Drawing.Point(0, 0);
                
                int rc_heightTop = barDockControlTop.Size.Height;

                // The child is shortened by the toolbar height twice, once, or not at all for one,
                // two or more panels; for example a 300-pixel panel with a 24-pixel toolbar gives
                // 252, 276 or 300.
                if (PanelCount == 1)
                {
                    detector_UserControl.Size = new System.Drawing.Size(newPanel.ClientSize.Width, newPanel.ClientSize.Height - 2 * rc_heightTop);
                }
                else if (PanelCount == 2)
                {
                    detector_UserControl.Size = new System.Drawing.Size(newPanel.ClientSize.Width, newPanel.ClientSize.Height - rc_heightTop);
                }
                else if (PanelCount > 2)
                {
                    detector_UserControl.Size = new System.Drawing.Size(newPanel.ClientSize.Width, newPanel.ClientSize.Height);
                }
                detector_UserControl.Name = "Detector_UserControl";
                // The child receives this control and all shared context objects so it can reach
                // the sample run and the form on its own.
                detector_UserControl.dockPanel = newPanel;
                detector_UserControl.mainForm = mainForm;
                detector_UserControl.sampleRun_Form = this.sampleRun_Form;
                detector_UserControl.gUI_TimeProgram_UserControl = this;
                detector_UserControl.sequence = sequence;
                detector_UserControl.sampleRun = sampleRun;
                detector_UserControl.gUI_TimeProgram = gUI_TimeProgram;
                detector_UserControl.detectorData = detectorData;
                
                // The child follows its own panel's resizes and every active-panel change in the
                // shared dock manager.
                newPanel.SizeChanged += new System.EventHandler(detector_UserControl.On_SizeChanged_DockPanel);
                this.dm.ActivePanelChanged += new ActivePanelChangedEventHandler(detector_UserControl.dm_ActivePanelChanged_GUI_TimeProgram_UserControl);
                newPanel.ControlContainer.Controls.Add(detector_UserControl);

                userControls.Add(detector_UserControl);
            }
        }

        private void barEditItem_Descriptions_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            
        }

        /// <summary>
        /// Hidden toolbar action that splits the first detector control in half, with the curve
        /// panel on top and the parent of the PRCS panel below; for example a 400-pixel-high
        /// control gives two 200-pixel halves, the lower one starting at 200. It needs at least one
        /// entry in userControls.
        /// </summary>
        private void barButtonItem_test_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            Detector_UserControl detector_UserControl = (Detector_UserControl)userControls[0];
            detector_UserControl.dockPanel_DetectorCurve.Size = new System.Drawing.Size(detector_UserControl.ClientSize.Width,
                                                                                        detector_UserControl.ClientSize.Height / 2);
            detector_UserControl.dockPanel_DetectorCurve.Location = new System.Drawing.Point(0,
                                                                                             0);

            detector_UserControl.dockPanel_PRCS.ParentPanel.Size = new System.Drawing.Size(detector_UserControl.ClientSize.Width,
                                                                                                 detector_UserControl.ClientSize.Height / 2);
                                                                                        
            detector_UserControl.dockPanel_PRCS.ParentPanel.Location = new System.Drawing.Point(0,
                                                                                             detector_UserControl.ClientSize.Height / 2);
        }
   
	}
}
