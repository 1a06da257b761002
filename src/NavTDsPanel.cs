/*
 * Shows a TDPair as two side-by-side rows of digit boxes, one for TDa and one for TDb, each built
 * from the value formatted as "00000.0". The rows have carry and borrow enabled but no group
 * validator. The tick key moves focus by control name from the first row to the second and then to
 * "btnOk". Position reads both rows back through TDPair.Parse and writes them without validation.
 */
namespace Torrimex.Navsuite.Common.UI
{
    #region Using Directives

    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Torrimex.Navsuite.Geo;
    using Torrimex.Navsuite.UI;
    using Torrimex.Toolkit.LanguageTranslation;

    #endregion

    class NavTDsPanel : NavPanel
    {
        #region Construction

        /// <summary>
        /// With five integer digits and one decimal, each row has seven boxes and is 7 * 22 = 154
        /// pixels wide.
        /// </summary>
        const string FormatString = "00000.0";

        NavEnumGroup _TDa, _TDb;
        Size _size = new Size(22, 25);
        Font _font = new Font("Arial Narrow", 18, FontStyle.Bold);

        internal NavTDsPanel(TDPair pos)
        {
            SuspendLayout();
            Panel bgPanel = new Panel();
            bgPanel.Dock = DockStyle.Fill;
            bgPanel.BackColor = Color.Silver;

            NavEnumBox[] digits;
            // P1 - T
            digits = NavEnumGroup.CreateControls(pos.TDa.ToString(FormatString, LT.NumberFmt), _size);
            // For a non-negative value, index 4 is the last integer digit. Naming it lets focus be
            // moved here by name, the way TDaTick targets "entryB".
            digits[4].Name = "entryA";
            _TDa = new NavEnumGroup(digits, null);
            _TDa.Font = _font;
            _TDa.Size = new Size(_size.Width * digits.Length, _size.Height);
            _TDa.Location = new Point(10, 20);
            _TDa.SetTickKeyHandler(new NavEnumGroupKeyHandler(TDaTick));
            _TDa.CarryBorrowHandlingEnabled = true;
            bgPanel.Controls.Add(_TDa);


            // P2 - T
            digits = NavEnumGroup.CreateControls(pos.TDb.ToString(FormatString, LT.NumberFmt), _size);
            digits[4].Name = "entryB";
            _TDb = new NavEnumGroup(digits, null);
            _TDb.Font = _font;
            _TDb.Size = new Size(_size.Width * digits.Length, _size.Height);
            // The second row starts 15 pixels after the first row's right edge: 10 + 154 = 164, so
            // it sits at x = 179.
            _TDb.Location = new Point(15 + _TDa.Right, _TDa.Location.Y);
            _TDb.SetTickKeyHandler(new NavEnumGroupKeyHandler(TDbTick));
            _TDb.CarryBorrowHandlingEnabled = true;
            bgPanel.Controls.Add(_TDb);

            Size = new Size(800, 100);
            Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(bgPanel);

            ResumeLayout(true);
        }

        bool TDaTick()
        {
            // The key counts as handled only if the focus manager found a control with that name.
            return FocusManager.FindFocusManager(this).SetFocusName("entryB") != null;
        }

        bool TDbTick()
        {
            return FocusManager.FindFocusManager(this).SetFocusName("btnOk") != null;
        }


        internal new Theme CurrentTheme { set { } }

        internal bool TDaContains(IFocusable f)
        {
            return _TDa.Contains(f as Control);
        }

        internal bool TDbContains(IFocusable f)
        {
            return _TDb.Contains(f as Control);
        }

        #endregion

        #region Properties

        internal TDPair? Position 
        { 
            get 
            {
                string entryA = _TDa.GetContent();
                string entryB = _TDb.GetContent();
                return TDPair.Parse(entryA, entryB);
            }
            set
            {
                if (value != null)
                {
                    // ForceContent sets the boxes without validation, so no carry or sign logic
                    // runs here.
                    _TDa.ForceContent(value.Value.TDa.ToString(FormatString, LT.NumberFmt));
                    _TDb.ForceContent(value.Value.TDb.ToString(FormatString, LT.NumberFmt));
                }
                else
                {
                    // Null shows zeros by writing the format string itself, and its '.' lands on
                    // the separator box, which is skipped.
                    _TDa.ForceContent(FormatString);
                    _TDb.ForceContent(FormatString);
                }
            }
        }


        #endregion

    }
}
