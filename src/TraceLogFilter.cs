using System.Diagnostics;

namespace Torrimex.Navsuite.Logging
{
	/// <summary>
	/// Writes log lines through System.Diagnostics tracing, filtered by the "TraceLogFilter" trace
	/// switch of the application configuration (Warning when it is not configured).
	/// </summary>
	public class TraceLogFilter
	{
		private static readonly TraceLogFilter _default = new TraceLogFilter();
		private readonly TraceSwitch _switch = new TraceSwitch("TraceLogFilter", "Level of the lines written", "Warning");

		/// <summary>
		/// The filter the library writes through.
		/// </summary>
		public static TraceLogFilter Default
		{
			get { return _default; }
		}

		/// <summary>
		/// Writes the line, categorised by its level, when the switch lets the level through.
		/// With no args the format is written as it is, braces included.
		/// </summary>
		public void WriteLine(TraceLevel level, string format, params object[] args)
		{
			if (level == TraceLevel.Off || level > _switch.Level)
				return;
			Trace.WriteLine(args == null || args.Length == 0 ? format : string.Format(format, args), level.ToString());
		}
	}
}
