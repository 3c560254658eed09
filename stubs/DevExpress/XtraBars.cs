// Stand-in for DevExpress (DevExpress.XtraBars), written from this program's calls on plain Windows Forms.
// A BarManager turns its bars into strips when its set-up ends (EndInit): the main-menu bar into the form's MenuStrip,
// the status bar into a StatusStrip, other bars into ToolStrips, each hosted by the BarDockControl of its side.
// Every link of a bar or sub item becomes a ToolStripItem that follows its BarItem (Caption, Enabled, Visibility,
// own font, Checked) and raises the item's ItemClick; a BarEditItem hosts its repository item's editor.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
	public enum BarItemVisibility { Always, Never }

	public enum BarDockStyle { Top, Bottom }

	public enum BarCanDockStyle { Top, Bottom }

	public enum BarLinkUserDefines { Width }

	public class ItemClickEventArgs : EventArgs
	{
		internal ItemClickEventArgs() { }
	}

	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	/// <summary>One link of a bar, sub item or popup menu to an item.</summary>
	public class LinkPersistInfo
	{
		internal readonly BarItem Item;
		internal readonly bool BeginGroup;
		internal readonly int Width;

		public LinkPersistInfo(BarItem item) { Item = item; }

		public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string caption, bool beginGroup, bool mostRecentlyUsed, bool visible, int width)
		{
			Item = item;
			BeginGroup = beginGroup;
			if (userDefines == BarLinkUserDefines.Width) Width = width;
		}
	}

	/// <summary>A list that the designer code fills with AddRange.</summary>
	public class ItemList<T> : Collection<T>
	{
		public void AddRange(T[] items) { foreach (T i in items) Add(i); }
	}

	public class LinksInfo : ItemList<LinkPersistInfo>
	{

		/// <summary>Puts the views of the linked items, in order, into a strip or drop-down.</summary>
		internal void Fill(ToolStripItemCollection target, bool menu)
		{
			foreach (LinkPersistInfo l in this)
			{
				if (l.Item == null) continue;
				if (l.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
				target.Add(l.Item.CreateView(menu, l.Width));
			}
		}
	}

	public class BarItem : Component
	{
		string caption = "";
		string name = "";
		bool enabled = true;
		bool useOwnFont;
		Font ownFont;
		BarItemVisibility visibility;
		/// <summary>The ToolStripItems that show this item now (one per link on screen).</summary>
		internal readonly List<ToolStripItem> views = new List<ToolStripItem>();

		public event ItemClickEventHandler ItemClick;

		public BarItem() { }
		internal BarItem(BarManager manager, string caption)
		{
			this.caption = caption;
			if (manager != null) manager.Items.Add(this);
		}

		public int Id { get; set; }
		public object Tag { get; set; }
		public string Name { get { return name; } set { name = value; } }
		public string Caption { get { return caption; } set { caption = value; UpdateViews(); } }
		public bool Enabled { get { return enabled; } set { enabled = value; UpdateViews(); } }
		public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; UpdateViews(); } }
		public bool UseOwnFont { get { return useOwnFont; } set { useOwnFont = value; UpdateViews(); } }
		public Font OwnFont { get { return ownFont; } set { ownFont = value; UpdateViews(); } }

		internal ToolStripItem CreateView(bool menu, int width)
		{
			ToolStripItem view = CreateViewCore(menu, width);
			views.Add(view);
			view.Disposed += delegate { views.Remove(view); };
			view.Click += delegate { OnClick(); };
			UpdateView(view);
			return view;
		}

		protected virtual ToolStripItem CreateViewCore(bool menu, int width)
		{
			return menu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
		}

		protected void UpdateViews() { foreach (ToolStripItem v in views.ToArray()) UpdateView(v); }

		protected virtual void UpdateView(ToolStripItem view)
		{
			view.Text = caption;
			view.Enabled = enabled;
			view.Visible = visibility != BarItemVisibility.Never;
			view.Font = useOwnFont ? ownFont : null;
		}

		/// <summary>The user clicked a view of this item.</summary>
		internal virtual void OnClick() { RaiseItemClick(); }

		protected void RaiseItemClick() { if (ItemClick != null) ItemClick(this, new ItemClickEventArgs()); }

		protected override void Dispose(bool disposing)
		{
			if (disposing) foreach (ToolStripItem v in views.ToArray()) v.Dispose();
			base.Dispose(disposing);
		}
	}

	public class BarButtonItem : BarItem
	{
		public BarButtonItem() { }
		public BarButtonItem(BarManager manager, string caption) : base(manager, caption) { }

		public bool ActAsDropDown { get; set; }
		public bool AllowAllUp { get; set; }
	}

	public class BarCheckItem : BarItem
	{
		bool isChecked;

		public bool Checked { get { return isChecked; } set { isChecked = value; UpdateViews(); } }

		protected override void UpdateView(ToolStripItem view)
		{
			base.UpdateView(view);
			ToolStripMenuItem m = view as ToolStripMenuItem;
			if (m != null) m.Checked = isChecked;
			ToolStripButton b = view as ToolStripButton;
			if (b != null) b.Checked = isChecked;
		}

		internal override void OnClick()
		{
			Checked = !Checked;
			RaiseItemClick();
		}
	}

	public class BarSubItem : BarItem
	{
		readonly LinksInfo links = new LinksInfo();

		public LinksInfo LinksPersistInfo { get { return links; } }

		public event EventHandler Popup;
		public event ItemClickEventHandler ItemPress;

		protected override ToolStripItem CreateViewCore(bool menu, int width)
		{
			ToolStripDropDownItem view = menu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
			links.Fill(view.DropDownItems, true);
			view.DropDownOpening += delegate { if (Popup != null) Popup(this, EventArgs.Empty); };
			view.MouseDown += delegate { if (ItemPress != null) ItemPress(this, new ItemClickEventArgs()); };
			return view;
		}
	}

	public class BarStaticItem : BarItem
	{
		StringAlignment textAlignment = StringAlignment.Center;

		public StringAlignment TextAlignment { get { return textAlignment; } set { textAlignment = value; UpdateViews(); } }

		protected override ToolStripItem CreateViewCore(bool menu, int width)
		{
			return new ToolStripStatusLabel();
		}

		protected override void UpdateView(ToolStripItem view)
		{
			base.UpdateView(view);
			view.TextAlign = textAlignment == StringAlignment.Near ? ContentAlignment.MiddleLeft
				: textAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter;
		}
	}

	/// <summary>An editor on a bar: the repository item's editor control, whose value is EditValue.</summary>
	public class BarEditItem : BarItem
	{
		RepositoryItem edit;
		object editValue;
		bool syncing;
		readonly List<BaseEdit> editors = new List<BaseEdit>();

		public event EventHandler EditValueChanged;

		public RepositoryItem Edit
		{
			get { return edit; }
			set
			{
				edit = value;
				// An item given another repository item at run time shows a new editor in each place.
				foreach (ToolStripItem v in views) PutEditor((Control)v.Tag);
			}
		}

		public object EditValue
		{
			get { return editValue; }
			set
			{
				if (Equals(editValue, value)) return;
				editValue = value;
				ShowValue();
				if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
			}
		}

		void ShowValue()
		{
			syncing = true;
			try { foreach (BaseEdit e in editors) e.EditValue = editValue; }
			finally { syncing = false; }
		}

		protected override ToolStripItem CreateViewCore(bool menu, int width)
		{
			Panel slot = new Panel();
			PutEditor(slot);
			slot.MinimumSize = slot.Size = new Size(width > 0 ? width : 100, SystemFonts.DefaultFont.Height + 8);
			ToolStripControlHost host = new ToolStripControlHost(slot);
			host.Tag = slot;
			// Mono's host disposes its control from the finalizer too, on another thread; it is disposed with its strip.
			GC.SuppressFinalize(host);
			return host;
		}

		void PutEditor(Control slot)
		{
			foreach (Control old in slot.Controls) { editors.Remove((BaseEdit)old); old.Dispose(); }
			BaseEdit editor = (edit != null ? edit : new RepositoryItemTextEdit()).CreateEditor();
			editor.Dock = DockStyle.Fill;
			editor.EditValue = editValue;
			editor.EditValueChanged += delegate { if (!syncing) EditValue = editor.EditValue; };
			slot.Controls.Add(editor);
			editors.Add(editor);
		}

		protected override void UpdateView(ToolStripItem view)
		{
			base.UpdateView(view);
			view.Text = "";
			view.ToolTipText = Caption;
		}
	}

	public class BarOptions
	{
		public bool AllowQuickCustomization { get; set; }
		public bool DisableCustomization;
		public bool DrawDragBorder = true;
		public bool MultiLine;
		public bool UseWholeRow;
	}

	public class AppearanceOptions
	{
		public bool UseBackColor;
	}

	public class BarAppearance
	{
		readonly AppearanceOptions options = new AppearanceOptions();
		public Color BackColor;
		public Color BackColor2;
		public AppearanceOptions Options { get { return options; } }
	}

	public class Bar : Component
	{
		readonly LinksInfo links = new LinksInfo();
		readonly BarOptions optionsBar = new BarOptions();
		readonly BarAppearance appearance = new BarAppearance();
		string text = "";

		public string BarName { get; set; }
		public BarDockStyle DockStyle { get; set; }
		public int DockRow { get; set; }
		public int DockCol { get; set; }
		public BarCanDockStyle CanDockStyle { get; set; }
		public Point FloatLocation { get; set; }

		public string Text { get { return text; } set { text = value; if (Strip != null) Strip.Text = value; } }
		public LinksInfo LinksPersistInfo { get { return links; } }
		public BarOptions OptionsBar { get { return optionsBar; } }
		public BarAppearance Appearance { get { return appearance; } }

		/// <summary>The strip that shows this bar once its manager is set up.</summary>
		internal ToolStrip Strip;

		internal ToolStrip CreateStrip(BarManager manager)
		{
			ToolStrip strip = this == manager.MainMenu ? new MenuStrip()
				: this == manager.StatusBar ? new StatusStrip() : new ToolStrip();
			strip.Text = text;
			if (!(strip is MenuStrip || strip is StatusStrip) && !optionsBar.DrawDragBorder) strip.GripStyle = ToolStripGripStyle.Hidden;
			if (appearance.Options.UseBackColor) strip.BackColor = appearance.BackColor;
			links.Fill(strip.Items, strip is MenuStrip);
			strip.Dock = System.Windows.Forms.DockStyle.Top;
			Strip = strip;
			return strip;
		}
	}

	/// <summary>A strip area along one side of the manager's form; it holds the strips of the bars on that side.</summary>
	public class BarDockControl : Control
	{
		public BarDockControl() { TabStop = false; }

		/// <summary>Takes the height (or width) of the strips it holds.</summary>
		internal void FitToStrips()
		{
			int sum = 0;
			foreach (Control c in Controls) sum += c.Height;
			Visible = Controls.Count > 0;
			if (Dock == System.Windows.Forms.DockStyle.Top || Dock == System.Windows.Forms.DockStyle.Bottom) Height = sum;
			else Width = 0;
		}
	}

	public class BarDockControls : Collection<BarDockControl>
	{
		static readonly DockStyle[] sides = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };

		// The designer adds the dock controls top, bottom, left, right.
		protected override void InsertItem(int index, BarDockControl item)
		{
			if (Count < sides.Length) item.Dock = sides[Count];
			base.InsertItem(index, item);
		}
	}

	public class BarManager : Component, ISupportInitialize
	{
		readonly ItemList<Bar> bars = new ItemList<Bar>();
		readonly ItemList<BarItem> items = new ItemList<BarItem>();
		readonly BarDockControls dockControls = new BarDockControls();
		readonly ItemList<RepositoryItem> repositoryItems = new ItemList<RepositoryItem>();
		int initCount;

		public Control Form { get; set; }
		public Bar MainMenu { get; set; }
		public Bar StatusBar { get; set; }
		public DevExpress.XtraBars.Docking.DockManager DockManager { get; set; }
		public int MaxItemId { get; set; }
		public bool AllowCustomization { get; set; }
		public bool AllowQuickCustomization { get; set; }

		public ItemList<Bar> Bars { get { return bars; } }
		public ItemList<BarItem> Items { get { return items; } }
		public BarDockControls DockControls { get { return dockControls; } }
		public ItemList<RepositoryItem> RepositoryItems { get { return repositoryItems; } }

		public void BeginInit() { initCount++; }

		public void EndInit()
		{
			if (initCount > 0) initCount--;
			if (initCount == 0) Build();
		}

		/// <summary>Shows each bar as a strip on its side of the form, in the order of Bars (the first outermost).</summary>
		void Build()
		{
			if (Form == null) return;
			foreach (BarDockControl d in dockControls) d.FitToStrips();
			foreach (Bar bar in bars)
			{
				if (bar.Strip != null) { bar.Strip.Dispose(); bar.Strip = null; }
				ToolStrip strip = bar.CreateStrip(this);
				DockStyle side = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
				BarDockControl host = null;
				foreach (BarDockControl d in dockControls) if (d.Dock == side) host = d;
				if (host == null) { strip.Dock = side; Form.Controls.Add(strip); continue; }
				host.Controls.Add(strip);
				// Later bars go inside earlier ones.
				strip.BringToFront();
				strip.SizeChanged += delegate { host.FitToStrips(); };
				host.FitToStrips();
				Form f = Form as Form;
				if (f != null && strip is MenuStrip) f.MainMenuStrip = (MenuStrip)strip;
			}
		}
	}

	/// <summary>A context menu of items; ShowPopup opens it at a screen point.</summary>
	public class PopupMenu : Component
	{
		readonly LinksInfo links = new LinksInfo();
		ContextMenuStrip menu;
		bool opened;

		public PopupMenu(BarManager manager) { }

		public event EventHandler CloseUp;

		public bool Opened { get { return opened; } }

		public void AddItem(BarItem item) { links.Add(new LinkPersistInfo(item)); }

		public void ShowPopup(Point screenPoint)
		{
			if (menu != null) menu.Dispose();
			menu = new ContextMenuStrip();
			links.Fill(menu.Items, true);
			menu.Opened += delegate { opened = true; };
			menu.Closed += delegate { opened = false; if (CloseUp != null) CloseUp(this, EventArgs.Empty); };
			menu.Show(screenPoint);
		}

		public void HidePopup() { if (menu != null) menu.Close(); }

		protected override void Dispose(bool disposing)
		{
			if (disposing && menu != null) { menu.Dispose(); menu = null; }
			base.Dispose(disposing);
		}
	}
}
