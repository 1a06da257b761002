using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Torrimex.Navsuite.Common.ImageLoader
{
	/// <summary>
	/// Loads images embedded as resources, by their manifest resource name.
	/// </summary>
	public static class IL
	{
		private static readonly Dictionary<string, Bitmap> _cache = new Dictionary<string, Bitmap>();

		/// <summary>
		/// Returns the image embedded under the name in this library or another loaded assembly, or
		/// null when there is none. Each image is loaded once and then shared.
		/// </summary>
		public static Bitmap GetBitmap(string key)
		{
			if (key == null)
				return null;
			lock (_cache)
			{
				Bitmap bitmap;
				if (!_cache.TryGetValue(key, out bitmap))
				{
					List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
					assemblies.Insert(0, typeof(IL).Assembly);
					foreach (Assembly assembly in assemblies)
					{
						// The stream stays open: the bitmap reads from it for its whole life.
						Stream stream = assembly.IsDynamic ? null : assembly.GetManifestResourceStream(key);
						if (stream != null)
						{
							bitmap = new Bitmap(stream);
							break;
						}
					}
					_cache[key] = bitmap;
				}
				return bitmap;
			}
		}
	}
}
