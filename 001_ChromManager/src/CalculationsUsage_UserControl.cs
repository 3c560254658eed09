/*
 * Shows and edits the calculation usage, Standard or Unknown, for the sample step under the mouse,
 * and writes a chosen usage to every step selected on the current sample plate. UpdateControls
 * loads the hovered step's calculations and shows its usage with validation switched off, so that
 * display does not count as an edit. A user selection runs SelectedIndexChanged, which clears the
 * pending flag and forces Validating and then Validated. Validated applies the value through
 * Set_Usage_calculations_SelectedSteps and refreshes the sibling views on sequence_UserControl.
 * The owner must set mainForm, sequence and sequence_UserControl before Load, because DoLoad and
 * the handlers read them without null checks.
 */
namespace ChromManager
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Collections;
	using DevExpress.XtraBars.Docking ;

	/// <summary>
	/// Summary description for CalculationsUsage_UserControl.
	/// </summary>
	public class CalculationsUsage_UserControl : UserControl
	{
		#region Windows 表單設計工具所產生的變數
		#region DevExpress 的 元件部分

		public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Usage;

		#endregion
		#region 標頭文字 元件 label 部分

		public System.Windows.Forms.Label label_Usage;
		#endregion
		#region label 及 combo box 的 LocationRatio rectangleF 

		/// <summary>
		/// Position and size of each child as fractions of the control's design size. They are
		/// filled once in the constructor and read by SetLocationRectangle on every resize.
		/// </summary>
		public RectangleF label_Usage_LocationRatio;
		public RectangleF comboBoxEdit_Usage_LocationRatio;
		#endregion
		#endregion

		#region 當有 SizeChanged, 而需要自動調整表單內某些物件的位置時, 會使用到下面的 執行檔參數

		public bool loaded = false;
		#endregion
		

		public Sequence sequence = null ;
		public StepList stepList = null ;
		public SamplePlate samplePlate = null ;
		public Standards standards = null;

		public MainForm mainForm = null ;
		public Sequence_Form sequence_Form = null ;
		public Sequence_UserControl sequence_UserControl = null ;
		public DockPanel dockPanel = null ;
		/// <summary>
		/// False while a selection change waits to be applied, which lets the Validating and
		/// Validated guards pass even when the combo box has no focus. It is set back to true only
		/// after Validated has written the value to at least one selected step.
		/// </summary>
		public bool comboBoxEdit_Usage_SelectedIndexChanged_Validated = true;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The hovered Sample and its calculations, as set by UpdateControls. Both are null when
		/// the hovered step is not an existing Sample, and Validating then accepts any value.
		/// </summary>
		public Sample sample = null;
		public Calculations calculations = null ;

		/// <summary>
		/// The ratios must be taken right after InitializeComponent, while the children still hold
		/// their designer positions inside the 680 by 248 design size, before any resize moves
		/// them.
		/// </summary>
		public CalculationsUsage_UserControl()
		{
			#region 一定需在 this 的 InitializeComponent 初使化表單及其元件 之後, 才可加上新成立的元件
			//  Windows 表單設計工具所需要的呼叫
			InitializeComponent();
			#endregion

			// 以下呼叫 GetLocationRatio_RectangleF_DesignTime 取得各元件的 LocationRatio rectangleF
			#region 以下呼叫 GetLocationRatio_RectangleF_DesignTime 取得各元件的 LocationRatio rectangleF

			GetLocationRatio_RectangleF_DesignTime();
			#endregion
		}

		#region Dispose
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
		#endregion

		#region Component Designer generated code
		
		#region 以下爲系統自行產生部分

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBoxEdit_Usage = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_Usage = new System.Windows.Forms.Label();
			#region 這裏開始始化設定各種元件以及表單物件本身

			this.comboBoxEdit_Usage.Properties.BeginInit();
			this.SuspendLayout();

//-----------------------------------------
// 以下為 comboBoxEdit 
//-----------------------------------------

			this.comboBoxEdit_Usage.EditValue = "Usage";
			this.comboBoxEdit_Usage.Location = new System.Drawing.Point(96, 16);
			this.comboBoxEdit_Usage.Name = "comboBoxEdit_Usage";
			this.comboBoxEdit_Usage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_Usage.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
			this.comboBoxEdit_Usage.Size = new System.Drawing.Size(136, 21);
			this.comboBoxEdit_Usage.TabIndex = 55;
			this.comboBoxEdit_Usage.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_Usage_Validating);
			this.comboBoxEdit_Usage.Validated += new System.EventHandler(this.comboBoxEdit_Usage_Validated);
			this.comboBoxEdit_Usage.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_Usage_SelectedIndexChanged);
			this.comboBoxEdit_Usage.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_Usage_KeyUp);

