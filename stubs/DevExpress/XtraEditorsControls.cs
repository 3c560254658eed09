// Stand-in for DevExpress (DevExpress.XtraEditors.Controls), written from this program's calls on plain Windows Forms.
using System;
using System.ComponentModel;

namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines { Combo, DropDown, Glyph }

	/// <summary>A button of an editor; the stand-in editors draw their own drop-down/spin buttons, so it only records its kind.</summary>
	public class EditorButton
	{
		public ButtonPredefines Kind;
		public EditorButton() : this(ButtonPredefines.Combo) { }
		public EditorButton(ButtonPredefines kind) { Kind = kind; }
	}

	/// <summary>An entry of an image combo box: the text shown, the value chosen and the index of its image.</summary>
	public class ImageComboBoxItem
	{
		public string Description;
		public object Value;
		public int ImageIndex;
		public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
		public override string ToString() { return Description != null && Description.Length > 0 ? Description : Convert.ToString(Value); }
	}

	/// <summary>Raised before an edited value is accepted: set Valid = false (and ErrorText) to refuse Value.</summary>
	public class BaseContainerValidateEditorEventArgs : EventArgs
	{
		public object Value;
		public bool Valid = true;
		public string ErrorText = "";
		public BaseContainerValidateEditorEventArgs(object value) { Value = value; }
	}

	public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

	/// <summary>Raised before an editor's value changes; Cancel keeps the old value.</summary>
	public class ChangingEventArgs : CancelEventArgs
	{
		public object OldValue;
		public object NewValue;
		public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
	}

	public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);
}
