using System.Reflection;

namespace ChromManager.Tests
{
	/// <summary>Calls a window's own (mostly private) handler or method by name, as its button or menu item does.</summary>
	static class Handlers
	{
		internal static object Call(object owner, string method, params object[] args)
		{
			return owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(owner, args);
		}
	}
}
