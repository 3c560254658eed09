// Stand-in for DevExpress (DevExpress.XtraEditors), written from this program's calls on plain Windows Forms.
// Each editor is a Control that holds the matching WinForms control (TextBox, ComboBox, NumericUpDown, ...);
// EditValue is the typed or chosen value, and the inner control's Validating/Validated/KeyUp reach the editor's handlers
// (Validating once the user has entered the editor).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class BaseEdit : Control
	{
		protected readonly Control inner;
		protected readonly RepositoryItem properties;
		object editValue;
		bool forwarding;
		bool modified; // the value changed by the user, or while the editor had focus, since the last validation
		bool entered; // the user entered the editor since its last validation: as on .NET, only then is it validated
		              // when focus leaves or its form closes (Mono's closing form validates every editor)
		protected bool updating;
		string toolTip;
		System.Windows.Forms.ToolTip tip;

		public event EventHandler EditValueChanged;
		public event ChangingEventHandler EditValueChanging;

		internal BaseEdit(RepositoryItem properties, Control inner)
		{
			this.properties = properties;
			this.inner = inner;
			SetStyle(ControlStyles.Selectable, false);
			inner.Dock = DockStyle.Fill;
			Controls.Add(inner);
			inner.Enter += delegate { entered = true; };
			inner.Validating += delegate(object s, CancelEventArgs e) { if (entered) RaiseValidating(e); };
			inner.Validated += delegate { if (entered) { entered = false; RaiseValidated(); } };
			inner.KeyUp += delegate(object s, KeyEventArgs e) { OnKeyUp(e); };
			inner.KeyDown += delegate(object s, KeyEventArgs e) { OnKeyDown(e); };
			inner.TextChanged += delegate { if (!updating) OnInnerTextChanged(); OnTextChanged(EventArgs.Empty); };
			inner.MouseDown += delegate(object s, MouseEventArgs e) { OnMouseDown(e); };
			inner.DoubleClick += delegate { OnDoubleClick(EventArgs.Empty); };
			inner.Click += delegate { OnClick(EventArgs.Empty); };
			properties.Changed += PropertiesChanged;
			Size = new Size(100, inner.PreferredSize.Height);
		}

		/// <summary>The WinForms control that does the editing.</summary>
		internal Control InnerControl { get { return inner; } }

		public object EditValue
		{
			get { return editValue; }
			set { SetEditValue(value, true); }
		}

		/// <summary>Takes a new value (raising EditValueChanging, which may refuse it, then EditValueChanged); show = put it into the inner control.</summary>
		protected bool SetEditValue(object value, bool show)
		{
			if (Equals(editValue, value)) { if (show) Show(editValue); return true; }
			ChangingEventArgs a = new ChangingEventArgs(editValue, value);
			if (EditValueChanging != null) EditValueChanging(this, a);
			if (a.Cancel) { Show(editValue); return false; }
			editValue = value;
			if (!show || Focused) modified = true;
			if (show) Show(value);
			OnEditValueChanged();
			return true;
		}

		protected virtual void OnEditValueChanged() { if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty); }

		void Show(object value)
		{
			updating = true;
			try { ShowValue(value); }
			finally { updating = false; }
		}

		/// <summary>Puts a value into the inner control.</summary>
		protected virtual void ShowValue(object value) { inner.Text = value == null ? "" : value.ToString(); }

		/// <summary>The user typed into the inner control.</summary>
		protected virtual void OnInnerTextChanged() { SetEditValue(inner.Text, false); }

		/// <summary>Puts the settings of Properties on the inner control.</summary>
		protected virtual void ApplyProperties() { }
		void PropertiesChanged(object sender, EventArgs e) { if (!IsDisposed) ApplyProperties(); }

		public override string Text
		{
			get { return inner == null ? base.Text : inner.Text; }
			set { if (inner == null) base.Text = value; else inner.Text = value; }
		}

		/// <summary>Whether the editor has the input focus. Mono validates a control that focus leaves before the focus moves
		/// (.NET after), but its container no longer names it active by then: as on .NET, it is no longer focused.</summary>
		public new bool Focused
		{
			get
			{
				IContainerControl c = GetContainerControl();
				return (base.Focused || inner.Focused || inner.ContainsFocus) && (c == null || c.ActiveControl == this || Contains(c.ActiveControl));
			}
		}
		public new bool Focus() { return inner.Focus(); }
		protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); inner.Focus(); }

		protected override void OnCausesValidationChanged(EventArgs e) { base.OnCausesValidationChanged(e); inner.CausesValidation = CausesValidation; }

		/// <summary>Runs Validating and, if not cancelled, Validated, only when the value was modified since the last
		/// validation (a value set in code while the editor has no focus is not validated); returns whether it was accepted.</summary>
		public bool DoValidate()
		{
			if (!modified) return true;
			CancelEventArgs e = new CancelEventArgs();
			RaiseValidating(e);
			if (e.Cancel) return false;
			RaiseValidated();
			modified = false;
			return true;
		}

		void RaiseValidating(CancelEventArgs e) { forwarding = true; try { OnValidating(e); } finally { forwarding = false; } }
		void RaiseValidated() { forwarding = true; try { OnValidated(EventArgs.Empty); } finally { forwarding = false; } }
		// Validation of the editor itself comes from the inner control only (not twice through the container).
		protected override void OnValidating(CancelEventArgs e) { if (forwarding) base.OnValidating(e); }
		protected override void OnValidated(EventArgs e) { if (forwarding) base.OnValidated(e); }

		public string ToolTip
		{
			get { return toolTip; }
			set
			{
				toolTip = value;
				if (tip == null) tip = new System.Windows.Forms.ToolTip();
				tip.SetToolTip(inner, value);
			}
		}

		protected static void ApplyStyle(ViewStyle style, Control c) { if (style != null) style.ApplyTo(c); }

		protected override void Dispose(bool disposing)
		{
			if (disposing) { properties.Changed -= PropertiesChanged; if (tip != null) tip.Dispose(); }
			base.Dispose(disposing);
		}
	}

	public class TextEdit : BaseEdit
	{
		public TextEdit() : this(new RepositoryItemTextEdit()) { }
		internal TextEdit(RepositoryItemTextEdit properties) : this(properties, new TextBox()) { }
		internal TextEdit(RepositoryItem properties, Control inner) : base(properties, inner) { ApplyProperties(); }

		public RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)properties; } }

		protected override void ApplyProperties()
		{
			RepositoryItemTextEdit p = properties as RepositoryItemTextEdit;
			TextBox tb = inner as TextBox;
			if (tb != null && p != null) tb.PasswordChar = p.PasswordChar;
			if (p != null) ApplyStyle(p.Style, inner);
		}
	}

	public class ButtonEdit : TextEdit
	{
		internal ButtonEdit(RepositoryItem properties, Control inner) : base(properties, inner) { }
	}

	public class PopupBaseEdit : ButtonEdit
	{
		internal PopupBaseEdit(RepositoryItem properties, Control inner) : base(properties, inner) { }
	}

	/// <summary>A text box with a drop-down list of Properties.Items; EditValue is the chosen or typed item (or the typed text that is no item's).</summary>
	public class ComboBoxEdit : PopupBaseEdit
	{
		public event EventHandler SelectedIndexChanged;
		public event EventHandler SelectedValueChanged;

		public ComboBoxEdit() : this(new RepositoryItemComboBox()) { }
		internal ComboBoxEdit(RepositoryItemComboBox properties) : base(properties, new ComboBox())
		{
			ComboBox cb = (ComboBox)inner;
			cb.SelectedIndexChanged += delegate
			{
				if (updating) return;
				if (cb.SelectedIndex >= 0) SetEditValue(ItemValue(cb.SelectedItem), false);
				RaiseSelected();
			};
			if (properties is RepositoryItemImageComboBox)
			{
				cb.DrawMode = DrawMode.OwnerDrawFixed;
				cb.DrawItem += DrawImageItem;
			}
		}

		public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)properties; } }

		static object ItemValue(object item)
		{
			ImageComboBoxItem ii = item as ImageComboBoxItem;
			return ii != null ? ii.Value : item;
		}

		int IndexOf(object value)
		{
			for (int i = 0; i < Properties.Items.Count; i++)
				if (Equals(ItemValue(Properties.Items[i]), value)) return i;
			return -1;
		}

		void RaiseSelected()
		{
			if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
			if (SelectedValueChanged != null) SelectedValueChanged(this, EventArgs.Empty);
		}

		protected override void ShowValue(object value)
		{
			ComboBox cb = (ComboBox)inner;
			int old = cb.SelectedIndex, i = IndexOf(value);
			cb.SelectedIndex = i;
			if (i < 0) cb.Text = value == null ? "" : value.ToString();
			if (old != i) RaiseSelected();
		}

		protected override void OnInnerTextChanged()
		{
			ComboBox cb = (ComboBox)inner;
			if (cb.SelectedIndex >= 0 && cb.Text == cb.Items[cb.SelectedIndex].ToString()) return;
			// As in DevExpress, typed text that is an item's text selects that item: EditValue is the item (an int item stays an int).
			for (int i = 0; i < cb.Items.Count; i++)
				if (cb.Text == cb.Items[i].ToString()) { SetEditValue(ItemValue(cb.Items[i]), false); return; }
			SetEditValue(cb.Text, false);
		}

		protected override void ApplyProperties()
		{
			base.ApplyProperties();
			ComboBox cb = inner as ComboBox;
			if (cb == null) return;
			updating = true;
			try
			{
				cb.BeginUpdate();
				cb.Items.Clear();
				foreach (object o in Properties.Items) cb.Items.Add(o);
				cb.EndUpdate();
				cb.SelectedIndex = IndexOf(EditValue);
				if (cb.SelectedIndex < 0) cb.Text = EditValue == null ? "" : EditValue.ToString();
			}
			finally { updating = false; }
			cb.Enabled = Properties.Enabled;
			cb.AutoCompleteMode = Properties.AutoComplete ? AutoCompleteMode.Append : AutoCompleteMode.None;
			cb.AutoCompleteSource = Properties.AutoComplete ? AutoCompleteSource.ListItems : AutoCompleteSource.None;
		}

		void DrawImageItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index < 0) return;
			ImageComboBoxItem item = Properties.Items[e.Index] as ImageComboBoxItem;
			ImageList images = ((RepositoryItemImageComboBox)properties).SmallImages;
			int x = e.Bounds.X;
			if (item != null && images != null && item.ImageIndex >= 0 && item.ImageIndex < images.Images.Count)
			{
				e.Graphics.DrawImage(images.Images[item.ImageIndex], x, e.Bounds.Y);
				x += images.ImageSize.Width + 2;
			}
			TextRenderer.DrawText(e.Graphics, Properties.Items[e.Index].ToString(), e.Font, new Point(x, e.Bounds.Y), e.ForeColor);
		}
	}

	/// <summary>A number box; EditValue is a decimal between Properties.MinValue and MaxValue.</summary>
	public class SpinEdit : ButtonEdit
	{
		public SpinEdit() : this(new RepositoryItemSpinEdit()) { }
		internal SpinEdit(RepositoryItemSpinEdit properties) : base(properties, new NumericUpDown())
		{
			NumericUpDown n = (NumericUpDown)inner;
			n.ValueChanged += delegate { if (!updating) SetEditValue(n.Value, false); };
			EditValue = n.Value;
		}

		public new RepositoryItemSpinEdit Properties { get { return (RepositoryItemSpinEdit)properties; } }

		protected override void ShowValue(object value)
		{
			NumericUpDown n = (NumericUpDown)inner;
			decimal d = 0;
			try { d = Convert.ToDecimal(value); } catch (Exception) { }
			n.Value = Math.Max(n.Minimum, Math.Min(n.Maximum, d));
		}

		protected override void OnInnerTextChanged() { }

		protected override void ApplyProperties()
		{
			base.ApplyProperties();
			NumericUpDown n = inner as NumericUpDown;
			if (n == null) return;
			bool limits = Properties.MinValue != Properties.MaxValue;
			updating = true;
			try
			{
				n.Minimum = limits ? Properties.MinValue : -999999999;
				n.Maximum = limits ? Properties.MaxValue : 999999999;
			}
			finally { updating = false; }
		}
	}

	/// <summary>A button painted with a ViewStyle. Its caption is drawn here, on one line clipped to the button, as the real
	/// control draws it: Mono's button lays a caption out in whole lines only and draws none when the font is about as tall as the button.</summary>
	public class SimpleButton : Button
	{
		ViewStyle style;
		bool painting;
		public ViewStyle Style { get { return style; } set { style = value; if (value != null) value.ApplyTo(this); } }

		// The base paints face, border and focus without the caption.
		public override string Text { get { return painting ? "" : base.Text; } set { base.Text = value; } }

		protected override void OnPaint(PaintEventArgs e)
		{
			painting = true;
			try { base.OnPaint(e); }
			finally { painting = false; }
			TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
		}
	}

	/// <summary>Editor of RepositoryItemCheckEdit: EditValue is a bool.</summary>
	internal class CheckEdit : BaseEdit
	{
		internal CheckEdit(RepositoryItemCheckEdit properties) : base(properties, new CheckBox())
		{
			CheckBox c = (CheckBox)inner;
			c.CheckedChanged += delegate { if (!updating) SetEditValue(c.Checked, false); };
		}
		protected override void ShowValue(object value) { ((CheckBox)inner).Checked = value is bool && (bool)value; }
		protected override void OnInnerTextChanged() { }
	}

	/// <summary>Editor of the memo repository items: a multi-line text box.</summary>
	internal class MemoEdit : TextEdit
	{
		internal MemoEdit(RepositoryItemTextEdit properties) : base(properties, new TextBox())
		{
			((TextBox)inner).Multiline = true;
			((TextBox)inner).AcceptsReturn = true;
			((TextBox)inner).ScrollBars = ScrollBars.Vertical;
		}
	}

	/// <summary>Editor of RepositoryItemPictureEdit: shows an Image value.</summary>
	internal class PictureEdit : BaseEdit
	{
		internal PictureEdit(RepositoryItemPictureEdit properties) : base(properties, new PictureBox()) { ((PictureBox)inner).SizeMode = PictureBoxSizeMode.Zoom; }
		protected override void ShowValue(object value) { ((PictureBox)inner).Image = value as Image; }
		protected override void OnInnerTextChanged() { }
	}
}
