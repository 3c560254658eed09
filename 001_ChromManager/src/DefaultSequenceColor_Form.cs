/*
 * A modal-style dialog for viewing and editing four default sequence colors. On Load it fetches
 * the colors from mainForm's local instrument server into the shared colors array and paints each
 * picture box with one of them. Each button, or its matching picture box, opens a ColorDialog that
 * updates one slot and its swatch. OK reads the swatches back into the array, hands it to the
 * server, and sets DialogResult. mainForm must be assigned before the form loads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChromManager
{
	public class DefaultSequenceColor_Form : System.Windows.Forms.Form
	{
        /// <summary>
        /// Load, UpdatePhrases and the OK handler all dereference this without a null check.
        /// </summary>
        public MainForm mainForm = null;

		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;		
        private System.Windows.Forms.Button button_FirstSequenceColor;
        private System.Windows.Forms.Button button_SecondSequenceColor;
        private System.Windows.Forms.Button button_ThirdSequenceColor;
        private System.Windows.Forms.Button button_FourthSequenceColor;
        private System.Windows.Forms.PictureBox pictureBox_FirstSequenceColor;
        private System.Windows.Forms.PictureBox pictureBox_SecondSequenceColor;
        private System.Windows.Forms.PictureBox pictureBox_ThirdSequenceColor;
        private System.Windows.Forms.PictureBox pictureBox_FourthSequenceColor;

		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Slots 0 to 3 map to the first through fourth button and picture box. Load may replace
        /// this array with the server's, which then needs at least four entries for the indexing to
        /// succeed.
        /// </summary>
        public Color[] colors = new Color[4];

		public DefaultSequenceColor_Form()
		{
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_FirstSequenceColor = new System.Windows.Forms.Button();
            this.button_SecondSequenceColor = new System.Windows.Forms.Button();
            this.button_ThirdSequenceColor = new System.Windows.Forms.Button();
            this.button_FourthSequenceColor = new System.Windows.Forms.Button();
            this.pictureBox_FirstSequenceColor = new System.Windows.Forms.PictureBox();
            this.pictureBox_SecondSequenceColor = new System.Windows.Forms.PictureBox();
            this.pictureBox_ThirdSequenceColor = new System.Windows.Forms.PictureBox();
            this.pictureBox_FourthSequenceColor = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.Location = new System.Drawing.Point(256, 224);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(104, 24);
            this.simpleButton_OK.TabIndex = 18;
            this.simpleButton_OK.Text = "OK";
            this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
            // 
            // button_FirstSequenceColor
            // 
            this.button_FirstSequenceColor.Location = new System.Drawing.Point(24, 24);
            this.button_FirstSequenceColor.Name = "button_FirstSequenceColor";
            this.button_FirstSequenceColor.Size = new System.Drawing.Size(256, 24);
            this.button_FirstSequenceColor.TabIndex = 21;
            this.button_FirstSequenceColor.Text = "First Sequence Color";
            this.button_FirstSequenceColor.Click += new System.EventHandler(this.button_FirstSequenceColor_Click);
            // 
            // button_SecondSequenceColor
            // 
            this.button_SecondSequenceColor.Location = new System.Drawing.Point(24, 72);
            this.button_SecondSequenceColor.Name = "button_SecondSequenceColor";
            this.button_SecondSequenceColor.Size = new System.Drawing.Size(256, 24);
            this.button_SecondSequenceColor.TabIndex = 22;
            this.button_SecondSequenceColor.Text = "Second Sequence Color";
            this.button_SecondSequenceColor.Click += new System.EventHandler(this.button_SecondSequenceColor_Click);
            // 
            // button_ThirdSequenceColor
            // 
            this.button_ThirdSequenceColor.Location = new System.Drawing.Point(24, 120);
            this.button_ThirdSequenceColor.Name = "button_ThirdSequenceColor";
            this.button_ThirdSequenceColor.Size = new System.Drawing.Size(256, 24);
            this.button_ThirdSequenceColor.TabIndex = 23;
            this.button_ThirdSequenceColor.Text = "Third Sequence Color";
            this.button_ThirdSequenceColor.Click += new System.EventHandler(this.button_ThirdSequenceColor_Click);
            // 
            // button_FourthSequenceColor
            // 
            this.button_FourthSequenceColor.Location = new System.Drawing.Point(24, 168);
            this.button_FourthSequenceColor.Name = "button_FourthSequenceColor";
            this.button_FourthSequenceColor.Size = new System.Drawing.Size(256, 24);
            this.button_FourthSequenceColor.TabIndex = 24;
            this.button_FourthSequenceColor.Text = "Fourth Sequence Color";
            this.button_FourthSequenceColor.Click += new System.EventHandler(this.button_FourthSequenceColor_Click);
            // 
            // pictureBox_FirstSequenceColor
            // 
            this.pictureBox_FirstSequenceColor.Location = new System.Drawing.Point(312, 24);
            this.pictureBox_FirstSequenceColor.Name = "pictureBox_FirstSequenceColor";
            this.pictureBox_FirstSequenceColor.Size = new System.Drawing.Size(224, 24);
            this.pictureBox_FirstSequenceColor.TabIndex = 25;
            this.pictureBox_FirstSequenceColor.TabStop = false;
            this.pictureBox_FirstSequenceColor.Click += new System.EventHandler(this.pictureBox_FirstSequenceColor_Click);
            // 
            // pictureBox_SecondSequenceColor
            // 
            this.pictureBox_SecondSequenceColor.Location = new System.Drawing.Point(312, 72);
            this.pictureBox_SecondSequenceColor.Name = "pictureBox_SecondSequenceColor";
            this.pictureBox_SecondSequenceColor.Size = new System.Drawing.Size(224, 24);
            this.pictureBox_SecondSequenceColor.TabIndex = 26;
            this.pictureBox_SecondSequenceColor.TabStop = false;
            this.pictureBox_SecondSequenceColor.Click += new System.EventHandler(this.pictureBox_SecondSequenceColor_Click);
            // 
            // pictureBox_ThirdSequenceColor
            // 
            this.pictureBox_ThirdSequenceColor.Location = new System.Drawing.Point(312, 120);
            this.pictureBox_ThirdSequenceColor.Name = "pictureBox_ThirdSequenceColor";
            this.pictureBox_ThirdSequenceColor.Size = new System.Drawing.Size(224, 24);
            this.pictureBox_ThirdSequenceColor.TabIndex = 27;
            this.pictureBox_ThirdSequenceColor.TabStop = false;
            this.pictureBox_ThirdSequenceColor.Click += new System.EventHandler(this.pictureBox_ThirdSequenceColor_Click);
            // 
            // pictureBox_FourthSequenceColor
            // 
            this.pictureBox_FourthSequenceColor.Location = new System.Drawing.Point(312, 168);
            this.pictureBox_FourthSequenceColor.Name = "pictureBox_FourthSequenceColor";
            this.pictureBox_FourthSequenceColor.Size = new System.Drawing.Size(224, 24);
            this.pictureBox_FourthSequenceColor.TabIndex = 28;
            this.pictureBox_FourthSequenceColor.TabStop = false;
            this.pictureBox_FourthSequenceColor.Click += new System.EventHandler(this.pictureBox_FourthSequenceColor_Click);
            // 
            // DefaultSequenceColor_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(576, 270);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox_FourthSequenceColor);
            this.Controls.Add(this.pictureBox_ThirdSequenceColor);
            this.Controls.Add(this.pictureBox_SecondSequenceColor);
            this.Controls.Add(this.pictureBox_FirstSequenceColor);
            this.Controls.Add(this.button_FourthSequenceColor);
            this.Controls.Add(this.button_ThirdSequenceColor);
            this.Controls.Add(this.button_SecondSequenceColor);
            this.Controls.Add(this.button_FirstSequenceColor);
            this.Controls.Add(this.simpleButton_OK);
            this.Name = "DefaultSequenceColor_Form";
            this.Text = "Default Sequence Color(s)";
            this.Load += new System.EventHandler(this.DefaultSequenceColor_Form_Load);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// The dialog opens preset to the slot's current color. Only OK writes back to the slot and
        /// the swatch, so Cancel leaves both unchanged. The other three handlers follow the same
        /// pattern for indices 1 to 3.
        /// </summary>
        private void button_FirstSequenceColor_Click(object sender, System.EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.Color = colors[0];

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                colors[0] = dlg.Color;
                pictureBox_FirstSequenceColor.BackColor = colors[0];
            }
        }

        private void button_SecondSequenceColor_Click(object sender, System.EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.Color = colors[1];

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                colors[1] = dlg.Color;
                pictureBox_SecondSequenceColor.BackColor = colors[1];
            }
        }

        private void button_ThirdSequenceColor_Click(object sender, System.EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.Color = colors[2];

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                colors[2] = dlg.Color;
                pictureBox_ThirdSequenceColor.BackColor = colors[2];
            }
        }

        private void button_FourthSequenceColor_Click(object sender, System.EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.Color = colors[3];

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                colors[3] = dlg.Color;
                pictureBox_FourthSequenceColor.BackColor = colors[3];
            }
        }

        /// <summary>
        /// Clicking a swatch reuses the button handler; the null sender and args are fine because
        /// the handler never reads them.
        /// </summary>
        private void pictureBox_FirstSequenceColor_Click(object sender, System.EventArgs e)
        {
            button_FirstSequenceColor_Click(null, null);
        }

        private void pictureBox_SecondSequenceColor_Click(object sender, System.EventArgs e)
        {
            button_SecondSequenceColor_Click(null, null);
        }

        private void pictureBox_ThirdSequenceColor_Click(object sender, System.EventArgs e)
        {
            button_ThirdSequenceColor_Click(null, null);
        }

        private void pictureBox_FourthSequenceColor_Click(object sender, System.EventArgs e)
        {
            button_FourthSequenceColor_Click(null, null);

        }

        private void simpleButton_OK_Click(object sender, System.EventArgs e)
        {
            // With no server, nothing is saved, but the dialog still returns OK.
            if (mainForm.localInstrumentServer != null)
            {
                // Each swatch is read back, so the array sent to the server matches the colors
                // shown on screen.
                colors[0] = pictureBox_FirstSequenceColor.BackColor;
                colors[1] = pictureBox_SecondSequenceColor.BackColor;
                colors[2] = pictureBox_ThirdSequenceColor.BackColor;
                colors[3] = pictureBox_FourthSequenceColor.BackColor;

                mainForm.localInstrumentServer.Set_DefaultSequenceColors(colors);
            }

            this.DialogResult = DialogResult.OK;		
        }

        private void DefaultSequenceColor_Form_Load(object sender, System.EventArgs e)
        {

            if (mainForm.localInstrumentServer != null)
            {
                // The array reference is replaced, so later edits and the OK handler work on the
                // array the server returned.
                colors = mainForm.localInstrumentServer.Get_DefaultSequenceColors();

                pictureBox_FirstSequenceColor.BackColor = colors[0];
                pictureBox_SecondSequenceColor.BackColor = colors[1];
                pictureBox_ThirdSequenceColor.BackColor = colors[2];
                pictureBox_FourthSequenceColor.BackColor = colors[3];
            }

            // Runs whether or not a server exists, so the labels are localized in both cases.
            UpdatePhrases();
        }

        /// <summary>
        /// Each button's designer English text is used as the lookup key for its translated label,
        /// and the shared font is applied. Only the four color buttons are updated here; the OK
        /// button keeps its designer text and font.
        /// </summary>
        public void UpdatePhrases()
        {
            button_FirstSequenceColor.Text = mainForm.phraseList["First Sequence Color"];
            button_FirstSequenceColor.Font = mainForm.UsedFont;

            button_SecondSequenceColor.Text = mainForm.phraseList["Second Sequence Color"];
            button_SecondSequenceColor.Font = mainForm.UsedFont;

            button_ThirdSequenceColor.Text = mainForm.phraseList["Third Sequence Color"];
            button_ThirdSequenceColor.Font = mainForm.UsedFont;

            button_FourthSequenceColor.Text = mainForm.phraseList["Fourth Sequence Color"];
            button_FourthSequenceColor.Font = mainForm.UsedFont;
        }
	}
}
