/*
 * Displays the standards' usage (LCGC or GPC) as a read-only choice and, for GPC, lets the user
 * pick the GPC calibration type. The owner assigns sequence and mainForm before Load, because
 * DoLoad dereferences them to fill both combo boxes with translated phrases and the current
 * standards values. Selection changes and key releases force validation: Validating rejects values
 * not in the list, and the GPC Validated handler writes the choice into standards, rebuilds the
 * GPC curve and tells the sequence user control to refresh. On resize, the usage label and combo
 * are rescaled from proportions captured at construction.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;

#endregion

namespace ChromManager
{
    /// <summary>
    /// Summary description for StdUsage_UserControl.
    /// </summary>
    public class StdUsage_UserControl : System.Windows.Forms.UserControl
    {
        public System.Windows.Forms.Label label_Usage;
        public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Usage;

        /// <summary>
        /// Proportions of the usage label and combo within the control's design-time size, captured
        /// by GetLocationRatio_RectangleF_DesignTime and applied by SetLocationRectangle; the GPC
        /// controls have none, so they keep their designer positions on resize.
        /// </summary>
        public System.Drawing.RectangleF label_Usage_LocationRatio;
        public System.Drawing.RectangleF comboBoxEdit_Usage_LocationRatio;



        public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_GPCCaliType;
        public System.Windows.Forms.Label label_GPCCaliType;



        /// <summary>
        /// Shared references assigned by the owner; DoLoad replaces standards with
        /// sequence.standards, so standards is only valid after Load.
        /// </summary>
        public Sequence sequence = null;
        public StepList stepList = null;
        public SamplePlate samplePlate = null;
        public Standards standards = null;
        public MainForm mainForm = null;

        /// <summary>
        /// Used only by the SizeChanged handler to decide whether relayout may run; the GPC
        /// Validated handler finds the form through sequence.LinkedForm instead.
        /// </summary>
        public Sequence_Form sequence_Form = null;
        public Sequence_UserControl sequence_UserControl = null;

        /// <summary>
        /// Read by On_SizeChanged_DockPanel, so it must be set whenever that handler can fire.
        /// </summary>
        public DockPanel dockPanel = null;

        /// <summary>
        /// Cleared by a SelectedIndexChanged handler just before forcing validation; while a flag
        /// is true and its combo has no focus, that combo's validation handlers skip their checks.
        /// Only the GPC flag is set back to true, after a committed change.
        /// </summary>
        public bool comboBoxEdit_Usage_SelectedIndexChanged_Validated = true;
        public bool comboBoxEdit_GPCCaliType_SelectedIndexChanged_Validated = true;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public bool loaded = false;

        public StdUsage_UserControl()
        {
            InitializeComponent();

            // Must follow InitializeComponent so the ratios come from the designer layout at
            // 680x168, e.g. the label at (16,8) sized 88x24.
            GetLocationRatio_RectangleF_DesignTime();
        }

        public void On_SizeChanged_DockPanel(System.Object sender, EventArgs e)
        {
            // Fills the dock panel's client area; the resulting SizeChanged event drives the
            // proportional relayout.
            this.Size = new Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxEdit_Usage = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_Usage = new System.Windows.Forms.Label();
            this.comboBoxEdit_GPCCaliType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_GPCCaliType = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Usage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_GPCCaliType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxEdit_Usage
            // 
            this.comboBoxEdit_Usage.EditValue = "Usage";
            this.comboBoxEdit_Usage.Location = new System.Drawing.Point(112, 8);
            this.comboBoxEdit_Usage.Name = "comboBoxEdit_Usage";
            this.comboBoxEdit_Usage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																															new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_Usage.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.comboBoxEdit_Usage.Size = new System.Drawing.Size(160, 21);
            this.comboBoxEdit_Usage.TabIndex = 53;
            this.comboBoxEdit_Usage.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_Usage_Validating);
            this.comboBoxEdit_Usage.Validated += new System.EventHandler(this.comboBoxEdit_Usage_Validated);
            this.comboBoxEdit_Usage.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_Usage_KeyUp);
            this.comboBoxEdit_Usage.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_Usage_SelectedIndexChanged);
            // 
            // label_Usage
            // 
            this.label_Usage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
            this.label_Usage.Location = new System.Drawing.Point(16, 8);
            this.label_Usage.Name = "label_Usage";
            this.label_Usage.Size = new System.Drawing.Size(88, 24);
            this.label_Usage.TabIndex = 52;
            this.label_Usage.Text = "Usage :";
            this.label_Usage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBoxEdit_GPCCaliType
            // 
            this.comboBoxEdit_GPCCaliType.EditValue = "Usage";
            this.comboBoxEdit_GPCCaliType.Location = new System.Drawing.Point(208, 64);
            this.comboBoxEdit_GPCCaliType.Name = "comboBoxEdit_GPCCaliType";
            this.comboBoxEdit_GPCCaliType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																															   new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_GPCCaliType.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.comboBoxEdit_GPCCaliType.Size = new System.Drawing.Size(160, 21);
            this.comboBoxEdit_GPCCaliType.TabIndex = 55;
            this.comboBoxEdit_GPCCaliType.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_GPCCaliType_Validating);
            this.comboBoxEdit_GPCCaliType.Validated += new System.EventHandler(this.comboBoxEdit_GPCCaliType_Validated);
            this.comboBoxEdit_GPCCaliType.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_GPCCaliType_KeyUp);
            this.comboBoxEdit_GPCCaliType.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_GPCCaliType_SelectedIndexChanged);
            // 
            // label_GPCCaliType
            // 
            this.label_GPCCaliType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
            this.label_GPCCaliType.Location = new System.Drawing.Point(112, 64);
            this.label_GPCCaliType.Name = "label_GPCCaliType";
            this.label_GPCCaliType.Size = new System.Drawing.Size(88, 24);
            this.label_GPCCaliType.TabIndex = 54;
            this.label_GPCCaliType.Text = "Usage :";
            this.label_GPCCaliType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // StdUsage_UserControl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.comboBoxEdit_GPCCaliType,
																		  this.label_GPCCaliType,
																		  this.comboBoxEdit_Usage,
																		  this.label_Usage});
            this.Name = "StdUsage_UserControl";
            this.Size = new System.Drawing.Size(680, 168);
            this.Load += new System.EventHandler(this.StdUsage_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.StdUsage_UserControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Usage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_GPCCaliType.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void StdUsage_UserControl_Load(object sender, System.EventArgs e)
        {
            DoLoad();
        }

        public void DoLoad()
        {
            // Every later handler reads standards, so DoLoad must run before any validation or
            // UpdatePhrases call.
            standards = sequence.standards;

            //comboBoxEdit_Usage

            comboBoxEdit_Usage.Properties.Items.Add(mainForm.phraseList.GetPhrase_enum_Usage_Standards(Standards.enum_Usage.LCGC));
            comboBoxEdit_Usage.Properties.Items.Add(mainForm.phraseList.GetPhrase_enum_Usage_Standards(Standards.enum_Usage.GPC));
            comboBoxEdit_Usage.EditValue = standards.Usage;
            // Usage is shown but cannot be changed from this control.
            comboBoxEdit_Usage.Enabled = false;


            comboBoxEdit_GPCCaliType.Properties.Items.Add(mainForm.phraseList.GetPhrase_enum_GPCCaliType_Standards(Standards.enum_GPCCaliType.GPCCaliType_PeakPosition));
            comboBoxEdit_GPCCaliType.Properties.Items.Add(mainForm.phraseList.GetPhrase_enum_GPCCaliType_Standards(Standards.enum_GPCCaliType.GPCCaliType_Universal));
            comboBoxEdit_GPCCaliType.EditValue = standards.GPCCaliType;


            // Runs after standards is set, because it also chooses GPC visibility from
            // standards.usage.
            UpdatePhrases();


            // The whole control is editable only while the sequence has no steps scheduler.
            if (this.sequence.stepsScheduler == null)
            {
                this.Enabled = true;
            }
            else
            {
                this.Enabled = false;
            }
        }


        public void UpdatePhrases()
        {
            System.Drawing.Graphics g = this.CreateGraphics();


            label_Usage.Text = mainForm.phraseList["Usage"];
            // GetFont picks a font for the label's text within its current bounds, so this must
            // run after any relayout.
            label_Usage.Font = GraphicRelateds.GetFont(g, label_Usage.Bounds, label_Usage.Text, 2, mainForm.UsedFont);


            label_GPCCaliType.Text = mainForm.phraseList["GPCCaliType"];
            label_GPCCaliType.Font = GraphicRelateds.GetFont(g, label_GPCCaliType.Bounds, label_GPCCaliType.Text, 2, mainForm.UsedFont);

            // The GPC calibration controls are visible only when the standards' usage is GPC.
            if (standards.usage == Standards.enum_Usage.GPC)
            {
                label_GPCCaliType.Visible = true;
                comboBoxEdit_GPCCaliType.Visible = true;
            }
            else
            {
                label_GPCCaliType.Visible = false;
                comboBoxEdit_GPCCaliType.Visible = false;
            }
        }



        public void GetLocationRatio_RectangleF_DesignTime()
        {
            System.Drawing.Rectangle tmp_Rectangle;
            // Built from Width and Height at construction time, i.e. the designer size, not the
            // current client area.
            System.Drawing.Rectangle clientRectangle = new System.Drawing.Rectangle(0, 0, this.Width, this.Height);

            tmp_Rectangle = new System.Drawing.Rectangle(this.label_Usage.Location.X, this.label_Usage.Location.Y, this.label_Usage.Size.Width, this.label_Usage.Size.Height);
            this.label_Usage_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(clientRectangle, tmp_Rectangle);

            tmp_Rectangle = new System.Drawing.Rectangle(this.comboBoxEdit_Usage.Location.X, this.comboBoxEdit_Usage.Location.Y, this.comboBoxEdit_Usage.Size.Width, this.comboBoxEdit_Usage.Size.Height);
            this.comboBoxEdit_Usage_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(clientRectangle, tmp_Rectangle);
        }

        public void SetLocationRectangle()
        {
            System.Drawing.Rectangle tmp_Rectangle;

            // Maps the stored ratios onto the current client rectangle, so the controls scale with
            // the control.
            tmp_Rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, this.label_Usage_LocationRatio);
            this.label_Usage.Location = new System.Drawing.Point(tmp_Rectangle.Left, tmp_Rectangle.Top);
            this.label_Usage.Size = new System.Drawing.Size(tmp_Rectangle.Width, tmp_Rectangle.Height);

            tmp_Rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, this.comboBoxEdit_Usage_LocationRatio);
            this.comboBoxEdit_Usage.Location = new System.Drawing.Point(tmp_Rectangle.Left, tmp_Rectangle.Top);
            this.comboBoxEdit_Usage.Size = new System.Drawing.Size(tmp_Rectangle.Width, tmp_Rectangle.Height);

            // Fonts are refitted because the label bounds have just changed.
            UpdatePhrases();
        }


        private void StdUsage_UserControl_SizeChanged(object sender, System.EventArgs e)
        {
            if (this.sequence_Form == null) //只要Sequence_Form还没出现，就返回，没有机会调用SetLocationRectangle()
            {
                return;
            }

            // Resize events that arrive before the sequence form has loaded leave the designer
            // layout untouched.
            if (this.sequence_Form.loaded == true)
            {
                SetLocationRectangle();
            }
        }

        private void comboBoxEdit_Usage_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Code can set CausesValidation to false to change the selection without triggering
            // validation.
            if (comboBoxEdit_Usage.CausesValidation == false)
            {
                return;
            }

            comboBoxEdit_Usage_SelectedIndexChanged_Validated = false;
            comboBoxEdit_Usage.DoValidate();
        }

        private void comboBoxEdit_Usage_Validated(object sender, System.EventArgs e)
        {
        }

        private void comboBoxEdit_Usage_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Nothing to check when no selection change is pending and the user is not editing the
            // combo.
            if (comboBoxEdit_Usage_SelectedIndexChanged_Validated == true && comboBoxEdit_Usage.Focused == false)
            {
                return;
            }

            // A typed value outside the item list is echoed, followed by a translated message, and
            // the cancel keeps focus in the combo.
            if (comboBoxEdit_Usage.Properties.Items.Contains(comboBoxEdit_Usage.EditValue) == false)
            {
                System.Windows.Forms.MessageBox.Show(comboBoxEdit_Usage.EditValue.ToString());
                System.Windows.Forms.MessageBox.Show(this.mainForm.phraseList["The Usage is not supported"]);
                e.Cancel = true;
                return;
            }

            if (standards.Usage == System.Convert.ToString(comboBoxEdit_Usage.EditValue))
            {
                return;
            }
            else
            {

            }
        }

        private void comboBoxEdit_Usage_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (comboBoxEdit_Usage.CausesValidation == false)
            {
                return;
            }

            // Validates after each key release, so typed text is checked at once rather than only
            // when focus leaves.
            comboBoxEdit_Usage.DoValidate();
        }

        private void comboBoxEdit_GPCCaliType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (comboBoxEdit_GPCCaliType.CausesValidation == false)
            {
                return;
            }

            comboBoxEdit_GPCCaliType_SelectedIndexChanged_Validated = false;
            comboBoxEdit_GPCCaliType.DoValidate();
        }

        private void comboBoxEdit_GPCCaliType_Validated(object sender, System.EventArgs e)
        {
            // An unchanged value causes no update, even when a selection change is pending.
            if (standards.GPCCaliType == System.Convert.ToString(comboBoxEdit_GPCCaliType.EditValue))
            {
                return;
            }

            // Mirrors the Validating guard, so a focus change alone does not re-commit.
            if (comboBoxEdit_GPCCaliType_SelectedIndexChanged_Validated == true && comboBoxEdit_GPCCaliType.Focused == false)
            {
                return;
            }

            // Stores the new type as its display string and rebuilds the GPC standard curve before
            // labels and the flag are refreshed.
            standards.GPCCaliType = System.Convert.ToString(comboBoxEdit_GPCCaliType.EditValue);
            standards.UpdateStandardCurve_GPC();

            UpdatePhrases();

            comboBoxEdit_GPCCaliType_SelectedIndexChanged_Validated = true;


            // The cast throws if the sequence's linked form is not a Sequence_Form; the sequence
            // user control then refreshes its controls for the new calibration type.
            Sequence_Form sequence_Form = (Sequence_Form)this.sequence.LinkedForm;
            Sequence_UserControl sequence_UserControl = sequence_Form.sequence_UserControl;
            sequence_UserControl.UpdateControls_Standards_enum_Usage_GPCCaliType();
        }

        private void comboBoxEdit_GPCCaliType_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (comboBoxEdit_GPCCaliType_SelectedIndexChanged_Validated == true && comboBoxEdit_GPCCaliType.Focused == false)
            {
                return;
            }

            // Same rejection as for usage: show the value, show a translated message, cancel.
            if (comboBoxEdit_GPCCaliType.Properties.Items.Contains(comboBoxEdit_GPCCaliType.EditValue) == false)
            {
                System.Windows.Forms.MessageBox.Show(comboBoxEdit_GPCCaliType.EditValue.ToString());
                System.Windows.Forms.MessageBox.Show(this.mainForm.phraseList["The GPCCaliType is not supported"]);
                e.Cancel = true;
                return;
            }

            if (standards.GPCCaliType == System.Convert.ToString(comboBoxEdit_GPCCaliType.EditValue))
            {
                return;
            }
            else
            {

            }
        }

        private void comboBoxEdit_GPCCaliType_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (comboBoxEdit_GPCCaliType.CausesValidation == false)
            {
                return;
            }

            // Triggers Validating on each key release, and Validated after it succeeds, so a typed
            // calibration type is committed at once.
            comboBoxEdit_GPCCaliType.DoValidate();
        }

    }
}
