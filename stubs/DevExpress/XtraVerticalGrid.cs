// Stand-in for DevExpress (DevExpress.XtraVerticalGrid), written from this program's calls on plain Windows Forms.
// The program places a VGridControl on a form and uses none of its members: it is an empty panel.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraVerticalGrid
{
	public class VGridControl : Panel, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
	}
}
