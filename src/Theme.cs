using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace Torrimex.Navsuite.UI
{
	/// <summary>
	/// The colours, fonts, images, sizes, locations and dimensions the controls are drawn and laid
	/// out with, read from a theme file. Each line of the file is "Kind.Key=Value", where Kind is
	/// Color (an HTML colour), Font ("Family,Points[,Style]"), Image (a file beside the theme
	/// file), Size ("Width,Height"), Location ("X,Y") or Dimension (pixels); "Name=" names the
	/// theme and lines starting with # are comments. A null, empty or unknown key gives
	/// Color.Empty, null, Size.Empty, Point.Empty or 0.
	/// </summary>
	public class Theme
	{
		private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, Font> _fonts = new Dictionary<string, Font>();
		private readonly Dictionary<string, Image> _images = new Dictionary<string, Image>();
		private readonly Dictionary<string, Size> _sizes = new Dictionary<string, Size>();
		private readonly Dictionary<string, Point> _locations = new Dictionary<string, Point>();
		private readonly Dictionary<string, int> _dimensions = new Dictionary<string, int>();

		/// <summary>
		/// Reads the theme file; every value is parsed and every image loaded here, so the getters
		/// only look up.
		/// </summary>
		/// <param name="fileName">Path of the theme file.</param>
		public Theme(string fileName)
		{
			string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
			foreach (string line in File.ReadAllLines(fileName))
			{
				int equals = line.IndexOf('=');
				if (equals < 0 || line.TrimStart().StartsWith("#"))
					continue;
				string key = line.Substring(0, equals).Trim();
				string value = line.Substring(equals + 1).Trim();
				int dot = key.IndexOf('.');
				string name = key.Substring(dot + 1);
				switch (dot < 0 ? key : key.Substring(0, dot))
				{
					case "Name":
						Name = value;
						break;
					case "Color":
						_colors[name] = ColorTranslator.FromHtml(value);
						break;
					case "Font":
						string[] font = value.Split(',');
						_fonts[name] = new Font(font[0].Trim(), float.Parse(font[1], CultureInfo.InvariantCulture),
							font.Length > 2 ? (FontStyle)Enum.Parse(typeof(FontStyle), font[2].Trim()) : FontStyle.Regular);
						break;
					case "Image":
						_images[name] = Image.FromFile(Path.Combine(folder, value));
						break;
					case "Size":
						int[] size = Numbers(value);
						_sizes[name] = new Size(size[0], size[1]);
						break;
					case "Location":
						int[] point = Numbers(value);
						_locations[name] = new Point(point[0], point[1]);
						break;
					case "Dimension":
						_dimensions[name] = int.Parse(value, CultureInfo.InvariantCulture);
						break;
				}
			}
		}

		/// <summary>
		/// The theme's name; a theme named "Dim" hides the additional images of buttons.
		/// </summary>
		public string Name { get; private set; }

		public Color GetColor(string key)
		{
			return Get(_colors, key);
		}

		public Font GetFont(string key)
		{
			return Get(_fonts, key);
		}

		public Image GetImage(string key)
		{
			return Get(_images, key);
		}

		public Size GetSize(ThemeSize size)
		{
			return Get(_sizes, size.ToString());
		}

		public Point GetLocation(ThemeLocation location)
		{
			return Get(_locations, location.ToString());
		}

		public int GetDimension(ThemeDimension dimension)
		{
			return Get(_dimensions, dimension.ToString());
		}

		private static T Get<T>(Dictionary<string, T> values, string key)
		{
			T value;
			return key != null && values.TryGetValue(key, out value) ? value : default(T);
		}

		private static int[] Numbers(string value)
		{
			return Array.ConvertAll(value.Split(','), n => int.Parse(n, CultureInfo.InvariantCulture));
		}
	}
}
