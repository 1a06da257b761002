namespace Torrimex.Navsuite.Common.Enumerations
{
	/// <summary>
	/// Page layouts. Each has two names with the same value: the layout-choice name (…Panel) and
	/// the screen name that NavPageLayoutSelector draws from.
	/// </summary>
	public enum DisplayType
	{
		/// <summary>One panel.</summary>
		SinglePanel = 0,
		LandscapeLandscape = 0,
		/// <summary>Two panels side by side.</summary>
		BiPanel = 1,
		LandscapeLandscapePortait = 1,
		/// <summary>Three panels.</summary>
		TriPanel = 2,
		LandscapeLandscapeHybrid = 2,
		/// <summary>Four panels, two by two.</summary>
		QuadPanel = 3,
		LandscapeDeluxe = 3,
		/// <summary>One large panel and three small ones.</summary>
		ThreeToOnePanel = 4,
		LandscapeDeluxeWithDynamics = 4,
	}

	/// <summary>
	/// Applications a page panel can show. The names are the codes stored in page settings, and
	/// "ApplicationType" + name is their text key. Null shows only a view of its own.
	/// </summary>
	public enum ApplicationType
	{
		Null = 0,
		Chart,
		Radar,
		Sonar,
		Instruments,
		AIS,
		Camera,
		Video,
		Music,
	}
}
