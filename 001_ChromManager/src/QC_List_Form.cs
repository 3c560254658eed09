/*
 * Shows, in a modal grid dialog, the QC steps of one standard component, gathered for one detector
 * channel across every activated sequence in a list. On load, CheckToReLoad_All deserializes each
 * activated sequence in turn. The first one that has the displayed channel and is not GPC becomes
 * the reference, and each of its standard components collects the steps built from the component
 * of the same name, compared case-insensitively, in every qualifying sequence. Picking a channel
 * in the toolbar reruns the whole gathering, while picking a component only rebinds the grid to
 * that component's list. The assay columns are drawn by hand, and Export Data writes the shown
 * list to a text file.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

using System.Diagnostics;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;

namespace ChromManager
{
    public class QC_List_Form : System.Windows.Forms.Form
    {
        /// <summary>
        /// Supplies the phrases for captions, the font and the system directory, and is handed to
        /// each Sequence built here.
        /// </summary>
        public MainForm mainForm=null;

        /// <summary>
        /// The first qualifying sequence found by CheckToReLoad_All. Once set it is kept, so later
        /// reloads reuse its component list and its detector count for the channel combo.
        /// </summary>
        public Sequence sequence_Referenced=null;
        /// <summary>
        /// Its items are read as TimedStringValue. Only Activated items are used, and each item's
        /// StringValue is passed to Sequence.DeSerialize.
        /// </summary>
        public TimedStringValueList sequenceList=null;
        /// <summary>
        /// Zero-based detector index. The channel combo shows it plus one, so index 0 appears as
        /// "1".
        /// </summary>
        public int displayedChannel=0;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The reference sequence's standard components. Each one owns the qC_List_StepList that
        /// collects steps from all sequences.
        /// </summary>
        public StdComponetList stdComponetList_Referenced=null;
        /// <summary>
        /// The component whose step list is bound to the grid and exported. It stays null until a
        /// reference sequence with at least one component is found.
        /// </summary>
        public StdComponet stdComponet_Referenced=null;
        /// <summary>
        /// Created anew by Update_repositoryItemComboBox_DisplayedChannel and placed in the toolbar
        /// edit item in place of the combo set up in InitializeComponent.
        /// </summary>
        public RepositoryItemComboBox repositoryItemComboBox_DisplayedChannel;
        public RepositoryItemComboBox repositoryItemComboBox_StdComponet;

        /// <summary>
        /// Not read here except to pass it on to ExportData_Txt.
        /// </summary>
        public string upperDataFolder="";
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarStaticItem barStaticItem_DisplayedChannel;
        private DevExpress.XtraBars.BarEditItem barEditItem_DisplayedChannel;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarStaticItem barStaticItem_StdComponet;
        private DevExpress.XtraBars.BarEditItem barEditItem_StdComponet;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ExportData;
        private DevExpress.XtraEditors.SimpleButton simpleButton_OK;

        /// <summary>
        /// While false, CheckToReLoad_All returns at once. Load clears it while the combos are
        /// filled, so the channel handler cannot start a reload then.
        /// </summary>
        public bool enabled_CheckToReLoad_All = true;
        private DevExpress.XtraGrid.GridControl gridControl_QC_List;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView_QC_List;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_OpenData;

        /// <summary>
        /// Only stores the arguments. The sequences are gathered later, when the Load event fires.
        /// </summary>
        public QC_List_Form(MainForm mainForm, string upperDataFolder, TimedStringValueList sequenceList)
        {
            InitializeComponent();

            this.mainForm=mainForm;
            this.upperDataFolder=upperDataFolder;
            this.sequenceList=sequenceList;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
			this.barButtonItem_ExportData = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.gridControl_QC_List = new DevExpress.XtraGrid.GridControl();
			this.gridView_QC_List = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.barButtonItem_OpenData = new DevExpress.XtraBars.BarButtonItem();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_QC_List)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_QC_List)).BeginInit();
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
																				  this.barButtonItem_ExportData,
																				  this.barButtonItem_OpenData});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 7;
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
																							   new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_StdComponet),
																							   new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ExportData)});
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
			this.barEditItem_DisplayedChannel.Caption = "DisplayedChannel";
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
			this.barEditItem_StdComponet.Caption = "StdComponet";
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
			// barButtonItem_ExportData
			// 
			this.barButtonItem_ExportData.Caption = "Export Data";
			this.barButtonItem_ExportData.Id = 4;
			this.barButtonItem_ExportData.Name = "barButtonItem_ExportData";
			this.barButtonItem_ExportData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ExportData_ItemClick);
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(400, 496);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(152, 23);
			this.simpleButton_OK.TabIndex = 14;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// gridControl_QC_List
			// 
			// 
			// gridControl_QC_List.EmbeddedNavigator
			// 
			this.gridControl_QC_List.EmbeddedNavigator.Name = "";
			this.gridControl_QC_List.Location = new System.Drawing.Point(8, 40);
			this.gridControl_QC_List.MainView = this.gridView_QC_List;
			this.gridControl_QC_List.Name = "gridControl_QC_List";
			this.gridControl_QC_List.Size = new System.Drawing.Size(904, 424);
			this.gridControl_QC_List.TabIndex = 13;
			this.gridControl_QC_List.Text = "gridControl1";
			// 
			// gridView_QC_List
			// 
			this.gridView_QC_List.GridControl = this.gridControl_QC_List;
			this.gridView_QC_List.Name = "gridView_QC_List";
			this.gridView_QC_List.OptionsView.ShowGroupPanel = false;
			// 
			// barButtonItem_OpenData
			// 
			this.barButtonItem_OpenData.Caption = "Open Data";
			this.barButtonItem_OpenData.Id = 6;
			this.barButtonItem_OpenData.Name = "barButtonItem_OpenData";
			// 
			// QC_List_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(920, 558);
			this.ControlBox = false;
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.gridControl_QC_List);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "QC_List_Form";
			this.Text = "QC_List_Form";
			this.Load += new System.EventHandler(this.QC_List_Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_QC_List)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_QC_List)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        
        public void CheckToReLoad_All()
        {
            // Load turns this off while it fills the combo boxes.
            if(!enabled_CheckToReLoad_All)
            {
                return;
            }

            
            // A reusable target for DeSerialize. It is replaced only after it has become the
            // reference, so the reference object is never overwritten.
            Sequence sequence_Temp=new Sequence(this.mainForm, Standards.enum_Usage.LCGC);

            if(stdComponetList_Referenced!=null)
            {
                // On a reload, the step lists made by an earlier call are emptied here, so they
                // can be filled again for the current channel. On the first call the reference
                // list is still null and this is skipped.
                for(int II=0; II<stdComponetList_Referenced.Count; II++)
                {
                    if(((StdComponet)stdComponetList_Referenced[II]).qC_List_StepList!=null)
                    {
                        ((StdComponet)stdComponetList_Referenced[II]).qC_List_StepList.Clear();
                    }
                }
            }
            
            TimedStringValue sequence_I;
            for(int I=0; I<sequenceList.Count; I++)
            {
                 sequence_I=(TimedStringValue)sequenceList[I];
                 if(sequence_I.Activated)
                 {	
                    // Runnable-section deserialization is turned off for this read only, and
                    // turned back on on both the failure path and the success path. A sequence
                    // that fails to deserialize is skipped.
                    sequence_Temp.enabled_RunnableSectionList_DeSerialize=false;{
                    if(!sequence_Temp.DeSerialize(sequence_I.StringValue, false))
                    {
                        sequence_Temp.enabled_RunnableSectionList_DeSerialize=true;
                        continue;
                    }}sequence_Temp.enabled_RunnableSectionList_DeSerialize=true;
            

                    // The sequence must have a detector at displayedChannel (for example, channel
                    // index 2 needs at least 3 used detectors), and GPC sequences are excluded.
                    if(
                        displayedChannel<sequence_Temp.usedDetectorList.Count
                        &&
                        sequence_Temp.standards.usage!=Standards.enum_Usage.GPC)
                    { 
                        // Only the first sequence that passes becomes the reference. Later ones
                        // only add steps to its components.
                        if(sequence_Referenced==null)
                        {
                            sequence_Referenced=sequence_Temp;
                            stdComponetList_Referenced=this.sequence_Referenced.standards.stdComponetList;
                            // The first component is shown first. A reference sequence without
                            // standard components leaves it null: there is nothing to list.
                            if(stdComponetList_Referenced.Count>0)
                                stdComponet_Referenced=(StdComponet)stdComponetList_Referenced[0];
                            QC_List_StepList qC_List_StepList_;
                            // Each reference component gets an empty step list: an existing one is
                            // cleared, and a missing one is created for the reference sequence and
                            // the current channel.
                            for(int II=0; II<stdComponetList_Referenced.Count; II++) 
                            {
                                qC_List_StepList_=((StdComponet)stdComponetList_Referenced[II]).qC_List_StepList;

                                if(qC_List_StepList_!=null)
                                {
                                    qC_List_StepList_.Clear();
                                }
                                else
                                {
                                     stdComponetList_Referenced[II].qC_List_StepList
                                         =new QC_List_StepList(null,
                                            sequence_Referenced,
                                             stdComponetList_Referenced[II],
                                            displayedChannel);
                                }
                            }
                        
                        }


                        // Loads the calculation data that the step lists built below rely on. It
                        // is released again once every reference component has been served from
                        // this sequence.
                        sequence_Temp.CheckToDeSerializeFromIdle_calculations_All();
                        

                        // For each reference component, only the first component in this sequence
                        // with the same name, ignoring case, contributes. Reference components
                        // with no match get nothing from this sequence, and components that exist
                        // only in this sequence are ignored.
                        for(int II=0; II<stdComponetList_Referenced.Count; II++) 
                        {
                            StdComponet stdComponet_II=(StdComponet)stdComponetList_Referenced[II];
                            QC_List_StepList qC_List_StepList_II=stdComponet_II.qC_List_StepList;

                            for(int III=0; III<sequence_Temp.standards.stdComponetList.Count; III++)
                            {
                                if(((StdComponet)sequence_Temp.standards.stdComponetList[III]).Name.ToUpper()==stdComponet_II.Name.ToUpper())
                                {
                                    ((StdComponet)sequence_Temp.standards.stdComponetList[III]).calcFactorManager_StepList=new CalcFactorManager_StepList(null, (StdComponet)sequence_Temp.standards.stdComponetList[III], displayedChannel);
                                    // The matching component's CalcFactorManager_StepList has just
                                    // been rebuilt for displayedChannel. Its steps are then
                                    // appended to the reference component's QC list, so each
                                    // qualifying sequence adds its rows in sequenceList order.
                                    qC_List_StepList_II.AppendFrom(((StdComponet)sequence_Temp.standards.stdComponetList[III]).calcFactorManager_StepList);
                                    
                                    break;
                                }
                            }
                        } 

                        sequence_Temp.CheckToReleaseLargeArrayForIdle_calculations_All();

                        // The reference must survive the loop, so the next DeSerialize needs a
                        // fresh Sequence.
                        if(sequence_Temp==sequence_Referenced)
                        {
                            sequence_Temp=new Sequence(this.mainForm, Standards.enum_Usage.LCGC);
                        }
                    }
                 }
            }
            
            // No sequence qualified: there is no reference list to set parents in.
            if(stdComponetList_Referenced!=null)
            {
                // Every reference component has a step list at this point, because each one was
                // cleared or created when the reference was chosen.
                for(int III=0; III<stdComponetList_Referenced.Count; III++) 
                {
                    stdComponetList_Referenced[III].qC_List_StepList.parent=(StdComponet)stdComponetList_Referenced[III];
                }
            }
        }

        
        
        private void QC_List_Form_Load(object sender, System.EventArgs e)
        {
            CheckToReLoad_All();

            // No activated sequence qualified, or the first that did has no standard component, so
            // there is nothing to list: the dialog closes at once.
            if(stdComponet_Referenced==null)
            {
                this.DialogResult=DialogResult.Cancel;
                return;
            }
 

            // The channel combo's change handler calls CheckToReLoad_All. With the flag off, that
            // call returns at once, and the lists just loaded stay as they are.
            enabled_CheckToReLoad_All=false;
            this.Update_repositoryItemComboBox_DisplayedChannel();
            this.Update_repositoryItemComboBox_StdComponet();
            enabled_CheckToReLoad_All=true;
            
            // The grid is bound before its columns are arranged, so the named columns it builds
            // from the list exist when DO_Load_gridControl_QC_List looks them up.
            gridControl_QC_List.DataSource=stdComponet_Referenced.qC_List_StepList;
            DO_Load_gridControl_QC_List();
             
            this.UpdatePhrases();
        }

        public void UpdatePhrases()
        {
            // Every caption is looked up in mainForm.phraseList by its key, so the dialog follows
            // the current language.
            this.Text=mainForm.phraseList["QC_List_Over_Sequences"];
 

            this.barStaticItem_DisplayedChannel.Caption=mainForm.phraseList["Displayed Channel"];
            this.barStaticItem_DisplayedChannel.UseOwnFont=true;
            this.barStaticItem_DisplayedChannel.OwnFont=(Font)mainForm.UsedFont;

            this.barStaticItem_StdComponet.Caption=mainForm.phraseList["Standard Component"];
            this.barStaticItem_StdComponet.UseOwnFont=true;
            this.barStaticItem_StdComponet.OwnFont=(Font)mainForm.UsedFont;
 
            this.barButtonItem_ExportData.Caption=mainForm.phraseList["Export Data"];
            this.barButtonItem_ExportData.UseOwnFont=true;
            this.barButtonItem_ExportData.OwnFont=(Font)mainForm.UsedFont;
        }
 

        
        public void DO_Load_gridControl_QC_List()
        {
            // gridView_QC_List
            this.gridView_QC_List.OptionsCustomization.AllowSort=false;

            gridView_QC_List.OptionsSelection.MultiSelect = false;
 
            gridView_QC_List.OptionsView.ColumnAutoWidth=false;
            gridView_QC_List.OptionsView.ShowGroupPanel = false;

            // Every generated column is hidden first, and then only the five named columns are
            // shown, in the order of their VisibleIndex values 0 to 4.
            for(int I=0; I<gridView_QC_List.Columns.Count; I++)
            {
               gridView_QC_List.Columns[I].VisibleIndex=-1;
            }

            // Each column looked up by name here must exist among the grid's columns, or the
            // property access on the missing column fails.
            gridView_QC_List.Columns["IndexInList_1_Based"].VisibleIndex=0;
            gridView_QC_List.Columns["IndexInList_1_Based"].Width=40;
            gridView_QC_List.Columns["IndexInList_1_Based"].Caption=mainForm.phraseList["#"];
            gridView_QC_List.Columns["IndexInList_1_Based"].Options|=ColumnOptions.ShowInCustomizationForm;
            gridView_QC_List.Columns["IndexInList_1_Based"].Fixed=FixedStyle.Left;


            gridView_QC_List.Columns["Name"].VisibleIndex=1;
            gridView_QC_List.Columns["Name"].Width=100;
            gridView_QC_List.Columns["Name"].Caption=mainForm.phraseList["Name"];
            gridView_QC_List.Columns["Name"].Options|=ColumnOptions.ShowInCustomizationForm;
            gridView_QC_List.Columns["Name"].Fixed=FixedStyle.Left;
            
            gridView_QC_List.Columns["RunDateTime"].VisibleIndex=2;
            gridView_QC_List.Columns["RunDateTime"].Width=60;
            gridView_QC_List.Columns["RunDateTime"].Caption=mainForm.phraseList["Run Date Time"];
            gridView_QC_List.Columns["RunDateTime"].Options|=ColumnOptions.ShowInCustomizationForm;

            gridView_QC_List.Columns["Assay_ByArea_Averaged"].VisibleIndex=3;
            gridView_QC_List.Columns["Assay_ByArea_Averaged"].Width=60;
            gridView_QC_List.Columns["Assay_ByArea_Averaged"].Caption=mainForm.phraseList["Assay Averaged(ByArea)"];
            gridView_QC_List.Columns["Assay_ByArea_Averaged"].Options|=ColumnOptions.ShowInCustomizationForm;

            gridView_QC_List.Columns["Assay_ByHeight_Averaged"].VisibleIndex=4;
            gridView_QC_List.Columns["Assay_ByHeight_Averaged"].Width=60;
            gridView_QC_List.Columns["Assay_ByHeight_Averaged"].Caption=mainForm.phraseList["Assay Averaged(ByHeight)"];
            gridView_QC_List.Columns["Assay_ByHeight_Averaged"].Options|=ColumnOptions.ShowInCustomizationForm;


            // These widths are set again and win over the widths set above: the columns end up 40,
            // 280, 180, 180 and 180 wide.
            this.gridView_QC_List.Columns["IndexInList_1_Based"].Width=40;
            this.gridView_QC_List.Columns["Name"].Width=280;
            this.gridView_QC_List.Columns["RunDateTime"].Width=180;
            this.gridView_QC_List.Columns["Assay_ByArea_Averaged"].Width=180;
            this.gridView_QC_List.Columns["Assay_ByHeight_Averaged"].Width=180;

            // This handler is added each time the method runs. Load calls it only once.
            gridView_QC_List.CustomDrawCell+=new RowCellCustomDrawEventHandler(gridView_QC_List_CustomDrawCell);
        }

        private void simpleButton_OK_Click(object sender, System.EventArgs e)
        {
            this.DialogResult=DialogResult.OK;
        }

        

        public void Update_repositoryItemComboBox_DisplayedChannel()
        {
            this.repositoryItemComboBox_DisplayedChannel=new RepositoryItemComboBox();

            // Offers one entry per used detector of the reference sequence, as the strings "1" to
            // "n".
            for(int I=0; I<sequence_Referenced.usedDetectorList.Count; I++)
            {
                repositoryItemComboBox_DisplayedChannel.Items.Add((I+1).ToString());
            }

            repositoryItemComboBox_DisplayedChannel.AutoHeight = false;
            repositoryItemComboBox_DisplayedChannel.Name = "repositoryItemComboBox_DisplayedChannel";
 
            barEditItem_DisplayedChannel.Edit=repositoryItemComboBox_DisplayedChannel;

            // The value is an int, while the items are strings. The change handler compares the
            // two through Convert.ToInt32.
            barEditItem_DisplayedChannel.EditValue=(displayedChannel+1);

        }

        private void barEditItem_DisplayedChannel_EditValueChanged(object sender, System.EventArgs e)
        {
            // Text that is not a number, or a number that is not in the list, puts back the
            // previous channel. The value put back is valid, so a re-entry into this handler
            // passes both checks.
            bool bool_Int32=true;
            try
            {
                Convert.ToInt32(barEditItem_DisplayedChannel.EditValue);
            }
            catch
            {
                bool_Int32=false;
            }

            bool bool_ListContainsSelected=false;
            if(bool_Int32)
            {
                for(int I=0; I<repositoryItemComboBox_DisplayedChannel.Items.Count; I++)
                {
                    if(Convert.ToInt32(repositoryItemComboBox_DisplayedChannel.Items[I])==Convert.ToInt32(barEditItem_DisplayedChannel.EditValue))
                    {
                        bool_ListContainsSelected=true;
                    }
                }
            }
            
            if(!bool_Int32||!bool_ListContainsSelected)
            {
                barEditItem_DisplayedChannel.EditValue=(displayedChannel+1);
            }

 
            // A choice of "2" gives displayedChannel 1. CheckToReLoad_All then rebuilds every
            // component's step list for that channel.
            displayedChannel=Convert.ToInt32(barEditItem_DisplayedChannel.EditValue)-1;
            CheckToReLoad_All();
            // The reload refills the same list object. Setting the data source to null first makes
            // the grid bind again and pick up the new rows.
            this.gridControl_QC_List.DataSource=null;
            this.gridControl_QC_List.DataSource=stdComponet_Referenced.qC_List_StepList;
            this.gridControl_QC_List.RefreshDataSource();
        }

        public void Update_repositoryItemComboBox_StdComponet()
        {
            this.repositoryItemComboBox_StdComponet=new RepositoryItemComboBox();

            // Offers the names of the reference components, in list order.
            for(int I=0; I<stdComponetList_Referenced.Count; I++)
            {
                repositoryItemComboBox_StdComponet.Items.Add(((StdComponet)stdComponetList_Referenced[I]).Name.ToString());
            }

            repositoryItemComboBox_StdComponet.AutoHeight = false;
            repositoryItemComboBox_StdComponet.Name = "repositoryItemComboBox_StdComponet";
 
            barEditItem_StdComponet.Edit=repositoryItemComboBox_StdComponet;

            barEditItem_StdComponet.EditValue=(stdComponet_Referenced.Name);
        }

        private void barEditItem_StdComponet_EditValueChanged(object sender, System.EventArgs e)
        {
            bool bool_ListContainsSelected=false;

            // A name that is not in the list puts back the current component's name.
            for(int I=0; I<repositoryItemComboBox_StdComponet.Items.Count; I++)
            {
                if(Convert.ToString(repositoryItemComboBox_StdComponet.Items[I])==Convert.ToString(barEditItem_StdComponet.EditValue))
                {
                   bool_ListContainsSelected=true;
                }
            }


            if(!bool_ListContainsSelected)
            {
                barEditItem_StdComponet.EditValue=(stdComponet_Referenced.Name);
            }
 
            // Looks up the component by its name, through the string indexer of the standard
            // component list.
            stdComponet_Referenced=(StdComponet)stdComponetList_Referenced[Convert.ToString(barEditItem_StdComponet.EditValue)];

            this.gridControl_QC_List.DataSource=null;
            this.gridControl_QC_List.DataSource=stdComponet_Referenced.qC_List_StepList;
            this.gridControl_QC_List.RefreshDataSource();
        }

        
        private void gridView_QC_List_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e) 
        {
            GridView gridView=(GridView)sender;
            // Uses the row handle as the list index. This relies on sorting and grouping being off
            // in the view.
            QC_List_Step qC_List_Step=(QC_List_Step)stdComponet_Referenced.qC_List_StepList[e.RowHandle];
            

            this.gridControl_QC_List.DataSource=this.stdComponet_Referenced.qC_List_StepList;


            string text="";

            // Only the two assay columns are drawn here, rounded to 5 decimals, so 12.3456789
            // shows as "12.34568". All other cells are left to the grid's default drawing.
            if(e.Column.FieldName=="Assay_ByArea_Averaged") 
            {
                text=Convert.ToString(Math.Round(qC_List_Step.Assay_ByArea_Averaged, 5));
                e.Handled = true;
            }
            else if(e.Column.FieldName=="Assay_ByHeight_Averaged")
            {
                text=Convert.ToString(Math.Round(qC_List_Step.Assay_ByHeight_Averaged, 5));
                e.Handled = true;
            }
            else 
            {
                e.Handled = false;
            }
       

            if(e.Handled)
            {
                // The text is drawn right-aligned: its measured width is taken away from the
                // cell's right edge.
                Font font=GraphicRelateds.GetFont(e.Graphics, e.Bounds, text, 2, mainForm.UsedFont);
                SizeF sizef= e.Graphics.MeasureString(text, font);
                
                PointF point;
                point=new PointF(e.Bounds.Right-sizef.Width, e.Bounds.Top);



                e.Graphics.DrawString(text, font, new SolidBrush(Color.Black), point);

            }
        }

        private void barButtonItem_ExportData_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog saveFileDialog=new SaveFileDialog();
            saveFileDialog.DefaultExt="txt";
            saveFileDialog.InitialDirectory=mainForm.systemDirectory+"\\ExportedRawDataFiles_TXT";
            saveFileDialog.Title=mainForm.phraseList["Please keyin or select a text file(ASCII file) name to save data"];
            // Nothing is written if the dialog is cancelled. On OK, the current component's list
            // is written as ASCII with the channel as a one-based number, and the file is then
            // opened with its associated program.
            if(saveFileDialog.ShowDialog(this)==DialogResult.OK)
            {
                this.stdComponet_Referenced.qC_List_StepList.ExportData_Txt(mainForm, saveFileDialog.FileName, upperDataFolder, this.displayedChannel+1, GenericIOs.enum_FileFormats.ASCII);

                GenericIOs.OpenWithAssociatedProgram(saveFileDialog.FileName);
            }
            saveFileDialog.Dispose();
        }
    }
}
