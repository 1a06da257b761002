using System;
using System.IO;

namespace Torrimex.Navsuite.UI
{
	/// <summary>
	/// Holds the theme in use for the controls that take it from here rather than through a
	/// CurrentTheme setter.
	/// </summary>
	public class ThemeController
	{
		private static readonly ThemeController _instance = new ThemeController();

		private Theme _currentTheme;

		private ThemeController()
		{
		}

		public static ThemeController Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// The theme set by the program; until one is set (or after null is set), the theme
		/// shipped beside the library in Theme/Default.theme.
		/// </summary>
		public Theme CurrentTheme
		{
			get
			{
				if (_currentTheme == null)
				{
					string folder = Path.GetDirectoryName(new Uri(typeof(ThemeController).Assembly.CodeBase).LocalPath);
					_currentTheme = new Theme(Path.Combine(folder, "Theme", "Default.theme"));
				}
				return _currentTheme;
			}
			set { _currentTheme = value; }
		}
	}
}
