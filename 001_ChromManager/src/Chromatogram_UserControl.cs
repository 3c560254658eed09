/*
 * Defines a docked user control that lays out a solvent-program plot area with its time,
 * flow-rate-or-composition and total-flow-rate axis boxes, two scroll bars and three hidden slider
 * boxes, and resizes itself to a dock panel's client area. The same file defines a typed list of
 * UserInstrumnet items that writes its base data, a count and then each item to a stream, reads
 * them back in that order, and raises ListChanged after each insert or removal.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;

namespace ChromManager
{
	public class Chromatogram_UserControl : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.PictureBox pictureBox_axisSlider_TotalFlowRateAxis;
		public System.Windows.Forms.PictureBox pictureBox_axisSlider_FlowRateOrCompositionAxis;
		public System.Windows.Forms.PictureBox pictureBox_axisSlider_TimeAxis;
		public System.Windows.Forms.VScrollBar vScrollBar_FlowRateOrCompositionAxis;
		public System.Windows.Forms.HScrollBar hScrollBar_TimeAxis;
		public System.Windows.Forms.PictureBox pictureBox_TotalFlowRateAxis;
		public System.Windows.Forms.PictureBox pictureBox_TimeAxis;
		public System.Windows.Forms.PictureBox pictureBox_FlowRateOrCompositionAxis;
		public System.Windows.Forms.PictureBox pictureBox_SolventProgram;

		/// <summary>
		/// These references start as null and are assigned from outside; On_SizeChanged_DockPanel
		/// dereferences gUI_TimeProgram_UserControl and dockPanel, so both must be set before that
		/// handler can fire.
		/// </summary>
		public GUI_TimeProgram_UserControl gUI_TimeProgram_UserControl = null;
		public Sequence sequence = null;
		public SampleRun sampleRun = null;
		public GUI_TimeProgram gUI_TimeProgram = null;
		public MainForm mainForm = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Chromatogram_UserControl()
		{
			// This call is required by the Windows.Forms Designer.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			pictureBox_axisSlider_TotalFlowRateAxis = new System.Windows.Forms.PictureBox();
			this.pictureBox_axisSlider_FlowRateOrCompositionAxis = new System.Windows.Forms.PictureBox();
			this.pictureBox_axisSlider_TimeAxis = new System.Windows.Forms.PictureBox();
			this.vScrollBar_FlowRateOrCompositionAxis = new System.Windows.Forms.VScrollBar();
			this.hScrollBar_TimeAxis = new System.Windows.Forms.HScrollBar();
			this.pictureBox_TotalFlowRateAxis = new System.Windows.Forms.PictureBox();
			this.pictureBox_TimeAxis = new System.Windows.Forms.PictureBox();
			this.pictureBox_FlowRateOrCompositionAxis = new System.Windows.Forms.PictureBox();
			this.pictureBox_SolventProgram = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// pictureBox_axisSlider_TotalFlowRateAxis
			// 
			this.pictureBox_axisSlider_TotalFlowRateAxis.BackColor = System.Drawing.SystemColors.Info;
			this.pictureBox_axisSlider_TotalFlowRateAxis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox_axisSlider_TotalFlowRateAxis.Location = new System.Drawing.Point(168, 312);
			this.pictureBox_axisSlider_TotalFlowRateAxis.Name = "pictureBox_axisSlider_TotalFlowRateAxis";
			this.pictureBox_axisSlider_TotalFlowRateAxis.Size = new System.Drawing.Size(56, 16);
			this.pictureBox_axisSlider_TotalFlowRateAxis.TabIndex = 30;
			this.pictureBox_axisSlider_TotalFlowRateAxis.TabStop = false;
			this.pictureBox_axisSlider_TotalFlowRateAxis.Visible = false;
			// 
			// pictureBox_axisSlider_FlowRateOrCompositionAxis
			// 
			this.pictureBox_axisSlider_FlowRateOrCompositionAxis.BackColor = System.Drawing.SystemColors.Info;
			this.pictureBox_axisSlider_FlowRateOrCompositionAxis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox_axisSlider_FlowRateOrCompositionAxis.Location = new System.Drawing.Point(104, 312);
			this.pictureBox_axisSlider_FlowRateOrCompositionAxis.Name = "pictureBox_axisSlider_FlowRateOrCompositionAxis";
			this.pictureBox_axisSlider_FlowRateOrCompositionAxis.Size = new System.Drawing.Size(56, 16);
			this.pictureBox_axisSlider_FlowRateOrCompositionAxis.TabIndex = 29;
			this.pictureBox_axisSlider_FlowRateOrCompositionAxis.TabStop = false;
			this.pictureBox_axisSlider_FlowRateOrCompositionAxis.Visible = false;
			// 
			// pictureBox_axisSlider_TimeAxis
			// 
			this.pictureBox_axisSlider_TimeAxis.BackColor = System.Drawing.SystemColors.Info;
			this.pictureBox_axisSlider_TimeAxis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox_axisSlider_TimeAxis.Location = new System.Drawing.Point(40, 312);
			this.pictureBox_axisSlider_TimeAxis.Name = "pictureBox_axisSlider_TimeAxis";
			this.pictureBox_axisSlider_TimeAxis.Size = new System.Drawing.Size(56, 16);
			this.pictureBox_axisSlider_TimeAxis.TabIndex = 28;
			this.pictureBox_axisSlider_TimeAxis.TabStop = false;
			this.pictureBox_axisSlider_TimeAxis.Visible = false;
			// 
			// vScrollBar_FlowRateOrCompositionAxis
			// 
			this.vScrollBar_FlowRateOrCompositionAxis.Location = new System.Drawing.Point(32, 24);
			this.vScrollBar_FlowRateOrCompositionAxis.Name = "vScrollBar_FlowRateOrCompositionAxis";
			this.vScrollBar_FlowRateOrCompositionAxis.Size = new System.Drawing.Size(16, 224);
			this.vScrollBar_FlowRateOrCompositionAxis.TabIndex = 27;
			// 
			// hScrollBar_TimeAxis
			// 
			this.hScrollBar_TimeAxis.Location = new System.Drawing.Point(88, 296);
			this.hScrollBar_TimeAxis.Name = "hScrollBar_TimeAxis";
			this.hScrollBar_TimeAxis.Size = new System.Drawing.Size(488, 16);
			this.hScrollBar_TimeAxis.TabIndex = 26;
			// 
			// pictureBox_TotalFlowRateAxis
			// 
			this.pictureBox_TotalFlowRateAxis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox_TotalFlowRateAxis.Location = new System.Drawing.Point(576, 24);
			this.pictureBox_TotalFlowRateAxis.Name = "pictureBox_TotalFlowRateAxis";
			this.pictureBox_TotalFlowRateAxis.Size = new System.Drawing.Size(40, 224);
			this.pictureBox_TotalFlowRateAxis.TabIndex = 25;
			this.pictureBox_TotalFlowRateAxis.TabStop = false;
			// 
			// pictureBox_TimeAxis
			// 
			this.pictureBox_TimeAxis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox_TimeAxis.Location = new System.Drawing.Point(88, 256);
			this.pictureBox_TimeAxis.Name = "pictureBox_TimeAxis";
			this.pictureBox_TimeAxis.Size = new System.Drawing.Size(488, 40);
			this.pictureBox_TimeAxis.TabIndex = 24;
			this.pictureBox_TimeAxis.TabStop = false;
			// 
			// pictureBox_FlowRateOrCompositionAxis
			// 
			this.pictureBox_FlowRateOrCompositionAxis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox_FlowRateOrCompositionAxis.Location = new System.Drawing.Point(48, 24);
			this.pictureBox_FlowRateOrCompositionAxis.Name = "pictureBox_FlowRateOrCompositionAxis";
			this.pictureBox_FlowRateOrCompositionAxis.Size = new System.Drawing.Size(40, 224);
			this.pictureBox_FlowRateOrCompositionAxis.TabIndex = 23;
			this.pictureBox_FlowRateOrCompositionAxis.TabStop = false;
			// 
			// pictureBox_SolventProgram
			// 
			this.pictureBox_SolventProgram.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox_SolventProgram.Location = new System.Drawing.Point(88, 24);
			this.pictureBox_SolventProgram.Name = "pictureBox_SolventProgram";
			this.pictureBox_SolventProgram.Size = new System.Drawing.Size(488, 224);
			this.pictureBox_SolventProgram.TabIndex = 22;
			this.pictureBox_SolventProgram.TabStop = false;
			// 
			// Chromatogram_UserControl
			// 
			this.AutoScroll = true;
			this.AutoScrollMargin = new System.Drawing.Size(0, 300);
			this.Controls.Add(this.pictureBox_axisSlider_TotalFlowRateAxis);
			this.Controls.Add(this.pictureBox_axisSlider_FlowRateOrCompositionAxis);
			this.Controls.Add(this.pictureBox_axisSlider_TimeAxis);
			this.Controls.Add(this.vScrollBar_FlowRateOrCompositionAxis);
			this.Controls.Add(this.hScrollBar_TimeAxis);
			this.Controls.Add(this.pictureBox_TotalFlowRateAxis);
			this.Controls.Add(this.pictureBox_TimeAxis);
			this.Controls.Add(this.pictureBox_FlowRateOrCompositionAxis);
			this.Controls.Add(this.pictureBox_SolventProgram);
			this.Name = "Chromatogram_UserControl";
			this.Size = new System.Drawing.Size(699, 336);
			this.Load += new System.EventHandler(this.Chromatogram_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.Chromatogram_UserControl_SizeChanged);
			this.ResumeLayout(false);

		}
		#endregion

		private void Chromatogram_UserControl_Load(object sender, System.EventArgs e)
		{
		
		}

		private void Chromatogram_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Meant to be attached to a dock panel's SizeChanged event; it copies that panel's client
		/// width and height only while dockPanel is in the dm.Panels collection, otherwise the
		/// control keeps its current size.
		/// </summary>
		public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
		{
			if(gUI_TimeProgram_UserControl.dm.Panels.Contains(dockPanel))
			{
				this.Size = new Size(this.dockPanel.ClientSize.Width,this.dockPanel.ClientSize.Height);
			}
		}
	}
}

namespace ChromManager
{
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.IO;

	using DevExpress.Data;

	/// <summary>
	/// Items are found by index or by exact, case-sensitive comparison of their name field;
	/// duplicate names are allowed, and name lookups return the first match.
	/// </summary>
	public class UserInstrumnetList : CC_CollectionBase, IXtraListNotify
	{
		public UserInstrumnetList(object parent)
			: base (parent)
		{
		}

		/// <summary>
		/// Backing delegate for the ListChanged event; it is null while no handler is attached.
		/// </summary>
		private System.ComponentModel.ListChangedEventHandler listChanged;

		/// <summary>
		/// Stream layout is base data, then the item count, then each item in index order;
		/// DeSerialize reads back in exactly this order.
		/// </summary>
		public override void Serialize(System.IO.Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			formatter.Serialize(stream, this.Count);
			for(int byteCount = 0; byteCount < this.Count; byteCount++)
			{
				this[byteCount].Serialize(stream, formatter);
			}
			return;
		}

		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			// Existing items are dropped before loading, so the result holds only what the stream
			// contains.
			base.Clear();
			int count = (int) formatter.Deserialize(stream);
			for(int byteCount = 0; byteCount < count; byteCount++)
			{
				// The item is added before reading its own data, so OnInsertComplete has already
				// set its OwnerList and raised ItemAdded for that index.
				this.Add(new UserInstrumnet(this));
				this[byteCount].DeSerialize(stream, formatter);
			}
			MemberModified = false;
			return true;
		}

		/// <summary>
		/// Gives each inserted UserInstrumnet a back-reference to this list, then reports the
		/// insert at its index.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			UserInstrumnet ui = value as UserInstrumnet;
			if(ui != null)
			{
				ui.OwnerList = this;
			}
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if (listChanged != null)
				listChanged(this, e);
		}

		public int Add(UserInstrumnet userInstrumnet)
		{
			int result = List.Add(userInstrumnet);
			return result;
		}

		public bool Contains(UserInstrumnet userInstrumnet)
		{
			return List.Contains(userInstrumnet);
		}

		/// <summary>
		/// Linear scan; an empty list returns false.
		/// </summary>
		public bool Contains(string name)
		{
			for(int byteCount = 0; byteCount < this.Count; byteCount++)
			{
				if(this[byteCount].name == name)
				{
					return true;
				}
			}
			return false;
		}

		public void Remove(UserInstrumnet userInstrumnet)
		{
			List.Remove(userInstrumnet);
		}

		public void Insert(int index, UserInstrumnet userInstrumnet)
		{
			List.Insert(index, userInstrumnet);
		}

		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		public UserInstrumnet this[int index]
		{
			get 
			{ 
				return (UserInstrumnet)List[index]; 
			}
			set 
			{ 
				List[index] = value; 
			}
		}

		/// <summary>
		/// The getter returns null when no name matches; the setter replaces only the first match
		/// and adds nothing when the name is absent.
		/// </summary>
		public UserInstrumnet this[string name]
		{
			get
			{
				for(int i = 0; i < this.Count; i++)
				{
					if(this[i].name == name)
					{
						return (UserInstrumnet)List[i];
					}
				}
				return null;
			}
			set
			{
				for(int byteCount = 0; byteCount < this.Count; byteCount++)
				{
					if(this[byteCount].name == name)
					{
						List[byteCount] = value;
						return;
					}
				}
			}
		}

		#region IXtraListNotify Members

		/// <summary>
		/// Both accessors are marked Synchronized, so adding and removing handlers lock on this
		/// instance.
		/// </summary>
		public event ListChangedEventHandler ListChanged 
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{ 
				this.listChanged += value; 
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{ 
				this.listChanged -= value; 
			}
		}

		#endregion
	}
}
