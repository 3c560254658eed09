using System;

namespace ChromManager
{
	/// <summary>
	/// A System.Timers.Timer that remembers the object it times (a step, a run, a device or a menu
	/// item), so that object stays reachable as long as its timer does.
	/// </summary>
	public class ObjectTimer : System.Timers.Timer
	{
		public object owner = null;

		public ObjectTimer(double interval, object owner) : base(interval)
		{
			this.owner = owner;
		}
	}
}
