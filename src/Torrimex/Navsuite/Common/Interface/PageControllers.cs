using System;
using Torrimex.Navsuite.Common.Enumerations;

namespace Torrimex.Navsuite.Common.Interface
{
	/// <summary>
	/// Page data shared by the page editor.
	/// </summary>
	public static class PageDataController
	{
		/// <summary>
		/// The number of favourite page slots, shown in rows of three.
		/// </summary>
		public const int NumFavourites = 6;
	}

	/// <summary>
	/// Limits on the applications one page may show together.
	/// </summary>
	public static class AppLimitController
	{
		/// <summary>
		/// Returns those of <paramref name="availableApps"/> that may not go in a panel, given the
		/// applications in the page's other panels: an application shows once a page, except Null,
		/// whose panels differ by their views. Never null.
		/// </summary>
		public static ApplicationType[] GetInvalidApplications(ApplicationType?[] appsInOtherPanels, ApplicationType[] availableApps)
		{
			return Array.FindAll(availableApps, app => app != ApplicationType.Null && Array.IndexOf(appsInOtherPanels, app) >= 0);
		}
	}
}
