using System;
using System.Globalization;
using Torrimex.Navsuite.Geo;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Common.UnitConversion
{
	/// <summary>
	/// Formats signed decimal degrees (a double) as fixed-width, zero-padded latitude or longitude
	/// with the hemisphere letter last, e.g. "05°07.250'N" or "005°07'15.0"E".
	/// "ns.Latitude.Dec"/"ns.Longitude.Dec" give degrees and decimal minutes,
	/// "ns.Latitude.DegMins"/"ns.Longitude.DegMins" degrees, minutes and seconds;
	/// "ns.Latitude"/"ns.Longitude" follow <see cref="DisplayFormat"/>.
	/// </summary>
	public class NauticalFormatProvider : IFormatProvider, ICustomFormatter
	{
		private static readonly NauticalFormatProvider _instance = new NauticalFormatProvider();

		public static NauticalFormatProvider Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// The layout of the display formats "ns.Latitude" and "ns.Longitude".
		/// </summary>
		public PositionFormat DisplayFormat { get; set; }

		public object GetFormat(Type formatType)
		{
			return formatType == typeof(ICustomFormatter) ? this : null;
		}

		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			if (format == null || !format.StartsWith("ns.") || !(arg is double))
			{
				IFormattable f = arg as IFormattable;
				return f != null ? f.ToString(format, CultureInfo.CurrentCulture) : Convert.ToString(arg);
			}
			bool lon = format.StartsWith("ns.Longitude");
			bool display = (format == "ns.Latitude" || format == "ns.Longitude");
			bool seconds = format.EndsWith(".DegMins") || (display && DisplayFormat == PositionFormat.DecimalSeconds);
			double value = (double)arg;
			string hemisphere = LT.Get(lon ? (value < 0 ? "_westAbbreviation" : "_eastAbbreviation")
				: (value < 0 ? "_southAbbreviation" : "_northAbbreviation")).PadRight(1).Substring(0, 1);
			string deg = lon ? "000" : "00";
			// The magnitude is rounded once in the smallest unit shown, so minutes and seconds
			// carry and never read 60.
			long units = (long)Math.Round(Math.Abs(value) * (seconds ? 36000 : 60000));
			if (seconds)
			{
				return (units / 36000).ToString(deg) + "°" + (units / 600 % 60).ToString("00") + "'"
					+ (units / 10 % 60).ToString("00") + "." + (units % 10) + (display ? LT.Get("_secondsSymbol") : "\"")
					+ hemisphere;
			}
			return (units / 60000).ToString(deg) + "°" + (units / 1000 % 60).ToString("00") + "."
				+ (units % 1000).ToString("000") + "'" + hemisphere;
		}
	}
}
