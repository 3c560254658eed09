/*
 * Shows a grid that binds whatever dataSource the caller supplies and lets the user tick items
 * through its editable columns. The caller sets usage, dataSource and mainForm, and also sequence
 * for AllStepSampleRunList, before the form loads. DO_Load_gridControl_Selection binds the source
 * and hides every generated column. It then reveals a fixed set of columns for the current usage,
 * with captions from mainForm's phrase list, and sets the window title. For displayed peak
 * properties it also gives two numeric columns drop-down editors, and the validation handler
 * rejects values outside those drop-down lists. The OK and Cancel buttons only set DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChromManager
{
	/// <summary>
	/// Summary description for GenericListForMultiSelectionForm.
	/// </summary>
	public class GenericListForMultiSelectionForm : System.Windows.Forms.Form
	{
		private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
    public DevExpress.XtraEditors.SimpleButton simpleButton_OK;
    private DevExpress.XtraGrid.GridControl gridControl_Selection;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView_Selection;
    public MainForm mainForm=null;
    public Sequence sequence=null;

    /// <summary>
    /// Created only in the SelectedDisplayedPeakProperty branch and null in the other usages.
    /// CustomRowCellEdit and the validator use them only in that usage.
    /// </summary>
    public  DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_TotalCharacters;
    public  DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_FractionDigits;

    /// <summary>
    /// Each value picks which columns are shown, what captions and title are used, and what type
    /// dataSource is cast to.
    /// </summary>
    public enum enum_Usage{SelectedSamples,SelectedDisplayedPeakProperty,SelectedStdComponet, AllStepSampleRunList};

    public enum_Usage usage = enum_Usage.SelectedSamples;
    /// <summary>
    /// Bound to the grid as given. For SelectedStdComponet it must be a StdComponetList, and for
    /// SelectedDisplayedPeakProperty the validator casts the bound source to
    /// DisplayedPeakPropertyList.
    /// </summary>
    public object dataSource=null;

		#region "PRIVATE VARIABLES"
		#region "Reference Data Types"
    private System.ComponentModel.Container components = null;

		#endregion
		#endregion

		public GenericListForMultiSelectionForm()
		{
			InitializeComponent();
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
      this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
      this.gridControl_Selection = new DevExpress.XtraGrid.GridControl();
      this.gridView_Selection = new DevExpress.XtraGrid.Views.Grid.GridView();
      ((System.ComponentModel.ISupportInitialize)(this.gridControl_Selection)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView_Selection)).BeginInit();
      this.SuspendLayout();
      // 
      // simpleButton_Cancel
      // 
      this.simpleButton_Cancel.Location = new System.Drawing.Point(422, 317);
      this.simpleButton_Cancel.Name = "simpleButton_Cancel";
      this.simpleButton_Cancel.Size = new System.Drawing.Size(144, 38);
      this.simpleButton_Cancel.TabIndex = 14;
      this.simpleButton_Cancel.Text = "Cancel";
      this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
      // 
      // simpleButton_OK
      // 
      this.simpleButton_OK.Location = new System.Drawing.Point(221, 317);
      this.simpleButton_OK.Name = "simpleButton_OK";
      this.simpleButton_OK.Size = new System.Drawing.Size(134, 38);
      this.simpleButton_OK.TabIndex = 13;
      this.simpleButton_OK.Text = "OK";
      this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
      // 
      // gridControl_Selection
      // 
      this.gridControl_Selection.EmbeddedNavigator.Name = "";
      this.gridControl_Selection.Location = new System.Drawing.Point(10, 10);
      this.gridControl_Selection.MainView = this.gridView_Selection;
      this.gridControl_Selection.Name = "gridControl_Selection";
      this.gridControl_Selection.Size = new System.Drawing.Size(787, 288);
      this.gridControl_Selection.TabIndex = 15;
      this.gridControl_Selection.Text = "gridControl1";
      // 
      // gridView_Selection
      // 
      this.gridView_Selection.GridControl = this.gridControl_Selection;
      this.gridView_Selection.Name = "gridView_Selection";
      this.gridView_Selection.OptionsView.ShowGroupPanel = false;
      // 
      // GenericListForMultiSelectionForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(6, 18);
      this.ClientSize = new System.Drawing.Size(816, 381);
      this.ControlBox = false;
      this.Controls.Add(this.gridControl_Selection);
      this.Controls.Add(this.simpleButton_Cancel);
      this.Controls.Add(this.simpleButton_OK);
      this.Name = "GenericListForMultiSelectionForm";
      this.Text = "GenericListForMultiSelectionForm";
      this.Load += new System.EventHandler(this.GenericListForMultiSelectionForm_Load);
      ((System.ComponentModel.ISupportInitialize)(this.gridControl_Selection)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView_Selection)).EndInit();
      this.ResumeLayout(false);

		}
		#endregion

		private void GenericListForMultiSelectionForm_Load(object sender, System.EventArgs e)
		{
		  DO_Load_gridControl_Selection();
		}

    public void DO_Load_gridControl_Selection()
    {
   
      // On a repeated call, the old columns and binding are dropped so that columns are generated
      // fresh from the current dataSource.
      if(this.gridControl_Selection.DataSource!=null)
      {
        this.gridView_Selection.Columns.Clear();
        this.gridControl_Selection.DataSource=null;
      }

      // mainForm is attached to the list as parent only while the grid binds and generates its
      // columns. The link is reset to null once the columns exist.
      if(this.usage == enum_Usage.SelectedStdComponet)
      {
        StdComponetList stdComponetList=(StdComponetList)this.dataSource;
        stdComponetList.parent = this.mainForm;
      }
      this.gridControl_Selection.DataSource =this.dataSource;
      // Reads the main view back from the control after binding, so the settings below apply to
      // the view that actually displays the data.
      this.gridView_Selection=(DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl_Selection.MainView;

      this.gridView_Selection.OptionsCustomization.AllowSort=false;
      // Row multi-selection is off. Choices are made in the Selected column, which is left
      // editable in every usage that shows it.
      this.gridView_Selection.OptionsSelection.MultiSelect=false;
      this.gridView_Selection.OptionsView.ColumnAutoWidth = false;
      this.gridView_Selection.OptionsView.ShowGroupPanel = false;

      // Setting VisibleIndex to -1 hides every generated column. Only the columns named in the
      // branches below become visible, ordered by the VisibleIndex values given there.
      for(int i=0;i<this.gridView_Selection.Columns.Count;i++)
      {
        this.gridView_Selection.Columns[i].VisibleIndex = -1;
      }

      if(this.usage == enum_Usage.SelectedStdComponet)
      {
        StdComponetList stdComponetList=(StdComponetList)this.dataSource;
        stdComponetList.parent = null;
      }
      if(this.usage == enum_Usage.SelectedSamples)
      {
        // These field names must match columns generated from the bound items. The index and name
        // columns are read-only, and Selected stays editable.
        this.gridView_Selection.Columns["IndexInList_1_Based"].VisibleIndex = 0;
        this.gridView_Selection.Columns["IndexInList_1_Based"].Width = 40;
        this.gridView_Selection.Columns["IndexInList_1_Based"].Caption = this.mainForm.phraseList["#"];
        this.gridView_Selection.Columns["IndexInList_1_Based"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.NonEditable;
      
        this.gridView_Selection.Columns["Name"].VisibleIndex = 1;
        this.gridView_Selection.Columns["Name"].Width = 160;
        this.gridView_Selection.Columns["Name"].Caption = this.mainForm.phraseList["Name"];
        this.gridView_Selection.Columns["Name"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.NonEditable;
      
        this.gridView_Selection.Columns["Selected"].VisibleIndex = 2;
        this.gridView_Selection.Columns["Selected"].Width = 80;
        this.gridView_Selection.Columns["Selected"].Caption = this.mainForm.phraseList["Selected"];

        // The title joins two phrase-list entries with no separator between them.
        this.Text=this.mainForm.phraseList["Selected"] + this.mainForm.phraseList["Sample"];
      }
      else if(this.usage == enum_Usage.SelectedDisplayedPeakProperty)
      {
        // Unlike the other usages, this one also exposes TotalCharacters, FractionDigits and
        // Caption for editing next to Selected.
        this.gridView_Selection.Columns["IndexInList_1_Based"].VisibleIndex = 0;
        this.gridView_Selection.Columns["IndexInList_1_Based"].Width = 80;
        this.gridView_Selection.Columns["IndexInList_1_Based"].Caption = this.mainForm.phraseList["#"];
        this.gridView_Selection.Columns["IndexInList_1_Based"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.NonEditable;
      
        this.gridView_Selection.Columns["PropertyName_PhraseList"].VisibleIndex = 1;
        this.gridView_Selection.Columns["PropertyName_PhraseList"].Width = 80;
        this.gridView_Selection.Columns["PropertyName_PhraseList"].Caption = this.mainForm.phraseList["Name"];
        this.gridView_Selection.Columns["PropertyName_PhraseList"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.NonEditable;
      
        this.gridView_Selection.Columns["Selected"].VisibleIndex = 2;
        this.gridView_Selection.Columns["Selected"].Width = 80;
        this.gridView_Selection.Columns["Selected"].Caption = this.mainForm.phraseList["Selected"];

        this.gridView_Selection.Columns["TotalCharacters"].VisibleIndex = 3;
        this.gridView_Selection.Columns["TotalCharacters"].Width = 80;
        this.gridView_Selection.Columns["TotalCharacters"].Caption = this.mainForm.phraseList["Total Characters"];

        this.gridView_Selection.Columns["FractionDigits"].VisibleIndex = 4;
        this.gridView_Selection.Columns["FractionDigits"].Width = 80;
        this.gridView_Selection.Columns["FractionDigits"].Caption = this.mainForm.phraseList["Fraction Digits"];

        this.gridView_Selection.Columns["Caption"].VisibleIndex = 5;
        this.gridView_Selection.Columns["Caption"].Width = 80;
        this.gridView_Selection.Columns["Caption"].Caption = this.mainForm.phraseList["Caption"];

        this.Text=this.mainForm.phraseList["Selected"] + this.mainForm.phraseList["Displayed Peak Property"];
      
        // The handlers are attached each time this branch runs, and both act only while usage is
        // SelectedDisplayedPeakProperty.
        this.gridView_Selection.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView_Selection_CustomRowCellEdit);
        this.gridView_Selection.ValidatingEditor+= new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridView_Selection_ValidatingEditor);
        
        // Holds the integers 1 to 99. The validator checks typed values against this list, so the
        // list is both the offered choices and the allowed range.
        this.repositoryItemComboBox_TotalCharacters = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
        for(int i=1;i<100;i=++i) 
        {
          this.repositoryItemComboBox_TotalCharacters.Items.Add(i);
        }
        this.repositoryItemComboBox_FractionDigits = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
        // The loop stops before 7, so FractionDigits offers and accepts 1 to 6.
        for(int i=1;i<7;i=++i) 
        {
          this.repositoryItemComboBox_FractionDigits.Items.Add(i);
        }
      }
      else if(this.usage == enum_Usage.SelectedStdComponet)
      {
        // Shows the same three columns as SelectedSamples. Only the title differs.
        this.gridView_Selection.Columns["IndexInList_1_Based"].VisibleIndex = 0;
        this.gridView_Selection.Columns["IndexInList_1_Based"].Width = 40;
        this.gridView_Selection.Columns["IndexInList_1_Based"].Caption = this.mainForm.phraseList["#"];
        this.gridView_Selection.Columns["IndexInList_1_Based"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.NonEditable;
      
        this.gridView_Selection.Columns["Name"].VisibleIndex = 1;
        this.gridView_Selection.Columns["Name"].Width = 160;
        this.gridView_Selection.Columns["Name"].Caption = this.mainForm.phraseList["Name"];
        this.gridView_Selection.Columns["Name"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.NonEditable;
      
        this.gridView_Selection.Columns["Selected"].VisibleIndex = 2;
        this.gridView_Selection.Columns["Selected"].Width = 80;
        this.gridView_Selection.Columns["Selected"].Caption = this.mainForm.phraseList["Selected"];

        this.Text=this.mainForm.phraseList["Selected"] + this.mainForm.phraseList["Standard Components"];
      }
      else if(this.usage == enum_Usage.AllStepSampleRunList)
      {
        this.gridView_Selection.Columns["IndexInList_1_Based"].VisibleIndex = 0;
        this.gridView_Selection.Columns["IndexInList_1_Based"].Width = 40;
        this.gridView_Selection.Columns["IndexInList_1_Based"].Caption = this.mainForm.phraseList["#"];
        this.gridView_Selection.Columns["IndexInList_1_Based"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.NonEditable;
      
        this.gridView_Selection.Columns["Name"].VisibleIndex = 1;
        this.gridView_Selection.Columns["Name"].Width = 160;
        this.gridView_Selection.Columns["Name"].Caption = this.mainForm.phraseList["Name"];
        this.gridView_Selection.Columns["Name"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.NonEditable;
      
        // IntValue is read-only and Activated stays editable.
        this.gridView_Selection.Columns["IntValue"].VisibleIndex = 2;
        this.gridView_Selection.Columns["IntValue"].Width = 80;
        this.gridView_Selection.Columns["IntValue"].Caption = this.mainForm.phraseList["SampleRun"];
        this.gridView_Selection.Columns["IntValue"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.NonEditable;

        this.gridView_Selection.Columns["Activated"].VisibleIndex = 3;
        this.gridView_Selection.Columns["Activated"].Width = 80;
        this.gridView_Selection.Columns["Activated"].Caption = this.mainForm.phraseList["Activated"];

        // sequence is dereferenced here, so it must be set before loading in this usage.
        this.Text=this.mainForm.phraseList["Selected"] + this.mainForm.phraseList["Sample"] + "--" + this.mainForm.phraseList["SampleRun"] + "--" + this.sequence.Name;        
      }
    }

    /// <summary>
    /// Swaps in the combo editors only for the TotalCharacters and FractionDigits cells. All other
    /// columns keep their default editors.
    /// </summary>
    private void gridView_Selection_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
    {
      if(this.usage == enum_Usage.SelectedDisplayedPeakProperty)
      {
        if(e.Column.FieldName == "TotalCharacters")
        {
          e.RepositoryItem=this.repositoryItemComboBox_TotalCharacters;
        }
        else if(e.Column.FieldName == "FractionDigits")
        {
          e.RepositoryItem=this.repositoryItemComboBox_FractionDigits;
        }
      }
    }

    /// <summary>
    /// Runs when the user commits a cell edit. Setting Valid to false keeps the editor open and
    /// shows ErrorText.
    /// </summary>
    private void gridView_Selection_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
    {
      DevExpress.XtraGrid.Views.Grid.GridView gridview=(DevExpress.XtraGrid.Views.Grid.GridView)sender;
     
      if(this.usage == enum_Usage.SelectedDisplayedPeakProperty)
      {
        DisplayedPeakPropertyList originalDisplayedPeakPropertyList = (DisplayedPeakPropertyList)this.gridControl_Selection.DataSource;
        // A focused row handle outside the bound list leaves the edit valid without any check.
        // This covers a negative handle or one past the last item.
        if(gridview.FocusedRowHandle<0||gridview.FocusedRowHandle>=originalDisplayedPeakPropertyList.Count)
        {
          return;
        }
        DisplayedPeakProperty displayedPeakProperty=originalDisplayedPeakPropertyList[gridview.FocusedRowHandle];
        if(gridview.FocusedColumn.FieldName=="TotalCharacters")
        {
          int totalCharacters;
          // The value is turned into text and parsed, and then it must be one of the combo items.
          // For example, "12" parses to 12 and is accepted. "abc" fails to parse, and 0 or 120
          // parse but are not in 1–99, so all three are rejected.
          if(!int.TryParse(System.Convert.ToString(e.Value), out totalCharacters) || !this.repositoryItemComboBox_TotalCharacters.Items.Contains(totalCharacters))
          {
            e.ErrorText = this.mainForm.phraseList["The Total Characters is not supported"];
            e.Valid = false;
            return;
          }
        }
        else if(gridview.FocusedColumn.FieldName=="FractionDigits")
        {
          int fractionDigits;
          // Follows the same rule with the range 1–6. For example, entering 7 parses but is not
          // offered, so the edit is refused with the phrase-list message.
          if(!int.TryParse(System.Convert.ToString(e.Value), out fractionDigits) || !this.repositoryItemComboBox_FractionDigits.Items.Contains(fractionDigits))
          {
            e.ErrorText = this.mainForm.phraseList["The Fraction Digits is not supported"];
            e.Valid = false;
            return;
          }
        }   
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

	}
}
