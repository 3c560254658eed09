// Stand-in for DevExpress (DevExpress.XtraEditors.Repository), written from this program's calls on plain Windows Forms.
//
// A repository item holds the settings of an editor (items of a combo, password char, spin limits, style).
// Grid cells and bar edit items use it the same way:
//   BaseEdit editor = item.CreateEditor();   // a WinForms control (TextEdit, ComboBoxEdit, SpinEdit, ...) using the item as its Properties
//   editor.EditValue = value;                 // show a value
//   object v = editor.EditValue;              // read the typed or chosen value
//   editor.EditValueChanged += ...;           // raised when the user types or chooses
// The editor follows later changes of the item (its Changed event).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItem : Component, ISupportInitialize
	{
		string name = "";
		bool autoHeight = true;
		public string Name { get { return name; } set { name = value; } }
		public bool AutoHeight { get { return autoHeight; } set { autoHeight = value; } }

		/// <summary>Raised when a setting changes, so that editors using this item follow it.</summary>
		public event EventHandler Changed;
		protected void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }

		public void BeginInit() { }
		public void EndInit() { OnChanged(); }

		/// <summary>Makes a new editor control that uses this item as its Properties.</summary>
		public virtual BaseEdit CreateEditor() { return new TextEdit(new RepositoryItemTextEdit()); }
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		char passwordChar;
		ViewStyle style;
		public char PasswordChar { get { return passwordChar; } set { passwordChar = value; OnChanged(); } }
		public ViewStyle Style { get { return style; } set { style = value; OnChanged(); } }
		public override BaseEdit CreateEditor() { return new TextEdit(this); }
	}

	public class EditorButtonCollection : Collection<EditorButton>
	{
		public void AddRange(EditorButton[] buttons) { foreach (EditorButton b in buttons) Add(b); }
	}

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		EditorButtonCollection buttons = new EditorButtonCollection();
		public EditorButtonCollection Buttons { get { return buttons; } }
	}

	public class RepositoryItemPopupBase : RepositoryItemButtonEdit
	{
	}

	/// <summary>The list of a combo; changes are passed on to the editors showing it.</summary>
	public class ComboBoxItemCollection : Collection<object>
	{
		internal event EventHandler Changed;
		void Raise() { if (Changed != null) Changed(this, EventArgs.Empty); }
		public void AddRange(object[] items) { foreach (object o in items) Items.Add(o); Raise(); }
		protected override void InsertItem(int index, object item) { base.InsertItem(index, item); Raise(); }
		protected override void SetItem(int index, object item) { base.SetItem(index, item); Raise(); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); Raise(); }
		protected override void ClearItems() { base.ClearItems(); Raise(); }
	}

	public class RepositoryItemComboBox : RepositoryItemPopupBase
	{
		ComboBoxItemCollection items = new ComboBoxItemCollection();
		bool enabled = true;
		bool autoComplete = true;
		bool hotTrackDropDownItems = true;
		public RepositoryItemComboBox() { items.Changed += delegate { OnChanged(); }; }
		public ComboBoxItemCollection Items { get { return items; } }
		public bool Enabled { get { return enabled; } set { enabled = value; OnChanged(); } }
		public bool AutoComplete { get { return autoComplete; } set { autoComplete = value; OnChanged(); } }
		public bool HotTrackDropDownItems { get { return hotTrackDropDownItems; } set { hotTrackDropDownItems = value; } }
		public override BaseEdit CreateEditor() { return new ComboBoxEdit(this); }
	}

	/// <summary>A combo of ImageComboBoxItem entries: the editor's value is the chosen item's Value, drawn with its image.</summary>
	public class RepositoryItemImageComboBox : RepositoryItemComboBox
	{
		ImageList smallImages;
		public ImageList SmallImages { get { return smallImages; } set { smallImages = value; OnChanged(); } }
	}

	public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
	{
		decimal minValue, maxValue;
		bool useCtrlIncrement;
		/// <summary>MinValue = MaxValue (both 0 at first) means no limits.</summary>
		public decimal MinValue { get { return minValue; } set { minValue = value; OnChanged(); } }
		public decimal MaxValue { get { return maxValue; } set { maxValue = value; OnChanged(); } }
		public bool UseCtrlIncrement { get { return useCtrlIncrement; } set { useCtrlIncrement = value; } }
		public override BaseEdit CreateEditor() { return new SpinEdit(this); }
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		public override BaseEdit CreateEditor() { return new CheckEdit(this); }
	}

	public class RepositoryItemMemoEdit : RepositoryItemTextEdit
	{
		public override BaseEdit CreateEditor() { return new MemoEdit(this); }
	}

	public class RepositoryItemMemoExEdit : RepositoryItemPopupBase
	{
		public override BaseEdit CreateEditor() { return new MemoEdit(this); }
	}

	/// <summary>Shows an image value; it is not edited by typing.</summary>
	public class RepositoryItemPictureEdit : RepositoryItem
	{
		public override BaseEdit CreateEditor() { return new PictureEdit(this); }
	}
}
