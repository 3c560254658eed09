// Stand-in for DevExpress (DevExpress.Utils), written from this program's calls on plain Windows Forms.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
	/// <summary>
	/// Only Default and Center exist here, and only Center for VertAlignment below; DevExpress also
	/// has Near and Far, and Default, Top and Bottom.
	/// </summary>
	public enum HorzAlignment { Default, Center }

	public enum VertAlignment { Center }

	[Flags]
	public enum StyleOptions { None = 0, StyleEnabled = 1 }

	/// <summary>Font, colours and alignment that a control paints with.</summary>
	public class ViewStyle
	{
		public string Name;
		public Font Font;
		public StyleOptions Options;
		public HorzAlignment HAlignment;
		public VertAlignment VAlignment;
		public Image BackgroundImage;
		public Color BackColor;
		public Color ForeColor;

		public ViewStyle(string name, string parentName, Font font, string imageName, StyleOptions options, bool useBackColor, bool useForeColor, bool useFont,
			HorzAlignment hAlignment, VertAlignment vAlignment, Image backgroundImage, Color backColor, Color foreColor)
		{
			Name = name; Font = font; Options = options; HAlignment = hAlignment; VAlignment = vAlignment;
			BackgroundImage = backgroundImage; BackColor = backColor; ForeColor = foreColor;
		}

		/// <summary>Puts font, colours and alignment on a WinForms control.</summary>
		internal void ApplyTo(System.Windows.Forms.Control c)
		{
			if (Font != null) c.Font = Font;
			if (!BackColor.IsEmpty) c.BackColor = BackColor;
			if (!ForeColor.IsEmpty) c.ForeColor = ForeColor;
			System.Windows.Forms.TextBox tb = c as System.Windows.Forms.TextBox;
			if (tb != null && HAlignment != HorzAlignment.Default)
				tb.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			System.Windows.Forms.ButtonBase b = c as System.Windows.Forms.ButtonBase;
			if (b != null && HAlignment == HorzAlignment.Center) b.TextAlign = ContentAlignment.MiddleCenter;
		}
	}
}
