/*
 * A modal dialog edits the calibration-curve settings of one displayed object. Load fills the
 * controls from displayedObject and from the Sequence found among its parents. The font and colour
 * buttons keep the user's choices in private fields and show them on the buttons. OK copies
 * everything back and redraws the printed page. Cancel closes through the button's DialogResult
 * and writes nothing, so displayedObject is changed only on OK.
 */
namespace ChromManager
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Settings of a calibration data object of a printed page: by area or by height, the detector
    /// channel, font, colours and the surrounding rectangle. Changes are written into displayedObject
    /// when OK is pressed.
    /// </summary>
    public class CaliData_Form : Form
    {
        /// <summary>
        /// Supplies the translated captions and the dialog font that Load applies.
        /// </summary>
        public MainForm mainForm = null;
        public DisplayedObject displayedObject = null;
        /// <summary>
        /// Found once in the constructor; Load reads its usedDetectorList to size the channel list.
        /// </summary>
        public Sequence sequence = null;

        private RadioButton radioButton_ByArea;
        private RadioButton radioButton_ByHeight;
        private Label label_Channel;
        private ComboBox comboBox_Channel;
        private Button button_Font;
        private Button button_Color;
        private Button button_BackColor;
        private CheckBox checkBox_NeedSurroundingRectangle;
        private Button button_OK;
        private Button button_Cancel;

        /// <summary>
        /// Working copies that only the font and colour dialogs change. They reach displayedObject
        /// only in button_OK_Click, so Cancel discards them.
        /// </summary>
        private Font font;
        private Color color;
        private Color backColor;

        public CaliData_Form(DisplayedObject displayedObject, MainForm mainForm)
        {
            this.InitializeComponent();

            this.mainForm = mainForm;
            this.displayedObject = displayedObject;
            this.sequence = (Sequence)displayedObject.Get_ParentObject("Sequence");
        }

        /// <summary>
        /// Builds the fixed layout with English captions, which Load then replaces. Cancel closes
        /// the form through its own DialogResult, while OK sets DialogResult itself only after
        /// writing the values back.
        /// </summary>
        private void InitializeComponent()
        {
            this.radioButton_ByArea = new RadioButton();
            this.radioButton_ByHeight = new RadioButton();
            this.label_Channel = new Label();
            this.comboBox_Channel = new ComboBox();
            this.button_Font = new Button();
            this.button_Color = new Button();
            this.button_BackColor = new Button();
            this.checkBox_NeedSurroundingRectangle = new CheckBox();
            this.button_OK = new Button();
            this.button_Cancel = new Button();
            this.SuspendLayout();
            this.radioButton_ByArea.Location = new Point(24, 16);
            this.radioButton_ByArea.Name = "radioButton_ByArea";
            this.radioButton_ByArea.Size = new Size(144, 24);
            this.radioButton_ByArea.Text = "By Area";
            this.radioButton_ByHeight.Location = new Point(176, 16);
            this.radioButton_ByHeight.Name = "radioButton_ByHeight";
            this.radioButton_ByHeight.Size = new Size(144, 24);
            this.radioButton_ByHeight.Text = "By Height";
            this.label_Channel.Location = new Point(24, 52);
            this.label_Channel.Name = "label_Channel";
            this.label_Channel.Size = new Size(144, 20);
            this.label_Channel.Text = "Channel";
            this.comboBox_Channel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_Channel.Location = new Point(176, 48);
            this.comboBox_Channel.Name = "comboBox_Channel";
            this.comboBox_Channel.Size = new Size(144, 24);
            this.button_Font.Location = new Point(24, 88);
            this.button_Font.Name = "button_Font";
            this.button_Font.Size = new Size(96, 24);
            this.button_Font.Text = "Font";
            this.button_Font.Click += new EventHandler(this.button_Font_Click);
            this.button_Color.Location = new Point(124, 88);
            this.button_Color.Name = "button_Color";
            this.button_Color.Size = new Size(96, 24);
            this.button_Color.Text = "Color";
            this.button_Color.Click += new EventHandler(this.button_Color_Click);
            this.button_BackColor.Location = new Point(224, 88);
            this.button_BackColor.Name = "button_BackColor";
            this.button_BackColor.Size = new Size(96, 24);
            this.button_BackColor.Text = "Back Color";
            this.button_BackColor.Click += new EventHandler(this.button_BackColor_Click);
            this.checkBox_NeedSurroundingRectangle.Location = new Point(24, 124);
            this.checkBox_NeedSurroundingRectangle.Name = "checkBox_NeedSurroundingRectangle";
            this.checkBox_NeedSurroundingRectangle.Size = new Size(296, 24);
            this.checkBox_NeedSurroundingRectangle.Text = "Need surrounding rectangle";
            this.button_OK.Location = new Point(124, 164);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new Size(96, 24);
            this.button_OK.Text = "OK";
            this.button_OK.Click += new EventHandler(this.button_OK_Click);
            this.button_Cancel.DialogResult = DialogResult.Cancel;
            this.button_Cancel.Location = new Point(224, 164);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new Size(96, 24);
            this.button_Cancel.Text = "Cancel";
            this.AcceptButton = this.button_OK;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new Size(344, 204);
            this.Controls.Add(this.radioButton_ByArea);
            this.Controls.Add(this.radioButton_ByHeight);
            this.Controls.Add(this.label_Channel);
            this.Controls.Add(this.comboBox_Channel);
            this.Controls.Add(this.button_Font);
            this.Controls.Add(this.button_Color);
            this.Controls.Add(this.button_BackColor);
            this.Controls.Add(this.checkBox_NeedSurroundingRectangle);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CaliData_Form";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "CaliData_Form";
            this.Load += new EventHandler(this.CaliData_Form_Load);
            this.ResumeLayout(false);
        }

        private void CaliData_Form_Load(object sender, EventArgs e)
        {
            // Each caption is looked up in the phrase list by its English text.
            this.Text = mainForm.phraseList["Calibration data"];
            this.Font = mainForm.UsedFont;
            radioButton_ByArea.Text = mainForm.phraseList["By Area"];
            radioButton_ByHeight.Text = mainForm.phraseList["By Height"];
            label_Channel.Text = mainForm.phraseList["Channel"];
            button_Font.Text = mainForm.phraseList["Font"];
            button_Color.Text = mainForm.phraseList["Color"];
            button_BackColor.Text = mainForm.phraseList["Back Color"];
            checkBox_NeedSurroundingRectangle.Text = mainForm.phraseList["Need surrounding rectangle"];
            button_OK.Text = mainForm.phraseList["OK"];
            button_Cancel.Text = mainForm.phraseList["Cancel"];

            // Only ByArea checks the first button; any other stored value shows as By Height, and
            // OK would then write ByHeight back.
            radioButton_ByArea.Checked = displayedObject.ByArea_ByHeight_CaliCurve == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea;
            radioButton_ByHeight.Checked = !radioButton_ByArea.Checked;

            // At least one channel is offered even when no detector is used. More are added when
            // the stored channel lies beyond the count: with 2 detectors and stored channel 4, the
            // items run 1 to 5, so the stored channel can still be selected.
            int channelCount = Math.Max(1, sequence.usedDetectorList.Count);
            for (int i = 0; i < Math.Max(channelCount, displayedObject.DisplayedChannel_CaliCurve + 1); i++)
            {
                comboBox_Channel.Items.Add((i + 1).ToString());
            }
            // Items are 1-based text while the stored channel is a 0-based index; a negative
            // stored channel selects the first item.
            comboBox_Channel.SelectedIndex = Math.Max(0, displayedObject.DisplayedChannel_CaliCurve);

            checkBox_NeedSurroundingRectangle.Checked = displayedObject.NeedSurroundingRectangle;
            font = displayedObject.font;
            color = displayedObject.color;
            backColor = displayedObject.backColor;
            ShowFontAndColors();
        }

        /// <summary>
        /// All three buttons show the current font and colours, which previews the choice before
        /// OK.
        /// </summary>
        private void ShowFontAndColors()
        {
            foreach (Button button in new Button[] { button_Font, button_Color, button_BackColor })
            {
                button.Font = font;
                button.ForeColor = color;
                button.BackColor = backColor;
            }
        }

        private void button_Font_Click(object sender, EventArgs e)
        {
            // The dialog opens on the current choice; cancelling it keeps the previous font.
            FontDialog fontDialog = new FontDialog();
            fontDialog.Font = font;
            if (fontDialog.ShowDialog(this) == DialogResult.OK)
            {
                font = fontDialog.Font;
                ShowFontAndColors();
            }
            fontDialog.Dispose();
        }

        private void button_Color_Click(object sender, EventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();
            // Cancelling the colour dialog keeps the previous colour.
            colorDialog.Color = color;
            if (colorDialog.ShowDialog(this) == DialogResult.OK)
            {
                color = colorDialog.Color;
                ShowFontAndColors();
            }
            colorDialog.Dispose();
        }

        private void button_BackColor_Click(object sender, EventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();
            colorDialog.Color = backColor;
            if (colorDialog.ShowDialog(this) == DialogResult.OK)
            {
                backColor = colorDialog.Color;
                ShowFontAndColors();
            }
            colorDialog.Dispose();
        }

        /// <summary>
        /// Writes every control back, redraws the page and then closes with OK.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            displayedObject.ByArea_ByHeight_CaliCurve = radioButton_ByArea.Checked ? CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea : CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByHeight;
            displayedObject.DisplayedChannel_CaliCurve = comboBox_Channel.SelectedIndex;
            displayedObject.NeedSurroundingRectangle = checkBox_NeedSurroundingRectangle.Checked;
            // Only a font that differs marks the object modified here; the colours go through the
            // Color and BackColor properties below.
            if (displayedObject.font != font)
            {
                displayedObject.font = font;
                displayedObject.MemberModified = true;
            }
            displayedObject.Color = color;
            displayedObject.BackColor = backColor;
            // The page is redrawn on the print module's picture box, so the change shows before
            // the dialog closes.
            PrintModule printModule = (PrintModule)displayedObject.Get_ParentObject("PrintModule");
            ((PrintedPage)displayedObject.Get_ParentObject("PrintedPage")).UpdateDislay(printModule.pictureBox_PrintModule);

            // Setting DialogResult on a modal form closes it and returns OK to the caller.
            this.DialogResult = DialogResult.OK;
        }
    }
}
