using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.Common.UnitConversion;
using Torrimex.Toolkit.LanguageTranslation;


namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// A panel to allow entry of position.
    /// 
    /// Permits entry of either decimal degrees or decimal degrees and minutes.
    /// 
    /// Relies on OwnerDraw, as this is heavily graphical.
    /// </summary>
    internal class NavPositionPanel : NavPanel
    {
        /// <param name="pos">A GlobePoint that indicates the current setting of the control.</param>
        /// <param name="fmt">A PositionFormat denoting the required format - ie one or other of DecDegrees or DegDecMins</param>
        internal NavPositionPanel(Torrimex.Navsuite.Geo.GlobePoint pos, PositionFormat fmt)
            : base()
        {
            // The hemisphere strings must be loaded before ControlSetup builds the N/S and E/W
            // boxes from them.
            TextSetup();
            ControlSetup(pos);
            _format = fmt;
            // Both layouts are built in ControlSetup, and this hides whichever one does not match
            // _format.
            DisplayControlsForSelectedFormatOnly();
        }

        /// <summary>
        /// Force the displayed format to be <paramref name="fmt"/> - only if the control is not already showing the required format.
        /// </summary>
        private void SetFormat(PositionFormat fmt)
        {
            // Reading Position parses the fields of the current format. It must therefore run
            // before _format changes, or the hidden and possibly stale fields would be read.
            if (_format != fmt)
            {
                Torrimex.Navsuite.Geo.GlobePoint currentPosition = Position;
                _format = fmt;
                DisplayControlsForSelectedFormatOnly();
                // Writing Position back refreshes all four groups. This keeps both layouts in step
                // after the switch.
                Position = currentPosition;
                Invalidate();
            }
        }

        internal void ToggleFormat()
        {
            if (_format == PositionFormat.DecDegrees)
            {
                SetFormat(PositionFormat.DecDegMins);
            }
            else
            {
                SetFormat(PositionFormat.DecDegrees);
            }
        }

        private void DisplayControlsForSelectedFormatOnly()
        {
            if (_format == PositionFormat.DecDegrees)
            {
                // DD.dddddd' X DDD.dddddd' Y
                _ctlLat1.Visible = true;
                _ctlLon1.Visible = true;
                _ctlLat2.Visible = false;
                _ctlLon2.Visible = false;
            }
            else
            {
                // DD' DD.dddd' X DDD' DD.dddd' Y
                _ctlLat1.Visible = false;
                _ctlLon1.Visible = false;
                _ctlLat2.Visible = true;
                _ctlLon2.Visible = true;
            }
        }

        /// <summary>
        /// Create the entry controls for both formats, based on the position <paramref name="pos"/>
        /// </summary>
        /// <param name="pos">Position for which we set initial values</param>
        private void ControlSetup(Torrimex.Navsuite.Geo.GlobePoint pos)
        {
            SuspendLayout();
            // create the control for the DD.dddddd' X DDD.dddddd' Y format
            Panel pnlAll = new Panel();
            pnlAll.Dock = DockStyle.Fill;
            pnlAll.BackColor = Color.Silver;

            GetControls(pos, PositionFormat.DecDegrees, out _ctlLat1, out _ctlLon1);
            // The name on the first latitude box lets focus logic elsewhere find it by name.
            _ctlLat1.Controls[0].Name = "entryLat1";
            pnlAll.Controls.Add(_ctlLat1);
            pnlAll.Controls.Add(_ctlLon1);

            // Confirming a latitude moves focus to the longitude group of the same layout.
            // Confirming a longitude moves focus to the control named "btnOk".
            _ctlLat1.SetTickKeyHandler(new NavEnumGroupKeyHandler(HandleTickKeyForLat1));
            _ctlLon1.SetTickKeyHandler(new NavEnumGroupKeyHandler(HandleTickKeyForLon));

            // create the control for the format DD' DD.dddd' X DDD' DD.dddd' Y
            GetControls(pos, PositionFormat.DecDegMins, out _ctlLat2, out _ctlLon2);
            _ctlLat2.Controls[0].Name = "entryLat2";
            pnlAll.Controls.Add(_ctlLat2);
            pnlAll.Controls.Add(_ctlLon2);

            _ctlLat2.SetTickKeyHandler(new NavEnumGroupKeyHandler(HandleTickKeyForLat2));
            _ctlLon2.SetTickKeyHandler(new NavEnumGroupKeyHandler(HandleTickKeyForLon));

            Size = new Size(800, 100);
            Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(pnlAll);
            ResumeLayout(true);
        }

        private bool HandleTickKeyForLon()
        {
            // The result is true only when the focus manager returns a target, meaning focus
            // actually moved.
            return !(null == FocusManager.FindFocusManager(this).SetFocusName("btnOk"));
        }

        private bool HandleTickKeyForLat1()
        {
            return !(null == FocusManager.FindFocusManager(this).SetFocus((IFocusable)_ctlLon1.Controls[0]));
        }

        private bool HandleTickKeyForLat2()
        {
            return !(null == FocusManager.FindFocusManager(this).SetFocus((IFocusable)_ctlLon2.Controls[0]));
        }

        private void GetControls(Torrimex.Navsuite.Geo.GlobePoint pos, PositionFormat format, out NavEnumGroup ctlLat, out NavEnumGroup ctlLon)
        {
            string sLat, sLon;
            int nLenLat, nLenLon;
            NavEnumGroupValidator valLat, valLon;

            if (format == PositionFormat.DecDegrees)
            {
                sLat = "{0:ns.Latitude.Dec}";
                sLon = "{0:ns.Longitude.Dec}";
                // Field widths are 11/12 for the Dec layout and 13/14 for DegMins. This counts one
                // char per box, including the last slot, which is replaced by the hemisphere box.
                nLenLat = 11;
                nLenLon = 12;
                valLat = new NavEnumGroupValidator(ValidateLatitude1);
                valLon = new NavEnumGroupValidator(ValidateLongitude1);
            }
            else
            {
                sLat = "{0:ns.Latitude.DegMins}";
                sLon = "{0:ns.Longitude.DegMins}";
                nLenLat = 12;
                nLenLon = 13;
                valLat = new NavEnumGroupValidator(ValidateLatitude2);
                valLon = new NavEnumGroupValidator(ValidateLongitude2);
            }

            string latInit = String.Format(NauticalFormatProvider.Instance, sLat, pos.LatDeg);
            // Padding makes sure there is a trailing slot that the hemisphere box can overwrite,
            // even when the formatted text is short.
            latInit = latInit.PadRight(nLenLat, ' ');
            NavEnumBox[] controlsLat = NavEnumGroup.CreateControls(latInit, _size);
            // Zero counts as north and east, since it is index 0 in the box choices.
            int initSI = (pos.Lat >= 0 ? 0 : 1);
            // The blank null value keeps one character in GetContent, so the hemisphere index
            // that Position reads still exists at 0° and 180°.
            NavEnumBox southNorthLat = new NavEnumBox(new string[] { _north, _south }, initSI, " ");
            southNorthLat.Size = _size;
            // The last box becomes the hemisphere box, so it must match the index the validators
            // and Position read: 10 or 11 for latitude, 11 or 12 for longitude.
            controlsLat[controlsLat.Length - 1] = southNorthLat;
            // Stops the cursor leaving the group leftward from the first latitude box, because
            // nothing is to its left.
            controlsLat[0].ExitLeft = false;
            ctlLat = new NavEnumGroup(controlsLat, valLat);
            ctlLat.Font = _font;
            ctlLat.Size = new Size(_size.Width * controlsLat.Length, _size.Height);
            ctlLat.Location = new Point(10, 20);

            string lonInit = String.Format(NauticalFormatProvider.Instance, sLon, pos.LonDeg);
            lonInit = lonInit.PadRight(nLenLon, ' ');
            NavEnumBox[] controlsLon = NavEnumGroup.CreateControls(lonInit, _size);
            initSI = (pos.Lon >= 0 ? 0 : 1);
            NavEnumBox eastWestLon = new NavEnumBox(new string[] { _east, _west }, initSI, " ");
            eastWestLon.Size = _size;
            controlsLon[controlsLon.Length - 1] = eastWestLon;
            ctlLon = new NavEnumGroup(controlsLon, valLon);
            ctlLon.Font = _font;
            ctlLon.Size = new Size(_size.Width * controlsLon.Length, _size.Height);
            // Longitude is placed 15 px to the right of latitude. This relies on ctlLat already
            // being sized and positioned.
            ctlLon.Location = new Point(15 + ctlLat.Right, ctlLat.Location.Y);

        }

        /// <summary>
        /// sets the visual theme to be used by this control
        /// </summary>

        internal Torrimex.Navsuite.UI.Theme CurrentTheme
        {
            set
            {
                // This sets a static theme, so it affects every NavEnumBox and not only this
                // panel.
                NavEnumBox.CurrentTheme = value;
                Invalidate();
            }
        }

        private void TextSetup()
        {
            _north = LT.Get("_northAbbreviation");
            _east = LT.Get("_eastAbbreviation");
            _south = LT.Get("_southAbbreviation");
            _west = LT.Get("_westAbbreviation");
        }

        #region Validation methods for the entry fields.

        /// <summary>
        /// Latitude - ---.dddddd'N
        ///            0123456789ABCXX
        /// </summary>
        /// <param name="group">An group containing the current value of the entry. </param>
        /// <returns>A validation code - true for OK</returns>
        /// <remarks>This code is capable of altering the values in the editable portion of the group</remarks>
        bool ValidateLatitude1(NavEnumGroup group)
        {
            string s = group.GetContent();
            // Fixed offsets assume the Dec layout: degrees at 0-1 and the first two decimal digits
            // at 3-4. The content is not checked for length or digits before Int32.Parse, so it
            // relies on the group only holding digits in those places.
            string sDeg = s.Substring(0, 2);
            string sMin = s.Substring(3, 2);
            int nDeg = Int32.Parse(sDeg);
            if (nDeg >= 90)
            {
                // Any degree value of 90 or more snaps to a pole. The hemisphere letter at index
                // 10 chooses which one, so 95 with N becomes the north pole and 95 with S becomes
                // the south pole.
                GlobePoint gp = (s[10] == _north[0] ? GlobePoint.NorthPole : GlobePoint.SouthPole);
                group.ForceContent(string.Format(NauticalFormatProvider.Instance, "{0:ns.Latitude.Dec}", gp.LatDeg));
            }
            else
            {
                // mark the N/S field as null if appropriate.
                bool isNull = ((s[3] == '0') && (s[4] == '0') && (s[6] == '0') && (s[7] == '0') && (s[8] == '0'));
                ((NavEnumBox)group.Controls[10]).SetNull(nDeg == 0 && isNull);
                if (Int32.Parse(sMin) > 59)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Longitude - ---.dddddd'E
        ///             0123456789ABCDXX
        /// </summary>
        /// <returns>A validation code - true for OK</returns>
        /// <param name="group">An group containing the current value of the entry. </param>
        /// <remarks>This code is capable of altering the values in the editable portion of the group</remarks>
        bool ValidateLongitude1(NavEnumGroup group)
        {
            string s = group.GetContent();
            // Longitude has three degree digits, so every later offset is one place further on
            // than in latitude.
            string sDeg = s.Substring(0, 3);
            string sMin = s.Substring(4, 2);

            int nDeg = Int32.Parse(sDeg);
            // 200 or more is rejected outright rather than snapped. Values from 180 to 199 are
            // taken as an overrun and clamped to 180 below.
            if (nDeg >= 200)
            {
                return false;
            }
            if (nDeg >= 180)
            {
                group.ForceContent(string.Format(NauticalFormatProvider.Instance, "{0:ns.Longitude.Dec}", 180.0));
                ((NavEnumBox)group.Controls[11]).SetNull(true);
            }
            else
            {
                // mark the E/W field as null if appropriate.
                bool isNull = ((s[4] == '0') && (s[5] == '0') && (s[7] == '0') && (s[8] == '0') && (s[9] == '0'));
                ((NavEnumBox)group.Controls[11]).SetNull(((nDeg == 0) || (nDeg == 180)) && isNull);
                if (Int32.Parse(sMin) > 59)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Latitude - DD' DD.dddd' N
        ///            0123456789ABXX
        /// </summary>
        /// <returns>A validation code - true for OK</returns>
        /// <param name="group">An group containing the current value of the entry. </param>
        /// <remarks>This code is capable of altering the values in the editable portion of the group</remarks>
        bool ValidateLatitude2(NavEnumGroup group)
        {
            string s = group.GetContent();
            string sDeg = s.Substring(0, 2);
            string sMin = s.Substring(3, 2);
            int nDeg = Int32.Parse(sDeg);
            if (nDeg >= 90)
            {
                // In the DegMins layout the hemisphere letter sits at index 11, not 10, because
                // the degree and minute fields add one more separator.
                GlobePoint gp = (s[11] == _north[0] ? GlobePoint.NorthPole : GlobePoint.SouthPole);
                group.ForceContent(string.Format(NauticalFormatProvider.Instance, "{0:ns.Latitude.DegMins}", gp.LatDeg));
            }
            else
            {
                // mark the N/S field as null if appropriate.
                bool isNull = ((s[3] == '0') && (s[4] == '0') && (s[6] == '0') && (s[7] == '0') && (s[9] == '0'));
                ((NavEnumBox)group.Controls[11]).SetNull(nDeg == 0 && isNull);
                if (Int32.Parse(sMin) > 59)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Longitude - DDD' DD.dddd' E
        ///             0123456789ABCDXX
        /// </summary>
        /// <returns>A validation code - true for OK</returns>
        /// <param name="group">An group containing the current value of the entry. </param>
        /// <remarks>This code is capable of altering the values in the editable portion of the group</remarks>
        bool ValidateLongitude2(NavEnumGroup group)
        {
            string s = group.GetContent();
            string sDeg = s.Substring(0, 3);
            // In this layout sMin is whole minutes, so the > 59 check below is a true minute range
            // check. In the Dec layout the same check applies to decimal digits.
            string sMin = s.Substring(4, 2);

            int nDeg = Int32.Parse(sDeg);
            if (nDeg >= 200)
            {
                return false;
            }
            if (nDeg >= 180)
            {
                group.ForceContent(String.Format(NauticalFormatProvider.Instance, "{0:ns.Longitude.DegMins}", 180.0));
                ((NavEnumBox)group.Controls[12]).SetNull(true);
            }
            else
            {
                // mark the E/W field as null if appropriate.
                bool isNull = ((s[4] == '0') && (s[5] == '0') && (s[7] == '0') && (s[8] == '0') && (s[10] == '0'));
                ((NavEnumBox)group.Controls[12]).SetNull(((nDeg == 0) || (nDeg == 180)) && isNull);
                if (Int32.Parse(sMin) > 59)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Get our fields and return them as a GlobePoint.
        /// </summary>
        internal Torrimex.Navsuite.Geo.GlobePoint Position
        {
            get
            {
                // Decimal parts are parsed with the translation number format, so the decimal
                // separator must match what the nautical formatter wrote.
                System.Globalization.CultureInfo ci = LT.NumberFmt;

                if (_format == PositionFormat.DecDegrees)
                {
                    string sLat = _ctlLat1.GetContent();
                    string sLon = _ctlLon1.GetContent();

                    Angle lat = new Angle(
                        Int32.Parse(sLat.Substring(0, 2)),
                        Double.Parse(sLat.Substring(3, 6), ci),
                        (!(sLat[10] == _south[0])));
                    Angle lon = new Angle(
                        Int32.Parse(sLon.Substring(0, 3)),
                        double.Parse(sLon.Substring(4, 6), ci),
                        (!(sLon[11] == _west[0])));
                    return new GlobePoint(lat, lon);
                }
                else
                {
                    string sLat = _ctlLat2.GetContent();
                    string sLon = _ctlLon2.GetContent();

                    Angle lat = new Angle(
                        Int32.Parse(sLat.Substring(0, 2)),
                        Int32.Parse(sLat.Substring(3, 2)),
                        Double.Parse(sLat.Substring(6, 4), ci),
                        (!(sLat[11] == _south[0])));
                    Angle lon = new Angle(
                        Int32.Parse(sLon.Substring(0, 3)),
                        Int32.Parse(sLon.Substring(4, 2)),
                        Double.Parse(sLon.Substring(7, 4), ci),
                        (!(sLon[12] == _west[0])));
                    return new GlobePoint(lat, lon);
                }
            }
            set
            {
                NauticalFormatProvider provider = NauticalFormatProvider.Instance;
                // All four groups are written whatever the current format, so switching format
                // never shows stale values.
                _ctlLat1.ForceContent(string.Format(provider, "{0:ns.Latitude.Dec}", value.LatDeg));
                _ctlLon1.ForceContent(string.Format(provider, "{0:ns.Longitude.Dec}", value.LonDeg));
                _ctlLat2.ForceContent(string.Format(provider, "{0:ns.Latitude.DegMins}", value.LatDeg));
                _ctlLon2.ForceContent(string.Format(provider, "{0:ns.Longitude.DegMins}", value.LonDeg));
            }
        }

        string _north, _east, _south, _west;
        private Size _size = new Size(22, 25);
        private Font _font = new Font("Arial Narrow", 16, FontStyle.Bold);

        private NavEnumGroup _ctlLat1, _ctlLon1, _ctlLat2, _ctlLon2;
        private PositionFormat _format;
    }
}
