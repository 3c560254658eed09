using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace ChromManager.Tests
{
	/// <summary>Calls a window's own (mostly private) handler or method by name, as its button or menu item does, and answers the dialogs a test step shows.</summary>
	static class Handlers
	{
		internal static object Call(object owner, string method, params object[] args)
		{
			return owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(owner, args);
		}

		/// <summary>
		/// From another thread: runs look every 100 ms until it returns true or the result is disposed. The test disposes it once
		/// its own step that may show a dialog has returned, so there is no clock and a dialog that comes late is still met.
		/// </summary>
		internal static IDisposable LookOut(Func<bool> look)
		{
			return new Watcher(look);
		}

		/// <summary>From another thread: closes every message box (or form of the named type) shown until the test disposes the result (and lists them in shown).</summary>
		internal static IDisposable CloseMessageBoxes(List<Form> shown = null, string typeName = "MessageBox")
		{
			return LookOut(() =>
			{
				foreach (Form form in Application.OpenForms)
					if (form.GetType().Name.Contains(typeName) && form.Visible && form.IsHandleCreated)
					{
						if (shown != null && !shown.Contains(form)) shown.Add(form);
						form.BeginInvoke(new MethodInvoker(form.Close));
					}
				return false;
			});
		}

		sealed class Watcher : IDisposable
		{
			volatile bool stopped;
			readonly Thread thread;

			internal Watcher(Func<bool> look)
			{
				thread = new Thread(() =>
				{
					while (!stopped)
					{
						Thread.Sleep(100);
						try { if (look()) return; }
						catch (InvalidOperationException) { }	// the list of open forms changed meanwhile
					}
				});
				thread.IsBackground = true;
				thread.Start();
			}

			public void Dispose()
			{
				stopped = true;
				thread.Join();
			}
		}
	}
}
