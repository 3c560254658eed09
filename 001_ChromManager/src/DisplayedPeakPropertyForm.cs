/*
 * A Windows Forms dialog that edits one displayed peak property (total characters, fraction
 * digits, caption, font, text color and back color) and can also insert, append or remove entries
 * in the list that owns it. The constructor finds the sequence, displayed object, list and main
 * form through the property's parent lookups. Load fills the combo boxes, loads the current values
 * and the preview buttons, and then sets loaded so that caption edits start writing back. Combo
 * box input is checked on each key release or selection change, and the property is updated only
 * when the check passes. The OK, insert, new and remove buttons all end the dialog with
 * DialogResult.OK.
 */
namespace ChromManager
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Reflection.Emit;
	using System.Drawing.Drawing2D;

    public class DisplayedPeakPropertyForm : System.Windows.Forms.Form
	{
		public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_FractionDigits;
		public System.Windows.Forms.Label label_FractionDigits;
		public DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		public DevExpress.XtraEditors.SimpleButton simpleButton_RemoveDisplayedPeakProperty;
		public DevExpress.XtraEditors.SimpleButton simpleButton_InsertDisplayedPeakProperty;
		public DevExpress.XtraEditors.SimpleButton simpleButton_NewDisplayedPeakProperty;
		private System.Windows.Forms.Button button_BackColor;
		private System.Windows.Forms.Button button_Color;
		private System.Windows.Forms.Button button_Font;
		public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_TotalCharacters;
		public System.Windows.Forms.Label label_TotalCharacters;
		private System.Windows.Forms.Label label_Caption;
		private DevExpress.XtraEditors.TextEdit textEdit_Caption;

		/// <summary>
		/// References to the edited property's ancestors, filled once in the constructor.
		/// UpdatePhrases and most handlers use mainForm without a null check, so the property must
		/// have a MainForm ancestor before this form loads.
		/// </summary>
		public MainForm mainForm = null;
		public Sequence sequence = null;
		public DisplayedObject displayedObject = null;
		public DisplayedPeakProperty displayedPeakProperty = null;
		public DisplayedPeakPropertyList displayedPeakPropertyList = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;
		/// <summary>
		/// Stays false until Load has copied the property's values into the controls.
		/// textEdit_Caption_EditValueChanged checks it, so the assignment made during Load is not
		/// written back as a user edit.
		/// </summary>
		public bool loaded = false;

		public DisplayedPeakPropertyForm(DisplayedPeakProperty displayedPeakProperty)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.displayedPeakProperty = displayedPeakProperty;
			// Each lookup asks the property for its parent of the named type and casts the result.
			// A parent of a different type makes the cast throw, and a null result leaves the
			// field null.
			sequence = (Sequence) displayedPeakProperty.Get_ParentObject("Sequence");
			displayedObject = (DisplayedObject) displayedPeakProperty.Get_ParentObject("DisplayedObject");
			displayedPeakPropertyList = (DisplayedPeakPropertyList) displayedPeakProperty.Get_ParentObject("DisplayedPeakPropertyList");
			mainForm = (MainForm) displayedPeakProperty.Get_ParentObject("MainForm");
		}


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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.simpleButton_RemoveDisplayedPeakProperty = new DevExpress.XtraEditors.SimpleButton();
			this.comboBoxEdit_FractionDigits = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_FractionDigits = new System.Windows.Forms.Label();
			this.simpleButton_InsertDisplayedPeakProperty = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_NewDisplayedPeakProperty = new DevExpress.XtraEditors.SimpleButton();
			this.button_BackColor = new System.Windows.Forms.Button();
			this.button_Color = new System.Windows.Forms.Button();
			this.button_Font = new System.Windows.Forms.Button();
			this.comboBoxEdit_TotalCharacters = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_TotalCharacters = new System.Windows.Forms.Label();
			this.label_Caption = new System.Windows.Forms.Label();
			this.textEdit_Caption = new DevExpress.XtraEditors.TextEdit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_FractionDigits.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_TotalCharacters.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Caption.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// simpleButton_RemoveDisplayedPeakProperty
			// 
			this.simpleButton_RemoveDisplayedPeakProperty.Location = new System.Drawing.Point(112, 304);
			this.simpleButton_RemoveDisplayedPeakProperty.Name = "simpleButton_RemoveDisplayedPeakProperty";
			this.simpleButton_RemoveDisplayedPeakProperty.Size = new System.Drawing.Size(256, 24);
			this.simpleButton_RemoveDisplayedPeakProperty.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
			this.simpleButton_RemoveDisplayedPeakProperty.TabIndex = 32;
			this.simpleButton_RemoveDisplayedPeakProperty.Text = "Remove Displayed Peak Property";
			this.simpleButton_RemoveDisplayedPeakProperty.Click += new System.EventHandler(this.simpleButton_RemoveDisplayedPeakProperty_Click);
			// 
			// comboBoxEdit_FractionDigits
			// 
			this.comboBoxEdit_FractionDigits.EditValue = "FractionDigits";
			this.comboBoxEdit_FractionDigits.Location = new System.Drawing.Point(296, 48);
			this.comboBoxEdit_FractionDigits.Name = "comboBoxEdit_FractionDigits";
			this.comboBoxEdit_FractionDigits.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																													new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_FractionDigits.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
			this.comboBoxEdit_FractionDigits.Size = new System.Drawing.Size(56, 18);
			this.comboBoxEdit_FractionDigits.TabIndex = 30;
			this.comboBoxEdit_FractionDigits.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_FractionDigits_Validating);
			this.comboBoxEdit_FractionDigits.Validated += new System.EventHandler(this.comboBoxEdit_FractionDigits_Validated);
			this.comboBoxEdit_FractionDigits.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_FractionDigits_KeyUp);
			this.comboBoxEdit_FractionDigits.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_FractionDigits_SelectedIndexChanged);
			// 
			// label_FractionDigits
			// 
			this.label_FractionDigits.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.label_FractionDigits.Location = new System.Drawing.Point(104, 48);
			this.label_FractionDigits.Name = "label_FractionDigits";
			this.label_FractionDigits.Size = new System.Drawing.Size(176, 23);
			this.label_FractionDigits.TabIndex = 29;
			this.label_FractionDigits.Text = "Fraction Digits :";
			// 
			// simpleButton_InsertDisplayedPeakProperty
			// 
			this.simpleButton_InsertDisplayedPeakProperty.Location = new System.Drawing.Point(112, 240);
			this.simpleButton_InsertDisplayedPeakProperty.Name = "simpleButton_InsertDisplayedPeakProperty";
			this.simpleButton_InsertDisplayedPeakProperty.Size = new System.Drawing.Size(256, 24);
			this.simpleButton_InsertDisplayedPeakProperty.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
			this.simpleButton_InsertDisplayedPeakProperty.TabIndex = 26;
			this.simpleButton_InsertDisplayedPeakProperty.Text = "Insert  Displayed Peak Property";
			this.simpleButton_InsertDisplayedPeakProperty.Click += new System.EventHandler(this.simpleButton_InsertDisplayedPeakProperty_Click);
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(192, 344);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(88, 24);
			this.simpleButton_OK.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
			this.simpleButton_OK.TabIndex = 33;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// simpleButton_NewDisplayedPeakProperty
			// 
			this.simpleButton_NewDisplayedPeakProperty.Location = new System.Drawing.Point(112, 272);
			this.simpleButton_NewDisplayedPeakProperty.Name = "simpleButton_NewDisplayedPeakProperty";
			this.simpleButton_NewDisplayedPeakProperty.Size = new System.Drawing.Size(256, 24);
			this.simpleButton_NewDisplayedPeakProperty.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
			this.simpleButton_NewDisplayedPeakProperty.TabIndex = 34;
			this.simpleButton_NewDisplayedPeakProperty.Text = "New Displayed Peak Property";
			this.simpleButton_NewDisplayedPeakProperty.Click += new System.EventHandler(this.simpleButton_NewDisplayedPeakProperty_Click);
			// 
			// button_BackColor
			// 
			this.button_BackColor.Location = new System.Drawing.Point(264, 168);
			this.button_BackColor.Name = "button_BackColor";
			this.button_BackColor.Size = new System.Drawing.Size(144, 24);
			this.button_BackColor.TabIndex = 37;
			this.button_BackColor.Text = "Back color";
			this.button_BackColor.Click += new System.EventHandler(this.button_BackColor_Click);
			// 
			// button_Color
			// 
			this.button_Color.Location = new System.Drawing.Point(56, 168);
			this.button_Color.Name = "button_Color";
			this.button_Color.Size = new System.Drawing.Size(144, 24);
			this.button_Color.TabIndex = 36;
			this.button_Color.Text = "Color";
			this.button_Color.Click += new System.EventHandler(this.button_Color_Click);
			// 
			// button_Font
			// 
			this.button_Font.Location = new System.Drawing.Point(56, 200);
			this.button_Font.Name = "button_Font";
			this.button_Font.Size = new System.Drawing.Size(144, 24);
			this.button_Font.TabIndex = 35;
			this.button_Font.Text = "Font";
			this.button_Font.Click += new System.EventHandler(this.button_Font_Click);
			// 
			// comboBoxEdit_TotalCharacters
			// 
			this.comboBoxEdit_TotalCharacters.EditValue = "TotalCharacters";
			this.comboBoxEdit_TotalCharacters.Location = new System.Drawing.Point(296, 8);
			this.comboBoxEdit_TotalCharacters.Name = "comboBoxEdit_TotalCharacters";
			this.comboBoxEdit_TotalCharacters.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																													new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_TotalCharacters.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
			this.comboBoxEdit_TotalCharacters.Size = new System.Drawing.Size(56, 18);
			this.comboBoxEdit_TotalCharacters.TabIndex = 39;
			this.comboBoxEdit_TotalCharacters.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_TotalCharacters_Validating);
			this.comboBoxEdit_TotalCharacters.Validated += new System.EventHandler(this.comboBoxEdit_TotalCharacters_Validated);
			this.comboBoxEdit_TotalCharacters.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_TotalCharacters_KeyUp);
			this.comboBoxEdit_TotalCharacters.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_TotalCharacters_SelectedIndexChanged);
			// 
			// label_TotalCharacters
			// 
			this.label_TotalCharacters.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.label_TotalCharacters.Location = new System.Drawing.Point(104, 8);
			this.label_TotalCharacters.Name = "label_TotalCharacters";
			this.label_TotalCharacters.Size = new System.Drawing.Size(176, 23);
			this.label_TotalCharacters.TabIndex = 38;
			this.label_TotalCharacters.Text = "Total Characters :";
			// 
			// label_Caption
			// 
			this.label_Caption.Location = new System.Drawing.Point(56, 120);
			this.label_Caption.Name = "label_Caption";
			this.label_Caption.TabIndex = 40;
			this.label_Caption.Text = "Caption";
			// 
			// textEdit_Caption
			// 
			this.textEdit_Caption.EditValue = "Caption";
			this.textEdit_Caption.Location = new System.Drawing.Point(168, 120);
			this.textEdit_Caption.Name = "textEdit_Caption";
			this.textEdit_Caption.Size = new System.Drawing.Size(192, 21);
			this.textEdit_Caption.TabIndex = 41;
			this.textEdit_Caption.EditValueChanged += new System.EventHandler(this.textEdit_Caption_EditValueChanged);
			// 
			// DisplayedPeakPropertyForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(456, 382);
			this.ControlBox = false;
			this.Controls.Add(this.textEdit_Caption);
			this.Controls.Add(this.label_Caption);
			this.Controls.Add(this.comboBoxEdit_TotalCharacters);
			this.Controls.Add(this.label_TotalCharacters);
			this.Controls.Add(this.button_BackColor);
			this.Controls.Add(this.button_Color);
			this.Controls.Add(this.button_Font);
			this.Controls.Add(this.simpleButton_NewDisplayedPeakProperty);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.simpleButton_RemoveDisplayedPeakProperty);
			this.Controls.Add(this.comboBoxEdit_FractionDigits);
			this.Controls.Add(this.label_FractionDigits);
			this.Controls.Add(this.simpleButton_InsertDisplayedPeakProperty);
			this.Name = "DisplayedPeakPropertyForm";
			this.Text = "DisplayedPeakPropertyForm";
			this.Load += new System.EventHandler(this.DisplayedPeakPropertyForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_FractionDigits.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_TotalCharacters.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Caption.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void DisplayedPeakPropertyForm_Load(object sender, System.EventArgs e)
		{
			// The items are boxed ints 1 to 99. Validation accepts a value only when Contains
			// finds an equal item in this list, so this loop sets the allowed range.
			for (int i = 1; i < 100; i ++)
				this.comboBoxEdit_TotalCharacters.Properties.Items.Add(i);
			this.comboBoxEdit_TotalCharacters.EditValue = displayedPeakProperty.TotalCharacters;
			// With CausesValidation off, moving focus into this combo does not validate the
			// control being left. Checks here are driven by the explicit DoValidate calls in the
			// KeyUp and SelectedIndexChanged handlers.
			this.comboBoxEdit_TotalCharacters.CausesValidation = false;

			// Fraction digits are limited to the boxed ints 1 to 6 in the same way.
			for (int i = 1; i < 7; i ++)
				this.comboBoxEdit_FractionDigits.Properties.Items.Add(i);
			this.comboBoxEdit_FractionDigits.EditValue = displayedPeakProperty.FractionDigits;
			this.comboBoxEdit_FractionDigits.CausesValidation = false;
			this.textEdit_Caption.EditValue = displayedPeakProperty.Caption;
			// The three buttons act as a live preview: they show the property's font, text color
			// and back color, and every color or font handler refreshes all three.
			this.button_Font.Font = displayedPeakProperty.font;
			this.button_Color.Font = displayedPeakProperty.font;
			this.button_BackColor.Font = displayedPeakProperty.font;
			this.button_Font.ForeColor = displayedPeakProperty.color;
			this.button_Color.ForeColor = displayedPeakProperty.color;
			this.button_BackColor.ForeColor = displayedPeakProperty.color;
			this.button_Font.BackColor = displayedPeakProperty.backColor;
			this.button_Color.BackColor = displayedPeakProperty.backColor;
			this.button_BackColor.BackColor = displayedPeakProperty.backColor;

			// Runs before loaded is set, so the title and captions are localized by the time the
			// user can interact with the form.
			UpdatePhrases();
			loaded = true;
		}

		public void UpdatePhrases()
		{
			// The title shows the localized name of the property being edited. Every label and
			// button text goes through mainForm.phraseList, and fonts come from
			// mainForm.UsedFont, except the three preview buttons, which keep the property's font.
			this.Text = mainForm.phraseList["Displayed Peak Property"] + " : " + mainForm.phraseList.GetDisplayedPeakPropertyPhrase(displayedPeakProperty.propertyName);
			this.Font = mainForm.UsedFont;

			this.label_TotalCharacters.Text = mainForm.phraseList["Total Characters"] + " : ";
			this.label_TotalCharacters.Font = mainForm.UsedFont;

			this.label_FractionDigits.Text = mainForm.phraseList["Fraction Digits"] + " : ";
			this.label_FractionDigits.Font = mainForm.UsedFont;

			this.label_Caption.Text = mainForm.phraseList["Caption"] + " : ";
			this.label_Caption.Font = mainForm.UsedFont;


			this.simpleButton_InsertDisplayedPeakProperty.Text = mainForm.phraseList["Insert Displayed Peak Property"];
			this.simpleButton_InsertDisplayedPeakProperty.Font = mainForm.UsedFont;
			this.simpleButton_NewDisplayedPeakProperty.Text = mainForm.phraseList["New Displayed Peak Property"];
			this.simpleButton_NewDisplayedPeakProperty.Font = mainForm.UsedFont;
			this.simpleButton_RemoveDisplayedPeakProperty.Text = mainForm.phraseList["Remove Displayed Peak Property"];
			this.simpleButton_RemoveDisplayedPeakProperty.Font = mainForm.UsedFont;

			this.button_Font.Text = mainForm.phraseList["Font"];
			this.button_Font.Font = displayedPeakProperty.font;
			this.button_Color.Text = mainForm.phraseList["Color"];
			this.button_Color.Font = displayedPeakProperty.font;
			this.button_BackColor.Text = mainForm.phraseList["Back color"];
			this.button_BackColor.Font = displayedPeakProperty.font;
		}

		private void comboBoxEdit_TotalCharacters_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Validates at once on each key release instead of waiting for focus to leave.
			// Validated, and so the write to the property, only runs when Validating does not
			// cancel.
			this.comboBoxEdit_TotalCharacters.DoValidate();
		}

		private void comboBoxEdit_TotalCharacters_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.comboBoxEdit_TotalCharacters.DoValidate();
		}

		private void comboBoxEdit_TotalCharacters_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Only values equal to one of the items 1 to 99 pass. If the user picks 150, for
				// example, the message is shown, e.Cancel is set, and TotalCharacters keeps its
				// old value.
				if (comboBoxEdit_TotalCharacters.Properties.Items.Contains(this.comboBoxEdit_TotalCharacters.EditValue) == false)
				{
					MessageBox.Show(mainForm.phraseList["The Total Characters is not supported"]);
					e.Cancel = true;
				}
			}
			catch
			{
				MessageBox.Show(mainForm.phraseList["The Total Characters is not supported"]);
				e.Cancel = true;
			}
		}

		private void comboBoxEdit_TotalCharacters_Validated(object sender, System.EventArgs e)
		{
			// Reached only after Validating accepted the value, so the converted number lies
			// within 1 to 99.
			displayedPeakProperty.TotalCharacters = Convert.ToInt32(comboBoxEdit_TotalCharacters.EditValue);
		}

		private void comboBoxEdit_FractionDigits_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.comboBoxEdit_FractionDigits.DoValidate();
		}

		private void comboBoxEdit_FractionDigits_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.comboBoxEdit_FractionDigits.DoValidate();
		}

		private void comboBoxEdit_FractionDigits_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Same membership check as for total characters, against the items 1 to 6.
				if (comboBoxEdit_FractionDigits.Properties.Items.Contains(this.comboBoxEdit_FractionDigits.EditValue) == false)
				{
					MessageBox.Show(mainForm.phraseList["The Fraction Digits is not supported"]);
					e.Cancel = true;
				}
			}
			catch
			{
				MessageBox.Show(mainForm.phraseList["The Fraction Digits is not supported"]);
				e.Cancel = true;
			}
		}

		private void comboBoxEdit_FractionDigits_Validated(object sender, System.EventArgs e)
		{
			// Reached only after validation passed, so FractionDigits is set to a value from 1 to
			// 6.
			displayedPeakProperty.FractionDigits = Convert.ToInt32(comboBoxEdit_FractionDigits.EditValue);
		}

		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			// Copies the owner's position and size onto this form before closing, so Owner must be
			// set, for example by showing the form with ShowDialog(owner).
			this.Location = this.Owner.Location;
			this.Size = this.Owner.Size;
			this.DialogResult = DialogResult.OK;		
		}

		/// <summary>
		/// Lets the user pick a peak property name and places a new entry for it just before the
		/// edited property. If that name is already in the list elsewhere, the existing entry is
		/// removed first, so the list holds no duplicate.
		/// </summary>
		private void simpleButton_InsertDisplayedPeakProperty_Click(object sender, System.EventArgs e)
		{
			ArrayList propertyNames;
			GenericListBoxForm genericListBoxForm = new GenericListBoxForm();
			genericListBoxForm.mainForm = mainForm;
			genericListBoxForm.Text = mainForm.phraseList["Please select a Peak Property"];
			genericListBoxForm.textBox_Descriptions.Text = mainForm.phraseList["Please select a Peak Property"];
			// The picker shows localized phrases, but the selected index maps straight back into
			// propertyNames because items are added in the same order.
			propertyNames = DisplayedPeakPropertyList.GetPeakPropertyNames(sequence, displayedObject);
			for (int i = 0; i < propertyNames.Count; i ++)
				genericListBoxForm.listBox_Items.Items.Add(mainForm.phraseList.GetDisplayedPeakPropertyPhrase(propertyNames[i].ToString()));
			genericListBoxForm.listBox_Items.SelectedIndex = -1;
			if (genericListBoxForm.ShowDialog(this) == DialogResult.OK && genericListBoxForm.listBox_Items.SelectedIndex != -1)
			{
				string propertyName = (string) propertyNames[genericListBoxForm.listBox_Items.SelectedIndex];
				DisplayedPeakProperty displayedPeakProperty0 = displayedPeakPropertyList[propertyName];
				if (displayedPeakProperty0 != null)
				{
					// Choosing the property already being edited changes nothing and only closes
					// the dialog.
					if (displayedPeakProperty0 == displayedPeakProperty)
					{
						DialogResult = DialogResult.OK;
						return;
					}
					displayedPeakPropertyList.Remove(displayedPeakProperty0);
				}
				DisplayedPeakProperty displayedPeakProperty1 = new DisplayedPeakProperty(displayedPeakPropertyList, propertyName);
				// The index is read after any removal, so the new entry always lands just before
				// the edited property. For list [A,B,C] while editing C, choosing A removes A to
				// give [B,C], IndexOf(C) is 1, and the result is [B,A,C].
				displayedPeakPropertyList.Insert(displayedPeakPropertyList.IndexOf(displayedPeakProperty), displayedPeakProperty1);
				displayedPeakPropertyList.Adjust_locationRatio_Width(displayedPeakProperty1);
			}
			// Cancelling the picker or making no selection still closes this dialog with OK.
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Uses the same picker as insert but appends the new entry to the end. A name already in
		/// the list is left untouched and the dialog simply closes.
		/// </summary>
		private void simpleButton_NewDisplayedPeakProperty_Click(object sender, System.EventArgs e)
		{
			ArrayList propertyNames;
			GenericListBoxForm genericListBoxForm = new GenericListBoxForm();
			genericListBoxForm.mainForm = mainForm;
			genericListBoxForm.Text = mainForm.phraseList["Please select a Peak Property"];
			genericListBoxForm.textBox_Descriptions.Text = mainForm.phraseList["Please select a Peak Property"];
			propertyNames = DisplayedPeakPropertyList.GetPeakPropertyNames(sequence, displayedObject);
			for (int i = 0; i < propertyNames.Count; i ++)
				genericListBoxForm.listBox_Items.Items.Add(mainForm.phraseList.GetDisplayedPeakPropertyPhrase(propertyNames[i].ToString()));
			genericListBoxForm.listBox_Items.SelectedIndex = -1;
			if (genericListBoxForm.ShowDialog(this) == DialogResult.OK && genericListBoxForm.listBox_Items.SelectedIndex != -1)
			{
				string propertyName = (string) propertyNames[genericListBoxForm.listBox_Items.SelectedIndex];
				DisplayedPeakProperty displayedPeakProperty0 = displayedPeakPropertyList[propertyName];
				if (displayedPeakProperty0 != null)
				{
					DialogResult = DialogResult.OK;
					return;
				}
				DisplayedPeakProperty displayedPeakProperty1 = new DisplayedPeakProperty(displayedPeakPropertyList, propertyName);
				displayedPeakPropertyList.Add(displayedPeakProperty1);
				displayedPeakPropertyList.Adjust_locationRatio_Width(displayedPeakProperty1);
			}
			DialogResult = DialogResult.OK;
		}

		private void simpleButton_RemoveDisplayedPeakProperty_Click(object sender, System.EventArgs e)
		{
			// Removes the edited property from its list and closes. This form still holds the
			// reference, but the object is no longer listed.
			displayedPeakPropertyList.Remove(displayedPeakProperty);
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// On OK, stores the chosen text color, refreshes all three preview buttons and marks the
		/// property modified. In this form only the font and color handlers set MemberModified; the
		/// combo and caption handlers do not.
		/// </summary>
		private void button_Color_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = displayedPeakProperty.color;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				displayedPeakProperty.color = colorDialog.Color;
				this.button_Font.Font = displayedPeakProperty.font;
				this.button_Color.Font = displayedPeakProperty.font;
				this.button_BackColor.Font = displayedPeakProperty.font;
				this.button_Font.ForeColor = displayedPeakProperty.color;
				this.button_Color.ForeColor = displayedPeakProperty.color;
				this.button_BackColor.ForeColor = displayedPeakProperty.color;
				this.button_Font.BackColor = displayedPeakProperty.backColor;
				this.button_Color.BackColor = displayedPeakProperty.backColor;
				this.button_BackColor.BackColor = displayedPeakProperty.backColor;

				displayedPeakProperty.MemberModified = true;
			}
		}

		/// <summary>
		/// Same flow as the color handler, but for the background color shown behind the preview
		/// buttons.
		/// </summary>
		private void button_BackColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = displayedPeakProperty.backColor;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				displayedPeakProperty.backColor = colorDialog.Color;
				this.button_Font.Font = displayedPeakProperty.font;
				this.button_Color.Font = displayedPeakProperty.font;
				this.button_BackColor.Font = displayedPeakProperty.font;
				this.button_Font.ForeColor = displayedPeakProperty.color;
				this.button_Color.ForeColor = displayedPeakProperty.color;
				this.button_BackColor.ForeColor = displayedPeakProperty.color;
				this.button_Font.BackColor = displayedPeakProperty.backColor;
				this.button_Color.BackColor = displayedPeakProperty.backColor;
				this.button_BackColor.BackColor = displayedPeakProperty.backColor;

				displayedPeakProperty.MemberModified = true;
			}
		}

		/// <summary>
		/// Same flow as the color handler, but for the font. The chosen font object is stored on
		/// the property and assigned to all three buttons.
		/// </summary>
		private void button_Font_Click(object sender, System.EventArgs e)
		{
			FontDialog fontDialog = new FontDialog();
			fontDialog.Font = displayedPeakProperty.font;
			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				displayedPeakProperty.font = fontDialog.Font;
				this.button_Font.Font = displayedPeakProperty.font;
				this.button_Color.Font = displayedPeakProperty.font;
				this.button_BackColor.Font = displayedPeakProperty.font;
				this.button_Font.ForeColor = displayedPeakProperty.color;
				this.button_Color.ForeColor = displayedPeakProperty.color;
				this.button_BackColor.ForeColor = displayedPeakProperty.color;
				this.button_Font.BackColor = displayedPeakProperty.backColor;
				this.button_Color.BackColor = displayedPeakProperty.backColor;
				this.button_BackColor.BackColor = displayedPeakProperty.backColor;

				displayedPeakProperty.MemberModified = true;
			}
		}

		private void textEdit_Caption_EditValueChanged(object sender, System.EventArgs e)
		{
			if (loaded == true)
			{
				// Convert.ToString turns a null edit value into an empty string, so the caption is
				// never set to null from here.
				string str = Convert.ToString(this.textEdit_Caption.EditValue);

				this.displayedPeakProperty.Caption = str;
			}
		}
	}
}
