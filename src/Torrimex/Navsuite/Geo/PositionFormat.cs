namespace Torrimex.Navsuite.Geo
{
	/// <summary>
	/// How a position is written and edited. Each layout has two names of equal value.
	/// </summary>
	public enum PositionFormat
	{
		/// <summary>Degrees and decimal minutes: DD°MM.mmm'</summary>
		DecDegrees = 0,
		DecimalMinutes = DecDegrees,
		/// <summary>Degrees, minutes and decimal seconds: DD°MM'SS.t"</summary>
		DecDegMins = 1,
		DecimalSeconds = DecDegMins,
	}
}
