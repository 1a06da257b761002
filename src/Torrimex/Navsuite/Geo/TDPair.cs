using System.Globalization;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Geo
{
	/// <summary>
	/// A pair of time differences (0.0 to 99999.9). The default value is null.
	/// </summary>
	public struct TDPair
	{
		private readonly double _tda;
		private readonly double _tdb;
		private readonly bool _isSet;

		public TDPair(double tda, double tdb)
		{
			_tda = tda;
			_tdb = tdb;
			_isSet = true;
		}

		public TDPair(int va, int vb)
			: this((double)va, (double)vb)
		{
		}

		public double TDa
		{
			get { return _tda; }
		}

		public double TDb
		{
			get { return _tdb; }
		}

		/// <summary>
		/// True for a pair that was never given values.
		/// </summary>
		public bool IsNull
		{
			get { return !_isSet; }
		}

		/// <summary>
		/// Parses two numbers written with <see cref="LT.NumberFmt"/>; null if either does not parse.
		/// </summary>
		public static TDPair? Parse(string a, string b)
		{
			double tda, tdb;
			if (double.TryParse(a, NumberStyles.Float, LT.NumberFmt, out tda)
				&& double.TryParse(b, NumberStyles.Float, LT.NumberFmt, out tdb))
			{
				return new TDPair(tda, tdb);
			}
			return null;
		}
	}
}
