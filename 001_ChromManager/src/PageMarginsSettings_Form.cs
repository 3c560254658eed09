/*
 * Lets the user edit the margins and orientation of a page-settings object on a working copy, and
 * writes the copy back only when OK is pressed. The constructor copies the owner's PageSettings
 * into newPageSettings, finds MainForm through the owner, and reads the paper size from the print
 * dialog's default page settings. Load fills each margin combo with multiples of 5, caps the
 * stored margins, and shows them. Each key release or selection forces validation, and each value
 * that passes is written into the copy.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using DevExpress.XtraEditors;
using DevExpress.Utils;

namespace ChromManager
{
	public class PageMarginsSettings_Form : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox_Margins;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Left;
		private System.Windows.Forms.Label label_Left;
		public DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Top;
		private System.Windows.Forms.Label label_Top;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Right;
		private System.Windows.Forms.Label label_Right;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Bottom;
		private System.Windows.Forms.Label label_Bottom;
		private System.Windows.Forms.CheckBox checkBox_Landscape;
		public DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;

		/// <summary>
		/// Owner of the real settings; its pageSettings is overwritten only in the OK handler.
		/// </summary>
		public GenericPageSettings genericPageSettings = null;

		/// <summary>
		/// Working copy that every edit goes to, so Cancel just drops it.
		/// </summary>
		public System.Drawing.Printing.PageSettings newPageSettings = new System.Drawing.Printing.PageSettings();

		public MainForm mainForm=null;

		/// <summary>
		/// Read from the printer's default page settings, so these don't change when the Landscape
		/// box is toggled.
		/// </summary>
		public int paperWidth=0;
		public int paperHeight=0;
		
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The owner's parent lookup must yield a MainForm: any other type makes the cast throw,
		/// and null makes the PrintDialog read below throw.
		/// </summary>
		public PageMarginsSettings_Form(GenericPageSettings genericPageSettings)
		{			
			InitializeComponent();

			this.genericPageSettings=genericPageSettings;

			// The copy is made before Load runs, so the combos and checkbox start from the owner's
			// current values.
			GenericPageSettings.Copy_pageSettings(genericPageSettings.pageSettings,this.newPageSettings);


			this.mainForm=(MainForm)genericPageSettings.Get_ParentObject("MainForm");


			System.Windows.Forms.PrintDialog printDialog=mainForm.PrintDialog;
			
			this.paperWidth=printDialog.PrinterSettings.DefaultPageSettings.Bounds.Width;
			this.paperHeight=printDialog.PrinterSettings.DefaultPageSettings.Bounds.Height;			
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
			this.groupBox_Margins = new System.Windows.Forms.GroupBox();
			this.comboBoxEdit_Bottom = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_Bottom = new System.Windows.Forms.Label();
			this.comboBoxEdit_Right = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_Right = new System.Windows.Forms.Label();
			this.comboBoxEdit_Top = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_Top = new System.Windows.Forms.Label();
			this.comboBoxEdit_Left = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_Left = new System.Windows.Forms.Label();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.checkBox_Landscape = new System.Windows.Forms.CheckBox();
			this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.groupBox_Margins.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Bottom.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Right.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Top.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Left.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox_Margins
			// 
			this.groupBox_Margins.Controls.Add(this.comboBoxEdit_Bottom);
			this.groupBox_Margins.Controls.Add(this.label_Bottom);
			this.groupBox_Margins.Controls.Add(this.comboBoxEdit_Right);
			this.groupBox_Margins.Controls.Add(this.label_Right);
			this.groupBox_Margins.Controls.Add(this.comboBoxEdit_Top);
			this.groupBox_Margins.Controls.Add(this.label_Top);
			this.groupBox_Margins.Controls.Add(this.comboBoxEdit_Left);
			this.groupBox_Margins.Controls.Add(this.label_Left);
			this.groupBox_Margins.Location = new System.Drawing.Point(32, 16);
			this.groupBox_Margins.Name = "groupBox_Margins";
			this.groupBox_Margins.Size = new System.Drawing.Size(264, 168);
			this.groupBox_Margins.TabIndex = 1;
			this.groupBox_Margins.TabStop = false;
			this.groupBox_Margins.Text = "Margins";
			// 
			// comboBoxEdit_Bottom
			// 
			this.comboBoxEdit_Bottom.EditValue = "Bottom";
			this.comboBoxEdit_Bottom.Location = new System.Drawing.Point(176, 128);
			this.comboBoxEdit_Bottom.Name = "comboBoxEdit_Bottom";
			this.comboBoxEdit_Bottom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																															new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_Bottom.Size = new System.Drawing.Size(63, 21);
			this.comboBoxEdit_Bottom.TabIndex = 44;
			this.comboBoxEdit_Bottom.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_Bottom_Validating);
			this.comboBoxEdit_Bottom.Validated += new System.EventHandler(this.comboBoxEdit_Bottom_Validated);
			this.comboBoxEdit_Bottom.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_Bottom_KeyUp);
			this.comboBoxEdit_Bottom.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_Bottom_SelectedIndexChanged);
			// 
			// label_Bottom
			// 
			this.label_Bottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.label_Bottom.Location = new System.Drawing.Point(8, 128);
			this.label_Bottom.Name = "label_Bottom";
			this.label_Bottom.Size = new System.Drawing.Size(144, 19);
			this.label_Bottom.TabIndex = 43;
			this.label_Bottom.Text = "Bottom :";
			// 
			// comboBoxEdit_Right
			// 
			this.comboBoxEdit_Right.EditValue = "Right";
			this.comboBoxEdit_Right.Location = new System.Drawing.Point(176, 96);
			this.comboBoxEdit_Right.Name = "comboBoxEdit_Right";
			this.comboBoxEdit_Right.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																														   new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_Right.Size = new System.Drawing.Size(63, 21);
			this.comboBoxEdit_Right.TabIndex = 42;
			this.comboBoxEdit_Right.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_Right_Validating);
			this.comboBoxEdit_Right.Validated += new System.EventHandler(this.comboBoxEdit_Right_Validated);
			this.comboBoxEdit_Right.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_Right_KeyUp);
			this.comboBoxEdit_Right.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_Right_SelectedIndexChanged);
			// 
			// label_Right
			// 
			this.label_Right.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.label_Right.Location = new System.Drawing.Point(8, 96);
			this.label_Right.Name = "label_Right";
			this.label_Right.Size = new System.Drawing.Size(144, 19);
			this.label_Right.TabIndex = 41;
			this.label_Right.Text = "Right :";
			// 
			// comboBoxEdit_Top
			// 
			this.comboBoxEdit_Top.EditValue = "Top";
			this.comboBoxEdit_Top.Location = new System.Drawing.Point(176, 56);
			this.comboBoxEdit_Top.Name = "comboBoxEdit_Top";
			this.comboBoxEdit_Top.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																														new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_Top.Size = new System.Drawing.Size(63, 21);
			this.comboBoxEdit_Top.TabIndex = 40;
			this.comboBoxEdit_Top.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_Top_Validating);
			this.comboBoxEdit_Top.Validated += new System.EventHandler(this.comboBoxEdit_Top_Validated);
			this.comboBoxEdit_Top.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_Top_KeyUp);
			this.comboBoxEdit_Top.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_Top_SelectedIndexChanged);
			// 
			// label_Top
			// 
			this.label_Top.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.label_Top.Location = new System.Drawing.Point(8, 56);
			this.label_Top.Name = "label_Top";
			this.label_Top.Size = new System.Drawing.Size(144, 19);
			this.label_Top.TabIndex = 39;
			this.label_Top.Text = "Top :";
			// 
			// comboBoxEdit_Left
			// 
			this.comboBoxEdit_Left.EditValue = "Left";
			this.comboBoxEdit_Left.Location = new System.Drawing.Point(176, 24);
			this.comboBoxEdit_Left.Name = "comboBoxEdit_Left";
			this.comboBoxEdit_Left.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																														new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_Left.Size = new System.Drawing.Size(63, 21);
			this.comboBoxEdit_Left.TabIndex = 38;
			this.comboBoxEdit_Left.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_Left_Validating);
			this.comboBoxEdit_Left.Validated += new System.EventHandler(this.comboBoxEdit_Left_Validated);
			this.comboBoxEdit_Left.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_Left_KeyUp);
			this.comboBoxEdit_Left.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_Left_SelectedIndexChanged);
			// 
			// label_Left
			// 
			this.label_Left.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.label_Left.Location = new System.Drawing.Point(8, 24);
			this.label_Left.Name = "label_Left";
			this.label_Left.Size = new System.Drawing.Size(144, 19);
			this.label_Left.TabIndex = 37;
			this.label_Left.Text = "Left :";
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(48, 232);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(88, 24);
			this.simpleButton_OK.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
			this.simpleButton_OK.TabIndex = 35;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// checkBox_Landscape
			// 
			this.checkBox_Landscape.AutoCheck = false;
			this.checkBox_Landscape.Location = new System.Drawing.Point(40, 200);
			this.checkBox_Landscape.Name = "checkBox_Landscape";
			this.checkBox_Landscape.Size = new System.Drawing.Size(192, 24);
			this.checkBox_Landscape.TabIndex = 36;
			this.checkBox_Landscape.Text = "Landscape";
			this.checkBox_Landscape.Click += new System.EventHandler(this.checkBox_Landscape_Click);
			// 
			// simpleButton_Cancel
			// 
			this.simpleButton_Cancel.Location = new System.Drawing.Point(192, 232);
			this.simpleButton_Cancel.Name = "simpleButton_Cancel";
			this.simpleButton_Cancel.Size = new System.Drawing.Size(88, 24);
			this.simpleButton_Cancel.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
			this.simpleButton_Cancel.TabIndex = 37;
			this.simpleButton_Cancel.Text = "Cancel";
			this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
			// 
			// PageMarginsSettings_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(320, 278);
			this.ControlBox = false;
			this.Controls.Add(this.simpleButton_Cancel);
			this.Controls.Add(this.checkBox_Landscape);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.groupBox_Margins);
			this.Name = "PageMarginsSettings_Form";
			this.Text = "PageMarginsSettings_Form";
			this.Load += new System.EventHandler(this.PageMarginsSettings_Form_Load);
			this.groupBox_Margins.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Bottom.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Right.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Top.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Left.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void PageMarginsSettings_Form_Load(object sender, System.EventArgs e)
		{
			checkBox_Landscape.Checked=this.newPageSettings.Landscape;
			
			// With paperWidth 850 the list holds 5, 10, ..., 845; the loop stops before the width
			// itself.
			for(int i=5;i<this.paperWidth;i=i+5)
			{
				this.comboBoxEdit_Left.Properties.Items.Add(i);
			}

			// Only the upper end is capped, at the largest value Validating accepts; for example,
			// Left 900 on width 850 becomes 845.
			if(this.newPageSettings.Margins.Left>=this.paperWidth-5)
			{
				this.newPageSettings.Margins.Left=this.paperWidth-5;
			}


			this.comboBoxEdit_Left.EditValue=this.newPageSettings.Margins.Left;
			// With CausesValidation off, moving focus between the combos doesn't validate the one
			// being left; KeyUp and SelectedIndexChanged call DoValidate instead.
			this.comboBoxEdit_Left.CausesValidation=false;


			for(int i=5;i<this.paperHeight;i=i+5)
			{
				this.comboBoxEdit_Top.Properties.Items.Add(i);
			}

			if(this.newPageSettings.Margins.Top>=this.paperHeight-5)
			{
				this.newPageSettings.Margins.Top=this.paperHeight-5;
			}


			this.comboBoxEdit_Top.EditValue=this.newPageSettings.Margins.Top;
			this.comboBoxEdit_Top.CausesValidation=false;


			for(int i=5;i<this.paperWidth;i=i+5)
			{
				this.comboBoxEdit_Right.Properties.Items.Add(i);
			}

			if(this.newPageSettings.Margins.Right>=this.paperWidth-5)
			{
				this.newPageSettings.Margins.Right=this.paperWidth-5;
			}


			this.comboBoxEdit_Right.EditValue=this.newPageSettings.Margins.Right;
			this.comboBoxEdit_Right.CausesValidation=false;


			for(int i=5;i<this.paperHeight;i=i+5)
			{
				this.comboBoxEdit_Bottom.Properties.Items.Add(i);
			}

			if(this.newPageSettings.Margins.Bottom>=this.paperHeight-5)
			{
				this.newPageSettings.Margins.Bottom=this.paperHeight-5;
			}


			this.comboBoxEdit_Bottom.EditValue=this.newPageSettings.Margins.Bottom;
			this.comboBoxEdit_Bottom.CausesValidation=false;

			// Runs last, after mainForm is set, and replaces the designer texts and fonts.
			this.UpdatePhrases();
		}

		/// <summary>
		/// Takes each caption from mainForm.phraseList by its English key and applies
		/// mainForm.UsedFont; it needs mainForm to be set, so it can't run before the constructor
		/// finishes.
		/// </summary>
		public void UpdatePhrases()
		{
			this.Text=mainForm.phraseList["Page Margins Settings"];
			this.Font=mainForm.UsedFont;
			
			this.groupBox_Margins.Text=mainForm.phraseList["Margins"];
			this.groupBox_Margins.Font=mainForm.UsedFont;
			
			this.label_Left.Text=mainForm.phraseList["Left"];
			this.label_Left.Font=mainForm.UsedFont;
			
			this.label_Top.Text=mainForm.phraseList["Top"];
			this.label_Top.Font=mainForm.UsedFont;
			
			this.label_Right.Text=mainForm.phraseList["Right"];
			this.label_Right.Font=mainForm.UsedFont;
			
			this.label_Bottom.Text=mainForm.phraseList["Bottom"];
			this.label_Bottom.Font=mainForm.UsedFont;
			
			this.checkBox_Landscape.Text=mainForm.phraseList["Landscape"];
			this.checkBox_Landscape.Font=mainForm.UsedFont;
			
		}

		

		/// <summary>
		/// Each key release runs the Validating handler and, if that passes, the Validated handler,
		/// so an out-of-range entry shows its message at once.
		/// </summary>
		private void comboBoxEdit_Left_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.comboBoxEdit_Left.DoValidate();
		}

		private void comboBoxEdit_Left_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.comboBoxEdit_Left.DoValidate();
		}

		/// <summary>
		/// The accepted range is 1 to paperWidth-5; with width 850, 845 passes while 846 and 0
		/// fail. A null EditValue converts to 0 and fails the range check. Non-numeric text makes
		/// Convert throw and lands in the catch. Setting Cancel keeps focus in the combo and skips
		/// Validated, so the copy keeps its last good value.
		/// </summary>
		private void comboBoxEdit_Left_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			int width_value=-1;
            

			try
			{
				width_value=Convert.ToInt32(this.comboBoxEdit_Left.EditValue);

				if(width_value>(this.paperWidth-5)||width_value<1)
				{
					System.Windows.Forms.MessageBox.Show(mainForm.phraseList["The Left Margin is not supported"]);

					e.Cancel=true;
					return;
				}
				
				
				
						
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show(mainForm.phraseList["The Left Margin is not supported"]);

				e.Cancel=true;
				return;
			}
			
		}

		/// <summary>
		/// Runs only after Validating passed, so the conversion here can't fail on the same value.
		/// </summary>
		private void comboBoxEdit_Left_Validated(object sender, System.EventArgs e)
		{
			this.newPageSettings.Margins.Left=Convert.ToInt32(this.comboBoxEdit_Left.EditValue);
		}







		private void comboBoxEdit_Top_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.comboBoxEdit_Top.DoValidate();
		}

		private void comboBoxEdit_Top_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.comboBoxEdit_Top.DoValidate();
		}

		/// <summary>
		/// Same check as Left, but bounded by paperHeight-5.
		/// </summary>
		private void comboBoxEdit_Top_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			int height_value=-1;
            

			try
			{
				height_value=Convert.ToInt32(this.comboBoxEdit_Top.EditValue);

				if(height_value>(this.paperHeight-5)||height_value<1)
				{
					System.Windows.Forms.MessageBox.Show(mainForm.phraseList["The Top Margin is not supported"]);

					e.Cancel=true;
					return;
				}
				
				
				
						
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show(mainForm.phraseList["The Top Margin is not supported"]);

				e.Cancel=true;
				return;
			}
		}

		private void comboBoxEdit_Top_Validated(object sender, System.EventArgs e)
		{
			this.newPageSettings.Margins.Top=Convert.ToInt32(this.comboBoxEdit_Top.EditValue);
		}







		private void comboBoxEdit_Right_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.comboBoxEdit_Right.DoValidate();
		}

		private void comboBoxEdit_Right_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.comboBoxEdit_Right.DoValidate();
		}

		/// <summary>
		/// Same check as Left, bounded by paperWidth-5.
		/// </summary>
		private void comboBoxEdit_Right_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			int width_value=-1;
            

			try
			{
				width_value=Convert.ToInt32(this.comboBoxEdit_Right.EditValue);

				if(width_value>(this.paperWidth-5)||width_value<1)
				{
					System.Windows.Forms.MessageBox.Show(mainForm.phraseList["The Right Margin is not supported"]);

					e.Cancel=true;
					return;
				}
				
				
				
						
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show(mainForm.phraseList["The Right Margin is not supported"]);

				e.Cancel=true;
				return;
			}
		}

		private void comboBoxEdit_Right_Validated(object sender, System.EventArgs e)
		{
			this.newPageSettings.Margins.Right=Convert.ToInt32(this.comboBoxEdit_Right.EditValue);
		}




		private void comboBoxEdit_Bottom_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.comboBoxEdit_Bottom.DoValidate();
		}

		private void comboBoxEdit_Bottom_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.comboBoxEdit_Bottom.DoValidate();
		}

		/// <summary>
		/// Same check as Top, bounded by paperHeight-5.
		/// </summary>
		private void comboBoxEdit_Bottom_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			int height_value=-1;
            

			try
			{
				height_value=Convert.ToInt32(this.comboBoxEdit_Bottom.EditValue);

				if(height_value>(this.paperHeight-5)||height_value<1)
				{
					System.Windows.Forms.MessageBox.Show(mainForm.phraseList["The Bottom Margin is not supported"]);

					e.Cancel=true;
					return;
				}
				
				
				
						
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show(mainForm.phraseList["The Bottom Margin is not supported"]);

				e.Cancel=true;
				return;
			}
		}

		private void comboBoxEdit_Bottom_Validated(object sender, System.EventArgs e)
		{
			this.newPageSettings.Margins.Bottom=Convert.ToInt32(this.comboBoxEdit_Bottom.EditValue);
			
		}






		/// <summary>
		/// AutoCheck is off, so a click doesn't toggle the box by itself; this handler flips the
		/// copy's Landscape flag and mirrors it back, keeping the box and the copy in step.
		/// </summary>
		private void checkBox_Landscape_Click(object sender, System.EventArgs e)
		{
			if(this.newPageSettings.Landscape==true)
			{
				this.newPageSettings.Landscape=false;
			}
			else
			{
				this.newPageSettings.Landscape=true;
			}

			this.checkBox_Landscape.Checked=this.newPageSettings.Landscape;
		}

		/// <summary>
		/// OK's default CausesValidation validates the focused combo first; the copy then
		/// overwrites the owner's settings and marks it modified.
		/// </summary>
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			GenericPageSettings.Copy_pageSettings(this.newPageSettings,this.genericPageSettings.pageSettings);

			this.genericPageSettings.MemberModified=true;

			// Setting DialogResult closes a dialog shown with ShowDialog and returns this value.
			this.DialogResult=DialogResult.OK;
		}

		/// <summary>
		/// The working copy is dropped, so the owner's settings stay as they were.
		/// </summary>
		private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult=DialogResult.Cancel;
		}
	}
}
