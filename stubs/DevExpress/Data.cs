// Stand-in for DevExpress (DevExpress.Data), written from this program's calls on plain .NET.
using System;

namespace DevExpress.Data
{
	/// <summary>Marker interface of the program's lists shown in grids.</summary>
	public interface IXtraListNotify
	{
	}

	/// <summary>A grid row was selected (Added) or unselected; AllSelectionChanged when the whole selection was reset at once.</summary>
	public class SelectionChangedEventArgs : EventArgs
	{
		public readonly int RowHandle;
		public readonly bool Added;
		public readonly bool AllSelectionChanged;
		public SelectionChangedEventArgs(int rowHandle, bool added, bool allSelectionChanged) { RowHandle = rowHandle; Added = added; AllSelectionChanged = allSelectionChanged; }
	}

	public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
