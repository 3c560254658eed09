/*
 * The dialog is built with neutral text, and Load fills the shape combo with phrases in enum
 * order, the count combos with 1 to 24 and 1 to 6, and the ring list as comma-separated text. It
 * then translates the labels and enables the fields for the shown shape. Every shape change
 * re-runs that enabling by mapping the shown phrase back to an enum name. OK parses and checks all
 * fields, then changes the plate while holding the three sequence-window mutexes, and releases
 * them before closing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ChromManager
{
	/// <summary>
	/// "Plate Configure" of the Functions tab: the plate shape, the wells per row and column of a
	/// rectangular plate, and the rings and wells per ring of a circular plate. OK writes them to
	/// the sample plate, adds or removes wells to match, and redraws the sequence window.
	/// </summary>
	public class SamplePlateConfiguration : System.Windows.Forms.Form
	{
		private DevExpress.XtraEditors.SimpleButton simpleButton_Ok;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
		private System.Windows.Forms.Label label_PlateShape;
		public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_PlateShape;
		private System.Windows.Forms.Label label_HorizontalWellCount;
		public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_HorizontalWellCount;
		private System.Windows.Forms.Label label_VerticalWellCount;
		public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_VerticalWellCount;
		private System.Windows.Forms.Label label_NumberOfCirculeLayer;
		public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_NumberOfCirculeLayer;
		private System.Windows.Forms.Label label_WellCountOfCirculeLayers;
		public DevExpress.XtraEditors.TextEdit textEdit_WellCountOfCirculeLayers;

		public Sequence_UserControl sequence_UserControl = null;
		public Sequence sequence = null;
		public StepList stepList = null;
		public SamplePlate samplePlate = null;
		public MainForm mainForm = null;

		private System.ComponentModel.Container components = null;

		public SamplePlateConfiguration(Sequence_UserControl sequence_UserControl, Sequence sequence, StepList stepList, SamplePlate samplePlate)
		{
			InitializeComponent();

			this.sequence_UserControl = sequence_UserControl;
			this.sequence = sequence;
			this.stepList = stepList;
			this.samplePlate = samplePlate;
			// The main form supplies phraseList and UsedFont; Load, UpdatePhrases and OK all read
			// it, so the sequence must be able to return it.
			this.mainForm = (MainForm)sequence.Get_ParentObject("MainForm");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.label_PlateShape = new System.Windows.Forms.Label();
			this.comboBoxEdit_PlateShape = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_HorizontalWellCount = new System.Windows.Forms.Label();
			this.comboBoxEdit_HorizontalWellCount = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_VerticalWellCount = new System.Windows.Forms.Label();
			this.comboBoxEdit_VerticalWellCount = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_NumberOfCirculeLayer = new System.Windows.Forms.Label();
			this.comboBoxEdit_NumberOfCirculeLayer = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_WellCountOfCirculeLayers = new System.Windows.Forms.Label();
			this.textEdit_WellCountOfCirculeLayers = new DevExpress.XtraEditors.TextEdit();
			this.SuspendLayout();
			// 
			// label_PlateShape
			// 
			this.label_PlateShape.Location = new System.Drawing.Point(24, 16);
			this.label_PlateShape.Name = "label_PlateShape";
			this.label_PlateShape.Size = new System.Drawing.Size(224, 20);
			this.label_PlateShape.Text = "Plate Shape";
			// 
			// comboBoxEdit_PlateShape
			// 
			this.comboBoxEdit_PlateShape.Location = new System.Drawing.Point(256, 16);
			this.comboBoxEdit_PlateShape.Name = "comboBoxEdit_PlateShape";
			this.comboBoxEdit_PlateShape.Size = new System.Drawing.Size(120, 21);
			this.comboBoxEdit_PlateShape.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_PlateShape_SelectedIndexChanged);
			// 
			// label_HorizontalWellCount
			// 
			this.label_HorizontalWellCount.Location = new System.Drawing.Point(24, 48);
			this.label_HorizontalWellCount.Name = "label_HorizontalWellCount";
			this.label_HorizontalWellCount.Size = new System.Drawing.Size(224, 20);
			this.label_HorizontalWellCount.Text = "Horizontal Well Count";
			// 
			// comboBoxEdit_HorizontalWellCount
			// 
			this.comboBoxEdit_HorizontalWellCount.Location = new System.Drawing.Point(256, 48);
			this.comboBoxEdit_HorizontalWellCount.Name = "comboBoxEdit_HorizontalWellCount";
			this.comboBoxEdit_HorizontalWellCount.Size = new System.Drawing.Size(120, 21);
			// 
			// label_VerticalWellCount
			// 
			this.label_VerticalWellCount.Location = new System.Drawing.Point(24, 80);
			this.label_VerticalWellCount.Name = "label_VerticalWellCount";
			this.label_VerticalWellCount.Size = new System.Drawing.Size(224, 20);
			this.label_VerticalWellCount.Text = "Vertical Well Count";
			// 
			// comboBoxEdit_VerticalWellCount
			// 
			this.comboBoxEdit_VerticalWellCount.Location = new System.Drawing.Point(256, 80);
			this.comboBoxEdit_VerticalWellCount.Name = "comboBoxEdit_VerticalWellCount";
			this.comboBoxEdit_VerticalWellCount.Size = new System.Drawing.Size(120, 21);
			// 
			// label_NumberOfCirculeLayer
			// 
			this.label_NumberOfCirculeLayer.Location = new System.Drawing.Point(24, 112);
			this.label_NumberOfCirculeLayer.Name = "label_NumberOfCirculeLayer";
			this.label_NumberOfCirculeLayer.Size = new System.Drawing.Size(224, 20);
			this.label_NumberOfCirculeLayer.Text = "Number of Circule Layer";
			// 
			// comboBoxEdit_NumberOfCirculeLayer
			// 
			this.comboBoxEdit_NumberOfCirculeLayer.Location = new System.Drawing.Point(256, 112);
			this.comboBoxEdit_NumberOfCirculeLayer.Name = "comboBoxEdit_NumberOfCirculeLayer";
			this.comboBoxEdit_NumberOfCirculeLayer.Size = new System.Drawing.Size(120, 21);
			// 
			// label_WellCountOfCirculeLayers
			// 
			this.label_WellCountOfCirculeLayers.Location = new System.Drawing.Point(24, 144);
			this.label_WellCountOfCirculeLayers.Name = "label_WellCountOfCirculeLayers";
			this.label_WellCountOfCirculeLayers.Size = new System.Drawing.Size(224, 20);
			this.label_WellCountOfCirculeLayers.Text = "Well Count of Circule Layers";
			// 
			// textEdit_WellCountOfCirculeLayers
			// 
			this.textEdit_WellCountOfCirculeLayers.Location = new System.Drawing.Point(256, 144);
			this.textEdit_WellCountOfCirculeLayers.Name = "textEdit_WellCountOfCirculeLayers";
			this.textEdit_WellCountOfCirculeLayers.Size = new System.Drawing.Size(120, 21);
			// 
			// simpleButton_Cancel
			// 
			this.simpleButton_Cancel.Location = new System.Drawing.Point(40, 192);
			this.simpleButton_Cancel.Name = "simpleButton_Cancel";
			this.simpleButton_Cancel.Size = new System.Drawing.Size(114, 28);
			this.simpleButton_Cancel.Text = "Cancel";
			this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
			// 
			// simpleButton_Ok
			// 
			this.simpleButton_Ok.Location = new System.Drawing.Point(262, 192);
			this.simpleButton_Ok.Name = "simpleButton_Ok";
			this.simpleButton_Ok.Size = new System.Drawing.Size(114, 28);
			this.simpleButton_Ok.Text = "OK";
			this.simpleButton_Ok.Click += new System.EventHandler(this.simpleButton_Ok_Click);
			// 
			// SamplePlateConfiguration
			// 
			this.ClientSize = new System.Drawing.Size(400, 236);
			this.ControlBox = false;
			this.Controls.Add(this.label_PlateShape);
			this.Controls.Add(this.comboBoxEdit_PlateShape);
			this.Controls.Add(this.label_HorizontalWellCount);
			this.Controls.Add(this.comboBoxEdit_HorizontalWellCount);
			this.Controls.Add(this.label_VerticalWellCount);
			this.Controls.Add(this.comboBoxEdit_VerticalWellCount);
			this.Controls.Add(this.label_NumberOfCirculeLayer);
			this.Controls.Add(this.comboBoxEdit_NumberOfCirculeLayer);
			this.Controls.Add(this.label_WellCountOfCirculeLayers);
			this.Controls.Add(this.textEdit_WellCountOfCirculeLayers);
			this.Controls.Add(this.simpleButton_Cancel);
			this.Controls.Add(this.simpleButton_Ok);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Name = "SamplePlateConfiguration";
			this.Text = "Plate Configure";
			this.Load += new System.EventHandler(this.SamplePlateConfiguration_Load);
			this.ResumeLayout(false);
		}
		#endregion

		public bool loaded = false;
		/// <summary>
		/// Runs its body only once per instance, so showing the same dialog again keeps the combos
		/// from getting duplicate items and keeps the fields' edited values.
		/// </summary>
		private void SamplePlateConfiguration_Load(object sender, System.EventArgs e)
		{
			if (loaded) return;
			loaded = true;

			// The shapes are shown as phrases of the enum names, in enum order.
			string[] str = Enum.GetNames(typeof(SamplePlate.enum_PlateShape));
			for (int i = 0; i < str.Length; i++)
			{
				this.comboBoxEdit_PlateShape.Properties.Items.Add(mainForm.phraseList[str[i]]);
			}
			// The shape is shown by its phrase, so SelectedPlateShape must turn that phrase back
			// into the enum name before it can be compared or stored.
			this.comboBoxEdit_PlateShape.EditValue = mainForm.phraseList[samplePlate.PlateShape];

			for (int i = 1; i <= 24; i++)
			{
				this.comboBoxEdit_HorizontalWellCount.Properties.Items.Add(i.ToString());
				this.comboBoxEdit_VerticalWellCount.Properties.Items.Add(i.ToString());
			}
			for (int i = 1; i <= 6; i++)
			{
				this.comboBoxEdit_NumberOfCirculeLayer.Properties.Items.Add(i.ToString());
			}
			this.comboBoxEdit_HorizontalWellCount.EditValue = samplePlate.HorizontalWellCount.ToString();
			this.comboBoxEdit_VerticalWellCount.EditValue = samplePlate.VerticalWellCount.ToString();
			this.comboBoxEdit_NumberOfCirculeLayer.EditValue = samplePlate.NumberOfCirculeLayer.ToString();

			// The wells per ring are typed as one list, outer ring first, e.g. "8,4".
			string wellCounts = "";
			// Two rings holding 8 and 4 wells give "8,4"; an empty list gives an empty text.
			for (int i = 0; i < samplePlate.wellCountOfCirculeLayers.Count; i++)
			{
				if (i > 0) wellCounts += ",";
				wellCounts += samplePlate.wellCountOfCirculeLayers[i].IntValue.ToString();
			}
			this.textEdit_WellCountOfCirculeLayers.EditValue = wellCounts;

			UpdatePhrases();
			// Must come after EditValue is set, since it reads the shown shape.
			EnableControls();
		}

		public void UpdatePhrases()
		{
			this.Text = mainForm.phraseList["Plate Configure"];
			this.Font = mainForm.UsedFont;
			this.label_PlateShape.Text = mainForm.phraseList["Plate Shape"];
			this.label_HorizontalWellCount.Text = mainForm.phraseList["Horizontal Well Count"];
			this.label_VerticalWellCount.Text = mainForm.phraseList["Vertical Well Count"];
			this.label_NumberOfCirculeLayer.Text = mainForm.phraseList["Number of Circule Layer"];
			this.label_WellCountOfCirculeLayers.Text = mainForm.phraseList["Well Count of Circule Layers"];
			this.simpleButton_Ok.Text = mainForm.phraseList["OK"];
			this.simpleButton_Cancel.Text = mainForm.phraseList["Cancel"];
		}

		/// <summary>
		/// Returns the shape's enum name for the shown phrase, or "" when none matches.
		/// </summary>
		private string SelectedPlateShape()
		{
			string[] str = Enum.GetNames(typeof(SamplePlate.enum_PlateShape));
			for (int i = 0; i < str.Length; i++)
			{
				// The first name whose phrase equals the shown text wins, so if two shapes had the
				// same phrase, the earlier one in enum order would be chosen.
				if (mainForm.phraseList[str[i]] == Convert.ToString(this.comboBoxEdit_PlateShape.EditValue))
					return str[i];
			}
			return "";
		}

		private void EnableControls()
		{
			// An empty result counts as not circular, so only the rectangular counts stay
			// editable.
			bool circular = SelectedPlateShape() == SamplePlate.enum_PlateShape.Circular.ToString();
			this.comboBoxEdit_HorizontalWellCount.Enabled = !circular;
			this.comboBoxEdit_VerticalWellCount.Enabled = !circular;
			this.comboBoxEdit_NumberOfCirculeLayer.Enabled = circular;
			this.textEdit_WellCountOfCirculeLayers.Enabled = circular;
		}

		private void comboBoxEdit_PlateShape_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			EnableControls();
		}

		private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Every value is checked before any is written, so a rejected entry changes nothing. The
		/// locks are taken in the order of the Functions tab (hovered-step load, serialization,
		/// hover check), as its TotalPlates handler does for the same plate boundary change.
		/// </summary>
		private void simpleButton_Ok_Click(object sender, System.EventArgs e)
		{
			string plateShape = SelectedPlateShape();
			int horizontalWellCount, verticalWellCount, numberOfCirculeLayer;
			int[] wellCounts;
			try
			{
				horizontalWellCount = Convert.ToInt32(this.comboBoxEdit_HorizontalWellCount.EditValue);
				verticalWellCount = Convert.ToInt32(this.comboBoxEdit_VerticalWellCount.EditValue);
				numberOfCirculeLayer = Convert.ToInt32(this.comboBoxEdit_NumberOfCirculeLayer.EditValue);
				// "8, 4" splits into "8" and " 4", which are trimmed to 8 and 4.
				string[] parts = Convert.ToString(this.textEdit_WellCountOfCirculeLayers.EditValue).Split(',');
				wellCounts = new int[parts.Length];
				for (int i = 0; i < parts.Length; i++)
				{
					wellCounts[i] = Convert.ToInt32(parts[i].Trim());
				}
			}
			catch
			{
				MessageBox.Show(mainForm.phraseList["The Sample Plate Configuration is not supported"]);
				return;
			}
			bool valid = plateShape != "" && horizontalWellCount > 0 && verticalWellCount > 0 && numberOfCirculeLayer > 0;
			if (plateShape == SamplePlate.enum_PlateShape.Circular.ToString())
			{
				// The list must have exactly one entry per ring. With 2 rings, "8,4" passes and
				// "8" fails.
				valid = valid && wellCounts.Length == numberOfCirculeLayer;
				for (int i = 0; i < wellCounts.Length; i++)
				{
					valid = valid && wellCounts[i] > 0;
				}
			}
			if (!valid)
			{
				MessageBox.Show(mainForm.phraseList["The Sample Plate Configuration is not supported"]);
				return;
			}

			// No lock is taken until every check has passed, so a rejected entry returns without
			// waiting on or holding any of them.
			sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
			sequence.usingUserSerialization.WaitOne();
			sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();

			samplePlate.PlateShape = plateShape;
			// Only the fields of the chosen shape are written, and the other shape's values stay
			// on the plate. MemberModified is set only in the circular branch.
			if (plateShape == SamplePlate.enum_PlateShape.Circular.ToString())
			{
				samplePlate.NumberOfCirculeLayer = numberOfCirculeLayer;
				for (int i = 0; i < numberOfCirculeLayer; i++)
				{
					samplePlate.wellCountOfCirculeLayers[i].IntValue = wellCounts[i];
				}
				samplePlate.MemberModified = true;
			}
			else
			{
				samplePlate.HorizontalWellCount = horizontalWellCount;
				samplePlate.VerticalWellCount = verticalWellCount;
			}
			// The shape and counts must be written before this call, since it adds or removes
			// wells to match the new total. The plate index is then reset to the first plate and
			// the selection is cleared.
			samplePlate.CheckToAddOrRemoveStepsToMatchTotalPlateBoundary();
			samplePlate.CurrentPlateNumber = 0;
			stepList.UnselectAllSteps();
			sequence.AddModiLog(Sequence.enum_ModiLog_Type.Sequence_StructureConfigure.ToString(), samplePlate.PlateShape);

			// The grid and the window are redrawn while the locks are still held, so they show the
			// new boundary before anything else reads it.
			sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl.DO_Load_gridControl_StepList();
			sequence_UserControl.UpdateControls();

			// The locks are released in reverse order of taking.
			sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
			sequence.usingUserSerialization.ReleaseMutex();
			sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();

			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
