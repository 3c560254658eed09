using System;
using System.Windows.Forms;

namespace ChromManager
{
	/// <summary>
	/// Helpers for work done on other threads: a call reaches a control only through its own UI
	/// thread, and memory is handed back after large data are released.
	/// </summary>
	public class Threadings
	{
		/// <summary>
		/// Queues method(args) on the thread that owns control and returns at once, with the call's
		/// IAsyncResult. A control that is gone, being disposed or not yet created is skipped (null
		/// is returned), since its thread has nothing left to update.
		/// </summary>
		public static IAsyncResult BeginInvoke(Control control, Delegate method, params object[] args)
		{
			if(control == null || method == null || control.IsDisposed || control.Disposing || !control.IsHandleCreated)
				return null;

			try
			{
				return control.BeginInvoke(method, args);
			}
			catch(InvalidOperationException)
			{
				// The handle was destroyed between the test above and the call.
			}
			return null;
		}

		public static void TryTo_GCCollect()
		{
			GC.Collect();
		}
	}
}