//-----------------------------------------
// 以下為 label 
//-----------------------------------------

			// 
			// label_Usage
			// 
			this.label_Usage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_Usage.Location = new System.Drawing.Point(8, 16);
			this.label_Usage.Name = "label_Usage";
			this.label_Usage.Size = new System.Drawing.Size(88, 16);
			this.label_Usage.TabIndex = 54;
			this.label_Usage.Text = "Usage :";
			this.label_Usage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.Controls.Add(this.comboBoxEdit_Usage);
			this.Controls.Add(this.label_Usage);

//-----------------------------------------
// 以下為 UserControl 本身
//-----------------------------------------

			// 
			// CalculationsUsage_UserControl
			// 
			this.Name = "CalculationsUsage_UserControl";
			this.Size = new System.Drawing.Size(680, 248);
			this.Load += new System.EventHandler(this.CalculationsUsage_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.CalculationsUsage_UserControl_SizeChanged);
			this.comboBoxEdit_Usage.Properties.EndInit();
			this.ResumeLayout(false);
			#endregion
		}
		
		#endregion
		#endregion
		private void CalculationsUsage_UserControl_Load(object sender, System.EventArgs e)
		{
			#region 呼叫 DoLoad 以完成此表單之初使化工作
			DoLoad();
			#endregion
		}

		#region 所有用程式自行設定的其他函式
		#region 初使化 DoLoad
		/// <summary>
		/// Adds the two choices in the order Standard, Unknown, using phrases from mainForm. While
		/// calculations is still null, the designer text stays in the box until UpdateControls
		/// writes a usage.
		/// </summary>
		public void DoLoad()
		{
			#region 把所有該填入資料的東東填入

			// 設定各種 phrase
			comboBoxEdit_Usage.Properties.Items.Add(mainForm.phraseList.GetPhrase_enum_Usage_Calculations(Calculations.enum_Usage.Standard));
			comboBoxEdit_Usage.Properties.Items.Add(mainForm.phraseList.GetPhrase_enum_Usage_Calculations(Calculations.enum_Usage.Unknown));

			UpdatePhrases();

			if (calculations != null)
			{
				comboBoxEdit_Usage.EditValue = calculations.Usage ;
			}
			#endregion
		
		}
		#endregion
		#endregion
		public void On_SizeChanged_DockPanel(object sender, EventArgs e)
		{
			// Calculations_UserControl subscribes this to its dock panel's SizeChanged, so this
			// control keeps filling that panel's client area.
			this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
		}
		#region 使用各元件時, 要使用程式去設定其相關參考大小為原表單之位置比例, 及 UpdatePhrases 去即時改變語文　

		#region 即時 UpdatePhrases 各元件

		public void UpdatePhrases()
		{
			Graphics g = this.CreateGraphics();

			label_Usage.Text = mainForm.phraseList["Usage"] ;
			// Refits the label font to the label's current bounds after the text is replaced, so a
			// phrase of another length still fits. SetLocationRectangle calls this after every
			// resize.
			label_Usage.Font = GraphicRelateds.GetFont(g, label_Usage.Bounds, label_Usage.Text
				, 2
				,mainForm.UsedFont
				) ;
		}
		#endregion
		#region 相於程式之 LocationRatio rectangleF

		public void GetLocationRatio_RectangleF_DesignTime()
		{
			Rectangle rClient = new Rectangle (0, 0, this.Width, this.Height);

			label_Usage_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rClient, new Rectangle(label_Usage.Location.X, label_Usage.Location.Y, label_Usage.Size.Width, label_Usage.Size.Height)) ;

			comboBoxEdit_Usage_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rClient, new Rectangle(comboBoxEdit_Usage.Location.X, comboBoxEdit_Usage.Location.Y, comboBoxEdit_Usage.Size.Width, comboBoxEdit_Usage.Size.Height)) ;
		}
		#endregion
		#region SetLocationRectangle 及所有 元件 之顯示位置

		public void SetLocationRectangle()
		{
			Rectangle r ;

			#region label

			// Scales the stored ratios back to the present client rectangle, so both children
			// stretch with the dock panel.
			r = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, label_Usage_LocationRatio);
			label_Usage.Location = new System.Drawing.Point(r.Left, r.Top);
			label_Usage.Size = new System.Drawing.Size(r.Width, r.Height);

			#endregion
			#region combo box

			r = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, comboBoxEdit_Usage_LocationRatio);
			comboBoxEdit_Usage.Location = new System.Drawing.Point(r.Left, r.Top);
			comboBoxEdit_Usage.Size = new System.Drawing.Size(r.Width, r.Height);
			#endregion

			UpdatePhrases() ;
		}
		#endregion
		#endregion
		#region 當 combo box usage 的內容 changed 之後所需做的事

		#region 以下的 function 加在 combo box usage changed 改變之後
		private void comboBoxEdit_Usage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// CausesValidation is false while UpdateControls writes the hovered step's usage. That
			// way only user changes reach the selected steps.
			if (comboBoxEdit_Usage.CausesValidation) 
			{
				// Clearing the flag lets the Validating and Validated guards pass even when the
				// box is not focused.
				comboBoxEdit_Usage_SelectedIndexChanged_Validated = false ;
				this.comboBoxEdit_Usage.DoValidate();		// 必須要寫, 否則進不到 Set_Usage_calculations_SelectedSteps() 去存入 calculations
			}
		}
		#endregion
		#region 以下爲在 comboBoxEdit_Usage_Validated 時, 把 此表單裏的資料重新計算且重新登錄

		/// <summary>
		/// Writes the combo value as Usage to each step selected on the current sample plate. Each
		/// step is cast to Sample, so the selection must hold only samples. The locals sample and
		/// calculations hide the fields of the same name, which keep pointing at the hovered step.
		/// </summary>
		public void Set_Usage_calculations_SelectedSteps()
		{
			ArrayList selectedSteps = sequence.stepList.GetSelectedSteps_Current_SamplePlate_For_SampleRunType();

			for (int i = 0; i < selectedSteps.Count; i++)
			{
				Sample sample = (Sample) selectedSteps[i] ;
				sample.CheckToCreateDefaultMembers();

				#region 呼叫程式產生 std_ys

				Calculations calculations = sample.calculations;

				calculations.CheckToDeSerializeFromIdle(sequence.Name);		// 使回復到原使模式連同大型陣列一起回復
				// Peaks are touched only when the sequence's standards are GPC and the usage
				// really changes. In every other case only the Usage string is replaced.
				bool removeAllPeaks = false;
				if (sequence.standards.usage == Standards.enum_Usage.GPC)
				{
					// Leaving Unknown for another usage first removes every peak of every detector
					// in the first time program of each run. The peaks are identified again after
					// the new usage is stored.
					if (sample.calculations_usage == Calculations.enum_Usage.Unknown 
						&& calculations.Usage != Convert.ToString(comboBoxEdit_Usage.EditValue))
					{
						for (int i1 = 0; i1 < sample.sampleRunList.Count; i1++)
						{
							SampleRun sampleRun = sample.sampleRunList[i1];
							sampleRun.CheckToDeSerializeFromIdle(sequence.Name);
							GUI_TimeProgram gUI_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);
							for (int j = 0; j < gUI_TimeProgram.detectorDataList.Count; j++)
							{
								DetectorData detectorData = gUI_TimeProgram.detectorDataList[j];
								detectorData.RemoveAllPeaks();
							}
							sampleRun.CheckToReleaseLargeArrayForIdle();
						}
						removeAllPeaks = true;
					}
					else if (sample.calculations_usage == Calculations.enum_Usage.Standard 
						&& calculations.Usage != Convert.ToString(comboBoxEdit_Usage.EditValue)
						)
					{
						// Leaving Standard keeps the existing peaks and only re-identifies them
						// below.
						removeAllPeaks = true;
					}
				}

				// The new usage is stored before any peak is re-identified.
				calculations.Usage = Convert.ToString(comboBoxEdit_Usage.EditValue);

				if (removeAllPeaks)
				{
					for (int i1 = 0; i1 < sample.sampleRunList.Count; i1++)
					{
						SampleRun sampleRun = sample.sampleRunList[i1];
						// Each run is restored from idle before its detectors are touched and
						// released again right after. Large arrays stay in memory only while one
						// run is processed.
						sampleRun.CheckToDeSerializeFromIdle(sequence.Name);
						GUI_TimeProgram gUI_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);
						for (int j = 0; j < gUI_TimeProgram.detectorDataList.Count; j++)
						{
							DetectorData detectorData = gUI_TimeProgram.detectorDataList[j];
							detectorData.UpdatePeakIdentification();
							if (detectorData.detectorPeak_UserControl != null)
							{
								// The flag makes an open peak grid reload its rows when the run
								// form is refreshed next.
								detectorData.detectorPeak_UserControl.haveToReCall_DO_Load_gridControl_DetectorPeak = true;
								detectorData.Update_SampleRun_Form();
							}
						}
						sampleRun.CheckToReleaseLargeArrayForIdle();
					}
				}

				calculations.CheckToReleaseLargeArrayForIdle();					// 變數釋放原使模式連同大型陣列一起釋放

				#endregion
			}

		}
		#endregion

		#region 以下爲在 comboBoxEdit_Usage_Validated 時, 把 此表單裏的資料重新計算且重新登錄

		private void comboBoxEdit_Usage_Validated(object sender, System.EventArgs e)
		{
			// Returns when no selection change is pending and the box is unfocused, for example
			// when focus leaves after UpdateControls has written a value.
			if (comboBoxEdit_Usage_SelectedIndexChanged_Validated && !comboBoxEdit_Usage.Focused)
				// comboBoxEdit_Usage_SelectedIndexChanged_Validated=true 且 comboBoxEdit_Usage 不在 focus
			{
				return ;
			}

			ArrayList selectedSteps = sequence.stepList.GetSelectedSteps_Current_SamplePlate_For_SampleRunType() ;		// 先得到選取 steps
			// With nothing selected, nothing is applied and the flag stays false.
			if (selectedSteps.Count > 0)
			{
				Set_Usage_calculations_SelectedSteps();

				comboBoxEdit_Usage_SelectedIndexChanged_Validated = true ;

				#region 以下重新 DO_Load_gridControl_StdComponetList_Calculations() & hoveredStep_Sample_UserControl.UpdateControls(true) & samplePlate_StepList_UserControl.samplePlate_UserControl.UpdateControls()

				// Refreshes the component grid and the hovered sample view when they exist, then
				// the sample plate view, so that all of them show the new usage.
				if (sequence_UserControl.stdComponetList_Calculations_UserControl != null)
				{
					sequence_UserControl.stdComponetList_Calculations_UserControl.DO_Load_gridControl_StdComponetList_Calculations();
				}
				if (sequence_UserControl.hoveredStep_Sample_UserControl != null)
				{
					sequence_UserControl.hoveredStep_Sample_UserControl.UpdateControls(true) ;
				}
				sequence_UserControl.samplePlate_StepList_UserControl.samplePlate_UserControl.UpdateControls();

				#endregion
			}
		}
		#endregion

		#region 以下爲在 comboBoxEdit_Usage_Validating 時, 加入判斷 comboBoxEdit_Usage 之值不在範圍內, 則強迫 user 改爲在有效範圍內之值																																 						     [0012]
		private void comboBoxEdit_Usage_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Same guard as in Validated, so a value shown by UpdateControls is not checked when
			// focus merely passes.
			if (comboBoxEdit_Usage_SelectedIndexChanged_Validated  && !comboBoxEdit_Usage.Focused)
				// comboBoxEdit_Usage_SelectedIndexChanged_Validated=true 且 comboBoxEdit_Usage 不在 focus
			{
				return ;
			}

			// Only typed text can fall outside the two items. Without hovered Sample calculations
			// any text passes. Cancelling keeps focus in the box and stops Validated from running.
			if (calculations != null
				&& !comboBoxEdit_Usage.Properties.Items.Contains(comboBoxEdit_Usage.EditValue))
			{
				MessageBox.Show(mainForm.phraseList["The Usage is not supported"]);
				e.Cancel = true;
			}

		}
		#endregion

		#region 以下爲按鍵放開時, 即時驗證 comboBoxEdit_Usage
		private void comboBoxEdit_Usage_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Validates on every key release, so typed text is checked at once. The flag is not
			// cleared here, so the guards pass only while the box has focus.
			if (comboBoxEdit_Usage.CausesValidation)
			{
				this.comboBoxEdit_Usage.DoValidate();
			}
		}
		#endregion
		#endregion

		#region UpdateControls

		public void UpdateControls(Step step)
		{
			if (step != null)
			{
				step.CheckToCreateDefaultMembers();
			}
			if (calculations != null)
			{
				// Releases the large arrays of the previously shown calculations before switching
				// to the new step.
				calculations.CheckToReleaseLargeArrayForIdle();
			}
			// Only existing Sample steps show their usage. Anything else clears the references and
			// shows Unknown. The shown usage is written with validation off, so that it is not
			// applied to the selected wells.
			comboBoxEdit_Usage.CausesValidation = false;
			if (step != null && step.function == Step.enum_SupportedFunctions.Sample && step.Exist == true)
			{
				sample = (Sample) step;

				calculations = sample.calculations;

				calculations.CheckToDeSerializeFromIdle(sequence.Name);		// 使回復到原使模式連同大型陣列一起回復

				comboBoxEdit_Usage.EditValue = calculations.Usage;
			}
			else
			{
				sample = null;
				calculations = null;
				comboBoxEdit_Usage.EditValue = Calculations.enum_Usage.Unknown;
			} 
			// Validation is switched back on so later user edits are applied again.
			comboBoxEdit_Usage.CausesValidation = true;
		}
		#endregion

		private void CalculationsUsage_UserControl_SizeChanged(object sender, EventArgs e)
		{
			if (sequence_Form == null)    // 還不夠初使化
			{
				return ;
			}

			// Layout is rebuilt only after Sequence_Form has loaded. Resizes before that keep the
			// designer layout.
			if (sequence_Form.loaded)     // Sequence_Form 已 Load
			{
				SetLocationRectangle();
			}
		}
	}
}
