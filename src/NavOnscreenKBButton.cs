/*
 * A WinForms button that shows a single character, paints its own face, and takes part in keyboard
 * focus through IFocusable. Character, IsUpper and SetCharacter keep the stored char and Text in
 * the case that IsUpper chooses, and OnPaint draws Text. ShowFocus switches the face between a
 * blue gradient and silver and forces a repaint. The tick key raises Click, while the cross key
 * and focus requests are reported as not handled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    public class NavOnscreenKBButton : System.Windows.Forms.Button, IFocusable
    {
        private System.ComponentModel.Container components = null;
        private bool _isUpper = false;
        private bool _showFocus = false;
        private char _character = 'a';

        public NavOnscreenKBButton()
        {
            InitializeComponent();

            // With user painting, all painting in WM_PAINT and double buffering, OnPaint draws the
            // whole face in one buffered pass with no separate background erase.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
        }

        public char Character
        {
            get { return _character; }
            set
            {
                // The incoming value is recased to match IsUpper before it is stored, e.g. 'A'
                // with IsUpper false is stored as 'a', and Text is updated so the painted label
                // follows.
                if (_isUpper)
                    _character = Convert.ToChar(value.ToString().ToUpper());
                else
                    _character = Convert.ToChar(value.ToString().ToLower());

                this.Text = _character.ToString();
            }
        }

        public bool IsUpper
        {
            get { return _isUpper; }
            set
            {
                // The flag must be stored first, because the Character setter reads it to pick the
                // case, e.g. 'q' becomes 'Q' once IsUpper turns true.
                _isUpper = value;
                this.Character = _character; // updates the character property
            }
        }

        /// <summary>
        /// Sets case and character in one step and gives the same result as setting IsUpper and
        /// then Character, without recasing twice.
        /// </summary>
        public void SetCharacter(char c, bool upper)
        {
            _isUpper = upper;
            string s = (_isUpper) ? c.ToString().ToUpper() : c.ToString().ToLower();
            _character = Convert.ToChar(s);
            this.Text = s;
        }

        /// <summary>
        /// Treating the arrow keys as input keys sends them to this button as key events, so the
        /// form does not use them to move focus.
        /// </summary>
        protected override bool IsInputKey(Keys key)
        {
            switch (key)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    return true;

                default:
                    return base.IsInputKey(key);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        protected override void OnPaint(PaintEventArgs ev)
        {
            base.OnPaint (ev);

            Brush bgBrush;

            // When focused, a new top-to-bottom gradient brush is made for each paint. The shared
            // stock silver brush must not be disposed, so the Dispose call below checks the same
            // flag.
            if(_showFocus)
                bgBrush = new System.Drawing.Drawing2D.LinearGradientBrush(Point.Empty, new Point(0, this.Height), Color.CornflowerBlue, Color.SkyBlue);
            else
                bgBrush = Brushes.Silver;


            Graphics g = ev.Graphics;
            Rectangle r=ClientRectangle;
            // Shrinking by 2 pixels on each side leaves a margin around the fill, e.g. a 40x40
            // client area is filled as a 36x36 rectangle at (2,2).
            r.Inflate(-2,-2);
            g.FillRectangle(bgBrush, r);
            if(_showFocus)
                bgBrush.Dispose();

            // Draw the character centred on the button.
            // Text is measured and drawn; it always matches Character after the setters run.
            SizeF size = g.MeasureString(this.Text, this.Font);
            // Centres the measured text, e.g. a 40x30 button with text measured at 10x14 draws it
            // from (15, 8).
            PointF pointf = new PointF((Width - size.Width) / 2, (Height - size.Height) / 2);
            g.DrawString(Text, this.Font, Brushes.Black, pointf);
        }

        #region IFocusable Members

        public Size FocusSize
        {
            get { return this.ClientSize; }
        }

        public Point FocusCenter
        {
            get
            {
                Point p = this.Location;
                // Halving by shifting gives the centre in parent coordinates, e.g. Location
                // (10,20) and size 40x30 give (30,35). This is then converted to screen
                // coordinates, and Point.Empty is returned when there is no parent to convert
                // through.
                p.Offset(Width >> 1, Height >> 1);

                if (this.Parent != null)
                    return this.Parent.PointToScreen(p);
                else
                    return Point.Empty;
            }
        }

        public bool CanGetFocus
        {
            // Only Visible decides whether the button can take focus, so Enabled plays no part
            // here.
            get { return this.Visible; }
        }

        public bool HandleFocusRequest(FocusRequest req)
        {
            return false;
        }

        public bool ShowFocus
        {
            get
            {
                return _showFocus;
            }

            set
            {
                _showFocus = value;
                // Invalidate makes the next paint pick up the new fill.
                this.Invalidate();
            }
        }

        public bool HandleTickKey()
        {
            // Calls the base OnClick directly, so Click subscribers run as they would for a mouse
            // click, and returns true to mark the key as handled.
            base.OnClick(EventArgs.Empty);
            return true;
        }

        public bool HandleCrossKey()
        {
            return false;
        }

        public void ReceiveFocusFrom(IFocusable previous)
        {
        }

        /// <summary>
        /// Explicit implementation that hands the interface the same control as Control.Parent.
        /// </summary>
        Control IFocusable.Parent
        {
            get
            {
                return this.Parent;
            }
        }

        #endregion
    }
}
