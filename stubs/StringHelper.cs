// Stands in for Torrimex.Toolkit.StringHelper, the outside string helpers.
using System.Drawing;

namespace Torrimex.Toolkit
{
	/// <summary>
	/// Helpers for measuring strings.
	/// </summary>
	public static class StringHelper
	{
		/// <summary>
		/// Returns the string that is widest when drawn with the font, or an empty string for no strings.
		/// </summary>
		public static string FindWidestString(Font font, string[] strings, Graphics g)
		{
			string widest = string.Empty;
			float widestWidth = -1;
			foreach (string s in strings)
			{
				float width = g.MeasureString(s, font).Width;
				if (width > widestWidth)
				{
					widest = s;
					widestWidth = width;
				}
			}
			return widest;
		}
	}
}
