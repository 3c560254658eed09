/*
 * Offers a pick list in a dialog. The caller fills listBox_Items and sets mainForm, and optionally
 * stdLevelList_Form and checkBox_bool_1_Checked, before the form loads. Afterwards it reads the
 * selection, the description text and the checkbox state. On Load the extra checkbox is shown and
 * seeded only when stdLevelList_Form is set, and then UpdatePhrases applies captions from
 * mainForm's phrase list. Each button only assigns DialogResult, which closes the form when it is
 * shown as a dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChromManager
{
	/// <summary> 
	/// Summary description for GenericListBoxForm.
	/// </summary>
	public class GenericListBoxForm : System.Windows.Forms.Form
	{
		private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
	  public DevExpress.XtraEditors.SimpleButton simpleButton_OK;
	  public System.Windows.Forms.TextBox textBox_Descriptions;
	  public System.Windows.Forms.Label label_Descriptions;
	  public System.Windows.Forms.ListBox listBox_Items;
    public DevExpress.XtraEditors.SimpleButton simpleButton_MoreItems;
    private System.Windows.Forms.CheckBox checkBox_bool_1;
    public MainForm mainForm = null;

    public StdLevelList_Form stdLevelList_Form = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

    /// <summary>
    /// Keeps the checkbox state apart from the control. A caller can set it before Load to seed the
    /// box and read it after the form closes.
    /// </summary>
    public bool checkBox_bool_1_Checked = false;
		public GenericListBoxForm()
		{
			InitializeComponent();

      // Hidden by default. The button is public, so a caller can make it visible after
      // construction and before showing the form.
      this.simpleButton_MoreItems.Visible = false;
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
			this.listBox_Items = new System.Windows.Forms.ListBox();
			this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.textBox_Descriptions = new System.Windows.Forms.TextBox();
			this.label_Descriptions = new System.Windows.Forms.Label();
			this.simpleButton_MoreItems = new DevExpress.XtraEditors.SimpleButton();
			this.checkBox_bool_1 = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// listBox_Items
			// 
			this.listBox_Items.Font = new System.Drawing.Font("PMingLiU", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.listBox_Items.ItemHeight = 21;
			this.listBox_Items.Location = new System.Drawing.Point(16, 8);
			this.listBox_Items.Name = "listBox_Items";
			this.listBox_Items.Size = new System.Drawing.Size(568, 172);
			this.listBox_Items.TabIndex = 0;
			this.listBox_Items.SelectedIndexChanged += new System.EventHandler(this.listBox_Items_SelectedIndexChanged);
			// 
			// simpleButton_Cancel
			// 
			this.simpleButton_Cancel.Location = new System.Drawing.Point(376, 336);
			this.simpleButton_Cancel.Name = "simpleButton_Cancel";
			this.simpleButton_Cancel.Size = new System.Drawing.Size(56, 32);
			this.simpleButton_Cancel.TabIndex = 12;
			this.simpleButton_Cancel.Text = "Cancel";
			this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(264, 336);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(64, 32);
			this.simpleButton_OK.TabIndex = 11;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// textBox_Descriptions
			// 
			this.textBox_Descriptions.Location = new System.Drawing.Point(48, 272);
			this.textBox_Descriptions.Multiline = true;
			this.textBox_Descriptions.Name = "textBox_Descriptions";
			this.textBox_Descriptions.Size = new System.Drawing.Size(520, 48);
			this.textBox_Descriptions.TabIndex = 10;
			this.textBox_Descriptions.Text = "Descriptions";
			// 
			// label_Descriptions
			// 
			this.label_Descriptions.Location = new System.Drawing.Point(24, 248);
			this.label_Descriptions.Name = "label_Descriptions";
			this.label_Descriptions.Size = new System.Drawing.Size(72, 24);
			this.label_Descriptions.TabIndex = 9;
			this.label_Descriptions.Text = "Descriptions";
			// 
			// simpleButton_MoreItems
			// 
			this.simpleButton_MoreItems.Location = new System.Drawing.Point(456, 192);
			this.simpleButton_MoreItems.Name = "simpleButton_MoreItems";
			this.simpleButton_MoreItems.Size = new System.Drawing.Size(120, 32);
			this.simpleButton_MoreItems.TabIndex = 13;
			this.simpleButton_MoreItems.Text = "More Items";
			this.simpleButton_MoreItems.Click += new System.EventHandler(this.simpleButton_MoreItems_Click);
			// 
			// checkBox_bool_1
			// 
			this.checkBox_bool_1.AutoCheck = false;
			this.checkBox_bool_1.Location = new System.Drawing.Point(16, 200);
			this.checkBox_bool_1.Name = "checkBox_bool_1";
			this.checkBox_bool_1.Size = new System.Drawing.Size(416, 24);
			this.checkBox_bool_1.TabIndex = 20;
			this.checkBox_bool_1.Text = "bool_1";
			this.checkBox_bool_1.Visible = false;
			this.checkBox_bool_1.Click += new System.EventHandler(this.checkBox_bool_1_Click);
			// 
			// GenericListBoxForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(616, 382);
			this.ControlBox = false;
			this.Controls.Add(this.checkBox_bool_1);
			this.Controls.Add(this.simpleButton_MoreItems);
			this.Controls.Add(this.simpleButton_Cancel);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.textBox_Descriptions);
			this.Controls.Add(this.label_Descriptions);
			this.Controls.Add(this.listBox_Items);
			this.Name = "GenericListBoxForm";
			this.Text = "GenericListBoxForm";
			this.Load += new System.EventHandler(this.GenericListBoxForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void GenericListBoxForm_Load(object sender, System.EventArgs e)
		{
      // The checkbox stays hidden unless stdLevelList_Form is set, so the checkbox state only
      // matters in that case.
      if(this.stdLevelList_Form!=null)
      {
        this.checkBox_bool_1.Visible = true;
        this.checkBox_bool_1.Checked = this.checkBox_bool_1_Checked;
      }

      UpdatePhrases();
		}

    public void UpdatePhrases()
    {
      // mainForm is dereferenced without a null check, so it must be assigned before Load runs.
      if(this.mainForm.phraseList!=null)
      {
        this.label_Descriptions.Text = this.mainForm.phraseList["Descriptions"];
        this.label_Descriptions.Font= this.mainForm.UsedFont;

        this.simpleButton_MoreItems.Text = this.mainForm.phraseList["More Items"];
        this.simpleButton_MoreItems.Font = this.mainForm.UsedFont;
      }
      else
      {
        this.label_Descriptions.Text = "Descriptions";
        this.simpleButton_MoreItems.Text = "More Items";
      }

      // This runs after the block above, so its label text and font replace the ones set there
      // whenever stdLevelList_Form is set and a phrase list is loaded.
      if(this.stdLevelList_Form!=null && this.mainForm.phraseList!=null)
      {
        this.label_Descriptions.Text = this.mainForm.phraseList["Descriptions"];
        this.label_Descriptions.Font= this.mainForm.UsedFont;

        this.checkBox_bool_1.Text = this.mainForm.phraseList["ToOneLevelOfAllStdComponets"];
        this.checkBox_bool_1.Font= this.mainForm.UsedFont;
      }
    }

		private void listBox_Items_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedIndex is -1 when nothing is selected, and then the description text keeps
			// its previous value.
			if(this.listBox_Items.SelectedIndex!=-1)
			{
				this.textBox_Descriptions.Text= this.listBox_Items.Items[this.listBox_Items.SelectedIndex].ToString();
			}                                  
		}

		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult=	DialogResult.OK;

		}

		private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult=	DialogResult.Cancel;	
		}

    private void simpleButton_MoreItems_Click(object sender, System.EventArgs e)
    {
      // Returns Cancel just like the Cancel button, so DialogResult alone cannot tell the two
      // apart.
      this.DialogResult=	DialogResult.Cancel;	
    }

    private void checkBox_bool_1_Click(object sender, System.EventArgs e)
    {
      // AutoCheck is false, so the control never toggles itself. This flips the field and copies
      // it to the box, keeping both in one state.
      this.checkBox_bool_1_Checked = !(this.checkBox_bool_1_Checked);
      this.checkBox_bool_1.Checked = this.checkBox_bool_1_Checked;
    }
	}
}
