using System;
using System.Drawing;

namespace Torrimex.Navsuite.UICanvas
{
	/// <summary>
	/// Rectangle helpers for placing controls.
	/// </summary>
	public static class RectUtils
	{
		/// <summary>
		/// Returns the location that keeps rect inside area: moved left or up when it overflows the
		/// right or bottom edge, and never left of or above area.
		/// </summary>
		public static Point Fit(Rectangle area, Rectangle rect)
		{
			return new Point(Math.Max(area.Left, Math.Min(rect.X, area.Right - rect.Width)),
				Math.Max(area.Top, Math.Min(rect.Y, area.Bottom - rect.Height)));
		}
	}
}
