// Stand-in for DevExpress (DevExpress.XtraBars.Docking), written from this program's calls on plain Windows Forms.
// A DockManager docks DockPanels on the sides of its form (inside the bar strips and the panels added before) or
// floats them in a tool window. DockAsTab puts panels into one tab container (a DockPanel holding a TabControl),
// DockTo into one split container; ParentPanel is that container. A panel's Controls.Add puts user controls into
// its ControlContainer, below a caption that shows Text (tabs show TabText) with a close button raising ClosingPanel.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
	public enum DockingStyle { Float, Top, Left }

	public enum DockVisibility { Visible, Hidden }

	public enum TabsPosition { Top, Bottom, Left, Right }

	public class DockPanelEventArgs : EventArgs
	{
		readonly DockPanel panel;
		public DockPanelEventArgs(DockPanel panel) { this.panel = panel; }
		public DockPanel Panel { get { return panel; } }
	}

	public delegate void DockPanelEventHandler(object sender, DockPanelEventArgs e);

	public class DockPanelCancelEventArgs : DockPanelEventArgs
	{
		public DockPanelCancelEventArgs(DockPanel panel) : base(panel) { }
		public bool Cancel;
	}

	public delegate void DockPanelCancelEventHandler(object sender, DockPanelCancelEventArgs e);

	public class ActivePanelChangedEventArgs : EventArgs
	{
		readonly DockPanel panel;
		public ActivePanelChangedEventArgs(DockPanel panel) { this.panel = panel; }
		public DockPanel Panel { get { return panel; } }
	}

	public delegate void ActivePanelChangedEventHandler(object sender, ActivePanelChangedEventArgs e);

	/// <summary>The client area of a dock panel, which holds the panel's user controls.</summary>
	public class ControlContainer : Panel
	{
	}

	public class DockPanelOptions
	{
		public bool AllowDockFill = true;
		public bool AllowFloating = true;
		public bool ShowAutoHideButton = true;
		public bool ShowCloseButton = true;
		public bool ShowMaximizeButton = true;
	}

	public class DockPanelCollection : Collection<DockPanel>
	{
		internal DockManager manager;
		public void AddRange(DockPanel[] panels) { foreach (DockPanel p in panels) Add(p); }
		protected override void InsertItem(int index, DockPanel item)
		{
			if (Contains(item)) return;
			base.InsertItem(index, item);
			if (manager != null) manager.Register(item, this != manager.Panels);
		}
	}

	public class DockManager : Component, ISupportInitialize
	{
		readonly DockPanelCollection panels = new DockPanelCollection();
		readonly DockPanelCollection hiddenPanels = new DockPanelCollection();
		readonly StringCollection topZIndexControls = new StringCollection();
		DockPanel activePanel;
		int initCount;
		Control suspended;

		public DockManager() { panels.manager = this; hiddenPanels.manager = this; }

		public ContainerControl Form { get; set; }
		public DockPanelCollection Panels { get { return panels; } }
		/// <summary>Panels registered hidden (shown when their Visibility changes).</summary>
		public DockPanelCollection HiddenPanels { get { return hiddenPanels; } }
		/// <summary>Type names of controls that stay outside the dock panels (bar dock controls are always outside).</summary>
		public StringCollection TopZIndexControls { get { return topZIndexControls; } }

		public event ActivePanelChangedEventHandler ActivePanelChanged;
		public event DockPanelEventHandler ActiveChildChanged;

		internal void Register(DockPanel p, bool hidden)
		{
			p.manager = this;
			if (!panels.Contains(p)) panels.Add(p);
			if (hidden) p.Visibility = DockVisibility.Hidden;
		}

		/// <summary>A new panel docked on that side of the form, inside the bars and the panels added before, or floating.</summary>
		public DockPanel AddPanel(DockingStyle dock)
		{
			DockPanel p = new DockPanel();
			panels.Add(p);
			p.Dock = dock;
			p.Place();
			return p;
		}

		/// <summary>The panel in front: a tabbed panel's tab is selected, a hidden one is shown.</summary>
		public DockPanel ActivePanel
		{
			get { return activePanel; }
			set
			{
				if (activePanel == value) return;
				activePanel = value;
				if (value != null) value.Activate();
				if (ActivePanelChanged != null) ActivePanelChanged(this, new ActivePanelChangedEventArgs(value));
			}
		}

		internal void OnActiveChildChanged(DockPanel container, DockPanel child)
		{
			if (ActiveChildChanged != null) ActiveChildChanged(this, new DockPanelEventArgs(container));
			if (child != null) ActivePanel = child;
		}

		/// <summary>Removes and disposes every panel.</summary>
		public void Clear()
		{
			activePanel = null;
			foreach (DockPanel p in new List<DockPanel>(panels)) p.Dispose();
			panels.Clear();
			hiddenPanels.Clear();
		}

		internal void Unregister(DockPanel p)
		{
			panels.Remove(p);
			hiddenPanels.Remove(p);
			if (activePanel == p) activePanel = null;
		}

		public void BeginInit()
		{
			if (initCount++ == 0 && Form != null) { suspended = Form; Form.SuspendLayout(); }
		}

		public void EndInit()
		{
			if (initCount == 0 || --initCount > 0) return;
			if (suspended != null) { suspended.ResumeLayout(); suspended = null; }
		}
	}

	public class DockPanel : Panel
	{
		internal DockManager manager;
		DockPanel parentPanel;
		/// <summary>The panels of a container (made by DockAsTab or DockTo).</summary>
		readonly List<DockPanel> children = new List<DockPanel>();
		bool isContainer;
		bool tabbed;
		TabControl tabs;
		ControlContainer container;
		Form floatForm;
		bool direct;
		string tabText = "";
		DockingStyle dock;
		DockVisibility visibility;
		TabsPosition tabsPosition;
		readonly DockPanelOptions options = new DockPanelOptions();
		/// <summary>The size the program gave the panel; a split container shares its room in these proportions.</summary>
		Size givenSize;
		bool sharing;

		public event DockPanelCancelEventHandler ClosingPanel;

		public Guid ID { get; set; }
		public int SavedIndex { get; set; }
		public Point FloatLocation { get; set; }

		public DockPanel()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			Size = new Size(200, 200);
			SetContainer(new ControlContainer());
		}

		protected override Control.ControlCollection CreateControlsInstance() { return new PanelControls(this); }

		/// <summary>User controls added to the panel go into its ControlContainer.</summary>
		class PanelControls : Control.ControlCollection
		{
			readonly DockPanel panel;
			public PanelControls(DockPanel panel) : base(panel) { this.panel = panel; }
			public override void Add(Control value)
			{
				if (panel.direct || panel.container == null) base.Add(value);
				else if (value is ControlContainer) panel.SetContainer((ControlContainer)value);
				else panel.container.Controls.Add(value);
			}
		}

		void AddDirect(Control c)
		{
			direct = true;
			try { Controls.Add(c); }
			finally { direct = false; }
		}

		void SetContainer(ControlContainer cc)
		{
			if (container == cc) return;
			if (container != null) { Controls.Remove(container); container.Dispose(); }
			container = cc;
			cc.Dock = DockStyle.Fill;
			AddDirect(cc);
		}

		public DockPanelOptions Options { get { return options; } }
		public ControlContainer ControlContainer { get { return container; } }
		/// <summary>The tab or split container holding this panel, or null.</summary>
		public DockPanel ParentPanel { get { return parentPanel; } }
		/// <summary>The number of panels in this container.</summary>
		public int Count { get { return children.Count; } }

		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; UpdateTitle(); }
		}

		public string TabText
		{
			get { return tabText; }
			set { tabText = value; UpdateTitle(); }
		}

		string TabTitle { get { return string.IsNullOrEmpty(tabText) ? Text : tabText; } }

		void UpdateTitle()
		{
			if (parentPanel != null && parentPanel.tabs != null)
				foreach (TabPage page in parentPanel.tabs.TabPages)
					if (page.Controls.Contains(this)) page.Text = TabTitle;
			if (floatForm != null) floatForm.Text = Text;
			Invalidate();
			if (parentPanel != null) parentPanel.Invalidate();
		}

		public new DockingStyle Dock
		{
			get { return dock; }
			set
			{
				dock = value;
				if (parentPanel == null && (Parent != null || floatForm != null)) Place();
			}
		}

		public DockVisibility Visibility
		{
			get { return visibility; }
			set
			{
				if (visibility == value) return;
				visibility = value;
				if (parentPanel != null) parentPanel.Relayout();
				else if (manager != null) Place();
			}
		}

		public TabsPosition TabsPosition
		{
			get { return tabsPosition; }
			set { tabsPosition = value; if (tabs != null) tabs.Alignment = Alignment(value); }
		}

		static TabAlignment Alignment(TabsPosition p)
		{
			return p == TabsPosition.Bottom ? TabAlignment.Bottom : p == TabsPosition.Left ? TabAlignment.Left
				: p == TabsPosition.Right ? TabAlignment.Right : TabAlignment.Top;
		}

		/// <summary>A container shows its panels as tabs (true) or one beside the other (false).</summary>
		public bool Tabbed
		{
			get { return tabbed; }
			set { tabbed = value; if (isContainer) Relayout(); }
		}

		public void DockAsTab(DockPanel panel) { DockAsTab(panel, -1); }

		/// <summary>Puts this panel as tab number index into panel's tab container, made in panel's place if needed.</summary>
		public void DockAsTab(DockPanel panel, int index) { Join(panel, index, true); }

		/// <summary>Puts this panel beside panel in one split container, made in panel's place if needed.</summary>
		public void DockTo(DockPanel panel) { Join(panel, -1, false); }

		void Join(DockPanel target, int index, bool tab)
		{
			Detach();
			DockPanel c = target.parentPanel;
			if (c == null || c.tabbed != tab)
			{
				c = new DockPanel();
				c.isContainer = true;
				c.tabbed = tab;
				c.dock = target.dock;
				c.tabsPosition = target.tabsPosition;
				c.Size = target.Size;
				c.container.Visible = false;
				DockManager m = target.manager != null ? target.manager : manager;
				if (m != null) m.Panels.Add(c);
				DockPanel outer = target.parentPanel;
				if (outer != null)
				{
					outer.children[outer.children.IndexOf(target)] = c;
					c.parentPanel = outer;
				}
				Control host = target.Parent;
				if (outer == null && host != null)
				{
					// The container takes the target's place among the docked controls.
					int z = host.Controls.GetChildIndex(target);
					c.BaseDock = target.BaseDock;
					host.Controls.Add(c);
					host.Controls.SetChildIndex(c, z);
				}
				target.Detach();
				target.parentPanel = c;
				c.children.Add(target);
				if (outer != null) outer.Relayout();
				else if (host == null) c.Place();
			}
			if (index < 0 || index > c.children.Count) index = c.children.Count;
			c.children.Insert(index, this);
			parentPanel = c;
			c.Relayout();
		}

		DockStyle BaseDock { get { return base.Dock; } set { base.Dock = value; } }

		/// <summary>Takes this panel out of its form, float window or container.</summary>
		void Detach()
		{
			if (parentPanel != null)
			{
				parentPanel.children.Remove(this);
				DockPanel c = parentPanel;
				parentPanel = null;
				if (Parent != null) Parent.Controls.Remove(this);
				c.Relayout();
			}
			else if (Parent != null) Parent.Controls.Remove(this);
			if (floatForm != null)
			{
				Form f = floatForm;
				floatForm = null;
				f.Dispose();
			}
		}

		/// <summary>Shows a panel that is in no container on its side of the manager's form, or floating.</summary>
		internal void Place()
		{
			Detach();
			if (visibility == DockVisibility.Hidden || manager == null || manager.Form == null) return;
			if (dock == DockingStyle.Float)
			{
				floatForm = new Form();
				floatForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
				floatForm.ShowInTaskbar = false;
				floatForm.StartPosition = FormStartPosition.Manual;
				floatForm.Location = FloatLocation;
				floatForm.ClientSize = Size;
				floatForm.Text = Text;
				floatForm.FormClosing += delegate(object s, FormClosingEventArgs e)
				{
					if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Close(); }
				};
				BaseDock = DockStyle.Fill;
				floatForm.Controls.Add(this);
				floatForm.Owner = manager.Form.FindForm();
				floatForm.Show();
			}
			else
			{
				BaseDock = dock == DockingStyle.Left ? DockStyle.Left : DockStyle.Top;
				manager.Form.Controls.Add(this);
				// Docked inside the bars and the panels docked before it.
				manager.Form.Controls.SetChildIndex(this, 0);
			}
			UpdateCaption();
		}

		/// <summary>Lays out the panels of a container: in tab pages, or one after the other (the last fills the rest).</summary>
		void Relayout()
		{
			SuspendLayout();
			foreach (DockPanel ch in children) if (ch.Parent != null) ch.Parent.Controls.Remove(ch);
			if (tabs != null) { Controls.Remove(tabs); tabs.Dispose(); tabs = null; }
			DockPanel selected = null;
			List<DockPanel> shown = children.FindAll(delegate(DockPanel ch) { return ch.visibility != DockVisibility.Hidden; });
			if (tabbed)
			{
				tabs = new TabControl();
				tabs.Dock = DockStyle.Fill;
				tabs.Alignment = Alignment(tabsPosition);
				foreach (DockPanel ch in shown)
				{
					TabPage page = new TabPage(ch.TabTitle);
					ch.BaseDock = DockStyle.Fill;
					page.Controls.Add(ch);
					tabs.TabPages.Add(page);
					if (manager != null && manager.ActivePanel == ch) selected = ch;
				}
				AddDirect(tabs);
				tabs.BringToFront();
				if (selected != null) SelectChild(selected);
				tabs.SelectedIndexChanged += delegate
				{
					Invalidate();
					if (manager != null) manager.OnActiveChildChanged(this, ActiveChild);
				};
			}
			else
			{
				for (int i = 0; i < shown.Count; i++)
				{
					DockPanel ch = shown[i];
					ch.BaseDock = i == shown.Count - 1 ? DockStyle.Fill : dock == DockingStyle.Left ? DockStyle.Top : DockStyle.Left;
					AddDirect(ch);
					ch.BringToFront();
				}
			}
			foreach (DockPanel ch in children) ch.UpdateCaption();
			UpdateCaption();
			ResumeLayout();
		}

		DockPanel ActiveChild
		{
			get
			{
				if (tabs == null || tabs.SelectedTab == null) return null;
				foreach (Control c in tabs.SelectedTab.Controls) if (c is DockPanel) return (DockPanel)c;
				return null;
			}
		}

		void SelectChild(DockPanel ch)
		{
			if (tabs == null) return;
			// Mono's TabControl takes the focus when its tab changes (.NET's does not), so a container that a rebuild
			// disposes later stays behind in the form's focus chain: not while it is disabled.
			bool enabled = tabs.Enabled;
			tabs.Enabled = false;
			foreach (TabPage page in tabs.TabPages)
				if (page.Controls.Contains(ch)) tabs.SelectedTab = page;
			tabs.Enabled = enabled;
		}

		/// <summary>Brings the panel to front: shows it, selects its tab in every container up the chain.</summary>
		internal void Activate()
		{
			if (visibility == DockVisibility.Hidden) Visibility = DockVisibility.Visible;
			DockPanel p = this;
			while (p.parentPanel != null) { p.parentPanel.SelectChild(p); p = p.parentPanel; }
			if (p.floatForm != null) p.floatForm.Activate();
		}

		/// <summary>The user closes the panel (a tab container closes its current tab): ClosingPanel may cancel, else it is hidden.</summary>
		void Close()
		{
			DockPanel p = isContainer ? ActiveChild : this;
			if (p == null) return;
			DockPanelCancelEventArgs e = new DockPanelCancelEventArgs(p);
			if (p.ClosingPanel != null) p.ClosingPanel(p, e);
			if (!e.Cancel) p.Visibility = DockVisibility.Hidden;
		}

		// Caption: standalone panels and tab containers show one; tabs, float windows and split containers do not.
		bool ShowsCaption
		{
			get { return floatForm == null && (isContainer ? tabbed : parentPanel == null || !parentPanel.tabbed); }
		}

		int CaptionHeight { get { return Font.Height + 6; } }

		Rectangle CloseBox { get { int h = CaptionHeight; return new Rectangle(Width - h, 0, h, h); } }

		void UpdateCaption()
		{
			Padding = new Padding(0, ShowsCaption ? CaptionHeight : 0, 0, 0);
			Invalidate();
		}

		protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); UpdateCaption(); }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!ShowsCaption) return;
			Rectangle r = new Rectangle(0, 0, Width, CaptionHeight);
			e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, r);
			DockPanel shownPanel = isContainer ? ActiveChild : this;
			string caption = shownPanel == null ? "" : shownPanel.Text.Length > 0 ? shownPanel.Text : shownPanel.tabText;
			TextRenderer.DrawText(e.Graphics, caption, Font, new Rectangle(3, 0, Width - CaptionHeight - 3, CaptionHeight),
				SystemColors.ActiveCaptionText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			if (options.ShowCloseButton)
				TextRenderer.DrawText(e.Graphics, "x", Font, CloseBox, SystemColors.ActiveCaptionText,
					TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (ShowsCaption && options.ShowCloseButton && e.Button == MouseButtons.Left && CloseBox.Contains(e.Location)) Close();
		}

		/// <summary>
		/// A split container shares its room among its panels in the proportions of the sizes the program gave them, so
		/// that none outgrows it, also when its size changes or Mono applies a stale window size to a panel afterwards.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			List<DockPanel> shown = children.FindAll(delegate(DockPanel ch) { return ch.Parent == this; });
			int total = 0;
			foreach (DockPanel ch in shown) total += dock == DockingStyle.Left ? ch.givenSize.Height : ch.givenSize.Width;
			for (int i = 0; total > 0 && i < shown.Count - 1; i++)
			{
				shown[i].sharing = true;
				if (dock == DockingStyle.Left) shown[i].Height = DisplayRectangle.Height * shown[i].givenSize.Height / total;
				else shown[i].Width = DisplayRectangle.Width * shown[i].givenSize.Width / total;
				shown[i].sharing = false;
			}
			base.OnLayout(levent);
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			if (!sharing && (specified & BoundsSpecified.Size) != 0) givenSize = new Size(width, height);
			// A panel docked at the top of the form ends above what is docked at its bottom (status bar, panels before it).
			if (parentPanel == null && floatForm == null && Parent != null && BaseDock == DockStyle.Top)
			{
				int bottom = Parent.DisplayRectangle.Bottom;
				foreach (Control c in Parent.Controls)
					if (c.Dock == DockStyle.Bottom && Parent.Controls.GetChildIndex(c) > Parent.Controls.GetChildIndex(this)) bottom -= c.Height;
				if (height > bottom - y && bottom - y > 0) height = bottom - y;
			}
			base.SetBoundsCore(x, y, width, height, specified);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (manager != null) manager.Unregister(this);
				if (parentPanel != null) parentPanel.children.Remove(this);
				if (floatForm != null) { Form f = floatForm; floatForm = null; f.Controls.Remove(this); f.Dispose(); }
			}
			base.Dispose(disposing);
		}
	}
}
