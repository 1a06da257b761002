using System;

namespace Torrimex.Navsuite.Geo
{
	/// <summary>
	/// A position on the globe in signed decimal degrees (north and east positive).
	/// </summary>
	public struct GlobePoint
	{
		private readonly double _latDeg;
		private readonly double _lonDeg;

		public GlobePoint(Angle lat, Angle lon)
		{
			_latDeg = lat.Degrees;
			_lonDeg = lon.Degrees;
		}

		/// <summary>
		/// 0°N 0°E, the default value.
		/// </summary>
		public static GlobePoint Zero
		{
			get { return new GlobePoint(); }
		}

		public static GlobePoint NorthPole
		{
			get { return new GlobePoint(new Angle(90, 0.0, true), new Angle()); }
		}

		public static GlobePoint SouthPole
		{
			get { return new GlobePoint(new Angle(90, 0.0, false), new Angle()); }
		}

		/// <summary>
		/// Latitude in signed decimal degrees.
		/// </summary>
		public double LatDeg
		{
			get { return _latDeg; }
		}

		/// <summary>
		/// Longitude in signed decimal degrees.
		/// </summary>
		public double LonDeg
		{
			get { return _lonDeg; }
		}

		/// <summary>
		/// Latitude in radians.
		/// </summary>
		public double Lat
		{
			get { return _latDeg * Math.PI / 180.0; }
		}

		/// <summary>
		/// Longitude in radians.
		/// </summary>
		public double Lon
		{
			get { return _lonDeg * Math.PI / 180.0; }
		}

		/// <summary>
		/// The point itself, for callers that read <c>Position.LatDeg</c>.
		/// </summary>
		public GlobePoint Position
		{
			get { return this; }
		}
	}
}
