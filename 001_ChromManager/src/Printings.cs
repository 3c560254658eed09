namespace ChromManager
{
	/// <summary>
	/// Where a printed page is drawn: the designer's canvas on screen or a printer page.
	/// </summary>
	public class Printings
	{
		public enum enum_DisplaySurface { Screen, Printer, Reserved }
	}
}
