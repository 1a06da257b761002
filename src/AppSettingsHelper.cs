using System;
using System.Configuration;

namespace Torrimex.Navsuite.Common
{
	/// <summary>
	/// The products the controls adapt to.
	/// </summary>
	public enum ProductCode
	{
		Default = 0,
		Classic,
		mobile,
		g525,
		IS,
		Cyvofen
	}

	/// <summary>
	/// Reads the library's settings from the application settings of the calling program.
	/// </summary>
	public static class AppSettingsHelper
	{
		/// <summary>
		/// The "Product" setting; Default when it is missing or names no product.
		/// </summary>
		public static ProductCode Product
		{
			get
			{
				ProductCode product;
				return Enum.TryParse(ConfigurationManager.AppSettings["Product"], true, out product) ? product : ProductCode.Default;
			}
		}

		/// <summary>
		/// The "ImageResourceBasePath" setting: the dotted prefix, with no trailing dot, of the embedded
		/// image resources. By default the library's own images.
		/// </summary>
		public static string ImageResourceBasePath
		{
			get { return ConfigurationManager.AppSettings["ImageResourceBasePath"] ?? "Torrimex.Navsuite.Common.UI.Images"; }
		}
	}
}
