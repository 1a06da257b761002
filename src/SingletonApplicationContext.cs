using System;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UILogic
{
	/// <summary>
	/// Runs calls on the application's UI thread.
	/// </summary>
	public static class SingletonApplicationContext
	{
		/// <summary>
		/// Runs the method on the thread of the control it belongs to (else of the first open form).
		/// From another thread it waits for the result when wait is true, and only posts the call
		/// otherwise; on that thread, or with no such control, it calls the method directly.
		/// </summary>
		public static object Invoke(Delegate method, bool wait, object[] args)
		{
			Control control = method.Target as Control;
			if (control == null && Application.OpenForms.Count > 0)
				control = Application.OpenForms[0];
			if (control == null || !control.InvokeRequired)
				return method.DynamicInvoke(args);
			if (wait)
				return control.Invoke(method, args);
			control.BeginInvoke(method, args);
			return null;
		}
	}
}
