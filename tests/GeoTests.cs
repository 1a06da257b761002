/*
 * Checks how angles and positions turn into text through the shared NauticalFormatProvider, how
 * NavPositionBox redraws its text when that provider's display format changes, that a position
 * survives a format toggle in NavPositionEditForm, and how TDPair.Parse accepts or refuses its two
 * strings. The provider is a single process-wide instance, so the one test that changes its
 * display format puts it back in a finally block.
 */
using System;
using Torrimex.Navsuite.Common.UnitConversion;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.UI;
using Torrimex.Toolkit.LanguageTranslation;
using Xunit;

namespace Torrimex.Navsuite.Common.UI.Tests
{
	public class GeoTests
	{
		/// <summary>
		/// Wraps the specifier as {0:spec} so the provider's formatter receives it; 0.1208333
		/// degrees is 7.25 minutes, shown as 07.250' or as 07'15.0".
		/// </summary>
		static string Format(string format, double degrees)
		{
			return string.Format(NauticalFormatProvider.Instance, "{0:" + format + "}", degrees);
		}

		[Fact]
		public void LatitudeAndLongitudeTextInBothFormats()
		{
			Assert.Equal("05°07.250'S", Format("ns.Latitude.Dec", -5.1208333));
			Assert.Equal("005°07'15.0\"E", Format("ns.Longitude.DegMins", 5.1208333));
			// minutes and seconds carry rather than show 60
			Assert.Equal("01°00.000'N", Format("ns.Latitude.Dec", 0.99999999));
			// 0.9999999 degrees is 59.999994 minutes, so 59'59.99964" rounds up to 60.0" and
			// carries through to 180°00'00.0".
			Assert.Equal("180°00'00.0\"W", Format("ns.Longitude.DegMins", -179.9999999));

			// the field's text follows the display format, and its editor format with it
			NavPositionBox box = new NavPositionBox();
			box.CurrentPosition = new GlobePoint(new Angle(12, 30.0, true), new Angle(45, 15.5, false));
			Assert.Equal(PositionFormat.DecimalMinutes, box.PositionFormat);
			// The latitude is padded to line up with the three-digit longitude, and each sits on
			// its own line.
			Assert.Equal("  12°30.000'N" + Environment.NewLine + "045°15.500'W", box.Content);
			NauticalFormatProvider.Instance.DisplayFormat = PositionFormat.DecimalSeconds;
			try
			{
				// Setting the same position again is what makes the box pick up the new display
				// format.
				box.CurrentPosition = box.CurrentPosition;
				Assert.Equal(PositionFormat.DecimalSeconds, box.PositionFormat);
				string sec = LT.Get("_secondsSymbol");
				Assert.Equal("  12°30'00.0" + sec + "N" + Environment.NewLine + "045°15'30.0" + sec + "W", box.Content);
			}
			finally
			{
				NauticalFormatProvider.Instance.DisplayFormat = PositionFormat.DecimalMinutes;
			}
		}

		[Fact]
		public void PositionRoundTripsThroughTheEditorPanelInBothFormats()
		{
			GlobePoint start = new GlobePoint(new Angle(12, 34.567, false), new Angle(123, 45.678, true));
			foreach (PositionFormat format in new PositionFormat[] { PositionFormat.DecDegrees, PositionFormat.DecDegMins })
			{
				using (NavPositionEditForm form = new NavPositionEditForm(start, format, ""))
				{
					form.DialogMenu = new SoftKeyMenu();
					form.CurrentTheme = ThemeController.Instance.CurrentTheme;
					form.SetupSoftKeyMenu();
					bool laidOut = false;	// the editor's layout is not left suspended
					form.Layout += delegate { laidOut = true; };
					form.PerformLayout();
					Assert.True(laidOut);
					GlobePoint end = GlobePoint.Zero;
					form.PositionEditComplete += delegate(object s, PositionEditEventArgs e) { end = e.Position; };
					((MultiButton)form.Controls.Find("btnToggleFormat", true)[0]).HandleTickKey();
					((MultiButton)form.Controls.Find("btnOk", true)[0]).HandleTickKey();
					// The tolerance absorbs rounding from passing through the other format's text.
					Assert.Equal(start.LatDeg, end.LatDeg, 0.0001);
					Assert.Equal(start.LonDeg, end.LonDeg, 0.0001);
				}
			}
		}

		[Fact]
		public void TDPairParsesTheEditorTextAndRefusesOtherText()
		{
			string sep = LT.DecimalSeparator;
			TDPair? pair = TDPair.Parse("12345" + sep + "6", "00001" + sep + "0");
			Assert.Equal(12345.6, pair.Value.TDa, 6);
			Assert.Equal(1.0, pair.Value.TDb, 6);
			Assert.False(pair.Value.IsNull);
			// A letter in the first value or an empty second value makes Parse return null.
			Assert.Null(TDPair.Parse("12a45" + sep + "6", "1"));
			Assert.Null(TDPair.Parse("1", ""));
		}
	}
}
