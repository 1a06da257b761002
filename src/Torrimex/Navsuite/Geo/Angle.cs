namespace Torrimex.Navsuite.Geo
{
	/// <summary>
	/// A latitude or longitude built from degrees, minutes and optional seconds plus a hemisphere.
	/// </summary>
	public struct Angle
	{
		private readonly double _degrees;

		/// <summary>
		/// Degrees and decimal minutes; <paramref name="positive"/> is true for N or E.
		/// </summary>
		public Angle(int degrees, double minutes, bool positive)
		{
			_degrees = (positive ? 1 : -1) * (degrees + minutes / 60.0);
		}

		/// <summary>
		/// Degrees, whole minutes and decimal seconds; <paramref name="positive"/> is true for N or E.
		/// </summary>
		public Angle(int degrees, int minutes, double seconds, bool positive)
			: this(degrees, minutes + seconds / 60.0, positive)
		{
		}

		/// <summary>
		/// Signed decimal degrees: negative for S or W.
		/// </summary>
		public double Degrees
		{
			get { return _degrees; }
		}
	}
}
